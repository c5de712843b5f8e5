using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZALTANO;

public class LoginTests
{
    /// <summary>Login handed on to GameLoading.LoadLoading: the loading view was asked for.</summary>
    static bool LoadingAskedFor(World world) =>
        UIManager.Inst.HasView("UI/MIDDLE_UI/GameLoadingView") || world.Logged("UI/MIDDLE_UI/GameLoadingView");

    /// <summary>
    /// Reads the string of the Text component at a scene path, for comparing labels with texts the
    /// server sent.
    /// </summary>
    static string TextOf(World world, string path) => world.Find(path).GetComponent<Text>().text;

    static World NewUserAtMainView(Action<GameServer.Settings> settings = null)
    {
        var world = Isolated.NewWorld();
        // Applied before Start so that the start-up requests already see the changed settings.
        settings?.Invoke(world.Server.Settings);
        world.Start();
        Assert.True(Engine.RunUntil(() => world.IsShown("MainView")));
        return world;
    }

    [Fact]
    public void AForcedUpdateDownloadsTheApkForTheInstallerAndCloseQuits() => Isolated.Run(() =>
    {
        using var world = Isolated.NewWorld();
        // With success set to 1 the config reply demands an update; the version view then opens
        // together with the device-ID prompt.
        world.Server.Settings.GameConfig.success = 1;
        world.Start();
        Assert.True(Engine.RunUntil(() => world.IsShown("VerUpdateView") && world.IsShown("APView")));
        Assert.Equal(world.Server.Settings.GameConfig.msg, TextOf(world, "VerUpdateView/bg/msg"));
        // The device-ID prompt is answered first, and both taps must land for the download to
        // start.
        Assert.True(world.Tap("APView/bg/rightBtn"));
        Assert.True(world.Tap("VerUpdateView/bg/updateBtn"));
        Assert.True(Engine.RunUntil(() => AndroidDevice.InstalledApk != null));
        // The download goes to the persistent data folder under this file name; its size, 384 *
        // 1024 = 393216 bytes, shows the whole file was written before the installer was given it.
        Assert.Equal(Path.Combine(Engine.PersistentDataPath, "nndnc1.0.0.apk"), AndroidDevice.InstalledApk);
        Assert.Equal(384 * 1024, new FileInfo(AndroidDevice.InstalledApk).Length);
        Assert.Equal(1, world.Find("VerUpdateView/bg/progressBg/progress").GetComponent<Image>().fillAmount);
        // Two more simulated seconds show that a forced update does not fall through to the login
        // screen.
        Engine.Run(2);
        Assert.False(world.IsShown("MainView"));
        // Close is the only way on, and it quits once one more frame has run.
        Assert.True(world.Tap("VerUpdateView/bg/close"));
        Engine.Frame();
        Assert.True(Engine.HasQuit);
    });

    [Fact]
    public void ThePrivacyAgreementShowsItsPagesAndAcceptContinuesOrRefuseQuits()
    {
        Isolated.Run(() =>
        {
            using var world = Isolated.NewWorld();
            // cPrivacyOpen set to 1 puts the privacy agreement first.
            world.Server.Settings.GameConfig.cPrivacyOpen = 1;
            world.Start();
            Assert.True(Engine.RunUntil(() => world.IsShown("PrivacyAgreementView")));
            // Half a simulated second in, the device-ID prompt is still held back behind the
            // agreement.
            Engine.Run(0.5f);
            Assert.False(world.IsShown("APView"));
            var web = world.Find("PrivacyAgreementView/Description").GetComponent<WebViewBehavior>();
            // The user-agreement button loads the policy address into the web view and scrolls it
            // by script, so the last script run must contain scrollIntoView.
            Assert.True(world.Tap("PrivacyAgreementView/bg/YHXYBtn"));
            Assert.True(web.visibility);
            Assert.Equal("https://privacy.example/privacyPolicy", web.url);
            Assert.Contains("scrollIntoView", web.scripts.Last());
            Assert.True(world.Tap("PrivacyAgreementView/Description/closeWeb"));
            Assert.False(web.visibility);
            // HideBtn accepts: it closes the agreement, lets the device-ID prompt open and saves
            // GETPriv as 1.
            Assert.True(world.Tap("PrivacyAgreementView/bg/HideBtn"));
            Assert.False(world.IsShown("PrivacyAgreementView"));
            Assert.True(world.IsShown("APView"));
            Assert.Equal(1, PlayerPrefs.GetInt("GETPriv"));
            // The stamp of the device-ID step is saved after the agreement, not before it.
            Assert.NotEqual("", PlayerPrefs.GetString("ANDROIDPERMISSIONGETTIME"));
        });
        // The second world refuses instead: CloseBtn quits and saves GETPriv as 2, so the two
        // answers are told apart.
        Isolated.Run(() =>
        {
            using var world = Isolated.NewWorld();
            world.Server.Settings.GameConfig.cPrivacyOpen = 1;
            world.Start();
            Assert.True(Engine.RunUntil(() => world.IsShown("PrivacyAgreementView")));
            Assert.True(world.Tap("PrivacyAgreementView/bg/CloseBtn"));
            Engine.Frame();
            Assert.True(Engine.HasQuit);
            Assert.Equal(2, PlayerPrefs.GetInt("GETPriv"));
        });
    }

