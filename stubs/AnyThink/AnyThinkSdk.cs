// Stand-in for the AnyThink (TopOn) ad SDK. Compiled into the game beside src/AnyThinkAds, which declares the rest
// of the SDK's API. Every placement has an ad once loaded; a shown rewarded video reports its start, plays for
// videoSeconds of game time and reports its reward, end and close (the close from another thread, as the SDK does);
// banners and interstitials report their show. With clickAds the player taps each ad shown, and its click is
// reported too. The game's own checks (daily count, cool-down, server check) decide whether an ad is shown at all.
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace AnyThinkAds.Api
{
    public interface ATDownloadAdListener { }

    public class ATNativeItemProperty { }

    public class ATSize
    {
        public int width, height;
        public bool usesPixel;
        public ATSize(int width, int height, bool usesPixel) { this.width = width; this.height = height; this.usesPixel = usesPixel; }
    }

    public class ATBannerAdLoadingExtra
    {
        public static readonly string kATBannerAdLoadingExtraBannerAdSizeStruct = "banner_ad_size_struct";
        public static readonly string kATBannerAdShowingPisitionTop = "top";
        public static readonly string kATBannerAdShowingPisitionBottom = "bottom";
    }

    public class ATCallbackInfo
    {
        /// <summary>
        /// The network id is fixed here for every ad, while the real SDK reports the id of the ad
        /// network that actually served it.
        /// </summary>
        public int network_firm_id = 15;
        public string network_placement_id;
        public ATCallbackInfo(string placementId) { network_placement_id = "np_" + placementId; }
        public string getOriginJSONString() => "{\"network_firm_id\":" + network_firm_id + ",\"network_placement_id\":\"" + network_placement_id + "\"}";
    }

    public interface ATRewardedVideoListener
    {
        void onRewardedVideoAdLoaded(string placementId);
        void onRewardedVideoAdLoadFail(string placementId, string code, string message);
        void onRewardedVideoAdPlayStart(string placementId, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayEnd(string placementId, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayFail(string placementId, string code, string message);
        void onRewardedVideoAdPlayClosed(string placementId, bool isReward, ATCallbackInfo callbackInfo);
        void onRewardedVideoAdPlayClicked(string placementId, ATCallbackInfo callbackInfo);
        void onReward(string placementId, ATCallbackInfo callbackInfo);
    }

    public interface ATInterstitialAdListener
    {
        void onInterstitialAdLoad(string placementId);
        void onInterstitialAdLoadFail(string placementId, string code, string message);
        void onInterstitialAdShow(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdFailedToShow(string placementId);
        void onInterstitialAdClose(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdClick(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdStartPlayingVideo(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdEndPlayingVideo(string placementId, ATCallbackInfo callbackInfo);
        void onInterstitialAdFailedToPlayVideo(string placementId, string code, string message);
    }

    public interface ATBannerAdListener
    {
        void onAdLoad(string placementId);
        void onAdLoadFail(string placementId, string code, string message);
        void onAdImpress(string placementId, ATCallbackInfo callbackInfo);
        void onAdClick(string placementId, ATCallbackInfo callbackInfo);
        void onAdAutoRefresh(string placementId, ATCallbackInfo callbackInfo);
        void onAdAutoRefreshFail(string placementId, string code, string message);
        void onAdClose(string placementId);
        void onAdCloseButtonTapped(string placementId, ATCallbackInfo callbackInfo);
    }

    public class ATSDKAPI
    {
        static SynchronizationContext main;
        public static string channel;
        public static readonly Dictionary<string, Dictionary<string, string>> customData = new Dictionary<string, Dictionary<string, string>>();
        /// <summary>Every ad shown, in order: "rewarded:id", "interstitial:id", "banner:id".</summary>
        public static readonly List<string> shown = new List<string>();
        /// <summary>Whether the player taps each ad shown.</summary>
        public static bool clickAds;

        /// <summary>Hands a listener call to the game's main thread, a frame later, as the SDK's callbacks arrive.</summary>
        internal static void Later(System.Action a)
        {
            main ??= SynchronizationContext.Current;
            main.Post(_ => a(), null);
        }

        /// <summary>
        /// Does nothing here; in the real SDK this switches the SDK's own debug logging on or off.
        /// </summary>
        public static void setLogDebug(bool isDebug) { }
        public static void setChannel(string c) => channel = c;
        /// <summary>
        /// The app id and key are ignored here and init always reports success, whereas the real
        /// SDK can report an init failure.
        /// </summary>
        public static void initSDK(string appId, string appKey, ATSDKInitListener listener) => Later(listener.initSuccess);
        public static void setCustomDataForPlacementID(Dictionary<string, string> data, string placementId) => customData[placementId] = data;
    }

    public class ATRewardedVideo
    {
        public static readonly ATRewardedVideo Instance = new ATRewardedVideo();
        ATRewardedVideoListener listener;
        readonly HashSet<string> ready = new HashSet<string>();
        /// <summary>Whether the player watches the video to its end (the reward flag of the close).</summary>
        public bool watchToEnd = true;
        /// <summary>Seconds of game time a video plays.</summary>
        public float videoSeconds = 15;

        public void setListener(ATRewardedVideoListener l) => listener = l;

        /// <summary>
        /// Every load here succeeds a frame later and the extras are ignored, so
        /// onRewardedVideoAdLoadFail is never called; the real SDK loads over the network and can
        /// report a load failure.
        /// </summary>
        public void loadVideoAd(string placementId, Dictionary<string, string> extras) =>
            ATSDKAPI.Later(() => { ready.Add(placementId); listener?.onRewardedVideoAdLoaded(placementId); });

        public bool hasAdReady(string placementId) => ready.Contains(placementId);

        /// <summary>
        /// isLoading is always false here, even in the frame between loadVideoAd and its callback,
        /// whereas the real SDK reports true while a load is in progress.
        /// </summary>
        public string checkAdStatus(string placementId) => "{\"isLoading\":false,\"isReady\":" + (ready.Contains(placementId) ? "true" : "false") + "}";

        public void showAd(string placementId)
        {
            if (!ready.Remove(placementId))
            {
                ATSDKAPI.Later(() => listener?.onRewardedVideoAdPlayFail(placementId, "4001", "no ad ready"));
                return;
            }
            ATSDKAPI.shown.Add("rewarded:" + placementId);
            UnityEngine.Engine.StartOnRunner(Play(placementId, watchToEnd));
        }

        IEnumerator Play(string placementId, bool toEnd)
        {
            var info = new ATCallbackInfo(placementId);
            yield return null;
            listener?.onRewardedVideoAdPlayStart(placementId, info);
            if (ATSDKAPI.clickAds) listener?.onRewardedVideoAdPlayClicked(placementId, info);
            // A player who does not watch to the end closes it half way.
            yield return new UnityEngine.WaitForSeconds(toEnd ? videoSeconds : videoSeconds / 2);
            if (toEnd)
            {
                listener?.onReward(placementId, info);
                listener?.onRewardedVideoAdPlayEnd(placementId, info);
            }
            Task.Run(() => listener?.onRewardedVideoAdPlayClosed(placementId, toEnd, info));
        }
    }

    public class ATInterstitialAd
    {
        public static readonly ATInterstitialAd Instance = new ATInterstitialAd();
        ATInterstitialAdListener listener;
        readonly HashSet<string> ready = new HashSet<string>();

        public void setListener(ATInterstitialAdListener l) => listener = l;

        public void loadInterstitialAd(string placementId, Dictionary<string, object> extras) =>
            ATSDKAPI.Later(() => { ready.Add(placementId); listener?.onInterstitialAdLoad(placementId); });

        public bool hasInterstitialAdReady(string placementId) => ready.Contains(placementId);

        public void showInterstitialAd(string placementId)
        {
            if (!ready.Remove(placementId)) { ATSDKAPI.Later(() => listener?.onInterstitialAdFailedToShow(placementId)); return; }
            ATSDKAPI.shown.Add("interstitial:" + placementId);
            var info = new ATCallbackInfo(placementId);
            ATSDKAPI.Later(() =>
            {
                listener?.onInterstitialAdShow(placementId, info);
                if (ATSDKAPI.clickAds) listener?.onInterstitialAdClick(placementId, info);
                listener?.onInterstitialAdClose(placementId, info);
            });
        }
    }

    public class ATBannerAd
    {
        public static readonly ATBannerAd Instance = new ATBannerAd();
        ATBannerAdListener listener;
        readonly HashSet<string> ready = new HashSet<string>();
        public readonly HashSet<string> visible = new HashSet<string>();

        public void setListener(ATBannerAdListener l) => listener = l;

        public void loadBannerAd(string placementId, Dictionary<string, object> extras) =>
            ATSDKAPI.Later(() => { ready.Add(placementId); listener?.onAdLoad(placementId); });

        public string checkAdStatus(string placementId) => "{\"isLoading\":false,\"isReady\":" + (ready.Contains(placementId) ? "true" : "false") + "}";

        public void showBannerAd(string placementId) => showBannerAd(placementId, ATBannerAdLoadingExtra.kATBannerAdShowingPisitionBottom);

        /// <summary>
        /// The position is ignored here; the real SDK places the banner at the top or bottom of the
        /// screen as asked.
        /// </summary>
        public void showBannerAd(string placementId, string position)
        {
            if (!ready.Contains(placementId) || !visible.Add(placementId)) return;
            ATSDKAPI.shown.Add("banner:" + placementId);
            var info = new ATCallbackInfo(placementId);
            ATSDKAPI.Later(() =>
            {
                listener?.onAdImpress(placementId, info);
                if (ATSDKAPI.clickAds) listener?.onAdClick(placementId, info);
            });
        }

        public void hideBannerAd(string placementId) => visible.Remove(placementId);

        public void cleanBannerAd(string placementId)
        {
            visible.Remove(placementId);
            ready.Remove(placementId);
        }
    }
}
