/*
 * Declares the platform client behind a native express ad view, with the same life cycle as a
 * banner. The view is created at a predefined AdPosition or at x and y coordinates. It is filled
 * by LoadAd, shown or hidden, and destroyed when no longer needed. Its five events report a
 * received ad, a failed request, full-screen opening, closing, and a click that leaves the
 * application.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    public interface INativeExpressAdClient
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

        // Creates a NativeExpressAdView.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position);

        // Creates a NativeExpressAdView.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, int x, int y);

        // Loads an ad.
        void LoadAd(AdRequest request);

        // Displays the NativeExpressAdView.
        void ShowNativeExpressAdView();

        // Hides the NativeExpressAdView.
        void HideNativeExpressAdView();

        // Destroys the NativeExpressAdView if the instance.
        void DestroyNativeExpressAdView();
    }
}
