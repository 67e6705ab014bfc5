// Stand-in for the Google Mobile Ads SDK (AdMob, GoogleMobileAds.Api): banner, interstitial and rewarded video.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    // Load and fill shared by the three ad kinds.
    public abstract class AdStandInBase
    {
        protected bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        protected void Load()
        {
            loaded = AdStandIn.Fill;
            if (loaded)
            {
                if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
            }
            else if (OnAdFailedToLoad != null)
            {
                OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
            }
        }

        public bool IsLoaded() { return loaded && AdStandIn.Fill; }
    }

    public class BannerView : AdStandInBase
    {
        /// <summary>
        /// The ad unit, size and position are ignored in this stub, while the SDK uses them to
        /// request and place the banner.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

        public void LoadAd(AdRequest request) { Load(); }

        // A banner stays loaded: it can be hidden and shown again.
        public void Show()
        {
            if (IsLoaded()) AdStandIn.Show("admob banner");
        }

        /// <summary>
        /// Does nothing here, while the SDK hides the banner view until Show is called again.
        /// </summary>
        public void Hide() { }
    }

    public class InterstitialAd : AdStandInBase
    {
        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { Load(); }

        public void Show()
        {
            if (!IsLoaded()) return;
            loaded = false;
            AdStandIn.Show("admob interstitial");
        }

        public void Destroy() { loaded = false; }
    }

    public class RewardBasedVideoAd : AdStandInBase
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId) { Load(); }

        // Plays to the end at once.
        public void Show()
        {
            if (!IsLoaded()) return;
            loaded = false;
            AdStandIn.Show("admob rewarded");
            if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
            if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
            if (OnAdRewarded != null) OnAdRewarded(this, new Reward { Type = "reward", Amount = 1 });
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
            // This fires on every show here, while the SDK raises it only when a click on the ad
            // takes the user out of the app.
            if (OnAdLeavingApplication != null) OnAdLeavingApplication(this, EventArgs.Empty);
        }
    }
}
