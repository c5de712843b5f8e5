/*
 * Starts the ad SDK and exposes the game-facing ad triggers. Init sets the channel, starts SDK
 * init, requests the first interstitial and creates the BannerMgr. The Play methods apply the
 * guide gate, a delay or a cooldown before handing off to the interstitial, full-screen and reward
 * singletons. SetCustomData pushes quality and risk labels for the reward placement, then reloads
 * the video.
 */
using AnyThinkAds.Api;
using Fram;
using ZALTANO;
using UnityEngine;

public class TopOnInit : NormalSingleton<TopOnInit>
{
    public BannerMgr m_BannerMgr { get; private set; }
    public void Init(string qd)
    {
        ATSDKAPI.setLogDebug(false);
        Debug.Log($"TopOn渠道{qd}");
        ATSDKAPI.setChannel(qd);
        ATSDKAPI.initSDK(TopOnID.AppId, TopOnID.AppKey, new TopOnInitListener());
        NormalSingleton<InterstitialAd>.Inst.loadInterstitialAd();
        // Keeps the first BannerMgr if Init runs again.
        m_BannerMgr = m_BannerMgr ?? new BannerMgr();

        AndroidJavaClass jc = new AndroidJavaClass("com.UnityBridge");
    }

    public void PlayADInt()
    {
        if (!GuideController.IsGuideOver())
        {
            return;
        }
        
        // Passes half of cWindow_Delay_UP as the delay, so a value of 3 gives 1.5.
        Utils.InvokeDelay(DelayShowInt, null, NormalSingleton<Global>.Inst.gameConfig.cWindow_Delay_UP / 2f);
    }

    private static void DelayShowInt(object obj)
    {
        NormalSingleton<InterstitialAd>.Inst.ShowIntersitial();
    }

    public void PlayADQuanpin()
    {
        if (!GuideController.IsGuideOver())
        {
            return;
        }
        
        NormalSingleton<QuanpinAD>.Inst.RefreshQuanpinAD();
    }

    private System.DateTime lastGetRewardVideoTime;

    public void PlayADRew()
    {
        System.DateTime curDate = System.DateTime.Now;
        System.TimeSpan elapsed = curDate.Subtract(lastGetRewardVideoTime); //比较两个时间差值
        // The timestamp updates on every call, rejected ones too. With cVideoCD 2, the first call
        // passes because the field starts at DateTime.MinValue. A call 1s later is rejected, and
        // one 1.5s after that is also rejected, since it is measured from the rejected call.
        lastGetRewardVideoTime = curDate;
        if (elapsed.TotalSeconds > NormalSingleton<Global>.Inst.gameConfig.cVideoCD)
        {
            NormalSingleton<RewardAd>.Inst.ShowReward();
        }
    }

    public void SetCustomData(int quaVal, int riskVal, string customfield1 = null, string customfield2 = null, string customfield3 = null)
    {
        string quality = "";
        string riskLevel = "";

        // Unlisted values leave the label empty: quaVal 3 gives "" and riskVal 0 gives "".
        switch (quaVal)
        {
            case 0:
                quality = "low";
                break;
            case 1:
                quality = "middle";
                break;
            case 2:
                quality = "high";
                break;
            default:
                break;
        }

        switch (riskVal)
        {
            case 1:
                riskLevel = "middle";
                break;
            case 2:
                riskLevel = "middlehigh";
                break;
            case 3:
                riskLevel = "high";
                break;
            default:
                break;
        }

        TopOnID.customData["quality"] = quality;
        TopOnID.customData["riskLevel"] = riskLevel;
        // Custom fields are only added or overwritten, never removed, so a field from an earlier
        // call stays in the shared map.
        if (customfield1 != null && customfield1 != "")
        {
            TopOnID.customData["customfield1"] = customfield1;
        }
        if (customfield2 != null && customfield2 != "")
        {
            TopOnID.customData["customfield2"] = customfield2;
        }
        if (customfield3 != null && customfield3 != "")
        {
            TopOnID.customData["customfield3"] = customfield3;
        }
        Debug.Log(customfield3 + customfield2 + customfield1 + "自定义的参数");
        ATSDKAPI.setCustomDataForPlacementID(TopOnID.customData, TopOnID.RewardIDTopOn);
        NormalSingleton<RewardAd>.Inst.loadVideo();
    }
}

public class TopOnInitListener : ATSDKInitListener
{
    public void initFail(string message)
    {
        // A failed SDK init throws with the SDK's message.
        throw new System.Exception(message);
    }

    public void initSuccess()
    {
        DebugManager.logData(" init Success ");
    }
}
