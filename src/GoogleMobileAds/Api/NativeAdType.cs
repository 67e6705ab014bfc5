namespace GoogleMobileAds.Api
{
    /// <summary>
    /// This enum represents the different types of native ads.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// A native ad declared entirely through code.
        /// </summary>
        CustomTemplate
    }
}
