/*
 * Plays the core stall loop through the World harness: loading, calling customers, eating,
 * checkout, speed-ups, upgrades, the two special characters, time spent away, periodic server
 * saves, and quitting and restarting. The helpers at the end wrap repeated gestures. Spawn
 * identifies the newly added Character, and TapUntil repeats taps that the game ignores during its
 * real-time delays. Checkout and SpeedUpNextCustomer build on both. Restart tests split into two
 * Isolated.Run calls. The first quits with two Escape presses, and the second starts a new world
 * on the same name or data path. Some tests reach private fields by reflection, either to move
 * GameManager's leftTime back or to get Epicure's animation system.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Fram;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    [Fact]
    public void ThePlayerLoadsIntoTheGameScreenWithItsStalls() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld();
        // The harness is expected to reach the Game scene with 10 charges, level 1 and 100 shown
        // on the coin label.
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Game"));
        Assert.Equal("10", Text(world, "GameView/SpawnCharacterBtn/bg/num"));
        Assert.Equal("1", Text(world, "GameView/userData/exp/level"));
        Assert.Equal("100", Text(world, "GameView/userData/coin/coinTex"));
        Assert.Equal(new[] { 10001, 10002, 10003, 10004, 10005, 10006 }, Stalls().Select(s => s.stallConfig.stallID));
        // Of the six stalls, 10001 and 10002 start unlocked; the other four show their LOCK.
        Assert.Equal(new[] { false, false, true, true, true, true }, Stalls().Select(s => s.transform.Find("LOCK").gameObject.activeSelf));
    });

    [Fact]
    public void LoadingTellsThePlayerWhenTheGameDataDoesNotCome() => Isolated.Run(() =>
    {
        // A save on the server that this client cannot read: the data key is never set.
        using var world = Isolated.NewWorld();
        // With unreadable GameData on the server, loading must stop on its view with the retry tip
        // instead of entering the game.
        world.Server.Settings.NewUser.GameData = "not a save";
        world.Start(config => config.NotGuide = true);
        Assert.True(Engine.RunUntil(() => world.IsShown("MainView")));
        world.Tap("MainView/WeiXInLogin");
        // The second argument is the limit the wait gives up at; this tip must appear within 15.
        Assert.True(Engine.RunUntil(() => world.Tips().Contains("获取游戏数据失败，请检查网络后重试"), 15));
        Assert.True(world.IsShown("GameLoadingView"));
    });

    [Fact]
    public void ACustomerEatsPaysAndLeavesAndThePlayerLevelsUp() => Isolated.Run(() =>
    {
        // Exp starts at 95, so the 10 from one checkout crosses into level 2.
        using var world = Isolated.PlayingWorld(settings => settings.NewUser.Exp = 95);
        var customer = Spawn(world);
        // Calling a customer spends one charge, taking the count from 10 to 9.
        Assert.Equal("9", Text(world, "GameView/SpawnCharacterBtn/bg/num"));
        Assert.True(Engine.RunUntil(() => customer.isEating()));
        Assert.True(customer.transform.Find("Canvas/ProgressBg").gameObject.activeSelf);
        Assert.True(Engine.RunUntil(() => customer.isEatOver(), 60));
        var stall = customer.m_gameStallItem;
        Checkout(world, stall);
        Assert.True(Engine.RunUntil(() => world.IsShown("RewardView")));
        // The free checkout pays 30 red, and the client label and the server record agree on it.
        Assert.Equal("30", Text(world, "RewardView/bg/parent/redItem/num"));
        Assert.Equal("30", Text(world, "GameView/userData/red/redTex"));
        Assert.Equal(30, world.Server.Users.Single().Red);
        // 105 exp: level 2 and 5 of its 150, which opens the stall that needs level 2.
        Assert.Equal("2", Text(world, "GameView/userData/exp/level"));
        // 105 - 100 = 5 leaves a fill of 5/150 on the player's level bar.
        Assert.Equal(5 / 150f, world.Find("GameView/userData/exp/levelSlider/value").GetComponent<Image>().fillAmount, 3);
        Assert.False(world.Find("ShaoKao/LOCK").activeSelf);
        // The stall's own bar is sized to 10 of its 50 exp.
        Assert.Equal(10 / 50f, stall.transform.Find("levelSliderBg/bg/slider").GetComponent<SpriteRenderer>().size.x, 3);
        Engine.Run(5);
        // Five more seconds let the paid customer leave, so no Character remains.
        Assert.Empty(Customers());
    });

    [Fact]
    public void SpawnsSpendChargesGiveFreeRewardsAndAskForAVideoWhenNoneAreLeft() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld(settings => settings.GameConfig.cVideoCD = 0);
        // Unlocking ChouDouFu before ShaoKao is refused with the in-order tip.
        world.Tap("ChouDouFu/ADUnLockBtn");
        Assert.Contains("请依次解锁摊位", world.Tips());
        world.Tap("ShaoKao/ADUnLockBtn");
        Assert.Equal("解锁摊位", Text(world, "StallADView/parent/Title"));
        world.Tap("StallADView/parent/AdBtn");
        Assert.True(Engine.RunUntil(() => !world.Find("ShaoKao/LOCK").activeSelf));
        for (int i = 1; i <= 10; i++)
        {
            Spawn(world);
            // Every fifth call shows a RewardView. The fifth pays 20 red and the tenth pays 10 on
            // the coin item. The close is tapped after every call whether or not the view is
            // shown.
            if (i % 5 == 0) Assert.True(Engine.RunUntil(() => world.IsShown("RewardView")));
            if (i == 5) Assert.Equal("20", Text(world, "RewardView/bg/parent/redItem/num"));
            if (i == 10) Assert.Equal("10", Text(world, "RewardView/bg/parent/coinItem/num"));
            world.Tap("RewardView/bg/close");
        }
        Assert.Equal("0", Text(world, "GameView/SpawnCharacterBtn/bg/num"));
        var user = world.Server.Users.Single();
        Assert.Equal(20, user.Red); // the fifth spawn's
        // The tenth call's 10 take diamonds from 100 to 110.
        Assert.Equal(110, user.Diamond);
        // With no charges left, the spawn button opens the video offer, and watching it refills
        // the count to 10.
        Assert.True(TapUntil(world, "GameView/SpawnCharacterBtn", () => world.IsShown("CommonADView")));
        world.Tap("CommonADView/parent/RecordBtn");
        Assert.True(Engine.RunUntil(() => Text(world, "GameView/SpawnCharacterBtn/bg/num") == "10"));
    });

    [Fact]
    public void SpeedingUpEatingCostsTwentyDiamondsAndIsRefusedWithoutThem() => Isolated.Run(() =>
    {
        // 30 diamonds pay for one speed-up at 20 and leave 10, which is too few for a second one.
        using var world = Isolated.PlayingWorld(settings => settings.NewUser.Diamond = 30);
        var stall = SpeedUpNextCustomer(world);
        Assert.True(stall.HasEatOver());
        Assert.True(Engine.RunUntil(() => Text(world, "GameView/userData/coin/coinTex") == "10"));
        Assert.Equal(10, world.Server.Users.Single().Diamond);
        Checkout(world, stall);
        Assert.True(Engine.RunUntil(() => !stall.HasEatOver()));
        stall = SpeedUpNextCustomer(world);
        // The second attempt shows NOT_Diamond and leaves the customer eating.
        Assert.Contains(TipMsg.NOT_Diamond, world.Tips());
        Assert.False(stall.HasEatOver());
    });

    [Fact]
    public void OneSpeedUpTapWithFiveCustomersEatingChargesOnce() => Isolated.Run(() =>
    {
        // 300-second eating keeps every customer eating while the stalls fill up.
        using var world = Isolated.PlayingWorld(settings => EatingTime(settings, 300));
        for (int i = 0; i < 9; i++) Spawn(world);
        GameStallItem stall = null;
        // Waits for any stall with five customers eating at once.
        Assert.True(Engine.RunUntil(() => (stall = Stalls().FirstOrDefault(s => Customers().Count(c => c.m_gameStallItem == s && c.isEating()) == 5)) != null, 60));
        Assert.True(TapUntil(world, stall.name, () => world.Find("AccelerateBtn") != null));
        world.Tap("AccelerateBtn");
        Engine.Run(1);
        // One tap charges 20 once, 100 to 80, and the server logs a single SkipGrowth.
        Assert.Equal("80", Text(world, "GameView/userData/coin/coinTex"));
        Assert.Equal(1, world.Server.Users.Single().Events["SkipGrowth"]);
    });

    [Fact]
    public void ASpeedUpTheServerRefusesCostsNothing() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld();
        var user = world.Server.Users.Single();
        // The server's diamonds are lowered after load, so the client still shows 100 and sends
        // the request, which the server refuses.
        user.Diamond = 10;
        SpeedUpNextCustomer(world);
        Engine.Run(1);
        Assert.Equal("100", Text(world, "GameView/userData/coin/coinTex"));
        Assert.Equal(10, user.Diamond);
        Assert.False(user.Events.ContainsKey("SkipGrowth"));
    });

    [Fact]
    public void AStallUpgradesFreeWithFullExpAndOffersAVideoBelowIt() => Isolated.Run(() =>
    {
        // One-second eating lets the loop below earn stall exp quickly.
        using var world = Isolated.PlayingWorld(settings => EatingTime(settings, 1));
        // Below full exp, the upgrade button offers a video.
        world.Tap("LaMian/UpgradeBtn");
        Assert.Equal("升级摊位", Text(world, "StallADView/parent/Title"));
        world.Tap("StallADView/parent/CloseBtn");
        GameStallItem full = null;
        // Calls and checks out customers until some stall's exp reaches 50, which makes that
        // stall's upgrade free.
        while (full == null)
        {
            Spawn(world);
            GameStallItem stall = null;
            Assert.True(Engine.RunUntil(() => (stall = Stalls().FirstOrDefault(s => s.HasEatOver())) != null));
            int exp = stall.GetFoodStall().exp;
            Checkout(world, stall);
            // Waits for the checkout's exp to reach the stall before comparing with 50.
            Assert.True(Engine.RunUntil(() => stall.GetFoodStall().exp > exp));
            if (stall.GetFoodStall().exp == 50) full = stall;
        }
        world.Tap(full.name + "/UpgradeBtn");
        // The free upgrade shows level 2 at once and sends StallLevelUp to the server.
        Assert.Equal("2", full.transform.Find("levelSliderBg/level").GetComponent<Text>().text);
        Assert.True(Engine.RunUntil(() => world.Server.Users.Single().Events.ContainsKey("StallLevelUp")));
    });

    [Fact]
    public void TheBigEaterDropsBubblesAndIsFedForAVideoReward() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld();
        var eater = GameController.Inst.transform.Find("CharacterParent/Daweiwang").gameObject;
        Assert.True(Engine.RunUntil(() => eater.activeSelf && eater.GetComponent<Button>().interactable));
        // Bubbles show up as children of BubbleRoot within a limit of 10.
        Assert.True(Engine.RunUntil(() => GameObject.Find("GameRoot/GameRootBg/BubbleRoot").transform.childCount > 0, 10));
        world.Tap("Daweiwang");
        Assert.True(world.IsShown("FeedingView"));
        // Feeds at most 20 times, 0.21 apart, until the video offer replaces feeding.
        for (int i = 0; i < 20 && !world.IsShown("CommonADView"); i++)
        {
            world.Tap("FeedingView/parent/Feed");
            Engine.Run(0.21f);
        }
        // The Dawei child marks which variant of the ad view is shown.
        Assert.True(world.Find("CommonADView/parent/Dawei").activeSelf);
        world.Tap("CommonADView/parent/RecordBtn");
        Assert.True(Engine.RunUntil(() => world.IsShown("RewardView")));
        // After the fed reward, the server's DailyHTSYCount reads 4 and the eater goes away.
        Assert.Equal(4, world.Server.Users.Single().DailyHTSYCount);
        Assert.True(Engine.RunUntil(() => !eater.activeSelf));
    });

    [Fact]
    public void TheFoodCriticStopsAndOffersAVideo() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld();
        var critic = GameController.Inst.transform.Find("CharacterParent/Epicure").gameObject;
        Assert.True(Engine.RunUntil(() => critic.activeSelf && critic.GetComponent<Button>().interactable));
        world.Tap("Epicure");
        Assert.True(world.Find("CommonADView/parent/Epic").activeSelf);
        world.Tap("CommonADView/parent/RecordBtn");
        Assert.True(Engine.RunUntil(() => world.IsShown("RewardView")));
        // The critic's video pays 150 red, after which the critic is hidden.
        Assert.Equal("150", Text(world, "RewardView/bg/parent/redItem/num"));
        Assert.True(Engine.RunUntil(() => !critic.activeSelf));
    });

    [Fact]
    public void TheCriticsAnimationsSwitchInOneLoopAndShowAgainAfterAStop() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld();
        var critic = GameController.Inst.transform.Find("CharacterParent/Epicure").gameObject;
        Assert.True(Engine.RunUntil(() => critic.activeSelf && critic.GetComponent<Button>().interactable));
        // The animation system is a private field, read by reflection.
        var animation = (IAnimationSystem)typeof(Epicure).GetField("m_AnimationSystem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(critic.GetComponent<Epicure>());
        var skeleton = critic.GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
        animation.PlaySwitchingAnimations("ZhanLi", "MSJSJ_HB", 4, 4);
        // Two real seconds into the first switching loop, before its 4-second turn.
        RealSeconds(2);
        animation.Play("Zou");
        animation.PlaySwitchingAnimations("ZhanLi", "MSJSJ_HB", 4, 4);
        // The first loop would turn at 4 s; the new one turns 4 s after its start.
        RealSeconds(3);
        // At 2 + 3 = 5 s the first loop would already have turned, but the new one turns only at 2
        // + 4 = 6 s, so ZhanLi must still be playing.
        Assert.Equal("ZhanLi", skeleton.AnimationState.GetCurrent(0).Animation);
        animation.Stop();
        animation.Play("Zou");
        // After Stop, a new Play must have the skeleton and its MeshRenderer enabled again.
        Assert.True(skeleton.enabled && skeleton.GetComponent<MeshRenderer>().enabled);
    });

    [Fact]
    public void TimeAwayAddsChargesAndLetsCustomersFinishEating() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld();
        var customers = new List<Character>();
        for (int i = 0; i < 4; i++) customers.Add(Spawn(world));
        // Four calls take the charges from 10 to 6, with every customer eating.
        Assert.True(Engine.RunUntil(() => customers.All(c => c.isEating())));
        Engine.Pause(true);
        // Pausing is expected to save the game on the server.
        Assert.True(Engine.RunUntil(() => world.Server.Users.Single().GameData != null));
        // 40 s away, without waiting for them.
        var left = typeof(GameManager).GetField("leftTime", BindingFlags.Instance | BindingFlags.NonPublic);
        // Moving leftTime 40 s back stands in for the time away, without waiting for it in frames.
        left.SetValue(GameManager.Inst, DateTime.Now.AddSeconds(-40));
        Engine.Pause(false);
        Engine.Run(0.1f);
        // A tenth of a second after resuming, the time away has already finished every meal.
        Assert.True(customers.All(c => c.isEatOver()));
        Spawn(world);
        // 6 charges plus 4 for 40 s at 10 s each refill to 10, and one more call leaves 9.
        Assert.Equal("9", Text(world, "GameView/SpawnCharacterBtn/bg/num"));
    });

    [Fact]
    public void NoFramesRunInTheBackground() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld();
        for (int i = 0; i < 5; i++) Spawn(world);
        Engine.Pause(true);
        // Thirty seconds of frames run while paused, which must not refill the slider.
        Engine.Run(30);
        typeof(GameManager).GetField("leftTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(GameManager.Inst, DateTime.Now.AddSeconds(-30));
        Engine.Pause(false);
        Spawn(world);
        // 5 + 3 for the time away - 1: the slider did not refill in the background.
        Assert.Equal("7", Text(world, "GameView/SpawnCharacterBtn/bg/num"));
    });

    [Fact]
    public void ChargesRefillAndTheGameIsSavedOnTheServerEveryFiveMinutes() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld();
        Spawn(world);
        Assert.Equal("9", Text(world, "GameView/SpawnCharacterBtn/bg/num"));
        // No server save exists yet; the next one comes within the 300 limit.
        Assert.Null(world.Server.Users.Single().GameData);
        // The slider refills a charge in 10 s.
        Assert.True(Engine.RunUntil(() => Text(world, "GameView/SpawnCharacterBtn/bg/num") == "10", 11));
        Assert.True(Engine.RunUntil(() => world.Server.Users.Single().GameData != null, 300));
    });

    /// <summary>
    /// The AppContext key that carries the first run's data path to the restart.
    /// </summary>
    const string RestartDir = "foodstall.restart";

    [Fact]
    public void EscapeTwiceQuitsAndSavesAndARestartRestoresStallsAndCustomers()
    {
        Isolated.Run(() =>
        {
            using var world = Isolated.PlayingWorld(settings => settings.GameConfig.cVideoCD = 0);
            // Stored first so the second run finds this run's data folder.
            AppContext.SetData(RestartDir, Engine.PersistentDataPath);
            var first = Spawn(world);
            Assert.True(Engine.RunUntil(() => first.isEating()));
            foreach (var name in new[] { "LaMian", "JiaoZi" })
            {
                Engine.Run(0.3f); // the video button takes one tap per 0.2 s
                world.Tap(name + "/UpgradeBtn");
                world.Tap("StallADView/parent/AdBtn");
                Assert.True(Engine.RunUntil(() => world.Find(name + "/levelSliderBg/level").GetComponent<Text>().text == "2"));
            }
            // The first Escape only shows the tip; the second, 0.1 later, quits.
            Engine.PressKey(KeyCode.Escape);
            Engine.Run(0.1f);
            Assert.Contains("在点一次就能退出游戏", world.Tips());
            Engine.PressKey(KeyCode.Escape);
            Engine.Run(0.1f);
            Assert.True(Engine.HasQuit);
            // Waits up to 5000 ms of real time for the quit's save to reach the server.
            Assert.True(SpinWait.SpinUntil(() => world.Server.Users.Single().GameData != null, 5000));
        });
        Isolated.Run(() =>
        {
            using var world = new World((string)AppContext.GetData(RestartDir), 1 / 30f);
            // Eating time is set before Start so that restored and new customers use 30 s.
            EatingTime(world.Server.Settings, 30);
            world.Start(config => config.NotGuide = true);
            Assert.True(Engine.RunUntil(() => world.IsShown("GameView") && Global.Inst.IsInitAnimals, 60));
            // The upgrades of LaMian and JiaoZi survive at level 2, while the third stall stays at
            // 1.
            Assert.Equal(new[] { "2", "2", "1" }, Stalls().Take(3).Select(s => s.transform.Find("levelSliderBg/level").GetComponent<Text>().text));
            Assert.True(Engine.RunUntil(() => Customers().Count == 1 && Customers()[0].isEating()));
            // A level-2 stall serves in 30 / 1.2 = 25 s.
            var customer = Spawn(world);
            Assert.True(Engine.RunUntil(() => customer.isEating()));
            float start = Time.time;
            Assert.True(Engine.RunUntil(() => customer.isEatOver(), 40));
            // Half a second either side of 25 s.
            Assert.InRange(Time.time - start, 24.5f, 25.5f);
        });
    }

    [Fact]
    public void ARestartAtOnceShowsTheChargesLeftAtTheQuit()
    {
        Isolated.Run(() =>
        {
            using var world = Isolated.PlayingWorld(name: "charges");
            for (int i = 0; i < 3; i++) Spawn(world);
            QuitWithTheBackKey();
        });
        Isolated.Run(() =>
        {
            using var world = Restart("charges");
            // Three calls before the quit left 10 - 3 = 7, which the restart shows at once.
            Assert.Equal("7", Text(world, "GameView/SpawnCharacterBtn/bg/num"));
        });
    }

    [Fact]
    public void TheExpOfACheckoutSurvivesARestart()
    {
        Isolated.Run(() =>
        {
            using var world = Isolated.PlayingWorld(settings => { settings.NewUser.Exp = 95; EatingTime(settings, 1); }, name: "exp");
            var customer = Spawn(world);
            Assert.True(Engine.RunUntil(() => customer.isEatOver()));
            Checkout(world, customer.m_gameStallItem);
            Assert.True(Engine.RunUntil(() => Text(world, "GameView/userData/exp/level") == "2"));
        });
        Isolated.Run(() =>
        {
            using var world = Restart("exp");
            Assert.Equal("2", Text(world, "GameView/userData/exp/level"));
        });
    }

    [Fact]
    public void AnEmptySaveFileStartsFromTheServerSave()
    {
        Isolated.Run(() =>
        {
            using var world = Isolated.PlayingWorld(name: "empty");
            for (int i = 0; i < 3; i++) Spawn(world);
            QuitWithTheBackKey();
            Assert.True(SpinWait.SpinUntil(() => world.Server.Users.Single().GameData != null, 5000));
            // Emptying the local save after the quit makes the restart rely on the server's save,
            // which still holds the three customers.
            System.IO.File.WriteAllText(ZALTANO.Paths.DataPath, "");
        });
        Isolated.Run(() =>
        {
            using var world = Restart("empty");
            Assert.Equal(3, Customers().Count);
        });
    }

    /// <summary>
    /// Two Escape presses 0.1 apart quit the game.
    /// </summary>
    static void QuitWithTheBackKey()
    {
        Engine.PressKey(KeyCode.Escape);
        Engine.Run(0.1f);
        Engine.PressKey(KeyCode.Escape);
        Engine.Run(0.1f);
        Assert.True(Engine.HasQuit);
    }

    /// <summary>Starts the named world again as a returning player, on the game screen.</summary>
    static World Restart(string name)
    {
        // NewWorld with the same name opens that named world's data again.
        var world = Isolated.NewWorld(name: name);
        world.Start(config => config.NotGuide = true);
        // Also waits for the loading view to be gone, so tests read the restored game screen.
        Assert.True(Engine.RunUntil(() => world.IsShown("GameView") && Global.Inst.IsInitAnimals && !world.IsShown("GameLoadingView"), 60));
        return world;
    }

    static void EatingTime(GameServer.Settings settings, int seconds)
    {
        // Copies the keys before writing, then sets every cGrowTime entry to the given seconds.
        foreach (var id in settings.GameConfig.cGrowTime.Keys.ToList()) settings.GameConfig.cGrowTime[id] = seconds;
    }

    /// <summary>Taps the spawn button; the customer it called.</summary>
    static Character Spawn(World world)
    {
        // The customers present before the tap, so the new one can be found by difference.
        var before = Customers();
        Assert.True(TapUntil(world, "GameView/SpawnCharacterBtn", () => Customers().Except(before).Any()));
        // Single requires exactly one new customer from this tap.
        return Customers().Except(before).Single();
    }

    /// <summary>Taps the stall whose customer has eaten and takes the free payment.</summary>
    static void Checkout(World world, GameStallItem stall)
    {
        // Repeats stall taps until the payment prompt appears; Receive takes the free payment.
        Assert.True(TapUntil(world, stall.name, () => world.IsShown("AD_TipView")));
        world.Tap("AD_TipView/parent/Receive");
    }

    /// <summary>Calls a customer, taps its stall once it eats and taps the speed-up button; the stall.</summary>
    static GameStallItem SpeedUpNextCustomer(World world)
    {
        var customer = Spawn(world);
        Assert.True(Engine.RunUntil(() => customer.isEating()));
        var stall = customer.m_gameStallItem;
        // Tapping an eating customer's stall brings up AccelerateBtn.
        Assert.True(TapUntil(world, stall.name, () => world.Find("AccelerateBtn") != null));
        Assert.True(world.Tap("AccelerateBtn"));
        return stall;
    }

    /// <summary>
    /// The spawn button and a stall take no new tap for 0.5 s and 0.8 s of real time after one (Task.Delay), so a
    /// finger taps again until the tap is taken.
    /// </summary>
    static bool TapUntil(World world, string path, Func<bool> taken)
    {
        // 100 tries with 50 ms sleeps give at least 5 s of real time, more than the 0.5 s and 0.8
        // s delays.
        for (int i = 0; i < 100; i++)
        {
            world.Tap(path);
            // Checked right after the tap, so a tap taken at once returns without a sleep.
            if (taken()) return true;
            Thread.Sleep(50);
            // A frame after each sleep lets the game notice that its real-time delay has ended.
            Engine.Frame();
        }
        return false;
    }

    /// <summary>Runs frames for the given seconds of real time, as the animation loops wait in real time.</summary>
    static void RealSeconds(double seconds)
    {
        // Measured with a Stopwatch because frames advance game time, not wall time.
        var watch = System.Diagnostics.Stopwatch.StartNew();
        while (watch.Elapsed.TotalSeconds < seconds)
        {
            Thread.Sleep(20);
            Engine.Frame();
        }
    }

    /// <summary>
    /// Gets the six stalls by index 0 to 5.
    /// </summary>
    static List<GameStallItem> Stalls() => Enumerable.Range(0, 6).Select(GameController.Inst.gameStalls.GetStallItemIndex).ToList();

    /// <summary>
    /// Unity's GetComponentsInChildren without arguments skips inactive objects, so only active
    /// Characters count.
    /// </summary>
    static List<Character> Customers() => GameController.Inst.GetComponentsInChildren<Character>().ToList();

    static string Text(World world, string path) => world.Find(path).GetComponent<Text>().text;
}
