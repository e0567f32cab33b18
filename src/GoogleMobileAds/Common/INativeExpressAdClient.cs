namespace GoogleMobileAds.Common
{
    using UnityEngine;
    using System;

    using GoogleMobileAds.Api;

    // Defines the client interface for a native express ad used by the Google Mobile Ads Unity
    // plugin.
    internal interface INativeExpressAdClient
    {
        // Called when an Ad is loaded.
        event EventHandler<EventArgs> OnAdLoaded;

        // Called when an Ad failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Called when an Ad is opening.
        event EventHandler<EventArgs> OnAdOpening;

        // Called when an Ad is closed.
        event EventHandler<EventArgs> OnAdClosed;

      // Called when the user will leave the app.
      event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a Google NativeExpressAdView.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize,
                AdPosition position);

        // Creates a Google NativeExpressAdView.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, int x, int y);

        // Makes an ad request to load the ad.
        void LoadAd(AdRequest request);

        // Shows the NativeExpressAdView.
        void ShowNativeExpressAdView();

        // Hides the NativeExpressAdView.
        void HideNativeExpressAdView();

        // Destroys the NativeExpressAdView.
        void DestroyNativeExpressAdView();
    }
}
