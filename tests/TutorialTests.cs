/*
 * Plays the tutorial through a world that is already logged in, and checks the server notices that
 * open pop-up views during play. PlayingWorld applies the server settings first, so the tutorial's
 * step count and the notice statuses are in place before login. Other tests change the live server
 * user in mid-game and wait up to 130 simulated seconds for the next reply to open a view. A named
 * world keeps its data folder across Isolated.Run calls, which is how the first test restarts the
 * game. Content builds the notice texts from alternating keys and values.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fram;
using UnityEngine;
using Xunit;
using ZALTANO;

public class TutorialTests
{
    /// <summary>The tutorial's pointer has come to rest on what it points at (an ad's reward view may show after it).</summary>
    static bool Pointing(World world) => world.Find("Guide(Clone)/CircleGuide")?.activeSelf == true;

    [Fact]
    public void ANewPlayerPlaysTheTutorialByTapsAndLandsInTheDailyPopUpsAndARestartSkipsIt()
    {
        Isolated.Run(() =>
        {
            // The ad stand-in plays at once, so the video cool-down would swallow the tutorial's second ad.
            using var world = Isolated.PlayingWorld(s => s.GameConfig.cVideoCD = 0, tutorial: true, name: "tutorial");
            // The tutorial opens with a tip view whose GO button starts the steps.
            Assert.Contains("GuideTipView/GOBtn [button]", world.Views());
            Assert.True(world.Tap("Guide(Clone)/GuideTipView/GOBtn"));
            // The view each step's pointer lands in: spawn, stall, speed up, stall, the red packet, the ad offer, its
            // reward, cash-out and its first tier, the windfall activation, the chips, the treasure bowl and its rules,
            // the windfall view, the piggy bank, the end.
            string[] views = { "GameView", "GameView", "GameView", "GameView", "RewardView", "AD_TipView", "RewardView",
                "GameView", "TiXianView", "TiXianView", "GuideTJHCRewardView", "ChipRewardView", "GameView", "RulerView",
                "ChipView", "GameView", "TJHCView", "GameView", "PiggyBankView", "GameView" };
            // Each of the 20 steps waits for the pointer to rest in the listed view, then taps
            // twice, 40 taps in all.
            foreach (string view in views)
            {
                // The chip pop-ups wait in real time (Task.Delay) while the simulated clock runs on.
                Assert.True(Engine.RunUntil(() => Pointing(world) && world.IsShown(view), 3600), view);
                // A second tap before the pointer has come to rest again does nothing.
                Assert.True(world.Tap("Guide(Clone)/GuideBtn"));
                // The second tap is still expected to land; only its effect is ignored.
                Assert.True(world.Tap("Guide(Clone)/GuideBtn"));
            }
            // After the last step the guide object is gone and the daily sign-in view opens.
            Assert.True(Engine.RunUntil(() => world.IsShown("SignInView") && world.Find("Guide(Clone)") == null));
            var user = world.Server.Users.Single();
            // The tutorial's cash-out made one withdrawal with id 10, and the server's step count
            // reached 4.
            Assert.Equal(10, user.Withdrawals.Single().id);
            Assert.Equal(4, user.NewUserCount);
            Assert.Equal(1, Global.Inst.userData.cUserData.gMainTaskProgress);
            // The game saved its data file locally and also sent its game data to the server.
            Assert.True(File.Exists(Paths.DataPath));
            Assert.NotNull(user.GameData);
        });
        Isolated.Run(() =>
        {
            // Same name, same data folder and server: this is a restart with the saved token,
            // without tapping login.
            using var world = Isolated.NewWorld(name: "tutorial");
            world.Start();
            // A restart goes straight to the sign-in view, and no guide is created.
            Assert.True(Engine.RunUntil(() => world.IsShown("SignInView") && Global.Inst.IsInitAnimals, 60));
            Assert.Null(world.Find("Guide(Clone)"));
        });
    }

    [Fact]
    public void TheTutorialResumesAtTheServersSavedStep() => Isolated.Run(() =>
    {
        // 3: the player had cashed out; the tutorial goes on with the windfall activation.
        using var world = Isolated.PlayingWorld(s => s.NewUser.NewUserCount = 3, tutorial: true);
        Assert.True(world.Tap("Guide(Clone)/GuideTipView/GOBtn"));
        // The first step shown is the windfall activation, not the spawn step the first test
        // starts with.
        Assert.True(Engine.RunUntil(() => Pointing(world)));
        Assert.True(world.IsShown("GuideTJHCRewardView"));
        Assert.Contains("guideTips/Text: 领取天降横财奖励", world.Views());
        // The red balance is still 0 at the resumed step.
        Assert.Equal(0, CurrencyManager.Inst.Red);
    });

    /// <summary>
    /// Pairs alternating arguments into a dictionary: Content("title", "A", "content", "B") gives
    /// title→A and content→B. An odd last argument is dropped, and a repeated key makes
    /// ToDictionary throw.
    /// </summary>
    static Dictionary<string, string> Content(params string[] pairs) =>
        Enumerable.Range(0, pairs.Length / 2).ToDictionary(i => pairs[2 * i], i => pairs[2 * i + 1]);

    static string Text(World world, string path) => world.Find(path).GetComponent<UnityEngine.UI.Text>().text;

    [Fact]
    public void ALoginOutNoticeOpensS2CMSGViewAndItsButtonQuits() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld(s =>
        {
            // Valid set to 0 with allowLoginStatus 1 makes a later reply carry the log-out notice.
            s.NewUser.Valid = 0;
            s.NewUser.allowLoginStatus = 1;
            s.NewUser.allowLoginContent = Content("title", "停服公告", "content", "服务器维护中，请稍后再来");
        });
        // Up to 130 simulated seconds are allowed for the next reply that brings the notice.
        Assert.True(Engine.RunUntil(() => world.IsShown("S2CMSGView"), 130));
        Assert.Equal("停服公告", Text(world, "S2CMSGView/bg/title"));
        Assert.Equal("服务器维护中，请稍后再来", Text(world, "S2CMSGView/bg/msg"));
        Assert.True(world.Tap("S2CMSGView/bg/rightBtn"));
        Engine.Frame();
        Assert.True(Engine.HasQuit);
    });

    [Fact]
    public void ACommonNoticeOpensS2CMSGTongYongViewWithTheServersTexts() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld();
        var user = world.Server.Users.Single();
        // For 130 seconds no notice shows while popCommonStatus is unset.
        Engine.Run(130);
        Assert.False(world.IsShown("S2CMSGTongYongView"));
        // Content is set before the status, so the reply that first carries the status also
        // carries the texts.
        user.popCommonContent = Content("title", "公告", "subtitle", "五一活动", "content", "红包翻倍", "button", "知道了");
        user.popCommonStatus = 1;
        Assert.True(Engine.RunUntil(() => world.IsShown("S2CMSGTongYongView"), 130));
        // The four texts land in title, subtitle, content and button in that order.
        Assert.Equal(new[] { "公告", "五一活动", "红包翻倍", "知道了" },
            new[] { "bg/title", "bg/ImageSub/Text", "bg/ImageContent/msg", "bg/Button/Text" }.Select(p => Text(world, "S2CMSGTongYongView/" + p)));
        Assert.True(world.Tap("S2CMSGTongYongView/bg/Button"));
        Assert.False(world.IsShown("S2CMSGTongYongView"));
    });

    [Fact]
    public void ATipStatusOpensTipsClickAdViewAndOnlyAnExitingTipHoldsBackTheNotice() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld();
        var user = world.Server.Users.Single();
        user.popCommonContent = Content("title", "公告", "subtitle", "", "content", "红包翻倍", "button", "知道了");
        user.popCommonStatus = 1;
        // With isExit "0" the tip opens beside the common notice, and closing both leaves the game
        // running.
        user.popUpContent = Content("title", "提示", "content", "请勿频繁点击广告", "button", "好的", "isExit", "0");
        user.status = 5;
        Assert.True(Engine.RunUntil(() => world.IsShown("TipsClickAdView") && world.IsShown("S2CMSGTongYongView"), 130));
        Assert.Equal("请勿频繁点击广告", Text(world, "TipsClickAdView/bg/ScrollView/Viewport/content"));
        Assert.True(world.Tap("TipsClickAdView/bg/rightBtn"));
        Assert.True(world.Tap("S2CMSGTongYongView/bg/Button"));
        Assert.False(world.IsShown("TipsClickAdView") || Engine.HasQuit);

        // With isExit "1" the tip opens alone although the common notice is still set, and its
        // button quits.
        user.popUpContent = Content("title", "提示", "content", "账号已冻结", "button", "退出", "isExit", "1");
        Assert.True(Engine.RunUntil(() => world.IsShown("TipsClickAdView"), 130));
        Assert.False(world.IsShown("S2CMSGTongYongView"));
        Assert.True(world.Tap("TipsClickAdView/bg/rightBtn"));
        Engine.Frame();
        Assert.True(Engine.HasQuit);
    });

    [Fact]
    public void AnAbnormalStatusOpensAbnormalViewAndStopsALockedLogin()
    {
        Isolated.Run(() =>
        {
            using var world = Isolated.PlayingWorld();
            var user = world.Server.Users.Single();
            user.popUpContent = Content("content", "检测到你离开了游戏");
            // Status 3 shows only the Abnormalbg panel of the three, with the server's text, and
            // its button quits.
            user.status = 3;
            Assert.True(Engine.RunUntil(() => world.IsShown("AbnormalView"), 130));
            Assert.Equal(new[] { false, false, true }, new[] { "Warnningbg", "AbnormalTimebg", "Abnormalbg" }.Select(p => world.Find("AbnormalView/" + p).activeSelf));
            Assert.Equal("检测到你离开了游戏", Text(world, "AbnormalView/Abnormalbg/content"));
            Assert.True(world.Tap("AbnormalView/Abnormalbg/btn"));
            Engine.Frame();
            Assert.True(Engine.HasQuit);
        });
        Isolated.Run(() =>
        {
            using var world = Isolated.NewWorld();
            // Status 1 is set on the new user before start, so it already applies at the WeChat
            // login.
            world.Server.Settings.NewUser.status = 1;
            world.Server.Settings.NewUser.popUpContent = Content("content", "账号存在异常，已被警告");
            world.Start();
            Assert.True(Engine.RunUntil(() => world.IsShown("MainView")));
            world.Tap("MainView/WeiXInLogin");
            Assert.True(Engine.RunUntil(() => world.IsShown("AbnormalView")));
            Assert.True(world.Find("AbnormalView/Warnningbg").activeSelf);
            // Ten seconds on, loading has still not been asked for: the login stays stopped at the
            // warning.
            Engine.Run(10);
            Assert.False(UIManager.Inst.HasView("UI/MIDDLE_UI/GameLoadingView"));
        });
    }
}
