namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The type of native ad.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Indicates a native ad that is rendered using a custom template.
        /// </summary>
        CustomTemplate
    }
}
