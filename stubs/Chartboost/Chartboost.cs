// Stand-in for the Chartboost SDK (ChartboostSDK): cached interstitials and rewarded videos per location.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");
        readonly string name;

        CBLocation(string name) { this.name = name; }

        public override string ToString() { return name; }
    }

    public enum CBImpressionError { NoAdFound }

    public class Chartboost : MonoBehaviour
    {
        static readonly HashSet<CBLocation> videos = new HashSet<CBLocation>();
        static readonly HashSet<CBLocation> inters = new HashSet<CBLocation>();

        public static event Action<CBLocation> didCacheRewardedVideo;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
        public static event Action<CBLocation> didClickRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation> didDismissRewardedVideo;
        public static event Action<CBLocation> didCloseRewardedVideo;

        public static bool hasRewardedVideo(CBLocation location)
        {
            return AdStandIn.Fill && videos.Contains(location);
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            if (AdStandIn.Fill)
            {
                videos.Add(location);
                if (didCacheRewardedVideo != null) didCacheRewardedVideo(location);
            }
            else if (didFailToLoadRewardedVideo != null)
            {
                didFailToLoadRewardedVideo(location, CBImpressionError.NoAdFound);
            }
        }

        // Plays to the end at once, or is closed before it with AdStandIn.ClosedEarly; no click.
        public static void showRewardedVideo(CBLocation location)
        {
            if (!hasRewardedVideo(location)) return;
            videos.Remove(location);
            AdStandIn.Show("chartboost rewarded");
            // The reward amount is always 1 here, where Chartboost passes the amount set up for
            // the location.
            if (!AdStandIn.ClosedEarly && didCompleteRewardedVideo != null) didCompleteRewardedVideo(location, 1);
            if (didDismissRewardedVideo != null) didDismissRewardedVideo(location);
            if (didCloseRewardedVideo != null) didCloseRewardedVideo(location);
        }

        public static bool hasInterstitial(CBLocation location)
        {
            return AdStandIn.Fill && inters.Contains(location);
        }

        /// <summary>
        /// A failed cache raises nothing here, and this stub declares no interstitial events at
        /// all, while Chartboost reports interstitial loads, failures, dismissals and closes
        /// through events.
        /// </summary>
        public static void cacheInterstitial(CBLocation location)
        {
            if (AdStandIn.Fill) inters.Add(location);
        }

        public static void showInterstitial(CBLocation location)
        {
            if (!hasInterstitial(location)) return;
            inters.Remove(location);
            AdStandIn.Show("chartboost interstitial");
        }
    }
}
