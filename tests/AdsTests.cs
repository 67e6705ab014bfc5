// The ad rules: weighted draws among ready networks, removed ads, the remote config's error paths.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class AdsTests
{
    [Fact]
    public void BannerAndInterstitial_DrawnByWeightAmongReadyNetworks()
    {
        Play.Fresh();
        new GameObject("VideoAD").AddComponent<VideoAD>();
        AdsManager ads = AdsManager.instance;

        // All the weight on one network, unknown names ignored: always that one.
        Play.Weights("applovin:5,Admob:1000,unity2:1000");
        for (int seed = 1; seed <= 6; seed++)
        {
            UnityEngine.Random.InitState(seed);
            ads.PreLoadInter();
            ads.ShowADBanner(BannerAlign.BOTTOM_Y_0);
            ads.ShowADInter();
        }
        Assert.Equal(Enumerable.Repeat("applovin banner|applovin interstitial", 6), Enumerable.Range(0, 6).Select(i => AdStandIn.Shown[2 * i] + "|" + AdStandIn.Shown[2 * i + 1]));

        // A removed banner comes back at the next check.
        AdStandIn.Shown.Clear();
        ads.BannerActiveCheck(BannerAlign.BOTTOM_Y_0);
        ads.RemoveADBanner();
        ads.BannerActiveCheck(BannerAlign.BOTTOM_Y_0);
        Assert.Equal(new[] { "applovin banner", "applovin banner" }, AdStandIn.Shown);

        // Networks that are not ready (GDT, Vungle) are left out of the draw, whatever their weight.
        AdStandIn.Shown.Clear();
        Play.Weights("gdt:1000,vungle:1000,ironsrc:1");
        ads.PreLoadInter();
        ads.ShowADInter();
        Assert.Equal(new[] { "ironsource interstitial" }, AdStandIn.Shown);

        // Ready networks of weight 0, or nothing ready: no interstitial.
        AdStandIn.Shown.Clear();
        Play.Weights("");
        ads.PreLoadInter();
        ads.ShowADInter();
        Play.Weights("chartboost:1");
        AdStandIn.Fill = false;
        ads.ShowADInter();
        Assert.Empty(AdStandIn.Shown);
    }

    [Fact]
    public void Video_DrawnAmongReadyNetworks_ElseFails_LoadingHidesAfter10s()
    {
        Play.Fresh();
        new GameObject("ChartboostSetup").AddComponent<ChartboostSetup>();
        var video = new GameObject("VideoAD").AddComponent<VideoAD>();
        video.Loading = new GameObject("Loading");
        int rewards = 0, relives = 0, fails = 0;
        video.SetRewardCallback(() => rewards++);
        video.SetReliveCallback(() => relives++);
        video.SetFailCallback(() => fails++);

        // GDT is never ready: the draw falls on Chartboost, whose close hands the reward.
        Play.Weights("gdt:1000,chartboost:1,Chartboost:1000");
        video.ShowADVideo();
        Assert.Equal(new[] { "chartboost rewarded" }, AdStandIn.Shown);
        Assert.Equal((1, 0, 0), (rewards, relives, fails));
        Assert.False(video.Loading.activeSelf);

        // Closed before its end: no reward.
        AdStandIn.ClosedEarly = true;
        video.ShowADVideo();
        AdStandIn.ClosedEarly = false;
        Assert.Equal((2, 1, 0, 0), (AdStandIn.Shown.Count, rewards, relives, fails));

        video.callbackType = CallbackType.ReliveCallBack;
        video.ShowADVideo();
        Assert.Equal((1, 1, 0), (rewards, relives, fails));

        // Every ready network weighs 0: the fail callback at once, the loading panel hidden after 10 s.
        Play.Weights("");
        video.ShowADVideo();
        Assert.Equal((1, 1, 1), (rewards, relives, fails));
        Host.Run(9.9f);
        Assert.True(video.Loading.activeSelf);
        Host.Run(0.2f);
        Assert.False(video.Loading.activeSelf);
    }

    [Fact]
    public void AdsRemoved_NoBannerNoInterstitial()
    {
        Play.Fresh();
        // AdRemoved is read once a run, when AdsManager is made: so a new start with it stored.
        using var start = new NewStart();
        start.Static("UnityEngine.PlayerPrefs", "SetInt", "AdRemoved", 1);
        start.Open(1);
        NewStart.Get(start.Static("AdsManager", "instance"), "ShowADInter");
        Assert.Empty((IList)start.Static("AdStandIn", "Shown"));
    }

    [Fact]
    public void ZenRequest_On404OrDeadPort_StoresNothing()
    {
        Play.Fresh();
        using (AdConfigServer server = AdConfigServer.Start(0))
        {
            string[] addresses = { server.BaseAddress + "/missing", Play.DeadAddress };
            for (int i = 1; i <= 2; i++)
            {
                new GameObject("ZenRequest").AddComponent<ZenRequest>().baseUrl = addresses[i - 1];
                Assert.True(Play.Until(() => Count(Play.Log, "zen request") == i));
                Assert.Equal(i, Count(Play.Log, "zen request error"));
                Assert.False(PlayerPrefs.HasKey("AdDistSave"));
                Assert.DoesNotContain("inter:{", Play.Log);
            }
        }
    }

    static int Count(string text, string part) => (text.Length - text.Replace(part, "").Length) / part.Length;
}
