/*
 * Plays the game's ad flows end to end on a simulated world and checks both the screen and the
 * server's record of the user. Each test runs inside Isolated.Run with a PlayingWorld, whose
 * lambda adjusts the server settings or the new user before play starts. It taps UI objects by
 * scene path, advances simulated time with Engine.Run or Engine.RunUntil, and then compares
 * on-screen texts with the server user's counters. The helpers read a Text at a path, count logged
 * ad closes by reward flag, and count entries of ATSDKAPI.shown by ad kind.
 */
using System.Collections.Generic;
using System.Linq;
using AnyThinkAds.Api;
using Fram;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZALTANO;

public class AdTests
{
    /// <summary>
    /// Reads the Text component of the object found at a scene path, such as the coin counter
    /// "GameView/userData/coin/coinTex".
    /// </summary>
    static string TextOf(World world, string path) => world.Find(path).GetComponent<Text>().text;

    static int Closed(World world, bool rewarded)
    {
        // Concatenating a bool gives "isReward:True" or "isReward:False", so this counts the
        // closes of one kind; the count is taken while holding the log's own lock.
        lock (world.Log) return world.Log.Count(l => l.Contains("isReward:" + rewarded));
    }

    /// <summary>
    /// Counts shown ads by the prefix of their entry; an entry reads like "interstitial:" followed
    /// by the placement id, as the last check of the idle-offer test shows.
    /// </summary>
    static int Shown(string kind) => ATSDKAPI.shown.Count(s => s.StartsWith(kind));

    /// <summary>The coin button's offer: the ad for diamonds, up to the reward pop-up.</summary>
    static void WatchForDiamonds(World world)
    {
        Assert.True(world.Tap("GameView/userData/coin/coinBtn"));
        Assert.True(world.Tap("ADTipView/parent/ADBtn"));
        // RunUntil returns false when its wait runs out, so the assert fails if the reward pop-up
        // never appears.
        Assert.True(Engine.RunUntil(() => world.IsShown("RewardView")));
    }

    [Fact]
    public void AnAdFromTheCoinButtonShowsAndAddsWhatTheServerGranted() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld(s =>
        {
            // The title set here is what TipsClickAdView shows after the reward closes.
            s.GameConfig.aliyun_protected_open = 1;
            s.RewardPopUpContent = new Dictionary<string, string> { ["title"] = "恭喜", ["content"] = "明天再来", ["button"] = "好的", ["isExit"] = "0" };
        });
        var user = world.Server.Users.Single();
        Assert.Equal("100", TextOf(world, "GameView/userData/coin/coinTex"));
        WatchForDiamonds(world);
        // The check went out signed by the device's Aliyun signer; the server refuses it otherwise.
        Assert.Contains("com.YX.DBJ.WXBridge.vmpSign", AndroidDevice.Calls);
        Assert.Equal("50", TextOf(world, "RewardView/bg/parent/coinItem/num"));
        Assert.False(world.Find("RewardView/bg/parent/redItem").activeSelf);
        // The coin counter goes from 100 to 150, matching the 50 diamonds shown on the pop-up.
        Assert.Equal("150", TextOf(world, "GameView/userData/coin/coinTex"));
        // One watched video takes one from the day's count, leaving 49 here; the stall test
        // continues this count down to 48.
        Assert.Equal((150, 49), (user.Diamond, user.RewardRedCount));

