/*
 * Boots the game. Init requests the game configuration from the server and waits until
 * InitGameConfig accepts it, then opens the main view and applies the music and sound settings.
 * InitGameConfig stores the config in Global, offers an APK update when success is 1, may start
 * the native SDK, and then runs the privacy and permission step in ShowQuanXianPA. ShowQuanXianPA
 * uses the OAIDHelper created by InitAsObjCall, so InitAsObjCall must run first. The
 * getGameConfigTrue flag is the only link between the HTTP callback and the waiting Init.
 */
using ZALTANO;
using Fram;
using System;
using System.Threading.Tasks;
using UnityEngine;

public sealed class GameInit
{
    OAIDHelper oadiSdk;

    /// <summary>
    /// On error JSON (the no-network tip is shown) or a required update, getGameConfigTrue is never
    /// set, so Init does not get past the wait.
    /// </summary>
    public async Task Init()
    {
        
        MonoSingletonAutoAdd<HttpManager>.Inst.Retry = 99;
        // Without client data the query carries the channel; otherwise it carries the stored
        // UserID. Both put TimeUtil.GetTimeStamp() right after the base URL and use InitGameConfig
        // as the callback.
        if (Global.Inst.IsNotHaveClientData)
        {
            MonoSingletonAutoAdd<HttpManager>.Inst.GetServerData(
           string.Format("{0}{1}&game_ver={2}&channel={3}",
           SAccount.requestGameConfigurationSheet, TimeUtil.GetTimeStamp(), Global.Inst.version_Game, Global.Inst.channel)
           , InitGameConfig, false);
        }
        else
        {
            MonoSingletonAutoAdd<HttpManager>.Inst.GetServerData(
           string.Format("{0}{1}&game_ver={2}&UserID={3}",
           SAccount.requestGameConfigurationSheet, TimeUtil.GetTimeStamp(), Global.Inst.version_Game, ClientUserAndToken.UserID)
           , InitGameConfig, false);
        }

        await new WaitUntil(() => getGameConfigTrue);

        // The same IsNotHaveClientData flag that chose the query is passed on to the main view.
        UIManager.Inst.ShowViewWithListener("UI/BASE_UI/MainView", EventMsgID.EVENT_GAME_LOGINBTN, Global.Inst.IsNotHaveClientData);
        if (Global.Inst.musicOn)
        {
            MonoSingletonAutoAdd<AudioManager>.Inst.PlayBG(BGAudio.BGM);
        }
        // Sound is only on or off: volume 1 when soundOn, else 0.
        MonoSingletonAutoAdd<AudioManager>.Inst._defaultVolume = Global.Inst.soundOn ? 1 : 0;
    }


    private static void InitAliSDK()
    {
        Debug.Log(": 初始化 InitAliSDK");
        Unity2AsBridge.GetUnityActInstanceWx().CallStatic("Initsdk", Unity2AsBridge.getUnityActInstance());
    }
    void InitGameConfig(HttpCallBackArgs args)
    {
        // The start-up no-network image is hidden before any check, so it stays hidden even when
        // the error tip is shown next.
        UIManager.Inst.StartNoNetImg.SetActive(false);

        // apkPath is stored before the error check so updateCallBack can later install from it.
        apkPath = PlatformPathUtil.GetVersionPath();
        if (args.ErrorJson) { UIManager.Inst.ShowView("UI/TIP_UI/MainViewTipNoNet"); return; }
        Global.Inst.gameConfig = args.Json2TFirst<GameConfigSheet>();
    
        // Only success == 1 hands updateCallBack to the update view; any other value releases the
        // wait in Init.
        if (Global.Inst.gameConfig.success == 1)
        {
            callBack = updateCallBack;
            Debug.Log("需要更新");
           UIManager.Inst.ShowViewWithListener("UI/TOP_UI_UP/VerUpdateView", EventMsgID.EVENT_UPDATE_GAME, Global.Inst.gameConfig.apk_url, Global.Inst.gameConfig.msg,callBack, apkPath);
        }
        else
        {
            getGameConfigTrue = true;
        }
        // The SDK and privacy steps below run whether or not an update is pending.
        if (Global.Inst.gameConfig.aliyun_protected_open == 1)
        {
            InitAliSDK();
        }

        // With cPrivacyOpen == 1 the permission step waits behind the privacy view, which gets
        // ShowQuanXianPA as its callback; otherwise it runs at once.
        if (Global.Inst.gameConfig.cPrivacyOpen==1)
        {
            GameViewTool.Inst.ShowPA_View("ttt", ShowQuanXianPA);
        }
        else
        {
            ShowQuanXianPA();
        }
    }
    private bool getGameConfigTrue;

