/*
 * Drives a second interstitial placement on the same SDK instance as InterstitialAd, with no
 * server gate. RefreshQuanpinAD counts calls, and every fourth call shows the ad if it is ready or
 * requests a load if not. Its callbacks only log, so nothing reloads after a close and no click or
 * show events are reported.
 */
using AnyThinkAds.Api;
using System.Collections.Generic;
using UnityEngine;
using ZALTANO;

public class QuanpinAD : NormalSingleton<QuanpinAD>
{
    string mPlacementId_quanpin_all = TopOnID.QuanPingIDTopOn;
    private static InterstitalCallback callback;

    /// <summary>
    /// 加载插屏广告
    /// </summary>
    public void loadQuanpinAd()
    {
        if (callback == null)
        {
            callback = new InterstitalCallback();

            ATInterstitialAd.Instance.setListener(callback);
        }

        Dictionary<string, object> localMap = new Dictionary<string, object>();
        localMap.Add("UseRewardedVideoAsInterstitial", "0");
        ATInterstitialAd.Instance.loadInterstitialAd(mPlacementId_quanpin_all, localMap);
    }

    public void ShowQuanpin()
    {
        // When no ad is ready, the call only starts a load, and the ad can appear on a later show
        // attempt.
        if (ATInterstitialAd.Instance.hasInterstitialAdReady(mPlacementId_quanpin_all))
        {
            ATInterstitialAd.Instance.showInterstitialAd(mPlacementId_quanpin_all);
        }
        else
        {
            loadQuanpinAd();
        }
    }

    int count = 0;
    public void RefreshQuanpinAD()
    {
        count++;
        // Calls 1 to 3 return silently, and call 4 resets to 0 and attempts a show, so attempts
        // happen on calls 4, 8, 12 and so on.
        if (count > 3)
        {
            count = 0;
            ShowQuanpin();
        }
    }
    /// <summary>
    /// 插屏广告回调
    /// </summary>
    private class InterstitalCallback : ATInterstitialAdListener
    {
        public void onInterstitialAdClick(string placementId, ATCallbackInfo callbackInfo)
        {
        }

        /// <summary>
        /// No reload here: after a close, the next load happens only when a show attempt finds no
        /// ready ad.
        /// </summary>
        public void onInterstitialAdClose(string placementId, ATCallbackInfo callbackInfo)
        {
        }

        public void onInterstitialAdEndPlayingVideo(string placementId, ATCallbackInfo callbackInfo)
        {

        }

        public void onInterstitialAdFailedToPlayVideo(string placementId, string code, string message)
        {

            Debug.Log("Developer callback onInterstitialAdFailedToPlayVideo :" + placementId + "--code:" + code + "--msg:" + message);
        }

        public void onInterstitialAdLoad(string placementId)
        {
            Debug.Log("Developer callback onInterstitialAdLoad :" + placementId);
        }

        public void onInterstitialAdLoadFail(string placementId, string code, string message)
        {
            Debug.Log("Developer callback onInterstitialAdLoadFail :" + placementId + "--code:" + code + "--msg:" + message);
        }

        public void onInterstitialAdShow(string placementId, ATCallbackInfo callbackInfo)
        {
        }

        public void onInterstitialAdStartPlayingVideo(string placementId, ATCallbackInfo callbackInfo)
        {

        }

        public void onInterstitialAdFailedToShow(string placementId)
        {
            Debug.Log("Developer callback onInterstitialAdFailedToShow :" + placementId);
        }
    }
}
