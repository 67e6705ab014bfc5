/*
 * A lazily created single instance that gives AdsManager and AdaptScreen one set of calls per ad
 * network. Chartboost calls use the home-screen location, and AppLovin calls pass straight to its
 * static API. The remaining members return fixed values, such as false for readiness, -1 for the
 * test-ad selectors and 2.0 for screen scale, so callers take the branches those constants select.
 */
using UnityEngine;
using ChartboostSDK;

public class AdBridge
{
    private static AdBridge bridgeInstance;	//单例

    private AdBridge()
    {
    }
    public static AdBridge instance
    {
        get
        {
            // The private constructor makes this getter the only way to get an AdBridge, and the
            // first call creates the one instance that is kept afterwards.
            if (bridgeInstance == null)
            {
                bridgeInstance = new AdBridge();
            }
            return bridgeInstance;
        }
    }
    public void Init_AD_GDT()
    {
    }
    public void Init_AD_Chartboost()
    {
    }

    public void Init_AD_Vungle()
    {
    }
    public void Init_ApplovInter()
    {
    }
    public void Show_Banner_GDT(int y_offset, float alpha)
    {
    }
    public void Show_Inter_GDT()
    {
    }
    public void GDTInterPreLoad()
    {
    }
    public void Remove_Banner_GDT()
    {
    }
    /// <summary>
    /// AppLovin shows the banner with its own placement settings. AdsManager.RemoveADBanner hides
    /// it again through Remove_Banner_AppLovin.
    /// </summary>
    public void Show_Banner_AppLovin(int y_offset, float alpha)
    {
        AppLovin.ShowAd();
    }
    public void Remove_Banner_AppLovin()
    {
        AppLovin.HideAd();
    }
    /// <summary>
    /// Fixed at 1 here, so a caller that branches on this method always takes the Chinese-language
    /// path.
    /// </summary>
    public int isChineseLanguge()
    {
        return 1;
    }
    public bool GDT_Inter_Ready()
    {
        return false;
    }
    /// <summary>
    /// Reports whether AppLovin has a preloaded interstitial. ApplovinInterPreLoad starts that
    /// preload, and ShowApplovInter shows the result.
    /// </summary>
    public bool AppLov_Inter_Ready()
   {
       return AppLovin.HasPreloadedInterstitial(null);
   }
    public void ShowApplovInter()
   {
       AppLovin.ShowInterstitial();
   }
    public bool ChartboostVideoReady()
    {
        // When nothing is cached, a cache request is started before the second check. Repeated
        // polling through this method therefore both requests an ad and reports whether one is
        // ready.
        if (!Chartboost.hasRewardedVideo(CBLocation.HomeScreen))
        {
            Chartboost.cacheRewardedVideo(CBLocation.HomeScreen);
        }
        return Chartboost.hasRewardedVideo(CBLocation.HomeScreen);
    }
    public void ShowChartboostVideo()
    {
        Chartboost.showRewardedVideo(CBLocation.HomeScreen);
    }
   /// <summary>
   /// Same pattern as ChartboostVideoReady, applied to interstitials. AdsManager.InterReady polls
   /// this, so each interstitial draw can start Chartboost caching.
   /// </summary>
   public bool ChartboostInterReady()
   {
       if (!Chartboost.hasInterstitial(CBLocation.HomeScreen))
       {
           Chartboost.cacheInterstitial(CBLocation.HomeScreen);
       }
       return Chartboost.hasInterstitial(CBLocation.HomeScreen);
   }
   public void ShowChartboostInter()
   {
       Chartboost.showInterstitial(CBLocation.HomeScreen);
   }
   public void ChartboostVideoPreLoad()
   {
       Chartboost.cacheRewardedVideo(CBLocation.HomeScreen);
   }

   public void ChartboostInterPreLoad()
   {
       Chartboost.cacheInterstitial(CBLocation.HomeScreen);
   }

    //iPhoneX对齐相关参数
    public int DeviceBannerSizeWidth()
    {
        return 0;
    }
    public int DeviceBannerPositionY()
    {
        return 0;
    }

    public void MTAtrack(string eventId)
    {
    }
    public void MTAtrackKeyValue(string eventId,string param,string  content)
    {
    }

    public void FIRtrack(string eventId)
    {
    }
    public void FIRtrackKeyValue(string eventId, string param, string content)
    {
    }
    /// <summary>
    /// Returning false means AdaptScreen scales perspective cameras by aspect ratio. It also means
    /// GenBanner never zeroes the GDT banner weight.
    /// </summary>
    public bool isIphoneXDevice()
    {
        return false;
    }
    public void IOSMoreGameCheck()
    {
    }

    public float GetScreenScale()
    {
        return 2.0f;
    }

    public bool VungleInterReady()
    {
        return false;
    }
    public void VungleInterShow()
    {
    }
 
    public bool VungleReady()
    {
        return false;
    }
    public void ShowVungle()
    {
    }
    public void VungleVideoPreLoad()
    {
    }
    public void VungleInterPreLoad()
   {
   }
  
    public bool ApplovinVideoReady()
   {
       return AppLovin.IsIncentInterstitialReady(null);

   }
    public void ApplovinVideoShow()
   {
       AppLovin.ShowRewardedInterstitial();
   }
    public void ApplovinIAPTrack(string trasactionId, string productId, string currencyCode, float amount)
   {
   }
    public void ApplovinVideoPreLoad()
   {
       AppLovin.LoadRewardedInterstitial(null);
   }
    public void ApplovinInterPreLoad()
   {
       AppLovin.PreloadInterstitial(null);
   }
    /// <summary>
    /// Both test selectors return -1. GenInter takes its forced-network path only for values of
    /// zero or more, so it always draws by weight.
    /// </summary>
    public int GetTestAdVideo()
   {
       return -1;
   }
    public int GetTestAdInter()
   {
       return -1;
   }
   
   public void ImpactFeedBack()
    {
    }

    public void RequestReview()
    {
    }
}
