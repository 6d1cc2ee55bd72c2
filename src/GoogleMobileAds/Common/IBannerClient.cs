/*
 * Declares the platform client behind a banner ad. A banner view is created first, placed either
 * at a predefined AdPosition or at x and y coordinates. It is then filled by LoadAd, shown or
 * hidden as needed, and finally destroyed. Load results and user interaction are reported through
 * the five events.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    public interface IBannerClient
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

        // Creates a BannerView.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Creates a BannerView.
        void CreateBannerView(string adUnitId, AdSize adSize, int x, int y);

        // Loads an ad.
        void LoadAd(AdRequest request);

        // Displays the BannerView.
        void ShowBannerView();

        // Hides the BannerView.
        void HideBannerView();

        // Destroys the BannerView.
        void DestroyBannerView();
    }
}
