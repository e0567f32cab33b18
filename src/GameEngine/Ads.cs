/*
 * Static ad calls whose bodies do nothing. ShowInterstitial and IsRewardedReady return false, the
 * banner and video calls change nothing, and ShowRewarded never calls onComplete, so a caller
 * waiting on that callback gets no call.
 */
using UnityEngine;
using System;

namespace GameEngine
{
    public class Ads
    {
        public static void Init()
        {
        }

        private static void RequestInterstitial()
        {
			
        }

        private static void RequestRewarded()
        {
			
        }

        public static bool ShowInterstitial()
        {
			return false;

        }

        public static void ShowBanner()
        {
        }

        public static void HideBanner()
        {
        }

        public static void ShowVideo()
        {
        }

        public static void ShowRewarded(Action<RewardedResult> onComplete)
        {
        }

        public static bool IsRewardedReady()
        {
            return false;
        }

        private static string InterstitialKey = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        private static string BannerKey = "YOUR_BANNER_AD_UNIT_ID";
        private static string RewardedKey = "YOUR_REWARDED_AD_UNIT_ID";
    }
}
