using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Loads custom native ads. The outcome arrives through the two events, not as a return value.
    /// </summary>
    public interface IAdLoaderClient
    {
        // Called when an ad request has successfully loaded a custom native ad.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Called when an ad request failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Makes an ad request
        void LoadAd(AdRequest request);
    }
}
