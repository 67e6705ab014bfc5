// Stand-in for the AppLovin SDK: interstitial, rewarded interstitial and banner; events reach the
// listener object by SendMessage on a later frame.
using UnityEngine;

public class AppLovin
{
    static string listener;
    static bool inter;
    static bool rewarded;

    public static void InitializeSdk()
    {
        Debug.Log("[applovin] sdk initialized");
    }

    public static void SetUnityAdListener(string gameObjectName)
    {
        listener = gameObjectName;
    }

    static void Send(string ev)
    {
        AdStandIn.Later(() =>
        {
            GameObject go = listener == null ? null : GameObject.Find(listener);
            if (go != null) go.SendMessage("onAppLovinEventReceived", ev);
        });
    }

    public static void PreloadInterstitial(string placement = null)
    {
        inter = AdStandIn.Fill;
        Send(inter ? "LOADEDINTER" : "LOADINTERFAILED");
    }

    public static bool HasPreloadedInterstitial(string placement = null)
    {
        return inter && AdStandIn.Fill;
    }

    public static void ShowInterstitial(string placement = null)
    {
        if (!HasPreloadedInterstitial(placement)) return;
        inter = false;
        AdStandIn.Show("applovin interstitial");
        Send("DISPLAYEDINTER");
        Send("HIDDENINTER");
    }

    public static void LoadRewardedInterstitial(string placement = null)
    {
        rewarded = AdStandIn.Fill;
        Send(rewarded ? "LOADEDREWARDED" : "LOADREWARDEDFAILED");
    }

    public static bool IsIncentInterstitialReady(string placement = null)
    {
        return rewarded && AdStandIn.Fill;
    }

    // Plays to the end at once.
    public static void ShowRewardedInterstitial(string placement = null)
    {
        if (!IsIncentInterstitialReady(placement)) return;
        rewarded = false;
        AdStandIn.Show("applovin rewarded");
        Send("REWARDAPPROVEDINFO");
        Send("HIDDENREWARDED");
    }

    public static void ShowAd()
    {
        if (AdStandIn.Fill) AdStandIn.Show("applovin banner");
    }

    /// <summary>
    /// Does nothing in this stub, while the AppLovin plugin hides the banner that ShowAd put up.
    /// </summary>
    public static void HideAd()
    {
    }
}
