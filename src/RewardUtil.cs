/*
 * Sends reward requests to the game server and shows the result. Three request kinds exist: red
 * rewards, resource rewards and rewarded-video verification. Each public method builds a query
 * string from a base URL, the user token and parameters, stores its arguments in static fields,
 * and starts an HTTP call whose callback reads those fields back. Only one pending request of each
 * kind is tracked, because a second call before the response overwrites the stored values. On
 * success, a callback invokes the caller's action, optionally reports the event through
 * ADMgr.SendType, and asks GameViewTool to display the reward.
 */
using AnyThinkAds.Api;
using ZALTANO;
using LitJson;
using System.Text;
using UnityEngine;
using Fram;
using System;

public class RewardUtil
{
    static Action CommonGetRedCallBack;
    static Action CommonGetDiamondCallBack;
    static Action<RewardVideoCheckBack> VideoRewardCallBack;

    /// <summary>
    /// Amount requested by the last CommonGetRes call. ShowReward copies it into the experience or
    /// diamond field.
    /// </summary>
    private static int diamondNum;

    private static Vector3 diamondStartPos;
    private static Vector3 redStartPos;

    private static AddRewardType _addRewardType;//奖励类型

    private static AddRewardGetDiamond addRewardGetDiamond;

    // 奖励方类型
    private static VideoRewardCallBackType _videoRewardCallBackType;

    // 埋点类型
    private static sEventType _Reward_sEventType;
    /// <summary>
    /// Event types and send flags are stored per request kind, so red, resource and video reports
    /// do not overwrite each other.
    /// </summary>
    private static sEventType _CommonGetRed_sEventType;
    private static sEventType _CommonGetRes_sEventType;

    // 是否发送埋点类型
    private static bool _CommonGetRedIsSend;
    private static bool _CommonGetResIsSend;

    /// <summary>
    /// 红点奖励广告观看
    /// </summary>
    /// <param name="eventType">各个阶段,用于埋点标记</param>
    /// <param name="callBack">广告回调</param>
    /// <param name="startPos">红点起始位置</param>
    public static void CommonGetRed(sEventType eventType, Action callBack = null, Vector3 startPos = default, bool isSend = true)
    {
        // The query is the normalGetRed base, then the token, then Type set to the enum name of
        // eventType.
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append(SAccount.normalGetRed);
        stringBuilder.Append(UserCustom.GetUser_TokenID(false));
        stringBuilder.Append("&Type=");
        stringBuilder.Append(eventType.ToString());

        redStartPos = startPos;
        _CommonGetRedIsSend = isSend;
        _CommonGetRed_sEventType = eventType;

        // When web requests are off, nothing is sent, the callback is not stored and no reward is
        // shown.
        if (Global.Inst.RequestWeb) 
        {
            HttpManager.Inst.GetServerData(stringBuilder.ToString(), GetRedCallBack, false);
            CommonGetRedCallBack = callBack;
        }
    }

    private static void GetRedCallBack(HttpCallBackArgs args)
    {
        if (!args.HasError)
        {
            var data = args.Json2T<NormalGetRed>();
            data.redStartPos = redStartPos;

            // Runs in this order: the caller's action, the optional event report, then the reward
            // display. Nothing happens when the response has an error.
            CommonGetRedCallBack?.Invoke();

            // 埋点
            SendUserEventType(_CommonGetRedIsSend, _CommonGetRed_sEventType);

            GameViewTool.Inst.ShowReward(data, RewardType.Red);
        }
    }

    /// <summary>
    /// 个人扎气球,各个关卡前期抽奖等 金钻加法
    /// </summary>
    /// <param name="eventType">各个阶段,用于埋点标记</param>
    /// <param name="addRewardType">奖励类型</param>
    /// <param name="num">奖励数量</param>
    /// <param name="callBack">广告回调</param>
    /// <param name="startPos">金钻起始位置</param>
    public static void CommonGetRes(sEventType eventType, AddRewardType addRewardType, int num, Action callBack = null, Vector3 startPos = default, bool isSend = true)
    {
        // Adds ResType as the enum's integer value and Num as the requested amount on top of the
        // fields that CommonGetRed sends.
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append(SAccount.normalGetRes);
        stringBuilder.Append(UserCustom.GetUser_TokenID(false));
        stringBuilder.Append("&Type=");
        stringBuilder.Append(eventType.ToString());
        stringBuilder.Append("&ResType=");
        stringBuilder.Append((int)addRewardType);
        stringBuilder.Append("&Num=");
        stringBuilder.Append(num);

        diamondNum = num;
        _addRewardType = addRewardType;
        _CommonGetRes_sEventType = eventType;
        _CommonGetResIsSend = isSend;
        diamondStartPos = startPos;
        
        // Without web requests, the reward is shown locally from the stored values and no server
        // check is made.
        if (!Global.Inst.RequestWeb)
        {
            CommonGetDiamondCallBack = callBack;

            ShowReward();

            return;
        }

        HttpManager.Inst.GetServerData(stringBuilder.ToString(), GetDiamondCallBack, false);
        CommonGetDiamondCallBack = callBack;
    }
    private static void GetDiamondCallBack(HttpCallBackArgs args)
    {
        if (!args.HasError)
        {
            var data = args.Json2TFirst<NormalGetDiamond>();
            // The reward is shown only when the first parsed record reports Success equal to 1.
            if (data.Success == 1)
            {
                // 埋点
                SendUserEventType(_CommonGetResIsSend, _CommonGetRes_sEventType);

                ShowReward();
            }               
        }
    }
    private static void ShowReward()
    {
        // The caller's action runs even when the amount is 0, although the reward view opens only
        // for positive amounts.
        CommonGetDiamondCallBack?.Invoke();
        addRewardGetDiamond = new AddRewardGetDiamond();
        addRewardGetDiamond.addRewardType = _addRewardType;
        addRewardGetDiamond.startPos = diamondStartPos;
        // Only Exp and Diamond fill an amount. For other types both fields stay 0, but the
        // positive diamondNum still opens the view.
        switch (_addRewardType)
        {
            case AddRewardType.Exp:
                addRewardGetDiamond.addExp = diamondNum;
                break;
            case AddRewardType.Diamond:
                addRewardGetDiamond.addDiamond = diamondNum;
                break;
        }
        if(diamondNum > 0)
        {
            GameViewTool.Inst.ShowReward<AddRewardGetDiamond>(addRewardGetDiamond, RewardType.Diamond);
        }        
    }

