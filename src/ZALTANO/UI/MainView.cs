/*
 * Runs the login screen. It listens for EVENT_GAME_LOGINBTN, and RefreshLoginBTN either shows and
 * binds the WeChat login button or hides it and posts the stored user info to the server. The
 * reply goes to InitGameConfigNoClientData, which stores the user sheet and the user and token
 * IDs, then branches on the Adult field. Values 0 and -1 open real-name views. For 1, it checks
 * the account status, loads a reward video, sets the server and last-login times, and, if the
 * account is not blocked, either starts WeChat login (no client data) or sets ad custom data,
 * requests the invite and opens GameLoading.
 */
using UnityEngine;
using UnityEngine.UI;
using Fram;

using Spine.Unity;
namespace ZALTANO.UI
{
    /// <summary>
    /// 游戏的初始界面
    /// </summary>
    [BindPrefab(UIPath.MAINVIEW, PrefabType.BaseUI)]
    public class MainView : ViewBase
    {       
        Button Login;
        InputField inputField1, inputField2;

        void CallBackFun(HttpCallBackArgs args)
        {
            Debug.LogError(args.Value);
        }

        void RefreshLoginBTN(object[] obj)
        {
            // obj[0] must be a boxed bool, or the cast throws.
            bool isShow = (bool)obj[0];
            // Only the alpha changes here; the button's interactable flag is left as it is.
            Login.GetComponent<CanvasGroup>().alpha = isShow ? 1f : 0f;
            if (isShow)
            {
                

                // The handler is bound each time a true event arrives. It turns the button off
                // before starting WeChat login so that repeated taps do not start more logins.
                ExtendUtil.ButtonAction(transform, "WeiXInLogin", () =>
                {
                    Login.interactable = false;
                    Login.interactable = false;
                    MonoSingletonAutoAdd<WXLogin>.Inst.LoginWx();
                });

            }
            else
            {
                UserInfoJsonDic data = new UserInfoJsonDic(true);
                // The user info JSON is appended to the postUserInfo path, and the reply is
                // handled by InitGameConfigNoClientData.
                MonoSingletonAutoAdd<HttpManager>.Inst.GetServerData(SAccount.postUserInfo + data.jsonDataStr, InitGameConfigNoClientData, false);
            }



        }

