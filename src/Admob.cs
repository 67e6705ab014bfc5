/*
 * Wraps the Google Mobile Ads banner and interstitial for AdsManager as a lazily created single
 * instance. Init stores both unit ids and requests the first interstitial. It must run before the
 * interstitial methods, because they read the interstitial field without a null check. The banner
 * view is built on the first ShowBanner and reused afterwards, and it only loads when AdsManager
 * reports that ads are not removed.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class Admob
{
    private static Admob _instance;
    private BannerView bannerView;			//BannerView对象
    private InterstitialAd interstitial;	//InterstitialAd对象
    private string _bannerId;
    private string _interId;
    public Admob() { }
    public static Admob instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Admob();
            }
            return _instance;
        }
    }

    public void ShowBanner()
    {
        ShowBanner(0);
    }

    public void ShowBanner(int yOffset)
    {
        // Only the first call builds the banner view; later calls show the same view whatever
        // yOffset they pass.
        if (bannerView == null)
        {
            BannerInit(yOffset);
        }
        bannerView.Show();
    }

    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    public void LoadInterstitial()
    {
        // Skipped while an ad is loaded, so a loaded interstitial is not destroyed and replaced by
        // a new request.
        if (!interstitial.IsLoaded())
        {
            InterRequest();
        }
    }

    public void ShowInterstitial()
    {
        // Does nothing when no ad is loaded, and the caller gets no signal either way. AdsManager
        // checks readiness while drawing a network, before calling this.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    public bool IsInsterstitialReady()
    {
            return interstitial.IsLoaded();
    }

    /// <summary>
    /// Each request destroys the old InterstitialAd and makes a new one, since a loaded one is used
    /// once; handlers are attached before LoadAd so the load events reach them.
    /// </summary>
    private void InterRequest()
    {
            if (interstitial != null)
            {
                interstitial.Destroy();
            }
            interstitial = new InterstitialAd(_interId);
            interstitial.OnAdLoaded += this.HandleOnInterLoaded;
            interstitial.OnAdFailedToLoad += this.HandleOnInterFailedToLoad;
            AdRequest request = new AdRequest.Builder().Build();
            interstitial.LoadAd(request);
    }

    private void BannerInit(int yOffset)
    {
            bannerView = new BannerView(_bannerId, AdSize.Banner, AdPosition.Bottom);
            bannerView.OnAdLoaded += this.HandleOnBannerLoaded;
            bannerView.OnAdFailedToLoad += this.HandleOnBannerFailedToLoad;

            AdRequest request = new AdRequest.Builder().Build();
            // When ads are removed the view is still created but never loads, so the Show call
            // that follows has nothing to display.
            if (!AdsManager.instance.ad_removed)
            {
                UnityEngine.Debug.Log("admob load banner");
                bannerView.LoadAd(request);
            }
            else
            {
                UnityEngine.Debug.Log("admob not load banner");
            }
    }

    //admob初始化
    public void Init(string bannerId,string interId)		
    {
        _bannerId = bannerId;
        _interId = interId;
        UnityEngine.Debug.LogFormat("--banner {0},inter {1}", bannerId, interId);
        // The first interstitial is requested at once, so one may already be loaded when
        // AdsManager draws among ready networks.
        InterRequest();
    }

    /// <summary>
    /// The load and failure handlers only write to the log.
    /// </summary>
    public void HandleOnBannerLoaded(object sender, EventArgs args)
    {
        UnityEngine.Debug.Log("--Admob OnAdLoaded event received.");
    }

    public void HandleOnBannerFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        UnityEngine.Debug.Log("-- Admob banner Failed to load: " + args.Message);
    }

    public void HandleOnInterLoaded(object sender, EventArgs args)
    {
        UnityEngine.Debug.Log("--Admob Inter OnAdLoaded event received.");
    }

    public void HandleOnInterFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        UnityEngine.Debug.Log(
            "--Admob Interstitial Failed to load: " + args.Message);
    }
    
}
