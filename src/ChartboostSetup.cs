/*
 * Connects Chartboost rewarded videos to VideoAD. Awake adds a Chartboost component to this object
 * and, on the first instance in the process, subscribes that instance's handlers to the SDK's
 * static events. Start caches a rewarded video and an interstitial at HomeScreen when none is
 * cached. The complete handler hides the loading overlay and sets chartComplete, and the close
 * handler turns that mark into VideoAD's reward callback.
 */
using UnityEngine;

using ChartboostSDK;


public class ChartboostSetup : MonoBehaviour
{
    public static ChartboostSetup instance { get; private set; }
    /// <summary>
    /// Static, so the event handlers are subscribed once per process and stay bound to the first
    /// instance even when later copies are created.
    /// </summary>
    private static bool isSetup = false;

    /// <summary>
    /// Set by the complete handler and cleared by the close handler; both run on the same
    /// subscribed instance, so the flag carries one video's completion to its close.
    /// </summary>
    private bool chartComplete = false;

    void Awake()
    {
        instance = this;
        Debug.Log("--chartboost ready to setup");
        gameObject.AddComponent<Chartboost>();
        if (!isSetup)
        {
            chartboostSetup();
            isSetup = true;
        }
    }

    private void Start()
    {
        if (!Chartboost.hasRewardedVideo(CBLocation.HomeScreen))
        {
            Debug.LogFormat("--chartboost video is NOT ready");
            Chartboost.cacheRewardedVideo(CBLocation.HomeScreen);
        }

        if (!Chartboost.hasInterstitial(CBLocation.HomeScreen))
        {
            Debug.LogFormat("--chartboost inter is NOT ready");
            Chartboost.cacheInterstitial(CBLocation.HomeScreen);
        }
    }

    private void chartboostSetup()
    {
        Debug.Log("--chartboost setup");

        Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
        Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
        Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
        Chartboost.didClickRewardedVideo += didClickRewardedVideo;
        Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
    }

    void didInitialize(bool status)
    {
        Debug.Log(string.Format("chartboost:didInitialize: {0}", status));
    }

    private void didCompleteRewardedVideo(CBLocation location, int reward)
    {
        VideoAD.instance.LoadingInactive();
        Debug.Log(string.Format("chartboost:didCompleteRewardedVideo: reward {0} at location {1}", reward, location));
        chartComplete = true;
    }

    /// <summary>
    /// A failed load or a dismissal only hides the overlay; neither the reward callback nor the
    /// fail callback runs.
    /// </summary>
    void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
    {
        VideoAD.instance.LoadingInactive();
        Debug.Log(string.Format("chartboost:didFailToLoadRewardedVideo: {0} at location {1}", error, location));
    }

    void didDismissRewardedVideo(CBLocation location)
    {
        VideoAD.instance.LoadingInactive();
        Debug.Log("chartboost:didDismissRewardedVideo: " + location);
    }

    /// <summary>
    /// The reward is granted on close, and only for a video watched to its end; completion hides the
    /// loading screen and marks the reward. The next video is cached before the callback runs.
    /// </summary>
    void didCloseRewardedVideo(CBLocation location)
    {
        Debug.Log("chartboost:didCloseRewardedVideo: " + location);
        Chartboost.cacheRewardedVideo(CBLocation.HomeScreen);
        if (chartComplete)
        {
            chartComplete = false;
            VideoAD.instance.RewardedVideoCallback();
        }
    }

    void didClickRewardedVideo(CBLocation location)
    {
        Debug.Log("chartboost:didClickRewardedVideo: " + location);
    }

    void didCacheRewardedVideo(CBLocation location)
    {
        Debug.Log("chartboost:didCacheRewardedVideo: " + location);
    }
}
