namespace GoogleMobileAds.Common
{
    using UnityEngine;
    using System;

    using GoogleMobileAds.Api;

    // Defines the client interface for an interstitial used by the Google Mobile Ads Unity
    // plugin.  This class provides all the asynchronous functionality for loading and showing
    // an interstitial ad.
    internal interface IInterstitialClient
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

        // Creates a Google interstitial Ad.
        void CreateInterstitialAd(string adUnitId);

        // Makes an ad request to load the Ad.
        void LoadAd(AdRequest request);

        // Returns whether an Ad has loaded.
        bool IsLoaded();

        // Shows the interstitial Ad.
        void ShowInterstitial();

        // Destroys the interstitial Ad.
        void DestroyInterstitial();
    }
}
