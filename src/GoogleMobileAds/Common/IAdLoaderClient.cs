namespace GoogleMobileAds.Common
{
    using System;

    using GoogleMobileAds.Api;
    using UnityEngine;

    // Defines the client interface for a native express ad used by the Google Mobile Ads Unity
    // plugin.
    internal interface IAdLoaderClient
    {
        // Called when an Ad failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Called when the client is able to return a native template ad.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Makes an ad request.
        void LoadAd(AdRequest request);
    }
}
