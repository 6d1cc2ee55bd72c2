namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies the type of native ad being received.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Custom template.
        /// </summary>
        CustomTemplate
    }
}
