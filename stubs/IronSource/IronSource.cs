// Stand-in for the ironSource SDK: IronSource.Agent with interstitial and rewarded video, and the rewarded
// video's reward event (IronSourceEvents), raised a frame after the show.
using System;
using UnityEngine;

public class IronSource
{
    public static readonly IronSource Agent = new IronSource();

    bool inter;
    bool video;

    // The rewarded video unit loads by itself from init on, and again after each show.
    public void init(string appKey, params string[] adUnits)
    {
        Debug.Log("[ironsource] init " + string.Join(",", adUnits));
        if (Array.IndexOf(adUnits, "rewardedvideo") >= 0) video = AdStandIn.Fill;
    }

    public void loadInterstitial()
    {
        inter = AdStandIn.Fill;
    }

    public bool isInterstitialReady()
    {
        return inter && AdStandIn.Fill;
    }

    public void showInterstitial()
    {
        if (!isInterstitialReady()) return;
        inter = false;
        AdStandIn.Show("ironsource interstitial");
    }

    public bool isRewardedVideoAvailable()
    {
        return video && AdStandIn.Fill;
    }

    public void showRewardedVideo(string placementName)
    {
        if (!isRewardedVideoAvailable()) return;
        video = false;
        AdStandIn.Show("ironsource rewarded");
        AdStandIn.Later(() => video = AdStandIn.Fill);
        AdStandIn.Later(() => IronSourceEvents.RewardedVideoAdRewarded(new IronSourcePlacement()));
    }
}

public static class IronSourceEvents
{
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;

    internal static void RewardedVideoAdRewarded(IronSourcePlacement placement)
    {
        onRewardedVideoAdRewardedEvent?.Invoke(placement);
    }
}

// The placement a reward is for; the game's handler reads nothing of it.
public class IronSourcePlacement
{
}