        // Closing flies the diamonds to the coin counter, then the server's notice opens.
        Assert.True(world.Tap("RewardView/bg/close"));
        Engine.Run(0.1f);
        // One tenth of a second after the close, ten Diamond objects are flying under TIP_UI.
        Assert.Equal(10, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Diamond" && t.parent.name == "TIP_UI"));
        Assert.True(Engine.RunUntil(() => world.IsShown("TipsClickAdView")));
        Assert.Equal("恭喜", TextOf(world, "TipsClickAdView/bg/title"));
        Assert.False(world.IsShown("RewardView"));
    });

    [Fact]
    public void StallOffersPlayTheAdAndDoWhatTheyOffer() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld(s =>
        {
            // With no cool-down between videos, the stall's payment video and the unlock video can
            // play back to back.
            s.GameConfig.cVideoCD = 0;
            // Gives the payment video 120 red and 20 pot red; both values come back on the pop-up,
            // the red counter and the server user.
            s.VideoRewards["RewardGetCows"] = new[] { new GameServer.Reward { Red = 120, PotRed = 20 } };
        });
        var user = world.Server.Users.Single();
        // A customer has eaten: the stall offers a bigger payment for a video.
        Assert.True(world.Tap("GameView/SpawnCharacterBtn"));
        var stalls = Object.FindObjectsOfType<GameStallItem>();
        // Waits up to 60 simulated seconds for a stall whose queued customer has finished eating.
        Assert.True(Engine.RunUntil(() => stalls.Any(s => s.queueCharacter.IsNotNull && s.HasEatOver()), 60));
        var stall = stalls.Single(s => s.queueCharacter.IsNotNull);
        Assert.True(world.Tap(stall.name));
        Assert.True(world.Tap("AD_TipView/parent/ADReceive"));
        Assert.True(Engine.RunUntil(() => world.IsShown("RewardView")));
        Assert.Equal("120", TextOf(world, "RewardView/bg/parent/redItem/num"));
        Assert.Equal("120", TextOf(world, "GameView/userData/red/redTex"));
        Assert.Equal((120, 20), (user.Red, user.PotRed));
        Assert.False(world.IsShown("AD_TipView"));
        // Taking the paid-for payment sends the customer away from the stall.
        Assert.False(stall.queueCharacter.IsNotNull);
        Assert.True(world.Tap("RewardView/bg/close"));

        // A locked stall next to an open one offers its unlock for a video.
        Assert.True(world.Tap("ShaoKao/ADUnLockBtn"));
        Assert.Equal("解锁摊位", TextOf(world, "StallADView/parent/Title"));
        Assert.True(world.Tap("StallADView/parent/AdBtn"));
        Assert.True(Engine.RunUntil(() => world.Tips().Contains("摊位成功解锁")));
        Assert.False(world.Find("ShaoKao/LOCK").activeSelf);
        Assert.False(world.IsShown("StallADView"));
        // The unlock used a second video, so the day's count drops to 48, but the red count stays
        // at 120 because an unlock grants no red.
        Assert.Equal((48, 120), (user.RewardRedCount, user.Red));
    });

    [Fact]
    public void AtTheDailyLimitTheTipSaysSoAndNoAdPlays() => Isolated.Run(() =>
    {
        // With one video left today, the first watch uses it and the count falls to 0.
        using var world = Isolated.PlayingWorld(s => s.NewUser.RewardRedCount = 1);
        WatchForDiamonds(world);
        Assert.Equal(0, world.Server.Users.Single().RewardRedCount);
        Assert.True(world.Tap("RewardView/bg/close"));
        Engine.Run(1);
        Assert.True(world.Tap("GameView/userData/coin/coinBtn"));
        Assert.True(world.Tap("ADTipView/parent/ADBtn"));
        Assert.Contains("今日激励视频观看次数已达上限", world.Tips());
        Engine.Run(2);
        // Only the first video played; the second offer ends at the limit tip.
        Assert.Equal(1, Shown("rewarded"));
        Assert.False(world.IsShown("RewardView"));
    });

    [Fact]
    public void HalfAMinuteWithoutATouchOffersAnAdWhoseCloseShowsAFullScreenAd() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld();
        // The start-up pop-ups, one after another.
        foreach (var close in new[] { "SignInView/parent/Close", "APView/bg/rightBtn", "ChipView/parent/CloseBtn", "TurnTableView/parent/Close", "PiggyBankView/parent/CloseBtn", "TurnTableView/parent/Close" })
            Assert.True(world.Tap(close));
        float idleFrom = Time.time;
        Assert.True(Engine.RunUntil(() => world.IsShown("AutoOpenView"), 40));
        // The offer opens 30 to 31 simulated seconds after the last touch.
        Assert.InRange(Time.time - idleFrom, 30, 31);
        Assert.True(world.Tap("AutoOpenView/bg/ADBtn"));
        Assert.True(Engine.RunUntil(() => world.IsShown("RewardView") && !world.IsShown("AutoOpenView")));
        Assert.Equal("80", TextOf(world, "RewardView/bg/parent/redItem/num"));
        Assert.True(world.Tap("RewardView/bg/close"));

        // Every fourth close asks for the full-screen ad: the first ask loads it, the second shows it.
        Engine.SimulatedStep = 0.5f;
        // Eight closes in a row; no interstitial may have shown before any of them, so the one
        // counted after the loop came with the eighth close.
        for (int closes = 1; closes <= 8; closes++)
        {
            Assert.True(Engine.RunUntil(() => world.IsShown("AutoOpenView"), 40));
            Assert.Equal(0, Shown("interstitial"));
            Assert.True(world.Tap("AutoOpenView/bg/close"));
            Engine.Run(1);
        }
        // Exactly one interstitial was shown, and it used the QuanPingIDTopOn placement.
        Assert.Equal(new[] { "interstitial:" + TopOnID.QuanPingIDTopOn }, ATSDKAPI.shown.Where(s => s.StartsWith("interstitial")));
    });

    [Fact]
    public void TheAutoOfferRunsItsFollowUpOnceForAWatchedAd() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld();
        int runs = 0;
        // The counter checks that the follow-up passed to ShowAutoView runs exactly once for a
        // single watched ad.
        GameViewTool.Inst.ShowAutoView(() => runs++);
        Assert.True(world.Tap("AutoOpenView/bg/ADBtn"));
        Assert.True(Engine.RunUntil(() => world.IsShown("RewardView") && !world.IsShown("AutoOpenView")));
        Assert.Equal(1, runs);
    });

    [Fact]
    public void BannersAndInterstitialsShowWithTheirViewsAndReportToTheServer() => Isolated.Run(() =>
    {
        // Every banner and interstitial asked for is shown, and the player taps each.
        using var world = Isolated.PlayingWorld(s =>
        {
            s.GameConfig.cSuperSellInterADRate = 1;
            s.GameConfig.cNormalSellInterADRate = 0;
            s.GameConfig.cVideoCD = 0;
        });
        // With this set, every shown ad is also clicked, so the server gets click reports as well
        // as show reports.
        ATSDKAPI.clickAds = true;
        var user = world.Server.Users.Single();
        Assert.True(world.Tap("GameView/userData/coin/coinBtn"));
        // The middle-height banner stays visible only while ADTipView is open.
        Assert.Contains(TopOnID.bannerInfo[(int)BannerHeightType.Mid], ATBannerAd.Instance.visible);
        Assert.True(world.Tap("ADTipView/parent/CloseBtn"));
        Assert.Empty(ATBannerAd.Instance.visible);
        // The two reports are sent together and may land in either order.
        Assert.True(Engine.RunUntil(() => user.Events.GetValueOrDefault("OnBannerAdClick") == 1 && user.Events.GetValueOrDefault("OnBannerAdShow") == 1));

        // The reward pop-up asks for an interstitial: the first ask loads it, the second shows it.
        for (int i = 0; i < 2; i++)
        {
            WatchForDiamonds(world);
            Assert.True(world.Tap("RewardView/bg/close"));
            Engine.Run(2);
        }
        Assert.Equal(1, Shown("interstitial"));
        Assert.Equal((1, 1), (user.Events["OnInterAdShow"], user.Events["OnInterAdClick"]));

        // A report's reply switches interstitials off.
        user.InterStatus = 0;
        Assert.True(world.Tap("GameView/userData/coin/coinBtn"));
        Assert.True(Engine.RunUntil(() => Global.Inst.userData.sUserData.InterStatus == 0));
        Assert.True(world.Tap("ADTipView/parent/ADBtn"));
        Assert.True(Engine.RunUntil(() => world.IsShown("RewardView")));
        Engine.Run(2);
        // After the switch-off, a further reward close shows no further interstitial.
        Assert.Equal(1, Shown("interstitial"));
    });

    [Fact]
    public void TheServerGrantsAWatchedVideoOnceForItsKeyWhileTodaysCountLasts() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld(s => s.GameConfig.cVideoCD = 0);
        var user = world.Server.Users.Single();
        WatchForDiamonds(world);
        Assert.True(world.Tap("RewardView/bg/close"));

        // The check sent again with the same key is refused.
        RewardUtil.CommonVideoReward(sEventType.GetDiamondRewardVideo, VideoRewardCallBackType.Common, null);
        Engine.Run(2);
        Assert.False(world.IsShown("RewardView"));
        Assert.Equal((150, 49), (user.Diamond, user.RewardRedCount));

        // A video closed before its end asks for nothing.
        ATRewardedVideo.Instance.watchToEnd = false;
        Assert.True(world.Tap("GameView/userData/coin/coinBtn"));
        Assert.True(world.Tap("ADTipView/parent/ADBtn"));
        Assert.True(Engine.RunUntil(() => Closed(world, false) == 1));
        Engine.Run(2);
        Assert.False(world.IsShown("RewardView"));
        Assert.Equal((150, 49), (user.Diamond, user.RewardRedCount));

        // Today's count used up elsewhere: the server refuses what the phone still offers.
        ATRewardedVideo.Instance.watchToEnd = true;
        // The server's count is zeroed behind the client's back, so the client still offers the
        // video.
        user.RewardRedCount = 0;
        Assert.True(world.Tap("GameView/userData/coin/coinBtn"));
        Assert.True(world.Tap("ADTipView/parent/ADBtn"));
        // Two rewarded closes in total: the first watch and this one, which the server refuses.
        Assert.True(Engine.RunUntil(() => Closed(world, true) == 2));
        Engine.Run(2);
        Assert.False(world.IsShown("RewardView"));
        Assert.Equal(150, user.Diamond);
    });

    [Fact]
    public void TheMoreRewardsButtonRestsForItsCycleAndTheCoolDownHoldsTheNextVideo() => Isolated.Run(() =>
    {
        // A 600-second cool-down between videos.
        using var world = Isolated.PlayingWorld(s => s.GameConfig.cVideoCD = 600);
        Assert.True(world.Tap("GameView/ADRewardBtn"));
        Assert.True(Engine.RunUntil(() => world.IsShown("RewardView")));
        Assert.False(world.Find("GameView/ADRewardBtn").activeSelf);
        Assert.True(world.Tap("RewardView/bg/close"));

        // Within cVideoCD (seconds of the phone's clock) another offer plays no video.
        Assert.True(world.Tap("GameView/userData/coin/coinBtn"));
        Assert.True(world.Tap("ADTipView/parent/ADBtn"));
        Engine.Run(2);
        // Still one video: the coin offer inside the cool-down played none.
        Assert.Equal(1, Shown("rewarded"));
        Assert.False(world.IsShown("RewardView"));

        // Five seconds before the button's cycle ends, it is still hidden; within the next ten
        // seconds it comes back.
        Engine.Run(world.Server.Settings.GameConfig.reward_ad_button_cycletime - 5);
        Assert.False(world.Find("GameView/ADRewardBtn").activeSelf);
        Assert.True(Engine.RunUntil(() => world.Find("GameView/ADRewardBtn").activeSelf, 10));
    });
}
