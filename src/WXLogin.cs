/*
 * Runs a WeChat OAuth login and picture sharing through the Android bridge, then registers the
 * user with the game server. LoginWx registers the app and calls AuthronizeWX. ShowAuthronzeMsg
 * receives the code, which is exchanged for an access token, and that token fetches the user
 * profile. The profile callback stores nickname and avatar URL, saves the avatar as a PNG, and
 * sends the registration request. InitGameConfigNoClientData checks that reply for errors, age
 * status and lock status before loading starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZALTANO;
using LitJson;
using Fram;
using DG.Tweening;
using System;
using System.Security.Cryptography;
using System.IO;
using UnityEngine.Networking;
public sealed class WXLogin : MonoSingletonAutoAdd<WXLogin>
{
    private string appID = "YOUR_WX_APP_ID";
    private string appSecret = "YOUR_WX_APP_SECRET";
    //微信接口地址，设置了就用设置的
    private static string WxApiUrl
    {
        // A null or empty Global.Inst.WxApiUrl falls back to the public API host.
        get { return string.IsNullOrEmpty(Global.Inst.WxApiUrl) ? "https://api.weixin.qq.com/" : Global.Inst.WxApiUrl; }
    }
    /// <summary>
    /// These initializers read WxApiUrl once, when the component is created, so a later change to
    /// Global.Inst.WxApiUrl does not reach them.
    /// </summary>
    public string checkAccess_tokenValueUrl = WxApiUrl + "sns/auth?access_token=";
    public string getAccess_tokenUrl = WxApiUrl + "sns/oauth2/access_token?appid=";
    public string refreshAccessTokenUrl = WxApiUrl + "sns/oauth2/refresh_token?appid=";
    public string loginUrl = WxApiUrl + "sns/userinfo?access_token=";
    public bool accessTokenisVaild = false;
    private string code;
    private AndroidJavaObject androidJavaClass;
    private void DownLoadHeadImg(Texture texture)
    {
        Texture2D texture2D = new Texture2D(texture.width,texture.height,TextureFormat.ARGB32,true);
        // The downloaded texture is cast to Texture2D and written as WxHeadImg.png, the file that
        // GetHeadImg reads back.
        Texture2D headImg = texture as Texture2D;
        headImg.Apply();
        byte[] datas = headImg.EncodeToPNG();

        File.WriteAllBytes(Application.persistentDataPath + "/WxHeadImg.png",datas);
    }
    #region 分享相关
    public void OnClickShareHY()
    {
       string path = Application.persistentDataPath + "/onMobileSavedScreen.png";
        
        Debug.Log("分享好友" + path);
        androidJavaClass = Unity2AsBridge.GetUnityActInstanceWx();
        androidJavaClass.CallStatic("regToWx", Unity2AsBridge.getUnityActInstance());
        // SharePic gets its target as a string: "0" for the friend share here, "1" for the moments
        // share in OnClickSharePYQ.
        androidJavaClass.CallStatic("SharePic", 0 + "",path);
    }
    public void OnClickSharePYQ()
    {
        string path = Application.persistentDataPath + "/onMobileSavedScreen.png";
        Debug.Log("分享朋友圈" + path);
        androidJavaClass = Unity2AsBridge.GetUnityActInstanceWx();
        androidJavaClass.CallStatic("regToWx", Unity2AsBridge.getUnityActInstance());
        androidJavaClass.CallStatic("SharePic", 1 + "", path);
    }
    public string GetWxNickName()
    {
        return WXLoginInfoBD.NickName;
    }
    public Texture2D GetHeadImg() 
    {

        return LoadByIo(Application.persistentDataPath + "/WxHeadImg.png");
    }
    public Texture2D GetEWMImg() 
    {

        return LoadByIo(Application.persistentDataPath + "/WxShareImg.png");
    }
    private Texture2D LoadByIo(string url)
    {
        double timeStart = Time.time;
        // A missing file gives null. Otherwise all bytes are read, and LoadImage replaces the
        // 300x300 placeholder with the image's own size.
        if (!File.Exists(url))
        {
            return null;
        }
        FileStream fileStream = new FileStream(url, FileMode.Open, FileAccess.Read);
        byte[] bytes = new byte[fileStream.Length];

        fileStream.Read(bytes, 0, (int)fileStream.Length);
        fileStream.Close();
        fileStream.Dispose();
        fileStream = null;
        int width = 300;
        int height = 300;
        Texture2D texture = new Texture2D(width, height);
        texture.LoadImage(bytes);//把文件流转下图片格式  UnityEngine.ImageConversion
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        timeStart = Time.time - timeStart;
        Debug.Log("IO加载" + timeStart);
        return texture;
    }
    public void LoginWx()
    {
        androidJavaClass = Unity2AsBridge.GetUnityActInstanceWx();
        androidJavaClass.CallStatic("regToWx", Unity2AsBridge.getUnityActInstance());
        DebugManager.logData(ClientUserAndToken.UserID + "本地UserID");
        DebugManager.logData("本地Token已读取");
        OnClickAuthroizeBtn();
    }
    public void OnClickAuthroizeBtn()
    {
        Debug.Log("DDS重新授权");
        // Needs androidJavaClass set first by LoginWx or a share method.
        androidJavaClass.CallStatic("AuthronizeWX");
    }
    public void ShowAuthronzeMsg(string msg)
    {
        code = msg;
        OnClickGetAccessToken();
    }
    #endregion

    public void OnClickGetAccessToken()
    {
        // The token exchange uses the app id, the secret, the code stored by ShowAuthronzeMsg, and
        // grant_type authorization_code.
        string url = getAccess_tokenUrl+appID + "&secret=" + appSecret + "&code=" + code + "&grant_type=authorization_code";
        StartCoroutine(HttpManager.Inst.GetRequest<WXLoginInfo>(url, RequestLoginCodeCallback));
    }
    private void RequestLoginCodeCallback(WXLoginInfo wXLoginInfo)
    {
        // Tokens, openid and unionid go into static fields of WXLoginInfoBD that live only in
        // memory.
        WXLoginInfoBD.Access_token = wXLoginInfo.access_token;
        WXLoginInfoBD.Refresh_token = wXLoginInfo.refresh_token;
        WXLoginInfoBD.Openid = wXLoginInfo.openid;
        WXLoginInfoBD.Unionid = wXLoginInfo.unionid;
        
        Debug.Log("DDSAccessToken已获取");
        RequestUserInfo(wXLoginInfo);
    }
    private void RequestUserInfo(WXLoginInfo wXLoginInfo)
    {
        string url = loginUrl + wXLoginInfo.access_token + "&openid=" + wXLoginInfo.openid;
        StartCoroutine(HttpManager.Inst.GetRequest<UserInfo>(url, RequestUserInfoCallBack));
    }
  
    //请求用户信息回调
    private void RequestUserInfoCallBack(UserInfo userInfo)
    {
        WXLoginInfoBD.NickName = userInfo.nickname;
        WXLoginInfoBD.WxHeadImgurl = userInfo.headimgurl;
        Debug.Log("登陆成功" + userInfo.nickname);
        // The avatar download runs alongside the registration request below, and DownLoadHeadImg
        // writes the file when it arrives.
        StartCoroutine(HttpManager.Inst.GetTexture(userInfo.headimgurl, DownLoadHeadImg));

        UserInfoJsonDic userInfoDic = new UserInfoJsonDic(false);
        // The JSON string from UserInfoJsonDic is appended directly to the registration URL.
        HttpManager.Inst.GetServerData(SAccount.postUserInfoRegister+userInfoDic.jsonDataStr,InitGameConfigNoClientData,false);
        Debug.Log("调去配置URL1 " + SAccount.postUserInfoRegister + userInfoDic.jsonDataStr);
    }
    /// <summary>
    /// 初始化配置信息
    /// </summary>
    private void InitGameConfigNoClientData(HttpCallBackArgs args)
    {
        Debug.Log("调去配置 " + args.Value);
        // The retry count is copied before the reply is checked, so it applies on both error and
        // success.
        HttpManager.Inst.Retry = Global.Inst.Retry;
        if (args.ErrorJson)
        {
            UIManager.Inst.ShowTip(TipMsg.LoginFalse);
            return;
        }
        Global.Inst.userData.sUserData = args.Json2TFirst<UserInfoSheet>();
        // UserID and TokenID from the first reply item are copied into ClientUserAndToken.
        ClientUserAndToken.UserID = Global.Inst.userData.sUserData.UserID;
        ClientUserAndToken.TokenID = Global.Inst.userData.sUserData.TokenID;

        // Adult decides the route: 0 shows the quit view, -1 the verification view and 1
        // continues. Any other value ends the method.
        int isAdultinfo = Global.Inst.userData.sUserData.Adult;
        if (isAdultinfo == 0)//防沉迷退出
        {
            UIManager.Inst.ShowView("UI/TOP_UI_UP/SMRZQUITView");
            return;
        }
        if (isAdultinfo == -1)//认证
        {
            UIManager.Inst.ShowView("UI/TOP_UI_UP/SMRZView");
            return;
        }
        if(isAdultinfo == 1)//成功
        {
            int status = Global.Inst.userData.sUserData.status;
            Dictionary<string, string> popUpInfo = Global.Inst.userData.sUserData.popUpContent;
            // Ad loading, channel setup and server times run whether or not the user is locked;
            // isLock only gates loading below.
            bool isLock = GameViewTool.Inst.CheckUserStatus(status, popUpInfo);
            RewardAd.Inst.loadVideo();
            Global.Inst.SetChannelTopOn();
            // long.Parse throws if ServerTime or LastLoginTime is not a whole number.
            TimeUtil.currentServerTime = long.Parse(Global.Inst.userData.sUserData.ServerTime);
            TimeUtil.lastLoginTime = long.Parse(Global.Inst.userData.sUserData.LastLoginTime);
            Global.Inst.rewardRedCount = Global.Inst.userData.sUserData.RewardRedCount;
            if (!isLock)
            {
                // Loading starts only for an unlocked user whose IsNotHaveClientData is false.
                if (!Global.Inst.IsNotHaveClientData)
                {
                    TopOnInit.Inst.SetCustomData(Global.Inst.userData.sUserData.quality, Global.Inst.userData.sUserData.RiskLevel, Global.Inst.userData.sUserData.customfield1, Global.Inst.userData.sUserData.customfield2, Global.Inst.userData.sUserData.customfield3);
                    RequestWeb.RequestInvite();
                    GameLoading.LoadLoading();
                }
            }
        }
    }
    /// <summary>
    /// Asks the auth endpoint whether the stored token is valid and sets accessTokenisVaild when
    /// errcode is "0". On a network or HTTP error the flag keeps its last value.
    /// </summary>
    private IEnumerator CheckAccessTokenIsVaild()
    {
        string checkurl = checkAccess_tokenValueUrl + WXLoginInfoBD.Access_token + "&openid=" + WXLoginInfoBD.Openid;
        using (var unityWebRequest = UnityWebRequest.Get(checkurl))
        {
            yield return unityWebRequest.SendWebRequest();
            if (unityWebRequest.isNetworkError || unityWebRequest.isHttpError)//出错
            {
                Debug.Log("DDS: GetRequest error" + unityWebRequest.error);
            }
            else//返回数据成功
            {
                //获取访问凭证是否有效
                JsonData jsonData = JsonMapper.ToObject(unityWebRequest.downloadHandler.text);
                string errcode = jsonData["errcode"].ToString();
                accessTokenisVaild = errcode.Equals("0") ? true : false;

                // Yielding the bool lets a caller that steps this enumerator read the result from
                // Current.
                yield return accessTokenisVaild;
            }
        }
    }
}
