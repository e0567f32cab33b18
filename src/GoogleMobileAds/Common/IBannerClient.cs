namespace GoogleMobileAds.Common
{
    using UnityEngine;
    using System;

    using GoogleMobileAds.Api;

    // Defines the client interface for a banner used by the Google Mobile Ads Unity plugin.  This
    // class provides all the asynchronous functionality for loading and showing a banner ad.
    internal interface IBannerClient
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

        // Creates a Google BannerView.
        void CreateBannerView(string adUnitId, AdSize adSize,
                AdPosition position);

        // Creates a Google BannerView.
        void CreateBannerView(string adUnitId, AdSize adSize, int x, int y);

        // Makes an ad request to load the ad.
        void LoadAd(AdRequest request);

        // Shows the BannerView.
        void ShowBannerView();

        // Hides the BannerView.
        void HideBannerView();

        // Destroys the BannerView.
        void DestroyBannerView();
    }
}
