/*
 * Declares the platform client behind a full-screen interstitial ad. The ad is created for an ad
 * unit id, requested with LoadAd and shown with ShowInterstitial. IsLoaded lets callers check
 * readiness first, and DestroyInterstitial releases the ad. The events report loading, failure,
 * opening, closing and the user leaving the app.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    public interface  IInterstitialClient
    {
        // Occurs when an ad is received.
        event EventHandler<EventArgs> OnAdLoaded;

        // Occurs when an ad request failed.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Occurs when the ad is displayed full screen.
        event EventHandler<EventArgs> OnAdOpening;

        // Occurs when the ad is closed.
        event EventHandler<EventArgs> OnAdClosed;

        // Occurs when the ad click caused the user to leave the application.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates an InterstitialAd.
        void CreateInterstitialAd(string adUnitId);

        // Loads an ad.
        void LoadAd(AdRequest request);

        // Returns whether an ad has loaded.
        bool IsLoaded();

        // Displays the interstitial ad.
        void ShowInterstitial();

        // Destroys the InterstitialAd of the instance.
        void DestroyInterstitial();
    }
}
