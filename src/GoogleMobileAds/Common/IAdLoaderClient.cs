/*
 * Declares a platform ad loader client. LoadAd starts a request, and its outcome arrives through
 * OnCustomNativeTemplateAdLoaded or OnAdFailedToLoad.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    public interface IAdLoaderClient
    {
        // Occurs when an ad loader failed to provide an ad.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        
        // Occurs when the custom native ad is loaded and is ready to show.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Loads an ad.
        void LoadAd(AdRequest request);
    }
}