    [Fact]
    public void TheDeviceIdPromptAsksThePhoneAndSavesItsOaid() => Isolated.Run(() =>
    {
        using var world = Isolated.NewWorld();
        world.Start();
        Assert.True(Engine.RunUntil(() => world.IsShown("APView")));
        // Without the agreement the prompt opens at once and ANDROIDPERMISSION is saved as 1, but
        // the ID reader has not been called yet.
        Assert.Equal(1, PlayerPrefs.GetInt("ANDROIDPERMISSION"));
        Assert.DoesNotContain("com.bun.miitmdid.DeviceID.getDeviceID", AndroidDevice.Calls);
        // The phone's id reader answers with another id than the one given at launch.
        AndroidDevice.Oaid = "msa-oaid-0002";
        Assert.True(world.Tap("APView/bg/rightBtn"));
        // The saved value differs from the launch id, so it can only have come from the reader
        // call that the tap made.
        Assert.True(Engine.RunUntil(() => PlayerPrefs.GetString("oaid") == "msa-oaid-0002"));
        Assert.False(world.IsShown("APView"));
        Assert.Contains("com.bun.miitmdid.DeviceID.getDeviceID", AndroidDevice.Calls);
    });

    [Fact]
    public void ANewUserLogsInWithWeChatRegistersAndGoesOnToLoading() => Isolated.Run(() =>
    {
        using var world = NewUserAtMainView();
        // A user with no saved token sees the WeChat button fully opaque.
        Assert.Equal(1, world.Find("MainView/WeiXInLogin").GetComponent<CanvasGroup>().alpha);
        Assert.True(world.Tap("MainView/WeiXInLogin"));
        Assert.True(Engine.RunUntil(() => LoadingAskedFor(world)));
        // Exactly one user was registered, and its id, token and nickname are the ones the game
        // saved, with the launch OAID in its device record.
        var user = Assert.Single(world.Server.Users);
        Assert.Equal(user.UserID, PlayerPrefs.GetString("userID"));
        Assert.Equal(user.TokenID, PlayerPrefs.GetString("tokenID"));
        Assert.Equal(user.nickname, PlayerPrefs.GetString("nickName"));
        Assert.Equal(AndroidDevice.Oaid, user.Device["oaid"]);
        // The WeChat head image was saved locally during login.
        Assert.True(File.Exists(Path.Combine(Engine.PersistentDataPath, "WxHeadImg.png")));
        // Game/Share was answered before loading.
        Assert.True(Engine.RunUntil(() => PlayerPrefs.GetString("shareUrl") == world.Server.Url + "invite/" + user.UserID));
    });

    [Fact]
    public void ARefusedWeChatAuthorisationShowsTheTipAndRegistersNobody() => Isolated.Run(() =>
    {
        using var world = NewUserAtMainView();
        // A null code stands for the player refusing authorisation on the phone.
        AndroidDevice.WxCode = null;
        Assert.True(world.Tap("MainView/WeiXInLogin"));
        Assert.True(Engine.RunUntil(() => world.Tips().Contains("登陆失败")));
        // Two more seconds let any late reply arrive before checking that nobody was registered
        // and no user id was saved.
        Engine.Run(2);
        Assert.Empty(world.Server.Users);
        Assert.Equal("", PlayerPrefs.GetString("userID"));
        Assert.False(LoadingAskedFor(world));
    });

    [Fact]
    public void AWeChatCodeThatIsRefusedShowsTheTipAndRegistersNobody() => Isolated.Run(() =>
    {
        using var world = NewUserAtMainView();
        AndroidDevice.WxCode = "used code";
        Assert.True(world.Tap("MainView/WeiXInLogin"));
        Assert.True(Engine.RunUntil(() => world.Tips().Contains("登陆失败")));
        Assert.Empty(world.Server.Users);
        Assert.False(LoadingAskedFor(world));
    });

