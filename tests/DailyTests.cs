/*
 * Plays the game's daily features end to end through a World harness: sign-in, the lucky wheel,
 * the chip rows of the treasure bowl, the piggy bank, the windfall view, and daily tasks with
 * their chests. Each test runs inside Isolated.Run. It taps UI paths, advances frames with
 * Engine.RunUntil, and checks both the shown texts and the fake server's user record. The sign-in
 * test spans two isolated runs. The first run stores its persistent data path in AppContext, and
 * the second builds a World on that path so it loads the first run's save. Wait adds real sleeps
 * to each frame because the wheels wait in real time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Fram;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZALTANO;
using ZALTANO.UI;

public class DailyTests
{
    /// <summary>Frames until cond holds, letting real time pass too: the wheels wait with Task.Delay.</summary>
    static bool Wait(Func<bool> cond) => Engine.RunUntil(() => { Thread.Sleep(2); return cond(); }, 120);

    /// <summary>
    /// Reads the label of the Text component at a path in the world.
    /// </summary>
    static string Text(World world, string path) => world.Find(path).GetComponent<Text>().text;

    /// <summary>
    /// Joins the texts of the named children with single spaces, in the order given, so an expected
    /// value such as "观看视频5次 0/5" is the task name followed by its progress.
    /// </summary>
    static string Texts(Component row, params string[] names) => string.Join(" ", names.Select(n => row.transform.Find(n).GetComponent<Text>().text));

    /// <summary>Clockwise degrees of a wheel.</summary>
    static float Turned(Transform wheel) => (360 - wheel.eulerAngles.z) % 360;

    /// <summary>
    /// Looks up the seven cells Day1 to Day7 again on every call, so a caller in a freshly started
    /// world gets that world's transforms.
    /// </summary>
    static Transform[] Days() =>
        Enumerable.Range(1, 7).Select(i => UIManager.Inst.GetViwePrefab(UIPath.SIGNINVIEW).Find("parent/SignList/Viewport/Content/Day" + i)).ToArray();

    /// <summary>
    /// Claims day one, moves the saved login back a day, restarts on the same data, and checks that
    /// day two is offered and the daily tasks are reset.
    /// </summary>
    [Fact]
    public void SignInClaimsTodayAndTheNextDayOffersTheNextWithTheDaysTasksReset()
    {
        Isolated.Run(() =>
        {
            var world = Isolated.PlayingWorld();
            Assert.True(world.IsShown("SignInView"));
            // Before any claim every day shows its Img, and day one is marked as the current day
            // by its 1.1 scale.
            Assert.All(Days(), d => Assert.True(d.Find("Img").gameObject.activeSelf));
            Assert.Equal(1.1f, Days()[0].localScale.x);
            // Claiming through the ad pays 100 red. It also hides day one's Img, closes the
            // sign-in view and opens ChipView.
            Assert.True(world.Tap("SignInView/parent/WatchAD"));
            Assert.True(Wait(() => world.IsShown("RewardView")));
            Assert.Equal("100", Text(world, "RewardView/bg/parent/redItem/num"));
            Assert.False(Days()[0].Find("Img").gameObject.activeSelf);
            Assert.False(world.IsShown("SignInView"));
            Assert.True(world.IsShown("ChipView"));
            Assert.Equal(1, Global.Inst.userData.cUserData.gSignInDay);
            // A day passes: the save says the last login was yesterday.
            Global.Inst.userData.cUserData.LoginTime = TimeUtil.GetTimeStamp(DateTime.Now.AddDays(-1)).ToString();
            // The back-dated LoginTime is saved before disposing, so the file on disk already says
            // the last login was yesterday.
            DataSaveUtil.SaveLocalGameData();
            world.Dispose();
            // AppContext data outlives this isolated run, which is how the second run finds the
            // same data folder.
            AppContext.SetData("DailyTests.data", Engine.PersistentDataPath);
        });
        Isolated.Run(() =>
        {
            // Built directly rather than through PlayingWorld so that it opens the saved data of
            // the first run.
            using var world = new World((string)AppContext.GetData("DailyTests.data"), 1 / 30f);
            world.Start(config => config.NotGuide = true);
            Assert.True(Engine.RunUntil(() => world.IsShown("SignInView"), 60));
            var days = Days();
            // Day one stays claimed (Img hidden), and day two now carries the 1.1 current-day
            // scale.
            Assert.Equal(new[] { false, true, true }, days.Take(3).Select(d => d.Find("Img").gameObject.activeSelf));
            Assert.Equal(new[] { 1f, 1.1f, 1f }, days.Take(3).Select(d => d.localScale.x));
            Assert.True(world.Tap("SignInView/parent/Close"));
            Assert.True(world.IsShown("ChipView"));
            // Yesterday's watched ad no longer counts.
            Assert.True(world.Tap("GameView/taskBtn"));
            // Task 10007 is the video task; its count is back to 0/5 on the new day.
            var videoTask = world.Find("DailyTaskView").GetComponentsInChildren<DailyTaskItem>().Single(t => t.TaskId == 10007);
            Assert.Equal("观看视频5次 0/5", Texts(videoTask, "TaskName", "progress/valuetext"));
        });
    }

    /// <summary>
    /// Each spin must stop within 21 degrees of the slot that matches the server's reward, and each
    /// spin lowers the remaining count.
    /// </summary>
    [Fact]
    public void TheLuckyWheelStopsOnTheSlotOfTheServersRewardAndCountsTheSpin() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld(s =>
        {
            // cVideoCD is zeroed so that two ad spins can follow each other.
            s.GameConfig.cVideoCD = 0;
            s.VideoRewards["LuckyWheel"] = new[] { new GameServer.Reward { Red = 800 } };
        });
        world.Tap("SignInView/parent/Close");
        world.Tap("ChipView/parent/CloseBtn");
        Assert.Equal("今日剩余次数: 10", Text(world, "TurnTableView/parent/StartRotate/Text"));
        var wheel = world.Find("TurnTableView/parent/Title/TurnTable").transform;
        // Six slots: more than 500 red is slot 1 and more than 60 diamonds slot 5, 20 degrees either way (and the
        // last degree of the ease).
        foreach (var (reward, slot) in new[] { (new GameServer.Reward { Red = 800 }, 1), (new GameServer.Reward { Diamond = 100 }, 5) })
        {
            // The server's reward is replaced before each spin, so the stop angle is checked
            // against that reward.
            world.Server.Settings.VideoRewards["LuckyWheel"] = new[] { reward };
            Assert.True(world.Tap("TurnTableView/parent/StartRotate"));
            Assert.True(Wait(() => world.IsShown("RewardView")));
            // Worked bounds: slot 1 accepts 39 to 81 degrees and slot 5 accepts 279 to 321. Turned
            // converts a z of 300 into 60 clockwise degrees.
            Assert.InRange(Turned(wheel), slot * 60 - 21, slot * 60 + 21);
            world.Tap("RewardView/bg/close");
            Assert.True(Engine.RunUntil(() => !world.IsShown("RewardView")));
        }
        // Two spins take the count from 10 to 8, and the server's LuckyWheelCount equals the shown
        // remaining count.
        Assert.Equal("今日剩余次数: 8", Text(world, "TurnTableView/parent/StartRotate/Text"));
        Assert.Equal(8, world.Server.Users.Single().LuckyWheelCount);
    });

    /// <summary>
    /// Starting a wheel a second time while it is still spinning must call its completion only
    /// once.
    /// </summary>
    [Fact]
    public void AWheelStartedAgainWhileItSpinsFinishesOnce() => Isolated.Run(() =>
    {
        using var world = Isolated.NewWorld();
        // The TurnTable is built on a bare GameObject, with no view behind it.
        var wheel = new TurnTable(new GameObject("TurnTable").transform);
        int finished = 0;
        // The completion callback is set through reflection and counts how often it runs.
        typeof(TurnTable).GetProperty("CompleteFun").SetValue(wheel, (Action<RewardVideoCheckBack>)(_ => finished++));
        wheel.StartMove(1, 6, 20);
        wheel.StartMove(1, 6, 20);
        Assert.True(Wait(() => finished > 0));
        // One more frame after the first completion lets any late second completion show up before
        // the count is checked.
        Engine.Run(1);
        Assert.Equal(1, finished);
    });

    /// <summary>
    /// Closing the sign-in view, then ChipView, then TurnTableView leads to PiggyBankView. After
    /// the piggy bank closes, the wheel is shown again, and only a second close hides it.
    /// </summary>
    [Fact]
    public void TheWheelKeptOpenByItsFirstCloseIsThereAfterThePiggyBankAndTheSecondCloseHidesIt() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld();
        world.Tap("SignInView/parent/Close");
        world.Tap("ChipView/parent/CloseBtn");
        world.Tap("TurnTableView/parent/Close");
        Assert.True(world.Tap("PiggyBankView/parent/CloseBtn"));
        Assert.True(Engine.RunUntil(() => !world.IsShown("PiggyBankView")));
        Assert.True(world.IsShown("TurnTableView"));
        world.Tap("TurnTableView/parent/Close");
        Assert.False(world.IsShown("TurnTableView"));
    });

    /// <summary>
    /// A sign-in reward that carries a 7-day piece renews an expired row, prompts about it, and
    /// then spins the eight-slot chip wheel to the piece's slot.
    /// </summary>
    [Fact]
    public void AChipRewardTellsOfTheRenewedRowThenSpinsTheChipWheelToThePiece() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld(s => s.VideoRewards["SignIn"] =
            new[] { new GameServer.Reward { Red = 100, Pieces = new Dictionary<string, int> { ["7day"] = 1 } } });
        var chip = world.Server.Users.Single().Chips.Single(c => c.id == 2);
        // The 7-day row ran out with 3 pieces; the server renews it with 4.
        chip.pieces = 3;
        // 604800 seconds is seven days, so moving issued back by that much makes the 7-day row run
        // out.
        chip.issued -= 604800;
        world.Tap("SignInView/parent/WatchAD");
        Assert.True(Wait(() => world.IsShown("RewardView")));
        world.Tap("RewardView/bg/close");
        Assert.True(Wait(() => world.IsShown("PromptRefreshView")));
        Assert.Equal("7天的奖励已更新，历史奖励碎片自动兑换为4个初始碎片奖励。集齐碎片，获得大奖", Text(world, "PromptRefreshView/bg/msg"));
        world.Tap("PromptRefreshView/bg/rightBtn");
        // Eight slots: the 7-day piece is slot 3, 10 degrees either way (and the last degree of the ease).
        float turned = 0;
        Assert.True(Wait(() =>
        {
            // The angle is sampled on every frame while the reward wheel is shown, so turned keeps
            // the last reading taken before ChipRewardView appears.
            if (world.IsShown("TurnTableRewardView")) turned = Turned(world.Find("TurnTableRewardView/bg/turnTableBG").transform);
            return world.IsShown("ChipRewardView");
        }));
        // Eight slots are 45 degrees each, so slot 3 sits at 135, and 135 ± 11 gives 124 to 146.
        Assert.InRange(turned, 124, 146);
        var item = world.Find("ChipRewardView/bg/itemP").GetComponentsInChildren<ChipRewardItem>().Single();
        Assert.Equal("7天大奖 x1", Texts(item, "title", "num"));
        // The renewed row's 4 pieces plus the 1 piece from the reward make 5.
        Assert.Equal(5, chip.pieces);
        // Nothing in the game opens TurnRewardView; its close leads to the extra wheel.
        UIManager.Inst.ShowView(UIPath.TURNREWARDVIEW);
        world.Tap("TurnRewardView/parent/bg/CloseBtn");
        Assert.True(world.IsShown("ExtraTurnTableView"));
    });

    /// <summary>
    /// Returns the ChipItem rows under the content of ChipView's list.
    /// </summary>
    static ChipItem[] Rows(World world) => world.Find("ChipView/parent/Middle/Viewport/Content").GetComponentsInChildren<ChipItem>();

    [Fact]
    public void TheTreasureBowlListsThePieceRowsAndRenewsARowWhoseCountdownRunsOut() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld();
        world.Tap("SignInView/parent/Close");
        // The rows fill in over later frames, so the wait lasts until all four exist and the last
        // one has its time text.
        Assert.True(Engine.RunUntil(() => Rows(world).Length == 4 && Texts(Rows(world)[3], "time") != ""));
        Assert.Equal(new[] { "3天大奖 0/10 3天", "7天大奖 0/20 7天", "15天大奖 0/40 15天", "30天大奖 0/80 30天" },
            Rows(world).Select(r => Texts(r, "title", "num", "time")));
        Assert.True(world.Tap("ChipView/parent/RulerBtn"));
        Assert.True(world.IsShown("RulerView"));
        world.Tap("RulerView/parent/CloseBtn");

        // The 3-day row runs out with 5 pieces: listed at 0, it is asked for again and comes back renewed.
        var chip = world.Server.Users.Single().Chips.Single(c => c.id == 1);
        chip.pieces = 5;
        // 259200 seconds is three days, so the 3-day row has run out.
        chip.issued -= 259200;
        world.Tap("ChipView/parent/CloseBtn");
        world.Tap("GameView/ChipBtn");
        // The first listing shows the expired row at 0天. The re-request that follows brings it
        // back at 3天.
        Assert.True(Engine.RunUntil(() => Texts(Rows(world)[0], "time") == "0天"));
        Assert.True(Engine.RunUntil(() => Texts(Rows(world)[0], "time") == "3天"));
        // After the renewal the server holds 2 pieces on the row in place of 5.
        Assert.Equal(2, chip.pieces);
        world.Tap("ChipView/parent/CloseBtn");
        world.Tap("GameView/ChipBtn");
        // Reopening the bowl lists the renewed count of 2 out of 10.
        Assert.True(Engine.RunUntil(() => Texts(Rows(world)[0], "num") == "2/10"));
    });

    [Fact]
    public void TheTreasureBowlsTestButtonSetsThePiecesOfEachRow() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld();
        world.Tap("SignInView/parent/Close");
        Assert.True(Engine.RunUntil(() => Rows(world).Length == 4));
        Assert.True(world.Tap("ChipView/parent/TestBtn"));
        // After the test button, every row's count lies between 10 and 54, and no log line starts
        // with Exception.
        Assert.All(Rows(world), r => Assert.InRange(int.Parse(Texts(r, "num").Split('/')[0]), 10, 54));
        Assert.DoesNotContain(world.Log, l => l.StartsWith("Exception"));
    });

    [Fact]
    public void TheWindfallViewShowsTheProgressTowardsItsGoal() => Isolated.Run(() =>
    {
        // TJHC 5000 is shown as 50.00 out of 200, which fills the bar to 50 / 200 = 0.25.
        using var world = Isolated.PlayingWorld(s => s.NewUser.TJHC = 5000);
        Assert.True(world.Tap("GameView/tjhcBtn"));
        Assert.Equal("当前进度：50.00/200元", Text(world, "TJHCView/parent/Text"));
        Assert.Equal(0.25f, world.Find("TJHCView/parent/Slider/Background/Fill").GetComponent<Image>().fillAmount);
        // Opening the view also records a CheckTJHC event on the server.
        Assert.True(Engine.RunUntil(() => world.Server.Users.Single().Events.ContainsKey("CheckTJHC")));
    });

    [Fact]
    public void ThePiggyBankMovesYesterdaysPotIntoRedOnceAndNotOnARefusal() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld(s => s.NewUser.TxPotRed = 500);
        var user = world.Server.Users.Single();
        world.Tap("SignInView/parent/Close");
        world.Tap("ChipView/parent/CloseBtn");
        world.Tap("TurnTableView/parent/Close");
        Assert.True(world.IsShown("PiggyBankView"));
        // The pot for today shows 0 and yesterday's pot shows 500.
        Assert.Equal("0 500", Text(world, "PiggyBankView/parent/todayredTx") + " " + Text(world, "PiggyBankView/parent/lastdayredTx"));

        // Moved elsewhere meanwhile: the server refuses and nothing is credited.
        user.TxPotRed = 0;
        // The server's pot was emptied behind the client's back, so this withdrawal is refused and
        // the red stays at 0.
        world.Tap("PiggyBankView/parent/recordBtn");
        Engine.Run(1);
        Assert.Equal("0", Text(world, "GameView/userData/red/redTex"));

        user.TxPotRed = 500;
        world.Tap("GameView/PiggyBank");
        world.Tap("PiggyBankView/parent/recordBtn");
        Assert.True(Engine.RunUntil(() => Text(world, "GameView/userData/red/redTex") == "500"));
        // The accepted withdrawal moves all 500 from TxPotRed into Red on the server.
        Assert.Equal((500, 0), (user.Red, user.TxPotRed));

        world.Tap("GameView/PiggyBank");
        Assert.Equal("0", Text(world, "PiggyBankView/parent/lastdayredTx"));
        // With yesterday's pot now empty, a third tap only brings up the tip and credits nothing.
        world.Tap("PiggyBankView/parent/recordBtn");
        Engine.Run(1);
        Assert.Contains("红包券数量不足以提现", world.Tips());
        Assert.Equal("500", Text(world, "GameView/userData/red/redTex"));
        Assert.Equal(500, user.Red);
    });

    [Fact]
    public void ADailyTaskIsClaimedOnceForItsRewardAndActivityAndTheFirstChestOffersAnAd() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld(s => s.GameConfig.cVideoCD = 0);
        var user = world.Server.Users.Single();
        // Four ads watched earlier today; the sign-in ad is the fifth.
        Global.Inst.userData.cUserData.gDailyTaskProgressArr[10007] = 4;
        world.Tap("SignInView/parent/WatchAD");
        Assert.True(Wait(() => world.IsShown("RewardView")));
        world.Tap("RewardView/bg/close");
        Assert.True(world.Tap("GameView/taskBtn"));
        // One frame lets the task list build before its items are read.
        Engine.Frame();
        var tasks = world.Find("DailyTaskView").GetComponentsInChildren<DailyTaskItem>();
        Assert.Equal(7, tasks.Length);
        Assert.Matches(@"^\d+小时\d+分钟\d+秒$", Text(world, "DailyTaskView/parent/TimeTx"));
        var videoTask = tasks.Single(t => t.TaskId == 10007);
        var claim = videoTask.transform.Find("rewardBtn").gameObject;
        // The video task offers 30 diamonds and stands at 5/5, ready to claim.
        Assert.Equal("观看视频5次 30 5/5", Texts(videoTask, "TaskName", "rewardNum", "progress/valuetext"));

        // Both the server's diamonds and the shown coin label are captured, since a claim must
        // raise each by 30 exactly once.
        int diamonds = user.Diamond, shown = int.Parse(Text(world, "GameView/userData/coin/coinTex"));
        Engine.Tap(claim);
        Assert.True(Engine.RunUntil(() => world.IsShown("RewardView")));
        // A second tap on the same claim button after the reward shows must not pay again.
        Engine.Tap(claim);
        Engine.Run(1);
        Assert.Equal(diamonds + 30, user.Diamond);
        Assert.Equal((shown + 30).ToString(), Text(world, "GameView/userData/coin/coinTex"));
        Assert.False(claim.GetComponent<Button>().interactable);
        // The activity slider stands at 20 after the claim, which is the tier of the first chest.
        Assert.Equal(20, world.Find("DailyTaskView/parent/ProgressBg/Slider").GetComponent<Slider>().value);

        world.Tap("RewardView/bg/close");
        var chest = world.Find("DailyTaskView/parent/ProgressBg/Btns/ActBtn1/Image");
        // At 20 activity the first chest responds and offers an ad.
        Assert.True(world.Tap("DailyTaskView/parent/ProgressBg/Btns/ActBtn1/Image"));
        Assert.True(world.IsShown("CommonADView"));
        world.Tap("CommonADView/parent/RecordBtn");
        Assert.True(Engine.RunUntil(() => !world.IsShown("CommonADView")));
        Assert.False(chest.GetComponent<Button>().interactable);
        // The ad's close marks chest one's entry in gDailyTaskProgressClickArr with 0.99.
        Assert.Equal(0.99f, Global.Inst.userData.cUserData.gDailyTaskProgressClickArr[0]);
    });

    [Fact]
    public void AChestOpensOnlyOnceItsTierIsReached() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld();
        // The noodle and dumpling stalls checked out three times each earlier today: 10 activity points a task.
        Global.Inst.userData.cUserData.gDailyTaskProgressArr[10001] = 3;
        Global.Inst.userData.cUserData.gDailyTaskProgressArr[10002] = 3;
        world.Tap("GameView/taskBtn");
        var tasks = world.Find("DailyTaskView").GetComponentsInChildren<DailyTaskItem>();
        var slider = world.Find("DailyTaskView/parent/ProgressBg/Slider").GetComponent<Slider>();
        // Opens is true only when the tap lands and CommonADView appears. Chests are tried from 5
        // down to 1 so that the only chest that can open is tapped last, and an ad view it shows
        // cannot leak into the earlier results.
        bool Opens(int chest) => world.Tap("DailyTaskView/parent/ProgressBg/Btns/ActBtn" + chest + "/Image") && world.IsShown("CommonADView");
        void Claim(int task) => Engine.Tap(tasks.Single(t => t.TaskId == task).transform.Find("rewardBtn").gameObject);

        Claim(10001);
        // One claimed task puts the slider at 10, below every chest.
        Assert.True(Engine.RunUntil(() => slider.value == 10));
        Assert.Equal(new[] { false, false, false, false, false }, new[] { 5, 4, 3, 2, 1 }.Select(Opens));
        Claim(10002);
        Assert.True(Engine.RunUntil(() => slider.value == 20));
        // At 20 only chest 1 opens.
        Assert.Equal(new[] { false, false, false, false, true }, new[] { 5, 4, 3, 2, 1 }.Select(Opens));
    });
}
