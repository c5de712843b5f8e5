/*
 * Loads and shows one interstitial placement through the AnyThink SDK, rate-limited by a call
 * counter, and requests a new ad after each close. Loading is gated by the server's InterStatus
 * flag. One SDK listener is created and kept in a static field. The nested callback reports the
 * first click of each showing and each show through ADMgr, and maintains the static
 * isInterstitialAdShow flag.
 */
using AnyThinkAds.Api;
using System.Collections.Generic;
using UnityEngine;
using ZALTANO;

public class InterstitialAd : NormalSingleton<InterstitialAd>
{
    string mPlacementId_interstitial_all = TopOnID.IntIDTopOn;
    int Int_Count = 0;
    private static InterstitalCallback callback;

    private bool Open => NormalSingleton<Fram.Global>.Inst.userData.sUserData != null 
                         && NormalSingleton<Fram.Global>.Inst.userData.sUserData.InterStatus == 1;

    /// <summary>
    /// 加载插屏广告
    /// </summary>
    public void loadInterstitialAd()
    {
        // Closed by server data, so no listener is registered and nothing loads.
        if (!Open) return;

        // Registered once per process; QuanpinAD sets its own listener on the same
        // ATInterstitialAd.Instance.
        if (callback == null)
        {
            callback = new InterstitalCallback();

            ATInterstitialAd.Instance.setListener(callback);
        }

        Dictionary<string, object> localMap = new Dictionary<string, object>();
        localMap.Add("UseRewardedVideoAsInterstitial", "0");
        ATInterstitialAd.Instance.loadInterstitialAd(mPlacementId_interstitial_all, localMap);
    }

    public void ShowIntersitial()
    {
        Int_Count++;
        // Shows only when the counter exceeds cNormalSellInterADRate. With a rate of 2, calls 1
        // and 2 do nothing, and call 3 resets the counter and tries to show.
        if (Int_Count > NormalSingleton<Fram.Global>.Inst.gameConfig.cNormalSellInterADRate)
        {
            Int_Count = 0;
            ShowInt();
        }
    }

    void ShowInt()
    {
        // When no ad is ready, this turn is spent on a load request instead, and the counter has
        // already been reset.
        if (ATInterstitialAd.Instance.hasInterstitialAdReady(mPlacementId_interstitial_all))
        {
            ATInterstitialAd.Instance.showInterstitialAd(mPlacementId_interstitial_all);
        }
        else
        {
            loadInterstitialAd();
        }
    }

    /// <summary>
    /// 插屏广告回调
    /// </summary>
    private class InterstitalCallback : ATInterstitialAdListener
    {
        public void onInterstitialAdClick(string placementId, ATCallbackInfo callbackInfo)
        {
            // Only the first click after a show is reported, because onInterstitialAdShow resets
            // thisADisClick.
            if (!NormalSingleton<InterstitialAd>.Inst.thisADisClick)
            {
                ADMgr.SendType(sEventType.OnInterAdClick);
                NormalSingleton<InterstitialAd>.Inst.thisADisClick = true;
            }
            Debug.Log("Developer callback onInterstitialAdClick :" + placementId + "->");
        }

        public void onInterstitialAdClose(string placementId, ATCallbackInfo callbackInfo)
        {
            // The next ad is requested after each close, subject to the InterStatus gate.
            isInterstitialAdShow = false;
            NormalSingleton<InterstitialAd>.Inst.loadInterstitialAd();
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
            NormalSingleton<InterstitialAd>.Inst.thisADisClick = false;
            ADMgr.SendType(sEventType.OnInterAdShow);
            isInterstitialAdShow = true;
            Debug.Log("Developer callback onInterstitialAdShow :" + placementId + "->");
        }

        public void onInterstitialAdStartPlayingVideo(string placementId, ATCallbackInfo callbackInfo)
        {

        }

        public void onInterstitialAdFailedToShow(string placementId)
        {
            Debug.Log("Developer callback onInterstitialAdFailedToShow :" + placementId);
        }
    }

    public static bool isInterstitialAdShow;
    public bool thisADisClick = false;
}