        /// <summary>
        /// Unlike InitGameConfigNoClientData, this handler only returns on ErrorJson, sets no Retry,
        /// loads no video, and does nothing when there is no client data.
        /// </summary>
        void Cb(HttpCallBackArgs httpCallBackArgs)
        {
            Debug.Log("调去配置 " + httpCallBackArgs.Value);
            if (httpCallBackArgs.ErrorJson)
            {
                return;
            }
            Global.Inst.userData.sUserData = httpCallBackArgs.Json2TFirst<UserInfoSheet>();

            ClientUserAndToken.UserID = Global.Inst.userData.sUserData.UserID;
            ClientUserAndToken.TokenID = Global.Inst.userData.sUserData.TokenID;
            int isSMRZ = Global.Inst.userData.sUserData.Adult;//是否实名认证
            // 0 opens SMRZQUITVIEW, -1 opens SMRZVIEW and 1 goes on to log in; any other value
            // does nothing.
            switch (isSMRZ)
            {
                case 0:
                    NormalSingleton<UIManager>.Inst.ShowView(UIPath.SMRZQUITVIEW);
                    break;
                case -1:
                    NormalSingleton<UIManager>.Inst.ShowView(UIPath.SMRZVIEW);
                    break;
                case 1://不需要实名认证
                    int status = Global.Inst.userData.sUserData.status;
                    var popUpContent = NormalSingleton<Fram.Global>.Inst.userData.sUserData.popUpContent;
                    // The times and red reward count below are set even when the account is
                    // blocked; only the login step waits on isBlocked.
                    var isBlocked = NormalSingleton<GameViewTool>.Inst.CheckUserStatus(status, popUpContent);

                    Global.Inst.SetChannelTopOn();
                    // long.Parse throws if the server sends a time that is not a plain integer.
                    TimeUtil.currentServerTime = long.Parse(Global.Inst.userData.sUserData.ServerTime);
                    TimeUtil.lastLoginTime = long.Parse(Global.Inst.userData.sUserData.LastLoginTime);



                    Global.Inst.rewardRedCount = Global.Inst.userData.sUserData.RewardRedCount;
                    Debug.Log("调去配置 " + Global.Inst.userData.sUserData.UserID);
                    if (!isBlocked)
                    {
                        if (!Global.Inst.IsNotHaveClientData)
                        {
                            NormalSingleton<TopOnInit>.Inst.SetCustomData(Global.Inst.userData.sUserData.quality, Global.Inst.userData.sUserData.RiskLevel, Global.Inst.userData.sUserData.customfield1, Global.Inst.userData.sUserData.customfield2, Global.Inst.userData.sUserData.customfield3);
                            RequestWeb.RequestInvite();
                            LoginGame();
                        }
                    }

                    break;
            }


        }
        void InitGameConfigNoClientData(HttpCallBackArgs args)
        {
            // Retry is copied before the response is parsed. On ErrorJson (a refused token) the
            // WeChat login button is shown instead.
            MonoSingletonAutoAdd<HttpManager>.Inst.Retry = Global.Inst.Retry;
            Debug.Log("调去配置************************************* " + args.Value);
            if (args.ErrorJson)
            {
                RefreshLoginBTN(new object[] { true });
                return;
            }
            // The first entry of the reply's JSON is taken as the user sheet and replaces the
            // stored one.
            Global.Inst.userData.sUserData = args.Json2TFirst<UserInfoSheet>();


            ClientUserAndToken.UserID = Global.Inst.userData.sUserData.UserID;
            ClientUserAndToken.TokenID = Global.Inst.userData.sUserData.TokenID;

            int isSMRZ = Global.Inst.userData.sUserData.Adult;//是否实名认证

            switch (isSMRZ)
            {
                case 0:
                    NormalSingleton<UIManager>.Inst.ShowView(UIPath.SMRZQUITVIEW);
                    break;
                case -1:
                    NormalSingleton<UIManager>.Inst.ShowView(UIPath.SMRZVIEW);
                    break;
                case 1://不需要实名认证
                    int status = Global.Inst.userData.sUserData.status;
                    var popUpContent = NormalSingleton<Fram.Global>.Inst.userData.sUserData.popUpContent;
                    var isBlocked = NormalSingleton<GameViewTool>.Inst.CheckUserStatus(status, popUpContent);
                    // A reward video starts loading before the status check decides whether login
                    // goes on.
                    NormalSingleton<RewardAd>.Inst.loadVideo();
                    Global.Inst.SetChannelTopOn();
                    TimeUtil.currentServerTime = long.Parse(Global.Inst.userData.sUserData.ServerTime);
                    TimeUtil.lastLoginTime = long.Parse(Global.Inst.userData.sUserData.LastLoginTime);



                    Global.Inst.rewardRedCount = Global.Inst.userData.sUserData.RewardRedCount;
                    if (!isBlocked)
                    {
                        // With no client data stored locally, WeChat login is started again
                        // instead of entering the game.
                        if (Global.Inst.IsNotHaveClientData)
                        {
                            Debug.Log("无数据");
                            MonoSingletonAutoAdd<WXLogin>.Inst.LoginWx();
                        }
                        else
                        {
                            NormalSingleton<TopOnInit>.Inst.SetCustomData(Global.Inst.userData.sUserData.quality, Global.Inst.userData.sUserData.RiskLevel, Global.Inst.userData.sUserData.customfield1, Global.Inst.userData.sUserData.customfield2, Global.Inst.userData.sUserData.customfield3);
                            RequestWeb.RequestInvite();
                            LoginGame();
                        }

                    }

                    break;
            }


        }
        protected override void InitChild()
        {
            InitComponent();
            // Registered after InitComponent so that Login is already found when the event
            // arrives.
            NormalSingleton<MessageManager>.Inst.AddListener(EventMsgID.EVENT_GAME_LOGINBTN, RefreshLoginBTN);

        }
        void InitComponent()
        {
            Login = Util.Get("WeiXInLogin").Btn;            
            if (!Debug.isDebugBuild)
            {
                // The openid and unionid objects stay visible only in debug builds.
                Util.Get("openid").Go.SetActive(false);
                Util.Get("unionid").Go.SetActive(false);
            }
        }
        void LoginGame()
        {
            // Entering the game means opening GameLoading; this view does not hide itself here.
            GameLoading.LoadLoading();
        }
  
    }
}
