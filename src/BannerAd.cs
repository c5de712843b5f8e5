/*
 * Loads and shows TopOn banners for each height type listed in TopOnID.bannerInfo. Init registers
 * a single static listener, marks every banner ID as idle and starts one load per ID. loadBannerAd
 * marks an ID busy, and the listener marks it idle again on either a load or a load-fail callback,
 * so a new load for that ID is refused until one of those arrives. The show methods are throttled
 * by a per-instance counter, and CleanBanner can start a reload when the server's BannerStatus is
 * 1. The listener also reports impressions and the first click of each impression.
 */
using AnyThinkAds.Api;
using AnyThinkAds.Common;
using System.Collections.Generic;
using UnityEngine;
using ZALTANO;
using LitJson;
using Fram;
using System;

public class BannerAd
{
    /// <summary>
    /// Makes sure only one click is reported per impression. onAdImpress resets it to false.
    /// </summary>
    public static bool thisADisClick = false;
    /// <summary>
    /// 广告请求回调状态
    /// 防止onAdLoad|onAdLoadFail漏回的问题，造成banner请求成功后回调不是true，导致下一次请求失败问题
    /// </summary>
    static Dictionary<string, bool> isSuccessCallBackCompleted = new Dictionary<string, bool>();

    /// <summary>
    /// Counts show requests for the ShowBanner throttle. Each BannerAd instance keeps its own
    /// count.
    /// </summary>
    private int bannerShowCount;
    class BannerCallback : ATBannerAdListener
    {
        public void onAdAutoRefresh(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer callback onAdAutoRefresh :" + placementId);
        }
        public void onAdAutoRefreshFail(string placementId, string code, string message)
        {
            Debug.Log("Developer callback onAdAutoRefreshFail : " + placementId + "--code:" + code + "--msg:" + message);
        }
        public void onAdClick(string placementId, ATCallbackInfo callbackInfo)
        {
            if (!thisADisClick)
            {
                ADMgr.SendType(sEventType.OnBannerAdClick);
                thisADisClick = true;
            }
            Debug.Log(callbackInfo.getOriginJSONString() + "回调的数据");
            Debug.Log("Developer callback onAdClick :" + placementId);
        }
        public void onAdClose(string placementId)
        {
            Debug.Log("Developer callback onAdClose :" + placementId);
        }
        public void onAdImpress(string placementId, ATCallbackInfo callbackInfo)
        {
            // Sets the flag that ADMgr.HideBanner requires before it forwards any hide call.
            Global.Inst.isHaveBanner = true;
            ADMgr.SendType(sEventType.OnBannerAdShow);
            thisADisClick = false;
            Debug.Log("Developer callback onAdImpress :" + placementId);
        }
        public void onAdLoad(string placementId)
        {
            Debug.Log("Developer callback onAdLoad :" + placementId);
            SetBannerLoadCompleted(placementId, true);
        }
        public void onAdLoadFail(string placementId, string code, string message)
        {
            Debug.Log("Developer callback onAdLoadFail : : " + placementId + "--code:" + code + "--msg:" + message);
            // A failure also marks the ID idle, so the next loadBannerAd call for it is allowed
            // again.
            SetBannerLoadCompleted(placementId, true);
        }
        public void onAdCloseButtonTapped(string placementId, ATCallbackInfo callbackInfo)
        {
            Debug.Log("Developer callback onAdCloseButtonTapped :" + placementId);
        }
    }

    static BannerCallback bannerCallback;

    public void Init()
    {
        // The listener is static and created only once, so later instances reuse it.
        if (bannerCallback == null)
        {
            bannerCallback = new BannerCallback();
            ATBannerAd.Instance.setListener(bannerCallback);
        }

        foreach (var kv in TopOnID.bannerInfo)
        {
            // Dictionary.Add throws if the ID is already present, for example when Init runs a
            // second time or two height types share one ID.
            isSuccessCallBackCompleted.Add(kv.Value, true);
            loadBannerAd(kv.Key, kv.Value);
        }
    }
    public void loadBannerAd(int bannerHeight, string bannerID)
    {
        if(!CheckBannerLoadCompleted(bannerID))
        {
            Debug.Log($"E/AT 未走加载成功或失败的回调bannerID：：： {bannerID}");
            return;
        }

        // Marks the load as pending until onAdLoad or onAdLoadFail reports back.
        SetBannerLoadCompleted(bannerID, false);

        Dictionary<string, System.Object> localExtras = new Dictionary<string, System.Object>();
        // Turns the height type into a pixel height derived from the screen width. For a width of
        // 1080, Short gives 1080/6.6666665 ≈ 162, Mid gives 540 and Long gives 720. Any other
        // value is used unchanged as a pixel height.
        switch (bannerHeight)
        {
            case (int)BannerHeightType.Short:
                bannerHeight = Mathf.RoundToInt(Screen.width / 6.6666665f);
                break;
            case (int)BannerHeightType.Mid:
                bannerHeight = Mathf.RoundToInt(Screen.width / 2f);
                break;
            case (int)BannerHeightType.Long:
                bannerHeight = Mathf.RoundToInt(Screen.width / 1.5f);
                break;
        }
        ATSize bannerSize = new ATSize(Screen.width, bannerHeight, true);
        localExtras.Add(ATBannerAdLoadingExtra.kATBannerAdLoadingExtraBannerAdSizeStruct, bannerSize);
        ATBannerAd.Instance.loadBannerAd(bannerID, localExtras);
    }
    public void ShowTopBanner(BannerHeightType bannerHeight)
    {
        if (!ShowBanner()) return;
        // The show methods index bannerInfo directly, so a height type missing from it throws,
        // whereas HideBanner checks the key first.
        ATBannerAd.Instance.showBannerAd(TopOnID.bannerInfo[(int)bannerHeight], ATBannerAdLoadingExtra.kATBannerAdShowingPisitionTop);

    }
    public void ShowBottomBanner(BannerHeightType bannerHeight)
    {
        if (!ShowBanner()) return;
        ATBannerAd.Instance.showBannerAd(TopOnID.bannerInfo[(int)bannerHeight], ATBannerAdLoadingExtra.kATBannerAdShowingPisitionBottom);
    }

