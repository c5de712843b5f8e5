/*
 * Runs the game's ad entry points as a static facade over the TopOn singletons. Rewarded video
 * goes through PlayAD, which checks the remaining daily count, the network and whether an ad is
 * ready before it hands a callback to RewardAd and plays the ad. Banner calls pass straight
 * through to TopOnInit's banner manager, and hiding is skipped until a banner impression has set
 * Global.Inst.isHaveBanner. Interstitial and full-screen calls do nothing while the guide is
 * unfinished. The only shared state is _callBack, which PlayAD sets and TaskFun clears.
 */
using System.Threading.Tasks;
using UnityEngine;
using AnyThinkAds.Api;
using System;
using System.Net.NetworkInformation;
using ZALTANO;
using Fram;
using UnityEngine.UI;
using DG.Tweening;

public static class ADMgr
{
    /// <summary>
    /// Holds the callback of the rewarded video now in flight. TaskFun resets it to null after the
    /// reward arrives.
    /// </summary>
    static Action<RewardVideoCheckBack> _callBack = null;

    /// <summary>
    /// 激励广告视频入口
    /// </summary>
    public static bool PlayAD(sEventType sEventType, VideoRewardCallBackType videoRewardCallBackType, Action<RewardVideoCheckBack> callBack = null)
    {
        // The checks run in order and each one returns false with a tip. rewardRedCount is updated
        // from the server in RewardUtil.GetVideoCallBack, so a count of 0 or less blocks playback
        // until a later response raises it.
        if (Global.Inst.rewardRedCount <= 0)
        {
            if(sEventType == sEventType.AutoPopUpWin) {
                NormalSingleton<UIManager>.Inst.HideView("UI/TOP_UI_UP/AutoOpenView");
            }
            NormalSingleton<UIManager>.Inst.ShowTip("今日激励视频观看次数已达上限");
            return false;
        }
        if (NetWorkUtil.GetNetType() == 0)
        {
            NormalSingleton<UIManager>.Inst.ShowTip("请检查您的设备是否链接网络");
            return false;
        }
        // When no ad is ready, a load is started so that a later call can succeed. The current
        // call still fails.
        if (!ATRewardedVideo.Instance.hasAdReady(TopOnID.RewardIDTopOn))
        {
            NormalSingleton<UIManager>.Inst.ShowTip("广告加载中，请稍后再试");
            NormalSingleton<RewardAd>.Inst.loadVideo();
            return false;
        }
        _callBack = callBack;
        // Delegates are immutable, so the combined delegate passed on below runs the caller's
        // callback first and TaskFun second. Clearing _callBack inside TaskFun leaves that passed
        // copy unchanged.
        _callBack += TaskFun;
        RewardAd.GetRewardADConfig(sEventType, videoRewardCallBackType, _callBack);
        NormalSingleton<TopOnInit>.Inst.PlayADRew();

        return true;
    }
    /// <summary>
    /// Unlike PlayADInt, this plays the interstitial even while the guide is still running.
    /// </summary>
    static internal void PlayIntAD()
    {
        NormalSingleton<TopOnInit>.Inst.PlayADInt();
    }

    /// <summary>
    /// 文档适用
    /// </summary>
    public static async Task CommonVideoRewardTTTASYNC(sEventType sEventType, VideoRewardCallBackType videoRewardCallBackType, Action<RewardVideoCheckBack> callBack)
    {
        // Waits half a second, then sends the same server reward check as
        // RewardUtil.CommonVideoRewardTTT, without playing any ad.
        await new WaitForSeconds(0.5f);
        RewardUtil.CommonVideoRewardTTT(sEventType, videoRewardCallBackType, callBack);
    }
    /// <summary>
    /// Counts one watched video toward the daily task when the reward result arrives.
    /// </summary>
    private static void TaskFun(RewardVideoCheckBack obj)
    {
        NormalSingleton<DailyTaskManager>.Inst.AddTaskProgress((int)DailyTaskType.SeeVideoReward);
        _callBack -= TaskFun;
        _callBack = null;
    }
    /// <summary>
    /// 广告类型参数的上报：游戏业务侧传三个广告事件：feeds流广告，插屏广告，激励视频广告
    /// </summary>
    /// <param name="sEventType"></param>
    public static void SendType(sEventType sEventType)
    {
        RequestWeb.Record(sEventType);
    }

