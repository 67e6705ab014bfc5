/*
 * Picks and shows banner and interstitial ads across seven networks, using integer weights per
 * network. For interstitials, only networks that report ready take part in the draw. The first
 * access to instance builds the manager, which initialises the networks through AdBridge, Admob
 * and IronSource and reads the persistent ads-removed flag. Once that flag is set, the banner and
 * interstitial show, check and remove methods return early. SetAdValue overwrites the Android
 * weight tables from downloaded config, and ShowADBanner and ShowADInter always draw from those
 * tables.
 */
using UnityEngine;
using System;
public class AdsManager
{
    /// <summary>
    /// BannerActiveCheck measures the delay from this time, so StartBannerTime should run first.
    /// Left at its default DateTime value, the delay already counts as elapsed and the banner shows
    /// on the first check.
    /// </summary>
    private System.DateTime bannerStartTime;
    private AdType currBanner;
    private AdType currInter;
    public bool backdoorOpen;
    public const int WAIT_BANNER_TIME = 5;
    public bool ad_removed;
    public const string AD_REMOVED = "AdRemoved";
    public const string AD_DIST_SAVE = "AdDistSave";
    /// <summary>
    /// R_inter and R_video are thresholds on a 0 to 9999 roll. A successful roll resets each
    /// threshold and its counter to zero.
    /// </summary>
    public int videoAdsCnt;
    public int R_video;
    public int interAdsCnt;
    public float R_inter;
    public string interLog;
    public const int VIDEO_AD_STEP = 34;
    public const int INTER_AD_STEP = 10;
    public const int INTER_AD_BOUNDARY_SCORE = 20;
    private string inter_ready_log;
    private string inter_gen_log;
    private static AdsManager adsInstance;	//单例
    /// <summary>
    /// Entry i of AD_NAME, of every weight table and of AdType stands for the same network.
    /// GenBanner and GenInter index the tables up to AdType.AD_MAX, so the order and length must
    /// stay aligned.
    /// </summary>
    public string[] AD_NAME = new string[] { "gdt", "admob", "chartboost", "applovin", "ironsrc", "vungle", "unity" };
    /// <summary>
    /// Weights are relative shares, not percentages. In the Android table, admob 30 and applovin 30
    /// each get half of the banner draws.
    /// </summary>
    private int[] banner_dist_cn = new int[] { 30, 30, 0, 30, 0, 0, 0 };
    private int[] banner_dist_en = new int[] { 0, 30, 0, 30, 0, 0, 0 };
    private int[] banner_dist_android = new int[] { 0, 30, 0, 30, 0, 0, 0 };
    private int[] inter_dist_cn = new int[] { 30, 30, 30, 30, 30, 30, 30 };
    private int[] inter_dist_en = new int[] { 0, 30, 30, 30, 30, 30, 30 };
    private int[] inter_dist_android = new int[] { 0, 30, 30, 30, 30, 0, 30 };

