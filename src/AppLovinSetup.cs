/*
 * Starts the AppLovin SDK once per process and reacts to its string events. Setup registers this
 * object's name as the event listener, preloads an interstitial and loads a rewarded ad.
 * onAppLovinEventReceived then reloads ads after they close and passes rewards and failures to
 * VideoAD.instance.
 */
using UnityEngine;

public class AppLovinSetup : MonoBehaviour {

    public static AppLovinSetup instance { get; private set; }
    /// <summary>
    /// Static, so a copy of this object in a later scene skips setup, though instance still moves
    /// to the newest copy.
    /// </summary>
    private static bool isSetup = false;

    // Use this for initialization
    void Awake () {
        instance = this;
        Debug.Log("--applovin ready to setup");
        if (!isSetup)
        {
            AppLovinInit();
            isSetup = true;
        }
    }

    void AppLovinInit(){
        AppLovin.InitializeSdk();
        AppLovin.SetUnityAdListener(gameObject.name);
        Debug.Log("--applovin setup name " + gameObject.name);
        AppLovin.PreloadInterstitial();
        AppLovin.LoadRewardedInterstitial();
    }

    /// <summary>
    /// Runs two independent if-chains, first for interstitial events and then for rewarded ones.
    /// Every test except the exact LOADINTERFAILED match uses Contains, so an event is judged by
    /// the substrings it carries.
    /// </summary>
    private void onAppLovinEventReceived(string ev)
    {
        Debug.Log("--applovin event " + ev);
        // Requires <in game object name>.cs be attached to game object on AppLovin::SetUnityAdListener();
        if (ev.Contains("DISPLAYEDINTER"))
        {
            Debug.Log("--applovin DISPLAYEDINTER");
        }
        else if (ev.Contains("HIDDENINTER"))
        {
            // If you're using PreloadInterstitial/HasPreloadedInterstitial, make a preload call here.
            AppLovin.PreloadInterstitial();
            Debug.Log("--applovin HIDDENINTER");
        }
        else if (ev.Contains("LOADEDINTER"))
        {
            Debug.Log("--applovin LOADEDINTER successfully");
        }
        else if (string.Equals(ev,"LOADINTERFAILED")){
            Debug.Log("--applovin LOADINTERFAILED");
        }

        // A reward runs VideoAD's callback before hiding the overlay, while a failed load only
        // hides the overlay.
        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            Debug.Log("--applovin REWARDAPPROVEDINFO");
            VideoAD.instance.RewardedVideoCallback();
            VideoAD.instance.LoadingInactive();
        }
        else if(ev.Contains("LOADEDREWARDED"))
        {
            Debug.Log("--applovin LOADEDREWARDED");
        }
        else if (ev.Contains("LOADREWARDEDFAILED"))
        {
            Debug.Log("--applovin LOADREWARDEDFAILED");
            VideoAD.instance.LoadingInactive();
        }
        else if (ev.Contains("HIDDENREWARDED"))
        {
            AppLovin.LoadRewardedInterstitial();
            VideoAD.instance.LoadingInactive();
            Debug.Log("--applovin HIDDENREWARDED");
        }

    }
	
}