    /// <summary>
    /// 展示底部广告
    /// </summary>
    public static void PlayBottomBanner(BannerHeightType bannerHeightType)
    {
        NormalSingleton<TopOnInit>.Inst.m_BannerMgr.PlayBottomBanner(bannerHeightType);
    }
    public static void PlayBottomBanner(BannerHeightType bannerHeightType, out int height)
    {
        NormalSingleton<TopOnInit>.Inst.m_BannerMgr.PlayBottomBanner(bannerHeightType, out height);
    }
    public static void PlayBottomBanner(BannerHeightType bannerHeightType, bool isMove, RectTransform bg)
    {
        NormalSingleton<TopOnInit>.Inst.m_BannerMgr.PlayBottomBanner(bannerHeightType, isMove, bg);
    }
    /// <summary>
    /// 展示顶部广告
    /// </summary>
    public static void PlayTopBanner(BannerHeightType bannerHeightType)
    {
        NormalSingleton<TopOnInit>.Inst.m_BannerMgr.PlayTopBanner(bannerHeightType);
    }
    public static void PlayTopBanner(BannerHeightType bannerHeightType, out int height)
    {
        NormalSingleton<TopOnInit>.Inst.m_BannerMgr.PlayTopBanner(bannerHeightType, out height);
    }
    public static void PlayTopBanner(BannerHeightType bannerHeightType, bool isMove, RectTransform bg)
    {
        NormalSingleton<TopOnInit>.Inst.m_BannerMgr.PlayTopBanner(bannerHeightType, isMove, bg);
    }
    /// <summary>
    /// 关闭广告
    /// </summary>
    public static void HideBanner(BannerHeightType bannerHeightType, bool isClean = true)
    {
        // isHaveBanner only becomes true in BannerAd's onAdImpress, so hide requests made before
        // any impression are dropped.
        if(Global.Inst.isHaveBanner)
            NormalSingleton<TopOnInit>.Inst.m_BannerMgr.HideBanner(bannerHeightType, isClean);
    }
    public static void HideBanner(bool isClean = true)
    {
        if(Global.Inst.isHaveBanner)
            NormalSingleton<TopOnInit>.Inst.m_BannerMgr.HideBanner(isClean);
    }
    #region 插屏广告

    public static void PlayADInt()
    {
        // 引导阶段不弹出插屏
        if (!GuideController.IsGuideOver())
            return;

        NormalSingleton<TopOnInit>.Inst.PlayADInt();
    }

    public static void PlayADQuanpin()
    {
        // 引导阶段不弹出插屏
        if (!GuideController.IsGuideOver())
            return;

        NormalSingleton<TopOnInit>.Inst.PlayADQuanpin();
    }
    /// <summary>
    /// isMove is not forwarded. Instead, bg is moved here by the height returned from
    /// PlayBannerAndInt, and that height is 0 while the guide is unfinished.
    /// </summary>
    public static void ViewShow_PlayBannerANDInt(Transform bg, bool isMove = false)
    {
        int height = 0;
        PlayBannerAndInt(out height);
        Debug.Log($"e/at 是否移位 {Global.Inst.isHaveBanner}   距离：：： {height}");
        if (isMove)
            NormalSingleton<TopOnInit>.Inst.m_BannerMgr.MoveUI(bg.transform, height);
    }
    public static void PlayBannerAndInt(out int height, bool isMove = false, RectTransform bg = null)
    {
        // 引导阶段不弹出插屏
        if (!GuideController.IsGuideOver())
        {
            // The out parameter has to be assigned on this early return, so callers get a height
            // of 0 and no banner or interstitial is shown.
            height = 0;
            return;
        }
        NormalSingleton<TopOnInit>.Inst.m_BannerMgr.SwitchBannerWithLongORMid(out height, isMove, bg);

        // The interstitial follows the banner only when user data is loaded and InterStatus is 1.
        if (Global.Inst.userData.sUserData != null)
        {
            if (Global.Inst.userData.sUserData.InterStatus == 1)
                PlayADInt();
        }
    }

    #endregion
}
