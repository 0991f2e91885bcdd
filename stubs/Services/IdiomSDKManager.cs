// Stand-in for the ad network SDK: every ad is ready and is watched to the end at once; interstitials, native ads and banners show nothing.
using System;

namespace com.bribevex.ChannelSDK
{
    public static class IdiomSDKManager
    {
        /// <summary>Whether a native ad is up; the game sets it when it shows one, cleanNative takes it down.</summary>
        public static bool isShowNative;

        // ---- rewarded video ----

        public static bool isVideoReady(bool showTips = false) => true;

        /// <summary>The video is watched to its end at once, so success runs straight away.</summary>
        public static void showVideo(Action success, Action fail) => success?.Invoke();

        public static void loadVideo()
        {
        }

        public static void reloadVideo()
        {
        }

        // ---- interstitial ----

        public static bool readyInterstitialAd() => true;

        public static void loadInterstitialAd(Action loaded = null) => loaded?.Invoke();

        /// <summary>Shows nothing; the ad is closed at once.</summary>
        public static void showInterstitialAd(Action closed) => closed?.Invoke();

        public static void showInterstitialAdNow()
        {
        }

        // ---- native ----

        public static bool readyNative() => true;

        public static void loadNative(Action loaded = null) => loaded?.Invoke();

        public static void showNative(int posY)
        {
        }

        public static void cleanNative() => isShowNative = false;

        // ---- banner ----

        public static void loadBannerAd()
        {
        }

        public static bool readyBannerAd() => true;

        public static void showBannerAdRect()
        {
        }

        public static void hideBannerAd()
        {
        }

        // ---- settings the ad network serves ----

        /// <summary>The cash limit of red packets; none are given here.</summary>
        public static int GetRedValue() => 0;

        /// <summary>Whether the ad and cash features are all off; the ads are on here.</summary>
        public static bool IsAllNotHave() => false;
    }
}
