/*
 * Wraps the rewarded-video placement. loadVideo registers one SDK listener and requests an ad, and
 * ShowReward tags the showing with a hashed id, notifies the server and shows it. The nested
 * listener forwards each SDK event to the optional Action fields and records each play's ad source
 * and network placement. On a rewarded close it queues the reward request onto Loom's main-thread
 * queue, then loads the next ad. The reward request uses the static values last set by
 * GetRewardADConfig, so that call must come before the show it belongs to.
 */
using AnyThinkAds.Api;
using UnityEngine;
using System.Collections.Generic;
using System;
using ZALTANO.Encryption;
using ZALTANO;
using Object = UnityEngine.Object;

public class RewardAd : NormalSingleton<RewardAd>
{
    public Action actionLoaded = null;
    public Action actionLoadFail = null;
    public Action actionPlayStart = null;
    public Action actionPlayEnd = null;
    public Action actionPlayFail = null;
    public Action actionPlayClosed = null;
    public Action actionPlayClicked = null;
    public Action actionReward = null;

    string mPlacementId_rewardvideo_all = TopOnID.RewardIDTopOn;
    public ATCallbackListener callbackListener = null;
    /// <summary>
    /// Static so ToSend can read them; there is one shared set, so a second GetRewardADConfig
    /// before the close replaces the first.
    /// </summary>
    public static sEventType type;  
    public static VideoRewardCallBackType videoRewardCallBackType;
    public static Action<RewardVideoCheckBack> serveBackData;

    public string adSource = "";//广告来源
    public string videoID = "";//广告位ID
    public string id = "";//显示ID

    public static void GetRewardADConfig(sEventType type, VideoRewardCallBackType videoRewardCallBackType, Action<RewardVideoCheckBack> serveBackData)
    {
        RewardAd.type = type;
        RewardAd.videoRewardCallBackType = videoRewardCallBackType;
        RewardAd.serveBackData = serveBackData;
    }
    //销毁事件
    public void ClearActions()
    {
        actionLoaded = null;
        actionLoadFail = null;
        actionPlayStart = null;
        actionPlayEnd = null;
        actionPlayFail = null;
        actionPlayClosed = null;
        actionPlayClicked = null;
        actionReward = null;
    }

    public void loadVideo()
    {
        Debug.Log("加载激励");
        // The listener's constructor clears every action, so actions assigned before the first
        // loadVideo are lost; assign them after it.
        if (callbackListener == null)
        {
            callbackListener = new ATCallbackListener();

            ATRewardedVideo.Instance.setListener(callbackListener);
        }

        Dictionary<string, string> localMap = new Dictionary<string, string>();
        ATRewardedVideo.Instance.loadVideoAd(mPlacementId_rewardvideo_all, localMap);
    }

    public void ShowReward()
    {       
                Debug.Log("检查状态" + ATRewardedVideo.Instance.checkAdStatus(mPlacementId_rewardvideo_all));
        // An MD5 of the placement id plus the current timestamp, stored on the singleton before
        // RequestWeb.RewardVideoFirst and the show.
        NormalSingleton<RewardAd>.Inst.id = Encrypt.Md5(mPlacementId_rewardvideo_all+TimeUtil.GetTimeStamp());
        RequestWeb.RewardVideoFirst();
        ATRewardedVideo.Instance.showAd(mPlacementId_rewardvideo_all);
    }

    public class ATCallbackListener : ATRewardedVideoListener
    {
        public ATCallbackListener() : base()
        {
            NormalSingleton<RewardAd>.Inst.ClearActions();
        }

        public void onRewardedVideoAdLoaded(string placementId)
        {
            NormalSingleton<RewardAd>.Inst.actionLoaded?.Invoke();
            Debug.Log("Developer onRewardedVideoAdLoaded------");
        }

        public void onRewardedVideoAdLoadFail(string placementId, string code, string message)
        {
            NormalSingleton<RewardAd>.Inst.actionLoadFail?.Invoke();
            Debug.Log("Developer onRewardedVideoAdLoadFail------:code" + code + "--message:" + message);
        }

        public void onRewardedVideoAdPlayStart(string placementId, ATCallbackInfo callbackInfo)
        {
            // Each play start resets the click flag, so one click per showing is reported in
            // onRewardedVideoAdPlayClicked.
            NormalSingleton<RewardAd>.Inst.thisADisClick = false;
            Debug.Log(callbackInfo.getOriginJSONString()+"回调的数据");
            NormalSingleton<RewardAd>.Inst.adSource = IDConversion(callbackInfo.network_firm_id);
            NormalSingleton<RewardAd>.Inst.videoID = callbackInfo.network_placement_id;
            NormalSingleton<RewardAd>.Inst.actionPlayStart?.Invoke();
            Debug.Log("Developer onRewardedVideoAdPlayStart------");
        }

        public void onRewardedVideoAdPlayEnd(string placementId, ATCallbackInfo callbackInfo)
        {
            NormalSingleton<RewardAd>.Inst.actionPlayEnd?.Invoke();
            Debug.Log("Developer onRewardedVideoAdPlayEnd------");
        }

        public void onRewardedVideoAdPlayFail(string placementId, string code, string message)
        {
            NormalSingleton<RewardAd>.Inst.actionPlayFail?.Invoke();
            Debug.Log("Developer onRewardedVideoAdPlayFail------code:" + code + "---message:" + message);
        }

        public void onRewardedVideoAdPlayClosed(string placementId, bool isReward, ATCallbackInfo callbackInfo)
        {
            NormalSingleton<RewardAd>.Inst.actionPlayClosed?.Invoke();
            // The reward request runs only when the SDK reports isReward, and goes through
            // Loom.QueueOnMainThread rather than running inside the callback.
            if (isReward)
            {             
                Loom.QueueOnMainThread(ToSend, null);
            }
            // A fresh ad is requested after every close, rewarded or not.
            NormalSingleton<RewardAd>.Inst.loadVideo();
            Debug.Log("Developer onRewardedVideoAdPlayClosed------isReward:" + isReward);
        }

        public void onRewardedVideoAdPlayClicked(string placementId, ATCallbackInfo callbackInfo)
        {
            if (!NormalSingleton<RewardAd>.Inst.thisADisClick)
            {
                ADMgr.SendType(sEventType.OnRewardAdClick);
                NormalSingleton<RewardAd>.Inst.thisADisClick = true;
            }
           
            NormalSingleton<RewardAd>.Inst.actionPlayClicked?.Invoke();
            Debug.Log("Developer onRewardVideoAdPlayClicked------");
        }

        /// <summary>
        /// Only the actionReward hook runs here; the server reward path is the one started in
        /// onRewardedVideoAdPlayClosed.
        /// </summary>
        public void onReward(string placementId, ATCallbackInfo callbackInfo)
        {
            NormalSingleton<RewardAd>.Inst.actionReward?.Invoke();
            Debug.Log("Developer onReward------");
        }
        private void ToSend(object obj) {
            Debug.Log("发送请求结束发送");
            RewardUtil.CommonVideoReward(RewardAd.type, RewardAd.videoRewardCallBackType, RewardAd.serveBackData);
        }

        /// <summary>
        /// Maps the SDK's network firm id to a source label; ids 15 and 46 and any unknown id share
        /// the same label.
        /// </summary>
        private string IDConversion(int topOnID)
        {
            switch (topOnID)
            {
                case 8:
                    return "tencent";
                case 15:
                case 46:
                    return "pangle";
                case 28:
                    return "kuaishou";
                default:
                    return "pangle";
            }
        }
    }
    public bool thisADisClick = false;
}