    [Fact]
    public void AReturningUserLogsInWithItsSavedTokenWithoutWeChatAndAWrongTokenIsRefused()
    {
        Isolated.Run(() =>
        {
            // No using here: the world is disposed by hand before its data path is handed on.
            var world = NewUserAtMainView();
            world.Tap("MainView/WeiXInLogin");
            Assert.True(Engine.RunUntil(() => LoadingAskedFor(world)));
            world.Dispose();
            // AppContext lives in the core library that every load context shares, so this value
            // outlives the run and reaches the next Isolated.Run.
            AppContext.SetData("LoginTests.data", Engine.PersistentDataPath);
        });
        Isolated.Run(() =>
        {
            // Reopens the first run's data folder, so PlayerPrefs still hold its token.
            using var world = new World((string)AppContext.GetData("LoginTests.data"), 1 / 30f);
            // Read before Start, so it can be compared with the token after the token login.
            string token = PlayerPrefs.GetString("tokenID");
            world.Start();
            Assert.True(Engine.RunUntil(() => LoadingAskedFor(world)));
            // Checked on the MainView prefab held by UIManager: a saved-token start hides the
            // WeChat button (alpha 0) and never calls the WeChat bridge.
            Assert.Equal(0, ZALTANO.UIManager.Inst.GetViwePrefab("UI/BASE_UI/MainView").Find("WeiXInLogin").GetComponent<CanvasGroup>().alpha);
            Assert.DoesNotContain("com.YX.DBJ.WXBridge.AuthronizeWX", AndroidDevice.Calls);
            var user = Assert.Single(world.Server.Users);
            // The token login keeps the token; it is not reissued.
            Assert.Equal(token, user.TokenID);
            Assert.Equal(token, PlayerPrefs.GetString("tokenID"));
            // The server is back on its address, so the head image that the first start saved still loads.
            Assert.True(Engine.RunUntil(() => world.Find("GameView/userData/exp/icon/headicon")?.GetComponent<Image>().sprite != null, 60));
        });
        Isolated.Run(() =>
        {
            using var world = new World((string)AppContext.GetData("LoginTests.data"), 1 / 30f);
            // A token the server does not hold, set before Start so that the token login sends it.
            PlayerPrefs.SetString("tokenID", "0123456789abcdef");
            world.Start();
            Assert.True(Engine.RunUntil(() => world.IsShown("MainView")));
            // Three seconds without loading show that the token was refused, and the server's own
            // token is not replaced by the wrong one.
            Engine.Run(3);
            Assert.False(LoadingAskedFor(world));
            Assert.NotEqual("0123456789abcdef", Assert.Single(world.Server.Users).TokenID);
            // The refused player logs in with WeChat again.
            Assert.Equal(1, world.Find("MainView/WeiXInLogin").GetComponent<CanvasGroup>().alpha);
            // A fresh WeChat login leaves one user on the server, and the token it saves is that
            // user's.
            Assert.True(world.Tap("MainView/WeiXInLogin"));
            Assert.True(Engine.RunUntil(() => LoadingAskedFor(world)));
            Assert.Equal(Assert.Single(world.Server.Users).TokenID, PlayerPrefs.GetString("tokenID"));
        });
    }

    [Fact]
    public void TheRealNameCheckRetriesOnNoMatchGoesOnForAnAdultAndQuitsForAMinor()
    {
        Isolated.Run(() =>
        {
            // With NewUser.Adult set to -1 the login stops at the real-name view.
            using var world = NewUserAtMainView(s => s.NewUser.Adult = -1);
            world.Tap("MainView/WeiXInLogin");
            Assert.True(Engine.RunUntil(() => world.IsShown("SMRZView")));
            world.Type("SMRZView/bg/name/InputField", "张三");
            world.Type("SMRZView/bg/idcard/InputField", "110105194912310021");
            Assert.True(world.Tap("SMRZView/bg/rightBtn"));
            Assert.True(Engine.RunUntil(() => world.Tips().Contains("身份信息不匹配，请重试")));
            // A no-match reply empties the id field, so the retry types both fields again.
            Assert.Equal("", world.Find("SMRZView/bg/idcard/InputField").GetComponent<InputField>().text);
            world.Type("SMRZView/bg/name/InputField", "张三");
            world.Type("SMRZView/bg/idcard/InputField", "11010519491231002X");
            Assert.True(world.Tap("SMRZView/bg/rightBtn"));
            Assert.True(Engine.RunUntil(() => LoadingAskedFor(world)));
            Assert.False(world.IsShown("SMRZView"));
            // The accepted card stores Adult as 1 on the server and lets loading start.
            Assert.Equal(1, Assert.Single(world.Server.Users).Adult);
        });
        Isolated.Run(() =>
        {
            // The second world types a card that is taken as a minor's.
            using var world = NewUserAtMainView(s => s.NewUser.Adult = -1);
            world.Tap("MainView/WeiXInLogin");
            Assert.True(Engine.RunUntil(() => world.IsShown("SMRZView")));
            world.Type("SMRZView/bg/name/InputField", "李四");
            world.Type("SMRZView/bg/idcard/InputField", "110105201501010033");
            world.Tap("SMRZView/bg/rightBtn");
            // The quit view replaces the real-name view, and loading is never asked for.
            Assert.True(Engine.RunUntil(() => world.IsShown("SMRZQUITView")));
            Assert.False(world.IsShown("SMRZView"));
            Assert.False(LoadingAskedFor(world));
            Assert.True(world.Tap("SMRZQUITView/bg/rightBtn"));
            Engine.Frame();
            Assert.True(Engine.HasQuit);
        });
    }
}
