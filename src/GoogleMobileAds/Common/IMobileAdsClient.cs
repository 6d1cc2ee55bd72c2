/*
 * Declares the platform hook that initializes the Mobile Ads SDK for an app id.
 */
namespace GoogleMobileAds.Common
{
    public interface IMobileAdsClient
    {
        // Initializes the Mobile Ads SDK.
        void Initialize(string appId);
    }
}
