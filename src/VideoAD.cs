/*
 * Picks a rewarded video network by weighted chance among the ready ones, shows it, and turns the
 * network's reward into a call to the callback the caller registered. ShowADVideo raises the
 * loading overlay, starts a timer and runs CheckAD, which draws a network with GenRewardVideo and
 * starts its ad. Rewards come back through handleShowResult, the AdMob and ironSource handlers
 * here, and the AppLovin and Chartboost setup classes, and all of them end in
 * RewardedVideoCallback. Callbacks, the chosen network and the AdMob flags are static, so every
 * instance shares them.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class VideoAD : CommonUI
{
    /// <summary>
    /// Chooses which static callback RewardedVideoCallback runs: RewardCallback runs the reward
    /// callback, ReliveCallBack runs the relive one, and any other value runs neither.
    /// </summary>
    public CallbackType callbackType;

    /// <summary>
    /// RewardBasedVideoAd.Instance is one shared object, so without this static guard each
    /// RequestAdmobVideo would add another set of handlers and one event would fire them several
    /// times.
    /// </summary>
    private static bool rewardBasedEventHandlersSet = false;
    /// <summary>
    /// Static for the same reason: the ironSource reward handler is attached only once per process.
    /// </summary>
    private static bool ironSourceEventHandlersSet = false;
    private static VideoCallback rewardCallback;
    private static VideoCallback reliveCallback;
    private static VideoCallback failRewardCallback;

	public static VideoAD instance {
		get {
			return videoInstance;
		}
	}

    public void SetRewardCallback(VideoCallback callback)
    {
        Debug.Log("--set reward callback");
        rewardCallback = callback;
    }

    public void SetReliveCallback(VideoCallback callback)
    {
        reliveCallback = callback;
    }
    
    public void SetFailCallback(VideoCallback callback)
    {
        failRewardCallback = callback;
    }
        
    const string RewardedZoneId = "rewardedVideo";

    private static VideoAD videoInstance;
    /// <summary>
    /// Network chosen by the last CheckAD; RewardedVideoCallback checks it for AdMob.
    /// </summary>
    private static AdType videoIndex=AdType.AD_UNITY;

    /// <summary>
    /// Draw weights indexed by AdType value and matched by position to AdsManager.AD_NAME. The
    /// first entry starts at 0, so that network is never drawn by weight unless SetVideoValue
    /// raises it. The array must be at least as long as AD_MAX and AD_NAME.
    /// </summary>
    private int[] ad_video_dist=new int[]{0,30,30,30,30,30,30};//gdt,...,

    /// <summary>
    /// Writes the weight at every position whose AD_NAME equals adName; an unknown name changes
    /// nothing.
    /// </summary>
    public void SetVideoValue(string adName, int value)
    {
        for (int i = 0; i < AdsManager.instance.AD_NAME.Length; ++i)
        {
            if (AdsManager.instance.AD_NAME[i].Equals(adName))
            {
                ad_video_dist[i] = value;
            }
        }

    }

    public void PrintVideoValue()
    {
        // Produces a line such as video:{name0:0,name1:30,} with a trailing comma after the last
        // pair.
        string printStr = "video:{";
        for (int i = 0; i < AdsManager.instance.AD_NAME.Length; ++i)
        {
            printStr += String.Format("{0}:{1},", AdsManager.instance.AD_NAME[i], ad_video_dist[i]);
        }

        printStr += "}";
        Debug.Log(printStr);
    }

    private void RequestAdmobVideo()
    {

        RewardBasedVideoAd rewardBasedVideo = RewardBasedVideoAd.Instance;

        if (!rewardBasedEventHandlersSet)
        {
            rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
            rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
            rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

            rewardBasedEventHandlersSet = true;
        }

		Debug.LogFormat("--admob video {0}", AdUnitCode.ADMOB_VIDEO_ID);
        AdRequest request = new AdRequest.Builder().Build();
		rewardBasedVideo.LoadAd(request, AdUnitCode.ADMOB_VIDEO_ID);
    }

    /// <summary>
    /// A not-loaded AdMob ad starts a new load here, so every readiness check that reaches AdMob
    /// also requests one.
    /// </summary>
    bool AdmobVideoReady()
    {
        if (RewardBasedVideoAd.Instance.IsLoaded())
        {
            return true;
        }

        RequestAdmobVideo();

        return false;
    }

    public void ShowADVideo()
    {

        if (rewardCallback == null)
        {
            Debug.Log("--reward callback null");
        }
        else
        {
            Debug.Log("--reward callback not null");
        }

        LoadingActive();
        // Hands Wait10SecondFinished to the timer as its callback; that method hides the overlay
        // if it is still active.
        Timer TimerSave = Timer.createTimer("Wait10SecondFinishedTimer");
        TimerSave.startTiming(10, Wait10SecondFinished, null, true, false, true);

        CheckAD();
    }

    /// <summary>
    /// For RewardCallback the overlay is hidden before the callback runs, but with AdMob chosen it
    /// is hidden only when a reward callback exists. Without the matching callback the call only
    /// logs.
    /// </summary>
    public void RewardedVideoCallback()
    {
        Debug.Log("The ad was successfully shown.");

        if (callbackType == CallbackType.RewardCallback)
        {
            if (videoIndex != AdType.AD_ADMOB)
            {
                LoadingInactive();
            }

            if (rewardCallback != null)
            {
                Debug.Log("--exe reward callback");
                LoadingInactive();
                rewardCallback();
            }
            else
            {
                Debug.Log("--reward callback null ");
            }
        }
        else if (callbackType == CallbackType.ReliveCallBack)
        {
            if (reliveCallback != null)
            {
                LoadingInactive();
                reliveCallback();
            }
            else
            {
                Debug.Log("--rewardlive callback null ");
            }
        }
        

    }

    public void RewardVideoFail()
    {
        if (failRewardCallback != null)
        {
            failRewardCallback();

        }
    }

    /// <summary>
    /// Checks networks in a fixed order and stops at the first ready one, so AdMob is asked, and a
    /// load started, only when Unity Ads, Chartboost and Vungle are all not ready.
    /// </summary>
    public bool VideoReady()
    {
        if (Advertisement.isInitialized && Advertisement.IsReady(RewardedZoneId))
        {
            return true;
        }
        if (AdBridge.instance.ChartboostVideoReady())
        {
            return true;
        }
        if (AdBridge.instance.VungleReady())
        {
            return true;
        }
        if (AdmobVideoReady())
        {
            return true;
        }
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            return true;
        }

        if (AdBridge.instance.ApplovinVideoReady())
        {
            return true;
        }
        
        return false;
    }

    void Wait10SecondFinished()
    {

        Debug.Log("--wait 10 second finished");
        if (Loading.activeInHierarchy)
        {
            Debug.Log("--LoadingInactiv");
            LoadingInactive();
        }
    }

    /// <summary>
    /// Sets the shared instance and initializes Unity Ads with test mode off where it is supported.
    /// It also starts the first AdMob load and attaches the ironSource handler on the first
    /// instance only.
    /// </summary>
    void Awake()
    {
        videoInstance = this;

        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(AdUnitCode.UNITY_VIDEO_ID, false);
        }

        RequestAdmobVideo();

        if (!ironSourceEventHandlersSet)
        {
            IronSourceEvents.onRewardedVideoAdRewardedEvent += HandleIronSourceVideoRewarded;
            ironSourceEventHandlersSet = true;
        }
    }

    /// <summary>
    /// The AdMob handlers only set these flags, and Update grants the reward from Unity's main loop
    /// on the next frame. Start clears both so that a new scene begins with no pending reward.
    /// </summary>
    private static bool admobReward=false;
    private static bool admobShowFinished = false;
    void Start()
    {
        admobReward = false;
        admobShowFinished = false;
    }

    void Update()
    {
        if (admobReward)
        {
            RewardedVideoCallback();
            admobReward = false;
        }
    }

    

    /// <summary>
    /// Passes ShowResult.Finished straight to handleShowResult, which hides the overlay and runs
    /// RewardedVideoCallback.
    /// </summary>
    void ShowUnityVideo()
    {
        this.handleShowResult(ShowResult.Finished);
    }

    /// <summary>
    /// Any AdType without a case here counts as ready, so such a value below AD_MAX joins the
    /// weighted draw; the AdMob case may also start a load.
    /// </summary>
    private bool RewardVideoReady(AdType video_index)
    {
        switch (video_index)
        {
            case AdType.AD_GDT:
                return false;
            case AdType.AD_UNITY:
                return Advertisement.isInitialized && Advertisement.IsReady(RewardedZoneId);
            case AdType.AD_CHARTBOOST:
                return AdBridge.instance.ChartboostVideoReady();
            case AdType.AD_VUNGLE:
                return AdBridge.instance.VungleReady();
            case AdType.AD_ADMOB:
                return AdmobVideoReady();
            case AdType.AD_IRONSRC:
                return IronSource.Agent.isRewardedVideoAvailable();
            case AdType.AD_APPLOVIN:
                return AdBridge.instance.ApplovinVideoReady();
            default:
                return true;
        }

    }

    /// <summary>
    /// A test network from AdBridge wins when it is ready; otherwise the ready types and their
    /// cumulative weights go into parallel arrays. Example: ready types 2 and 5 with weights 30 and
    /// 30 give thresholds 30 and 60, and a draw of 45 from [0, 60) passes 30 and returns type 5.
    /// </summary>
    private AdType GenRewardVideo()
    {
        int i, rand_num;

        int AD_NUM=(int)AdType.AD_MAX;

        int val_add = 0;
        int[] ad_thres=new int[AD_NUM];
        int[] ad_avali=new int[AD_NUM];
        int avali_count = 0;

        if (AdBridge.instance.GetTestAdVideo() >= 0)
        {
            AdType testAd = (AdType)AdBridge.instance.GetTestAdVideo();
            Debug.LogFormat("--test video {0}", testAd);
            if (RewardVideoReady(testAd))
            {
                return testAd;
            }
        }

        for (i = 0; i < AD_NUM; ++i)
        {
            if (RewardVideoReady((AdType)i))
            {
                ad_avali[avali_count++] = i;
                Debug.LogFormat("--video {0} ready!", (AdType)i);
            }
            else
            {
                Debug.LogFormat("--video {0} NOT ready!", (AdType)i);
            }
        }
        Debug.LogFormat("--video ready count = {0}", avali_count);
        for (i = 0; i < avali_count; ++i)
        {
            val_add += ad_video_dist[ad_avali[i]];
            ad_thres[i] = val_add;
        }
        // With no ready network, or only zero weights, val_add is 0 and Random.Range(0, 0) returns
        // 0. No threshold is above it, so AD_NONE is returned.
        rand_num = UnityEngine.Random.Range(0, val_add);
        Debug.LogFormat("--video rand ad = {0} val_add = {1}", rand_num, val_add);

        for (i = 0; i < avali_count; ++i)
        {
            // Because the comparison is strict, a ready network with weight 0 shares its
            // predecessor's threshold and is never picked.
            if (rand_num < ad_thres[i]&&ad_avali[i]<AD_NUM)
            {
                Debug.LogFormat("--video gen ad type = {0}", (AdType)ad_avali[i]);
                return (AdType)ad_avali[i];
            }
        }

        return AdType.AD_NONE;
    }

    /// <summary>
    /// The show event is tracked before the ad starts. AD_NONE and any type without a case, such as
    /// AD_GDT, run the fail callback instead, and CheckAD itself never hides the overlay.
    /// </summary>
    void CheckAD()
    {
        videoIndex = GenRewardVideo();
        //Track , exp: show_video  (video_adtype) 
        if (videoIndex != AdType.AD_NONE)
        {
            TrackEvent.TrackVideoShow(videoIndex);
        }

        switch (videoIndex)
        {
            case AdType.AD_UNITY:
                Debug.Log("--video unity ready");
                ShowUnityVideo();
                break;
            case AdType.AD_CHARTBOOST:
                Debug.Log("--video chartboost ready");
                AdBridge.instance.ShowChartboostVideo();
                break;
            case AdType.AD_VUNGLE:
                Debug.Log("--show video vungle");
                AdBridge.instance.ShowVungle();
                break;
            case AdType.AD_ADMOB:
                Debug.Log("--show video admob ");
                RewardBasedVideoAd.Instance.Show();
                break;
            case AdType.AD_IRONSRC:
                IronSource.Agent.showRewardedVideo("DefaultRewardedVideo");
                break;
            case AdType.AD_APPLOVIN:
                AdBridge.instance.ApplovinVideoShow();
                break;
            default:
                Debug.Log("--ALL VIDEO NOT READY!");
                if (failRewardCallback != null)
                {
                    failRewardCallback();
                }
                break;
        }
        
        
    }

    public void PreLoadVideo()
    {
        AdBridge.instance.ChartboostVideoPreLoad();
        AdBridge.instance.VungleVideoPreLoad();

        AdBridge.instance.ApplovinVideoPreLoad();

        if (!IronSource.Agent.isRewardedVideoAvailable())
        {
        }

        if (!RewardBasedVideoAd.Instance.IsLoaded())
        {
            RequestAdmobVideo();
        }
    }

    /// <summary>
    /// The overlay is hidden for every result; Finished grants the reward, while Skipped and Failed
    /// run the fail callback if one is set.
    /// </summary>
    void handleShowResult (ShowResult result) {
        LoadingInactive();
        switch (result) {
		case ShowResult.Finished:
                RewardedVideoCallback();	
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
            if (failRewardCallback != null)
            {
                failRewardCallback();
            }
            break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
            if (failRewardCallback != null)
            {
                failRewardCallback();
            }
            break;
		}
	}

    /// <summary>
    /// Marks the reward only; it is granted when the close handler sees this flag.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        MonoBehaviour.print("User rewarded with: " + amount.ToString() + " " + type);
        admobShowFinished = true;
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        Debug.Log("--HandleRewardBasedVideoLoaded");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, EventArgs args)
    {
        Debug.Log("--HandleRewardBasedVideoFailedToLoad");
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        Debug.Log("--HandleRewardBasedVideoOpened");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        Debug.Log("--HandleRewardBasedVideoStarted");
    }

    /// <summary>
    /// Only a video that raised the rewarded event before closing sets admobReward, which Update
    /// turns into RewardedVideoCallback. A close without that event grants nothing.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        Debug.Log("--HandleRewardBasedVideoClosed");
        if (admobShowFinished)
        {
            admobReward = true;
            admobShowFinished = false;
        }
    }

    public void HandleIronSourceVideoRewarded(IronSourcePlacement placement)
    {
        Debug.Log("--HandleIronSourceVideoRewarded");
        // Attached from the first instance only, so the reward goes to the live one.
        instance.RewardedVideoCallback();
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        Debug.Log("--HandleRewardBasedVideoLeftApplication");
    }

}