    private AdsManager()
    {
        bannerActive = false;
        AdBridge.instance.Init_AD_GDT();
        AdBridge.instance.Init_AD_Vungle();
        AdBridge.instance.Init_AD_Chartboost();
        AdBridge.instance.Init_ApplovInter();
        Admob.instance.Init("YOUR_ADMOB_BANNER_UNIT_ID", "YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
       
        IronSource.Agent.init(AdUnitCode.IRONSRC_APP_KEY, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL);

        // A missing key is written as 0 so later reads find it. Any stored value above 0 counts as
        // removed.
        if (!PlayerPrefs.HasKey(AD_REMOVED))
        {
            PlayerPrefs.SetInt(AD_REMOVED, 0);
            ad_removed = false;
        }
        else
        {
            ad_removed = PlayerPrefs.GetInt(AD_REMOVED) > 0 ? true : false;
        }

        if (ad_removed)
        {
            return;
        }
    }

    public bool bannerActive
    {
        get;
        private set;
    }

    public static AdsManager instance
    {
        get
        {
            if (adsInstance == null)
            {
                adsInstance = new AdsManager();
                // Reading Common.instance here creates that singleton right after the manager.
                Common m_instance = Common.instance;
            }
            return adsInstance;
        }
    }

    //设置广告
    public void SetAdValue(AdItem[] adData)
    {
        // Only the first entry of adData is read. An empty array throws, and so does a null list
        // inside the entry when its Count is read.
        UnityEngine.Debug.LogFormat("{0},{1},{2}", adData[0].g, adData[0].c, adData[0].v);
        for (int i = 0; i < adData[0].banners.Count; i++)
        {
            // SetBannerValue does not read the platform argument. The weight lands in the Android
            // table, which is the one ShowADBanner draws from.
            SetBannerValue(Platform.IOS, adData[0].banners[i].n, adData[0].banners[i].a);
        }
        PrintBannerValue();
        for (int j = 0; j < adData[0].inters.Count; j++)
        {
            SetInterValue(Platform.IOS, adData[0].inters[j].n, adData[0].inters[j].a);
        }
        PrintInterValue();
        for (int k = 0; k < adData[0].videos.Count; k++)
        {
            VideoAD.instance.SetVideoValue( adData[0].videos[k].n, adData[0].videos[k].a);
        }
        VideoAD.instance.PrintVideoValue();
    }
    private void SetBannerValue(Platform platform, string adName, int value)
    {
        // A name not found in AD_NAME changes nothing, and a name sent twice keeps the later
        // value.
        for (int i = 0; i < AD_NAME.Length; i++)
        {
            if (AD_NAME[i].Equals(adName))
            {
                banner_dist_android[i] = value;
            }
        }
    }

    private void PrintBannerValue()
    {
        string s = "banner:{";
        for (int i = 0; i < AD_NAME.Length; i++)
        {
            s += string.Format("{0}:{1},", AD_NAME[i], banner_dist_android[i]);
        }
        s += "}";
        UnityEngine.Debug.Log(s);
    }

    private void SetInterValue(Platform platform, string adName, int value)
    {
        for (int i = 0; i < AD_NAME.Length; i++)
        {
            if (AD_NAME[i].Equals(adName))
            {
                inter_dist_android[i] = value;
            }
        }
    }
    private void PrintInterValue()
    {
        string s = "inter:{";
        for (int i = 0; i < AD_NAME.Length; i++)
        {
            s += string.Format("{0}:{1},", AD_NAME[i], inter_dist_android[i]);
        }
        s += "}";
        UnityEngine.Debug.Log(s);
    }

    public void SaveAdRemove()
    {
        // Persisted at once so the flag survives restarts. Banners already on screen stay visible,
        // and RemoveADBanner returns early once this flag is set, so any hiding has to happen
        // before this call.
        PlayerPrefs.SetInt(AD_REMOVED, 1);
        ad_removed = true;
    }

    public void StartBannerTime()
    {
        bannerStartTime = System.DateTime.Now;
    }

    public void BannerActiveCheck(BannerAlign by)
    {
        if (ad_removed)
        {
            return;
        }
        // The banner shows once per active period, and bannerActive stays true until
        // RemoveADBanner clears it. Example: with StartBannerTime at t=0, a check at 3 s does
        // nothing and the first check after 5 s shows the banner.
        if (!bannerActive)
        {
            if (System.DateTime.Now.Subtract(bannerStartTime).TotalSeconds > WAIT_BANNER_TIME)
            {
                bannerActive = true;
                ShowADBanner(by);
            }
        }
    }

    public bool IsInterADEnable()
    {
        // Example: R_inter 500 shows the ad when the roll is 0 to 500, which is 501 of 10000
        // outcomes, about 5%. A negative R_inter never shows.
        int rand = UnityEngine.Random.Range(0, 10000);
        interLog = "c-" + rand + ":" + R_inter;
        if (rand <= R_inter)
        {
            UnityEngine.Debug.LogFormat("show inter rand {0},R_inter {1}", rand, R_inter);
            ResetInterADCnt();
            return true;
        }
        else
        {
            UnityEngine.Debug.LogFormat("not show inter rand {0},R_inter {1}", rand, R_inter);
            return false;
        }
    }
    private void ResetInterADCnt()
    {
        R_inter = 0;
        interAdsCnt = 0;
    }
    
    
    public bool IsVideoADEnable()
    {
        // Uses the same roll and reset rule as IsInterADEnable, but against R_video.
        int rand = UnityEngine.Random.Range(0, 10000);

        if (rand <= R_video)
        {
            UnityEngine.Debug.LogFormat("show video rand {0},R_inter {1}", rand, R_video);
            ResetVideoADCnt();
            return true;
        }
        else
        {
            UnityEngine.Debug.LogFormat("not show video rand {0},R_inter {1}", rand, R_video);
            return false;
        }
    }
    private void ResetVideoADCnt()
    {
        R_video = 0;
        videoAdsCnt = 0;
    }

    private AdType GenBanner(GenAdType genType)
    {
        int rand_ad;
        int count = (int)AdType.AD_MAX;
        int[] val_ad = new int[count];
        int val_add = 0;
        int[] banner_dist;
        switch (genType)
        {
            case GenAdType.GEN_IOS_CN:
                banner_dist = banner_dist_cn;
                break;
            case GenAdType.GEN_IOS_EN:
                banner_dist = banner_dist_en;
                break;
             case GenAdType.GEN_ANDROID:
                banner_dist = banner_dist_android;
                break;
            default:
                return AdType.AD_NONE;
        }

        // This writes into the chosen table itself, so on such devices GDT stays at 0 for every
        // later draw as well.
        if (AdBridge.instance.isIphoneXDevice())	//GDT iPhoneX不能用
        {
            banner_dist[0] = 0;
        }

        // Builds cumulative sums. The Android table {0,30,0,30,0,0,0} gives val_ad
        // {0,30,30,60,60,60,60} and val_add 60. A roll of 0 to 29 picks admob (index 1) and 30 to
        // 59 picks applovin (index 3). A zero-weight entry never wins, because its bound equals
        // the one before it.
        for (int i = 0; i < count; i++)
        {
            val_add += banner_dist[i];
            val_ad[i] = val_add;
        }
        // The integer Random.Range excludes its upper bound. If every weight is 0, the range is
        // (0,0) and returns 0, no bound exceeds it, and Admob is returned as the fallback.
        rand_ad = UnityEngine.Random.Range(0, val_add);
        UnityEngine.Debug.LogFormat("banner rand ad = {0} val_add = {1}", rand_ad, val_add);
        for (int i = 0; i < count; i++)
        {
            if (rand_ad < val_ad[i])
            {
                UnityEngine.Debug.LogFormat("banner gen ad type = {0}", (AdType)i);
                return (AdType)i;
            }
        }
        return AdType.AD_ADMOB;	//默认返回Admob
    }

    /// <summary>
    /// Some queries have side effects; the Chartboost check starts caching when nothing is cached.
    /// Types outside the listed cases count as ready.
    /// </summary>
    private bool InterReady(AdType ad)
    {
        switch (ad)
        {
            case AdType.AD_GDT:
                return AdBridge.instance.GDT_Inter_Ready();
            case AdType.AD_ADMOB:
                return Admob.instance.IsInsterstitialReady();
            case AdType.AD_CHARTBOOST:
                return AdBridge.instance.ChartboostInterReady();
            case AdType.AD_APPLOVIN:
                return AdBridge.instance.AppLov_Inter_Ready();
            case AdType.AD_IRONSRC:
                return IronSource.Agent.isInterstitialReady();
            case AdType.AD_VUNGLE:
                return AdBridge.instance.VungleInterReady();
            case AdType.AD_UNITY:
                return UnityEngine.Advertisements.Advertisement.IsReady("video");
            default:
                return true;
        }
    }

    private AdType GenInter(GenAdType genType)
    {
        int rand_ad;
        int count = (int)AdType.AD_MAX;
        int[] val_ad = new int[count];
        int val_add = 0;

        int[] ready_ad_list = new int[count];
        int ready_cnt = 0;
        int[] inter_dist;
        // A test selector of zero or more forces that network when it is ready; otherwise the
        // normal weighted draw follows.
        if (AdBridge.instance.GetTestAdInter() >= 0)	//测试接口
        {
            AdType ad_type = (AdType)AdBridge.instance.GetTestAdInter();
            if (InterReady(ad_type))
            {
                return ad_type;
            }
        }
        switch (genType)
        {
            case GenAdType.GEN_IOS_CN:
                inter_dist = inter_dist_cn;
                break;
            case GenAdType.GEN_IOS_EN:
                inter_dist = inter_dist_en;
                break;
            case GenAdType.GEN_ANDROID:
                inter_dist = inter_dist_android;
                break;
            default:
                return AdType.AD_NONE;
        }
        //检查inter 控件是否准备好
        inter_ready_log = String.Empty;
        // Every network is asked on each call. inter_ready_log records one digit per network in
        // AdType order, for example 0101000 when admob and applovin are ready.
        for (int i = 0; i < count; i++)
        {
            if (InterReady((AdType)i))
            {
                ready_ad_list[ready_cnt++] = i;
                inter_ready_log += "1";
                UnityEngine.Debug.LogFormat("inter {0} ready!", (AdType)i);
            }
            else
            {
                UnityEngine.Debug.LogFormat("inter {0} NOT ready!", (AdType)i);
                inter_ready_log += "0";
            }
        }
        UnityEngine.Debug.LogFormat("ready count = {0}", ready_cnt);
        // Only ready networks enter the sums, so val_ad is indexed by position in ready_ad_list,
        // not by AdType. Example: with Android weights and only admob (30) and chartboost (30)
        // ready, val_ad is {30,60} and a roll of 45 picks chartboost.
        for (int i = 0; i < ready_cnt; i++)
        {
            val_add += inter_dist[ready_ad_list[i]];
            val_ad[i] = val_add;
        }
        // When nothing is ready, or every ready weight is 0, the roll is 0 and no bound exceeds
        // it. AD_NONE comes back and nothing is shown.
        rand_ad = UnityEngine.Random.Range(0, val_add);
        UnityEngine.Debug.LogFormat("inter rand ad = {0} val_add = {1}", rand_ad, val_add);
        for (int i = 0; i < ready_cnt; i++)
        {
            if (rand_ad < val_ad[i] && ready_ad_list[i] < count)
            {
                UnityEngine.Debug.LogFormat("inter gen ad type = {0}", (AdType)ready_ad_list[i]);
                return (AdType)ready_ad_list[i];
            }
        }
        return AdType.AD_NONE;	//默认返回不显示
    }

    public void ShowADBanner(BannerAlign by)
    {
        if (ad_removed)
        {
            return;
        }
        // Only BOTTOM_Y_15 shifts the banner by 15; every other alignment uses 0.
        int y_offset = by == BannerAlign.BOTTOM_Y_15 ? 15 : 0;
        currBanner = GenBanner(GenAdType.GEN_ANDROID);
        // Only GDT, Admob and AppLovin have banner calls, so any other drawn type shows nothing.
        // BannerActiveCheck has already set bannerActive by this point.
        switch (currBanner)
        {
            case AdType.AD_GDT:
                AdBridge.instance.Show_Banner_GDT(y_offset, 1.0f);
                break;
            case AdType.AD_ADMOB:
                Admob.instance.ShowBanner(y_offset);
                break;
            case AdType.AD_APPLOVIN:
                AdBridge.instance.Show_Banner_AppLovin(y_offset, 1.0f);
                break;
        }
    }

    public void ShowADInter()
    {
        if (ad_removed)
        {
            return;
        }
        currInter = GenInter(GenAdType.GEN_ANDROID);
        // Stored as the AdType number, so InterLog returns the ready pattern and the pick
        // together, for example 0101000:3.
        inter_gen_log = ((int)currInter).ToString();
        if (currInter != AdType.AD_NONE)
        {
            // AD_NONE is not tracked and falls through the switch below with nothing shown.
            TrackEvent.TrackInterShow(currInter);
        }
        switch (currInter)
        {
            case AdType.AD_GDT:
                AdBridge.instance.Show_Inter_GDT();
                break;
            case AdType.AD_ADMOB:
                Admob.instance.ShowInterstitial();
                break;
            case AdType.AD_CHARTBOOST:
                AdBridge.instance.ShowChartboostInter();
                break;
            case AdType.AD_APPLOVIN:
                AdBridge.instance.ShowApplovInter();
                break;
            case AdType.AD_IRONSRC:
                IronSource.Agent.showInterstitial();
                break;
            case AdType.AD_VUNGLE:
                AdBridge.instance.VungleInterShow();
                break;
            case AdType.AD_UNITY:
                UnityEngine.Advertisements.Advertisement.Show("video");
                break;
        }
    }


    public void RemoveADBanner()
    {
        if (ad_removed)
        {
            return;
        }
        // All three banner networks are hidden whichever one was shown, because currBanner is not
        // consulted here.
        AdBridge.instance.Remove_Banner_GDT();
        Admob.instance.HideBanner();
        AdBridge.instance.Remove_Banner_AppLovin();
        // The next BannerActiveCheck shows a banner again.
        bannerActive = false;
    }

    public string InterLog()
    {
        return inter_ready_log + ":" + inter_gen_log;
    }

    //检查是否有插屏可以显示
    public bool IsInterReady()
    {
        int count = (int)AdType.AD_MAX;

        // Stops at the first ready network. The side effects of InterReady still apply, so this
        // check can start Chartboost caching.
        for (int i = 0; i < count; i++)
        {
            if (InterReady((AdType)i))
            {
                return true;
            }
        }
        return false;
    }

    public void PreLoadInter()
    {
        // Every network is asked to preload. IronSource and Admob are asked only when not already
        // ready, so a loaded interstitial is kept rather than replaced.
        AdBridge.instance.GDTInterPreLoad();
        AdBridge.instance.ChartboostInterPreLoad();
        AdBridge.instance.VungleInterPreLoad();
        AdBridge.instance.ApplovinInterPreLoad();
        if (!IronSource.Agent.isInterstitialReady())
        {
             IronSource.Agent.loadInterstitial();
        }
        if (!Admob.instance.IsInsterstitialReady())
        {
            Admob.instance.LoadInterstitial();
        }
        if (UnityEngine.Advertisements.Advertisement.IsReady("video"))
        {
        }

    }
}