    private System.Action callBack;
    private string apkPath;
    private void updateCallBack()
    {
        // Hands the APK at apkPath to a Java installer class together with the current Unity
        // activity, so this only works on the Android runtime.
        AndroidJavaObject installer = new AndroidJavaObject("com.zaltano.unityinstall.UnityInstall");

        Debug.Log("UNITYAPPPPPPPPP     " + apkPath);

        installer.Call("InstallApk", Unity2AsBridge.getUnityActInstance(), apkPath);
    }

    /// <summary>
    /// For a returning user, or one with ANDROIDPERMISSION == 1, InitOaid re-runs when no time is
    /// stored or the stored time is not the same day as now. For example, a stored time from
    /// yesterday triggers InitOaid and sets getPermission to now, while a time from today is kept.
    /// Other users get the permission view with oadiSdk. Either way getPermission is saved back
    /// afterwards.
    /// </summary>
    private void ShowQuanXianPA()
    {
        if (!Global.Inst.IsNotHaveClientData || DataManager.Inst.GetIntValue("ANDROIDPERMISSION", 0) == 1)
        {
                string GET_DATA_TIME = DataManager.Inst.GetStringValue("ANDROIDPERMISSIONGETTIME", string.Empty);
                if (GET_DATA_TIME != string.Empty)
                {
                    Global.Inst.getPermission = GET_DATA_TIME;
                    DateTime myTime = TimeUtil.StampToDateTime(Global.Inst.getPermission);
                    DateTime nowTime = DateTime.Now;
                    if (!TimeUtil.IsOneDay(myTime, nowTime))
                    {
                        oadiSdk.InitOaid();
                        Global.Inst.getPermission = TimeUtil.GetTimeStamp().ToString();
                    }
                }
                else
                {
                    oadiSdk.InitOaid();
                    Global.Inst.getPermission = TimeUtil.GetTimeStamp().ToString();
                }
          
        }
        else
        {
            // The timestamp is taken before the view opens, so it is saved even if the user never
            // answers.
            Global.Inst.getPermission = TimeUtil.GetTimeStamp().ToString();
            UIManager.Inst.ShowViewWithListener("UI/TOP_UI_UP/APView", EventMsgID.EVENT_AP, oadiSdk);
        }
        DataManager.Inst.SaveStringValue("ANDROIDPERMISSIONGETTIME", Global.Inst.getPermission);
    }

    /// <summary>
    /// Creates the GameObjects that receive native messages and reads the MAC through the bridge.
    /// oadiSdk is set only here and is needed by ShowQuanXianPA.
    /// </summary>
    public void InitAsObjCall()
    {
        GameObject handler = new GameObject("DDS_MSG");
        handler.AddComponent<ReceiveAndroidToUnityMsg>();
        GameObject gameObject = new GameObject("AliSDK");
        gameObject.AddComponent<RevData>();
        string macStr = Unity2AsBridge.GetUnityActInstanceWx().CallStatic<string>("getMacAddress");
        PhoneConfig.Mac = macStr;
        
        Debug.Log(macStr + "获取MAC");
        GameObject middle = new GameObject("HuaWei");
        middle.AddComponent<GetOaid>();
        middle.AddComponent<DeviceIDHelperObject>();
        oadiSdk = middle.AddComponent<OAIDHelper>();
    }
}