    private static void SendUserEventType(bool isSend, sEventType eventType)
    {
        if (isSend)
            ADMgr.SendType(eventType);
    }


    /// <summary>
    /// 金钻通用广告获得方法
    /// </summary>
    public static void CommonVideoReward(sEventType eventType, VideoRewardCallBackType videoRewardCallBackType, Action<RewardVideoCheckBack> rewardFun)
    {
        // Builds the video verification query: type name, ad source, current timestamp, and the
        // key and video ID that the RewardAd singleton holds.
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append(SAccount.rewardVideoCheck);
        stringBuilder.Append(UserCustom.GetUser_TokenID(false));
        stringBuilder.Append("&Type=");
        stringBuilder.Append(eventType.ToString());
        stringBuilder.Append("&ADSource=");
        stringBuilder.Append(NormalSingleton<RewardAd>.Inst.adSource);
        stringBuilder.Append("&Time=");
        stringBuilder.Append(TimeUtil.GetTimeStamp());
        stringBuilder.Append("&Key=" + NormalSingleton<RewardAd>.Inst.id);
        stringBuilder.Append("&VideoID=" + NormalSingleton<RewardAd>.Inst.videoID);
        stringBuilder.Append("&skey=");
        stringBuilder.Append(RequestWeb.skey);
        stringBuilder.Append("&sign=YOUR_SIGN");

        _videoRewardCallBackType = videoRewardCallBackType;
        VideoRewardCallBack = rewardFun;
        _Reward_sEventType = eventType;

        // Retry is set to -1 for this request. GetVideoCallBack sets it back to Global.Inst.Retry
        // only after a response without an error.
        HttpManager.Inst.Retry = -1;
        HttpManager.Inst.GetServerData(stringBuilder.ToString(), GetVideoCallBack, true);
    }
    /// <summary>
    /// Sends the same request as CommonVideoReward, but uses fixed literal values for the ad
    /// source, key and video ID instead of the ones from RewardAd.
    /// </summary>
    public static void CommonVideoRewardTTT(sEventType eventType, VideoRewardCallBackType videoRewardCallBackType, Action<RewardVideoCheckBack> rewardFun)
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append(SAccount.rewardVideoCheck);
        stringBuilder.Append(UserCustom.GetUser_TokenID(false));
        stringBuilder.Append("&Type=");
        stringBuilder.Append(eventType.ToString());
        stringBuilder.Append("&ADSource=" + "pangle");
        stringBuilder.Append("&Time=");
        stringBuilder.Append(TimeUtil.GetTimeStamp());
         stringBuilder.Append("&Key=weqwqeewq879");
         stringBuilder.Append("&VideoID=946680954");
        stringBuilder.Append("&skey=");
        stringBuilder.Append(RequestWeb.skey);
        stringBuilder.Append("&sign=YOUR_SIGN");

        _videoRewardCallBackType = videoRewardCallBackType;
        VideoRewardCallBack = rewardFun;
        _Reward_sEventType = eventType;

        HttpManager.Inst.Retry = -1;
        HttpManager.Inst.GetServerData(stringBuilder.ToString(), GetVideoCallBack, true);
    }
    private static void GetVideoCallBack(HttpCallBackArgs args)
    {
        if (args.HasError)
        {
            Debug.Log("因网络原因，获取奖励失败，请确保网络正常并稍后重试");
            return;
        }
        HttpManager.Inst.Retry = Global.Inst.Retry;
        var data = args.Json2TFirst<RewardVideoCheckBack>();
        if (data == null)
            return;
        // Stores the remaining reward count that ADMgr.PlayAD checks before it allows another
        // video.
        Global.Inst.rewardRedCount = data.RewardRedCount;
        VideoRewardCallBack?.Invoke(data);

        ADMgr.SendType(_Reward_sEventType);

        // Of the listed cases, only Common opens the reward view here. The other types rely on the
        // action invoked above.
        switch (_videoRewardCallBackType)
        {
            case VideoRewardCallBackType.LuckyWheel:
                break;
            case VideoRewardCallBackType.DailyBonus:
                break;
            case VideoRewardCallBackType.Common:
                GameViewTool.Inst.ShowReward(data, RewardType.VideoRewardData);
                break;
            case VideoRewardCallBackType.Guide:
                break;
            case VideoRewardCallBackType.Stall_Up:
                break;
        }
    }
}
/// <summary>
/// Payload for the diamond reward view. ShowReward fills either addExp or addDiamond, depending on
/// addRewardType.
/// </summary>
public class AddRewardGetDiamond
{
    public AddRewardType addRewardType;
    public int addExp;
    public int addDiamond;
    public Vector3 startPos;
}