    public void ReShowBanner(BannerHeightType bannerHeight)
    {
        if (!ShowBanner()) return;
        // Shows the banner without a position argument, unlike the top and bottom variants.
        ATBannerAd.Instance.showBannerAd(TopOnID.bannerInfo[(int)bannerHeight]);
    }

    /// <summary>
    /// 防止对应ID的banner没有加载好，无法刷新
    /// </summary>
    public bool IsBannerReday(BannerHeightType bannerHeight)
    {
        Debug.Log("检查banner状态bannerHeight" + bannerHeight);
        Debug.Log("检查banner状态TopOnID.bannerInfo" + TopOnID.bannerInfo[(int)bannerHeight]);
        Debug.Log("检查banner状态checkAdStatus" + ATBannerAd.Instance.checkAdStatus(TopOnID.bannerInfo[(int)bannerHeight]));
        // Reads the isReady field from the status JSON as a string. Both the "true" and "True"
        // spellings count as ready.
        var isReady = JsonMapper.ToObject(ATBannerAd.Instance.checkAdStatus(TopOnID.bannerInfo[(int)bannerHeight]))["isReady"].ToString();
        if (isReady == null)
            return false;
        Debug.Log("检查banner状态" + ATBannerAd.Instance.checkAdStatus(TopOnID.bannerInfo[(int)bannerHeight]).ToString());
        Debug.Log("检查banner状态" + isReady);
        return isReady.Equals("true") || isReady.Equals("True");
    }

    public void HideBanner(BannerHeightType bannerHeight)
    {
        if (TopOnID.bannerInfo.ContainsKey((int)bannerHeight))
            ATBannerAd.Instance.hideBannerAd(TopOnID.bannerInfo[(int)bannerHeight]);
    }

    public void CleanBanner(BannerHeightType bannerHeight)
    {
        Debug.LogError($"E/AT=**************** CleanBottom ID ::::: {TopOnID.bannerInfo[(int)bannerHeight]}");
        ATBannerAd.Instance.cleanBannerAd(TopOnID.bannerInfo[(int)bannerHeight]);

        if (Global.Inst.userData.sUserData != null)
        {
            // Reloads after cleaning only when user data is loaded and BannerStatus is 1.
            // loadBannerAd still skips the reload if an earlier load for this ID has not called
            // back.
            if (Global.Inst.userData.sUserData.BannerStatus == 1)
                loadBannerAd((int)bannerHeight, TopOnID.bannerInfo[(int)bannerHeight]);
        }
    }

    public bool IsTopBanner(int index)
    {
        // Random.Range with int arguments excludes the upper bound and gives 1 to 10. An index of
        // 3 therefore returns true about 30% of the time, an index of 0 or less never does, and 10
        // or more always does.
        int random = UnityEngine.Random.Range(1, 11);
        Debug.Log(random + "Banner比例");
        if (random <= index)
        {
            return true;
        }
        return false;
    }

    private bool ShowBanner()
    {
        bannerShowCount++;
        // Lets one show through every N calls, where N is cSuperSellInterADRate. With N = 3, calls
        // 1 and 2 return false and call 3 returns true and resets the count. With N at 1 or less,
        // every call passes.
        if (bannerShowCount >= Global.Inst.gameConfig.cSuperSellInterADRate)
        {
            bannerShowCount = 0;
            return true;
        }
        return false;
    }

    private static bool CheckBannerLoadCompleted(string bannerID)
    {
        return isSuccessCallBackCompleted.ContainsKey(bannerID) && isSuccessCallBackCompleted[bannerID];
    }
    private static void SetBannerLoadCompleted(string bannerID, bool isCompleted)
    {
        if (isSuccessCallBackCompleted.ContainsKey(bannerID))
        {
            isSuccessCallBackCompleted[bannerID] = isCompleted;
        }
    }
}
