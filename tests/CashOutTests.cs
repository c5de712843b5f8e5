/*
 * Tests the cash-out tiers, the withdrawal records, the profile, the audio switches and the invite
 * flow on a simulated world. Each test seeds the server user, for example with red or withdrawals,
 * then opens the tier list through OpenTiers, which waits until tier "10" has been built. Tiers
 * are reached by id through TixianManager's item manager, and their texts are read with the Text
 * helper. Two of the tests use two Isolated.Run calls in a row: one to carry saved data into a
 * second start of the game, the other to play two separately configured worlds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fram;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZALTANO;

public class CashOutTests
{
    [Fact]
    public void ATierTapWithdrawsItFromRedAndShowsItUnderReview() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld();
        var user = world.Server.Users.Single();
        // The red is set on the server before the view opens; 5000 red shows as 0.50, which is
        // 10000 red per unit of money.
        user.Red = 5000;
        OpenTiers(world, "GameView/userData/red/redBtn");
        Assert.Equal("5000", Text(world.Find("TiXianView/parent/bg/RedBg/RedTx")));
        Assert.Equal("0.50", Text(world.Find("TiXianView/parent/bg/MoneyBg/MoneyTx")));
        Assert.Equal(("0.10", "1"), (Text(Tier("10"), "money"), Text(Tier("10"), "count")));

        Assert.True(Engine.Tap(Tier("10")));
        Assert.True(Engine.RunUntil(() => world.Tips().Contains("提现申请已提交，请等待审核")));
        Assert.Equal(("审核中....", "0"), (Text(Tier("10"), "money"), Text(Tier("10"), "count")));
        Assert.False(Tier("10").GetComponent<Button>().interactable);
        // The 0.10 tier costs 1000 red, taking 5000 down to 4000 on both the cash-out view and the
        // game view.
        Assert.Equal("4000", Text(world.Find("TiXianView/parent/bg/RedBg/RedTx")));
        Assert.Equal("4000", Text(world.Find("GameView/userData/red/redTex")));
        var withdrawal = Assert.Single(user.Withdrawals);
        // The server stores the amount in hundredths, so 10 is the 0.10 tier.
        Assert.Equal((10, 10, 41, 4000), (withdrawal.id, withdrawal.amount, withdrawal.status, user.Red));
    });

    /// <summary>Opened from the profile; the money is floored on the cash-out view and rounded on the profile.</summary>
    [Fact]
    public void ATierNeedsEnoughRedACountLeftAndNoWithdrawalUnderReview() => Isolated.Run(() =>
    {
        // 2099 red shows as 0.21 on the profile (0.2099 rounded) and as 0.20 on the cash-out view
        // (floored).
        using var world = Isolated.PlayingWorld(s => s.NewUser.Red = 2099);
        var user = world.Server.Users.Single();
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        // Today's withdrawal on tier 10 uses up that tier's daily count.
        user.Withdrawals.Add(new GameServer.Withdrawal { id = 10, amount = 10, optime = now, status = 23 });
        // A withdrawal on tier 12 from the day before keeps that tier under review.
        user.Withdrawals.Add(new GameServer.Withdrawal { id = 12, amount = 100, optime = now - 86400 });
        Assert.True(world.Tap("GameView/userData/exp"));
        Assert.Equal("0.21", Text(world.Find("UserInfoView/parent/Red/Rmb")));
        OpenTiers(world, "UserInfoView/parent/Red/RedBtn");
        Assert.Equal("0.20", Text(world.Find("TiXianView/parent/bg/MoneyBg/MoneyTx")));
        Assert.Equal(new[] { "无法提现", "0.30", "审核中....", "5.00", "20.00" }, new[] { "10", "11", "12", "13", "14" }.Select(id => Text(Tier(id), "money")));

        Engine.Tap(Tier("10"));
        Assert.Contains("当日0.10元的提现次数已用完", world.Tips());
        Engine.Tap(Tier("11"));
        // Tier 11 pays 0.30 and so needs 3000 red, more than the 2099 the user has.
        Assert.Contains("红包数量不足以体现", world.Tips());
        // Under review since yesterday: disabled though today's count is left.
        Assert.Equal("1", Text(Tier("12"), "count"));
        Assert.False(Tier("12").GetComponent<Button>().interactable);
        // Tapping the disabled tier adds no withdrawal and takes no red.
        Engine.Tap(Tier("12"));
        Engine.Run(1);
        Assert.Equal(2, user.Withdrawals.Count);
        Assert.Equal(2099, user.Red);
    });

    /// <summary>Each tier of the list is tapped by the path that `views` prints for it.</summary>
    [Fact]
    public void EachTierIsTappedByItsPrintedPath() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld(s => s.NewUser.Red = 1500);
        OpenTiers(world, "GameView/userData/red/redBtn");
        // The "#n" suffix picks the nth object of that name, counting from 1; "#1" is tier 10 and
        // "#2" is tier 11, the 0.30 tier.
        const string tier = "TiXianView/parent/AllItem/ItemParent/Items(Clone)#1/BtnItem(Clone)#";
        // Substring(11) drops the leading "TiXianView/", since Views prints each path without the
        // view's own name.
        Assert.Contains(tier.Substring(11) + "2/money: 0.30", world.Views());
        Assert.True(world.Tap(tier + "2"));
        Assert.Contains("红包数量不足以体现", world.Tips());
        Assert.True(world.Tap(tier + "1"));
        // 1500 red covers the 1000 that tier 10 costs, so the request goes through.
        Assert.True(Engine.RunUntil(() => world.Tips().Contains("提现申请已提交，请等待审核")));
    });

    [Fact]
    public void AnUpdatedTierSheetRebuildsTheTiers() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld(s => s.NewUser.Red = 5000);
        OpenTiers(world, "GameView/userData/red/redBtn");
        // A sheet holding only tier 20, with amount 50, which shows as 0.50.
        var tier = new Dictionary<string, float> { ["id"] = 20, ["amount"] = 50, ["isTrue"] = 1, ["levelLimit"] = 0, ["needCheck"] = 0, ["sort"] = 1, ["txLimit"] = 1, ["videoCountLimit"] = 0, ["txCount"] = 1 };
        TixianManager.Inst.m_tIXianItemMgr.RefreshItemsData(new TXConfigSheet { commonconfig = new[] { tier } });
        Assert.Equal(1, TixianManager.Inst.m_tIXianItemMgr.totalCount);
        Assert.Equal(("0.50", "1"), (Text(Tier("20"), "money"), Text(Tier("20"), "count")));
        // The rebuild leaves only the new tier's item under ItemParent.
        Assert.Single(world.Find("TiXianView/parent/AllItem/ItemParent").GetComponentsInChildren<TiXianBtnItem>());
    });

    [Fact]
    public void TheRecordsListEachWithdrawalAndTheTotal() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld();
        var user = world.Server.Users.Single();
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        user.Withdrawals.Add(new GameServer.Withdrawal { id = 10, amount = 10, optime = now - 60 });
        user.Withdrawals.Add(new GameServer.Withdrawal { id = 11, amount = 30, optime = now });
        OpenTiers(world, "GameView/userData/red/redBtn");
        Assert.True(world.Tap("TiXianView/parent/RecordData"));
        Assert.True(Engine.RunUntil(() => world.Find("PersonalRecordingView/parent/HasData")?.activeSelf == true));
        var rows = world.Find("PersonalRecordingView/parent/RecordList/Viewport/Content").GetComponentsInChildren<Recorditem>();
        // The newest withdrawal comes first, and each amount is shown in hundredths plus the
        // currency sign.
        Assert.Equal(new[] { "0.30元", "0.10元" }, rows.Select(r => Text(r.gameObject, "money")));
        Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(now).LocalDateTime.ToString("yyyy-MM-dd HH:mm:ss"), Text(rows[0].gameObject, "time"));
        // The total of 0.10 and 0.30 is printed as 0.4, without a trailing zero.
        Assert.Equal("0.4", Text(world.Find("PersonalRecordingView/parent/AllMoney")));
    });

    [Fact]
    public void TheProfileShowsThePlayerAndOpensThePrivacyPage() => Isolated.Run(() =>
    {
        using var world = Isolated.PlayingWorld(s => s.NewUser.Red = 12345);
        var user = world.Server.Users.Single();
        Assert.True(world.Tap("GameView/userData/exp"));
        var view = world.Find("UserInfoView");
        // 12345 red shows on the profile as 1.23.
        Assert.Equal(new[] { user.nickname, "ID:" + user.UserID, "LV:1", "12345", "1.23", "V1.0.0" },
            new[] { "parent/user/UserName", "parent/user/UserId", "parent/user/Level", "parent/Red/Redbg/Text", "parent/Red/Rmb", "parent/BottomPanel/Version" }
                .Select(p => Text(view, p)));
        // The head icon's sprite arrives later, so the test waits for it.
        Assert.True(Engine.RunUntil(() => view.transform.Find("parent/user/Headbg/HeadIcon").GetComponent<Image>().sprite != null));

        var web = view.transform.Find("Description").GetComponent<WebViewBehavior>();
        Assert.True(world.Tap("UserInfoView/parent/BottomPanel/ProvacyPolicy"));
        Assert.True(web.visibility);
        Assert.Equal("https://privacy.example/privacyPolicy", web.url);
        Assert.True(world.Tap("UserInfoView/Description/closeWeb"));
        Assert.False(web.visibility);
        Assert.False(world.Find("UserInfoView/Description/closeWeb").activeSelf);
    });

    [Fact]
    public void MusicAndSoundSwitchOffAndStayOffAfterARestart()
    {
        Isolated.Run(() =>
        {
            // This world is disposed by hand, not with using, so that the data path can be saved
            // afterwards for the second run.
            var world = Isolated.PlayingWorld();
            var bgm = AudioManager.Inst.GetComponents<AudioSource>()[0];
            Assert.True(bgm.isPlaying);
            world.Tap("GameView/userData/exp");
            Assert.True(world.Tap("UserInfoView/parent/MusicAbout/MusicBtn"));
            Assert.True(world.Tap("UserInfoView/parent/MusicAbout/SoundBtn"));
            Assert.False(bgm.isPlaying);
            Assert.Equal(0, AudioManager.Inst._defaultVolume);
            Assert.Equal((0, 0), (PlayerPrefs.GetInt("musicOn"), PlayerPrefs.GetInt("soundOn")));
            world.Dispose();
            AppContext.SetData("CashOutTests.data", Engine.PersistentDataPath);
        });
        Isolated.Run(() =>
        {
            // A fresh game started on the first run's data path, with 1/30 second frames, must
            // read the switches back as off.
            using var world = new World((string)AppContext.GetData("CashOutTests.data"), 1 / 30f);
            world.Start();
            Assert.True(Engine.RunUntil(() => world.IsShown("MainView")));
            Assert.False(Global.Inst.musicOn || Global.Inst.soundOn);
            Assert.False(AudioManager.Inst.GetComponents<AudioSource>()[0].isPlaying);
            Assert.Equal(0, AudioManager.Inst._defaultVolume);
        });
    }

    [Fact]
    public void InviteSharesThePictureOnceTheQrCodeIsMadeOrOpensTheInviteView()
    {
        Isolated.Run(() =>
        {
            using var world = Isolated.PlayingWorld();
            Assert.True(world.Tap("GameView/InviteBtn"));
            // Tapping before the share picture is ready only shows a tip.
            Assert.Contains("分享还未准备好，请稍后再试", world.Tips());
            Assert.True(Engine.RunUntil(() => Global.Inst.isReady));
            Assert.True(world.Tap("GameView/InviteBtn"));
            Assert.True(world.IsShown("ShareView"));
            Assert.Equal(world.Server.Users.Single().nickname, Text(world.Find("ShareView/parent/Pic/userName")));
            Assert.NotNull(world.Find("ShareView/parent/Pic/headbg/headIcon1").GetComponent<RawImage>().texture);
            Assert.NotNull(world.Find("ShareView/parent/Pic/headicon2bg/headicon2").GetComponent<RawImage>().texture);
            string picture = Path.Combine(Engine.PersistentDataPath, "onMobileSavedScreen.png");
            Assert.True(Engine.RunUntil(() => File.Exists(picture)));
            world.Tap("ShareView/parent/Btn_bg/WX");
            world.Tap("ShareView/parent/Btn_bg/FirendCircle");
            // WX shares with "0" and the friend circle with "1", both sending the saved picture.
            Assert.Equal(new[] { ("0", picture), ("1", picture) }, AndroidDevice.Shares);
        });
        Isolated.Run(() =>
        {
            using var world = Isolated.PlayingWorld(s =>
            {
                // With sharing turned on, the invite button opens InviteRewardView, which shows
                // the user's three invites, and not the share view.
                s.GameConfig.cShareOpen = 1;
                s.NewUser.ShareUserCount = 3;
            });
            Assert.True(world.Tap("GameView/InviteBtn"));
            Assert.Equal("3", Text(world.Find("InviteRewardView/parent/CountTx")));
            Assert.True(world.Tap("InviteRewardView/parent/CloseBtn"));
            Assert.False(world.IsShown("InviteRewardView"));
        });
    }

    [Fact]
    public void InviteOpensTheShareViewWithoutAHeadImage() => Isolated.Run(() =>
    {
        // The head image was not downloaded.
        using var world = Isolated.PlayingWorld();
        // Without the downloaded head image, headIcon1 gets no texture, while headicon2 still gets
        // one.
        File.Delete(Path.Combine(Engine.PersistentDataPath, "WxHeadImg.png"));
        Assert.True(world.Tap("GameView/InviteBtn"));
        Assert.True(Engine.RunUntil(() => Global.Inst.isReady));
        Assert.True(world.Tap("GameView/InviteBtn"));
        Assert.True(world.IsShown("ShareView"));
        Assert.Null(world.Find("ShareView/parent/Pic/headbg/headIcon1").GetComponent<RawImage>().texture);
        Assert.NotNull(world.Find("ShareView/parent/Pic/headicon2bg/headicon2").GetComponent<RawImage>().texture);
    });

    static void OpenTiers(World world, string button)
    {
        Assert.True(world.Tap(button));
        Assert.True(Engine.RunUntil(() => TixianManager.Inst.m_tIXianItemMgr.GetTrans("10") != null));
    }

    /// <summary>
    /// Assumes the tier exists; an unknown id fails with a null reference on GetTrans's result.
    /// </summary>
    static GameObject Tier(string id) => TixianManager.Inst.m_tIXianItemMgr.GetTrans(id).gameObject;

    /// <summary>
    /// With no path it reads the object's own Text; with a path it reads the child's Text.
    /// </summary>
    static string Text(GameObject go, string path = null) => (path == null ? go.transform : go.transform.Find(path)).GetComponent<Text>().text;
}
