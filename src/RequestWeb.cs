/*
 * Static request helpers for the game server. Each request builds a URL from an endpoint constant
 * in SAccount plus a query that starts with the user and token JSON from
 * UserCustom.GetUser_TokenID, and sends it through the HttpManager singleton. Callbacks parse the
 * first object of the JSON reply and push the result into global state: the share URL, ad status
 * flags, the reward key skey, currency amounts, or status pop-ups shown through GameViewTool.
 */
using UnityEngine;
using ZALTANO;

public class RequestWeb
{
    /// <summary>
    /// Set by RewardVideoFirstCb and holds the value from the latest reply.
    /// </summary>
    public static string skey;

    public static void RequsetSave(string data, HttpSendDataCallBack callBack = null)
    {
        // Passing true adds GameTime to the identity JSON, and the payload follows as a data
        // parameter, for example
        // {"UserID":7,"TokenID":"t","game_ver":"v","GameTime":"..."}&data=abc.
        string query = UserCustom.GetUser_TokenID(true) + "&data=" + data;
        MonoSingletonAutoAdd<HttpManager>.Inst.GetServerData(SAccount.save + query, callBack);
    }

    public static void RequestInvite()
    {
        MonoSingletonAutoAdd<HttpManager>.Inst.GetServerData(SAccount.share + UserCustom.GetUser_TokenID(), GetUrl);
    }

    static void GetUrl(HttpCallBackArgs args)
    {
        ClientUserAndToken.ShareUrl = args.Json2TFirst<InviteUrl>().Url;
    }

    public static void RequestGameGuide2000(HttpSendDataCallBack guideCallBack)
    {
        // The query adds a timestamp from TimeUtil.GetTimeStamp plus further fixed fields ending
        // in Type=GameGuide. The reply is passed straight to guideCallBack.
        string datastr = UserCustom.GetUser_TokenID() + "&Time=" + TimeUtil.GetTimeStamp() + "&Key=YOUR_API_KEY&VideoID=YOUR_VIDEO_ID" + "&sign=YOUR_SIGN_KEY&Type=GameGuide";
        MonoSingletonAutoAdd<HttpManager>.Inst.GetServerData(SAccount.gameGuide2000 + datastr, guideCallBack);
    }

    public static void RequestRefreshTime()
    {
        MonoSingletonAutoAdd<HttpManager>.Inst.GetServerData(SAccount.refreshOnlineTime + UserCustom.GetUser_TokenID(), CheckUserCallBack);
    }

    static void CheckUserCallBack(HttpCallBackArgs args)
    {
        RefreshOnLine refreshOnLine = args.Json2TFirst<RefreshOnLine>();
        // Pop-ups are checked in priority order. When CheckUserStatus returns false, users with
        // Valid 0 go on to the login-out check, and they see the common pop-up only if that check
        // also returns false and the guide is finished. Users with any other Valid value skip the
        // login-out check.
        if (!NormalSingleton<GameViewTool>.Inst.CheckUserStatus(refreshOnLine.status, refreshOnLine.popUpContent))
        {
            if (NormalSingleton<Global>.Inst.userData.sUserData.Valid == 0)
            {
                if (!NormalSingleton<GameViewTool>.Inst.CheckLoginOutStatus(refreshOnLine.allowLoginStatus, refreshOnLine.allowLoginContent))
                {
                    if (GuideController.IsGuideOver())
                    {
                        NormalSingleton<GameViewTool>.Inst.CheckCommonStatus(refreshOnLine.popCommonStatus, refreshOnLine.popCommonContent);
                    }

                }
            }
            else
            {
                if (GuideController.IsGuideOver())
                {
                    NormalSingleton<GameViewTool>.Inst.CheckCommonStatus(refreshOnLine.popCommonStatus, refreshOnLine.popCommonContent);
                }
            }

        }
    }

    public static void Record(sEventType type)
    {
        // Reward-ad clicks also send the current reward video ID, and their reply is checked for
        // user status. Banner and interstitial clicks and shows update the ad status flags. Every
        // other event is sent without a callback.
        if (type == sEventType.OnRewardAdClick)
        {
            string query = UserCustom.GetUser_TokenID() + "&Type=" + type.ToString() + "&VideoID=" + NormalSingleton<RewardAd>.Inst.videoID;
            MonoSingletonAutoAdd<HttpManager>.Inst.GetServerData(SAccount.record + query, CallBackFun);
        }
        else if (type == sEventType.OnBannerAdClick || type == sEventType.OnInterAdClick || type == sEventType.OnBannerAdShow || type == sEventType.OnInterAdShow)
        {
            string query = UserCustom.GetUser_TokenID() + "&Type=" + type.ToString();
            MonoSingletonAutoAdd<HttpManager>.Inst.GetServerData(SAccount.record + query, CallBackFunInterBanner);
        }
        else
        {
            string query = UserCustom.GetUser_TokenID() + "&Type=" + type.ToString();
            MonoSingletonAutoAdd<HttpManager>.Inst.GetServerData(SAccount.record + query);
        }
    }

    static void CallBackFun(HttpCallBackArgs args)
    {
        RefreshClickEvent refreshClickEvent = args.Json2TFirst<RefreshClickEvent>();
        NormalSingleton<GameViewTool>.Inst.CheckUserStatus(refreshClickEvent.status, refreshClickEvent.popUpContent);
    }

    static void CallBackFunInterBanner(HttpCallBackArgs args)
    {
        RefreshClickEvent refreshClickEvent = args.Json2TFirst<RefreshClickEvent>();

        // Overwrites both ad status flags in the global server-side user data with the values from
        // the reply.
        NormalSingleton<Global>.Inst.userData.sUserData.BannerStatus = refreshClickEvent.BannerStatus;
        NormalSingleton<Global>.Inst.userData.sUserData.InterStatus = refreshClickEvent.InterStatus;

    }

    public static void RewardVideoFirst()
    {
        // The query adds the reward ad's id as adId, and RewardVideoFirstCb stores the skey from
        // the reply.
        MonoSingletonAutoAdd<HttpManager>.Inst.GetServerData(SAccount.rewardVideoFirst +
          UserCustom.GetUser_TokenID() + "&adId=" + NormalSingleton<RewardAd>.Inst.id, RewardVideoFirstCb);

    }

    static void RewardVideoFirstCb(HttpCallBackArgs args)
    {
        Debug.Log(args.Value + "数据");
        RewardVideoFirst data = args.Json2TFirst<RewardVideoFirst>();
        skey = data.skey;
    }

    public static void GetMoney(bool isTYHB)
    {
    }

    static void Cb(HttpCallBackArgs args)
    {
        Debug.Log(args.Value + "数据");
        RewardVideoCheckBack data = args.Json2TFirst<RewardVideoCheckBack>();
        // Applies the Red and Diamond amounts from the reply through CurrencyManager, then
        // dispatches the user-data refresh message.
        NormalSingleton<CurrencyManager>.Inst.ChangeCurr(CurrType.Red, data.Red);
        NormalSingleton<CurrencyManager>.Inst.ChangeCurr(CurrType.Dia, data.Diamond);    
        NormalSingleton<MessageManager>.Inst.DispatchMsg(EventMsgID.EVENT_GAME_REFREUSERDATA);
    }
}
