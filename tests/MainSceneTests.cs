// The Main scene: menu, settings, level select, backdoor and share; the ads and config it starts,
// star data, analytics and the small components; and the level select's rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainSceneTests
{
    /// <summary>
    /// The leaderboard id, used as the key into Social.BestScores.
    /// </summary>
    const string Board = "YOUR_LEADERBOARD_ID";

    /// <summary>
    /// The current page is the index of the one white dot among the six under dotGroups; Single
    /// fails the test if no dot or more than one is white.
    /// </summary>
    static int Page() => Enumerable.Range(0, 6).Single(i => LevelScrollRect.instance.dotGroups.GetChild(i).GetComponent<Image>().color == Color.white);

    [Fact]
    public void Start_LanguageDefaultsLeaderboardBackground()
    {
        // The first run of the program writes the defaults and reports the count.
        Play.Fresh();
        using (var start = new NewStart())
        {
            start.Open(0.1f);
            // A default of -1 tells a missing key apart from a stored 0.
            int Stored(string key) => (int)start.Static("UnityEngine.PlayerPrefs", "GetInt", key, -1);
            // A first start unlocks level 1 only, turns sound on, and sets the review and guide
            // counters to 0.
            Assert.Equal((1, 0, 0, 1, 0, 0), (Stored("Level0"), Stored("Level1"), Stored("Level119"), Stored("sound_open"), Stored("game_rate"), Stored("game_guide")));
            Assert.Equal(0L, ((IDictionary<string, long>)start.Static("UnityEngine.Social", "BestScores"))[Board]);
        }

        // A zh-CN start with three passed levels gives Chinese labels and a leaderboard score of
        // 3.
        Play.Fresh("zh-CN");
        for (int i = 0; i < 3; i++) PlayerPrefs.SetInt("Level" + i, 2);
        Play.Open();
        Assert.Equal("设置", GameStartUIController.instance.SettingText.text);
        Assert.Equal(3L, Social.BestScores[Board]);

        // Play.Menu without a culture shows English labels.
        Play.Menu();
        Material light = GameStartUIController.instance.lightMaterial;
        Assert.Equal("SETTINGS", GameStartUIController.instance.SettingText.text);
        // The background colour is applied by 2.5 s, holds through 7.5 s and has changed by 10.5
        // s, each time matching GameGlobal's current BackgroundColor.
        Host.Run(2.5f);
        Color first = light.color;
        Assert.Equal(GameGlobal.instance.BackgroundColor(), first);
        Host.Run(5);
        Assert.Equal(first, light.color);
        Host.Run(3);
        Assert.NotEqual(first, light.color);
        Assert.Equal(GameGlobal.instance.BackgroundColor(), light.color);
    }

    [Fact]
    public void Settings_MusicToggleStoresAndStops_EffectsOnlyWithSound()
    {
        Play.Menu();
        AudioSource music = SoundController.data.GetComponent<AudioSource>();
        Text label = GameStartUIController.instance.MusicText;
        Play.Tap("BtnSetting");
        Host.Run(0.7f);
        Assert.True(Play.Shows("Setting"));
        Assert.Equal(("MUSIC ON", true), (label.text, music.isPlaying));

        // The count is taken first to show that the back button plays no sound while music is off;
        // with music on it plays button.
        int played = AudioSource.Played.Count;
        Play.Tap("BtnMusicCtrl");
        Assert.Equal((0, "MUSIC OFF", false), (PlayerPrefs.GetInt("sound_open"), label.text, music.isPlaying));
        Play.Tap("BtnBackToMain");
        Assert.Equal(played, AudioSource.Played.Count);

        Host.Run(0.7f);
        Play.Tap("BtnSetting");
        Host.Run(0.7f);
        Play.Tap("BtnMusicCtrl");
        Assert.Equal((1, "MUSIC ON", true), (PlayerPrefs.GetInt("sound_open"), label.text, music.isPlaying));
        Play.Tap("BtnBackToMain");
        Assert.Equal("button", AudioSource.Played.Last());
    }

    [Fact]
    public void LevelSelect_PagesLocksCountAndTheChosenLevel()
    {
        Play.Fresh();
        PlayerPrefs.SetInt("Level0", 2);
        PlayerPrefs.SetInt("Level1", 1);
        Play.Open();
        Play.Tap("BtnLevelSelect");
        Host.Run(1);
        Assert.True(Play.Shows("LevelChoiceUI"));
        Assert.False(Play.Shows("GameStart"));
        LevelScrollRect list = LevelScrollRect.instance;
        // completeText counts passed levels out of 120.
        Assert.Equal("1/120", list.completeText.text);
        Assert.True(list.levelitemList[1].GetComponent<Button>().IsInteractable());
        // Item 2 (level 3) is locked: it cannot be pressed, and its second child is shown.
        Assert.False(list.levelitemList[2].GetComponent<Button>().IsInteractable());
        Assert.True(list.levelitemList[2].GetChild(1).gameObject.activeSelf);

        Play.Tap("ClickNextPageBtn");
        Host.Run(3);
        // Next page moves to page 1 and the scroll position to 0.2, since six pages give five
        // steps of a fifth; rounding to three places absorbs float error.
        Assert.Equal((1, 0.2f), (Page(), MathF.Round(list.scrollRect.horizontalNormalizedPosition, 3)));
        // A 400-pixel swipe to the left moves on one page.
        Play.Drag(1000, 375, 600, 375);
        Host.Run(3);
        Assert.Equal(2, Page());
        Play.Tap("ClickPreviousPageBtn");
        Host.Run(3);
        Assert.Equal(1, Page());

        Play.Tap("Level2");
        Host.Run(0.5f);
        // GameGlobal.Level is zero-based: the Level2 button opens level index 1.
        Assert.Equal(("GameOn", 1), (Host.ActiveScene, GameGlobal.instance.Level));
    }

    [Fact]
    public void LevelSelect_OpensOnThePageOfTheLatestLevel()
    {
        // The expected pages fit 20 levels to a page, 120 over six dots: Level45 falls on page 45
        // / 20 = 2, and in the third case Level70 gives page 3 while Level100 would give page 5.
        var cases = new (Dictionary<string, int> stored, int page)[]
        {
            (new Dictionary<string, int>(), 0),
            (new Dictionary<string, int> { ["Level30"] = 2, ["Level45"] = 1 }, 2),
            // The last level passed: the first level still only unlocked.
            (Enumerable.Range(0, 120).ToDictionary(i => "Level" + i, i => i == 70 || i == 100 ? 1 : 2), 3),
        };
        foreach (var (stored, page) in cases)
        {
            Play.Fresh();
            foreach (var kv in stored) PlayerPrefs.SetInt(kv.Key, kv.Value);
            Play.Open();
            Play.Tap("BtnLevelSelect");
            Host.Run(1);
            Assert.Equal(page, Page());
        }
    }

    [Fact]
    public void LevelPages_ButtonsStopAtTheEnds_ShortSwipeStays()
    {
        Play.Menu();
        Play.Tap("BtnLevelSelect");
        Host.Run(1);
        Button previous = GameObject.Find("ClickPreviousPageBtn").GetComponent<Button>(), next = GameObject.Find("ClickNextPageBtn").GetComponent<Button>();
        // Host.Click returns false when the button is inactive, disabled or not interactable, so
        // the previous button is off on page 0.
        Assert.False(Host.Click(previous));
        // A 120-pixel swipe is too short to turn the page.
        Play.Drag(1000, 375, 880, 375);
        Host.Run(3);
        Assert.Equal(0, Page());
        for (int i = 0; i < 5; i++)
        {
            Assert.True(Host.Click(next));
            Host.Run(3);
        }
        Assert.Equal(5, Page());
        // Page 5 is the last: next is refused there, while previous still works.
        Assert.False(Host.Click(next));
        Assert.True(Host.Click(previous));
        Host.Run(3);
        Assert.Equal(4, Page());
    }

    [Fact]
    public void Backdoor_SixthTapShowsBuildDateAndPurchaseButtons()
    {
        Play.Menu();
        Play.Tap("BtnSetting");
        Host.Run(0.7f);
        Text date = BuildDate.instance.GetComponent<Text>();
        for (int i = 0; i < 5; i++) Play.Tap("BtnAdBackdoor");
        Assert.Equal((false, false, ""), (Play.Shows("RemoveAds"), Play.Shows("Restore"), date.text));
        Play.Tap("BtnAdBackdoor");
        // The sixth tap shows both purchase buttons and BuildDate.Date() in the general g format.
        Assert.Equal((true, true, BuildDate.Date().ToString("g")), (Play.Shows("RemoveAds"), Play.Shows("Restore"), date.text));
    }

    [Fact]
    public void Share_SendsTheLanguagesTextAndStoreLink()
    {
        Play.Menu("zh-CN");
        Play.Tap("BtnSetting");
        Host.Run(0.7f);
        Play.Tap("Share");
        var call = AndroidJavaObject.Calls.Last();
        Assert.Equal(("com.ari.tool.UnityAndroidTool", "share"), (call.className, call.member));
        // The arguments are a title, an empty string, and the Chinese share text with the store
        // link appended.
        Assert.Equal(new object[] { "My Share", "", "起球儿 - 超级好玩的益智解谜类物理游戏！https://play.google.com/store/apps/details?id=com.example.ballinto" }, call.args);
    }

    [Fact]
    public void Banner_SavedWeightsFirstThenDrawn()
    {
        foreach (string network in new[] { "applovin", "admob" })
        {
            Play.Fresh();
            // The weights are saved before Open, so the start-up banner follows them: all the
            // weight on one network puts that network's banner first and alone.
            Play.SavedWeights(network + ":1");
            Play.Open();
            Assert.Equal(new[] { network + " banner" }, AdStandIn.Shown);
        }
    }

    [Fact]
    public void Interstitial_AtTheLevelListTimePointAfterThreeLevels()
    {
        Play.Fresh();
        for (int i = 0; i < 3; i++) PlayerPrefs.SetInt("Level" + i, 2);
        PlayerPrefs.SetInt("Level3", 1);
        Play.SavedWeights("chartboost:1");
        Play.Open();
        while (GameTimer.instance.adTimeCount < 210) Host.Frame();
        AdStandIn.Shown.Clear();
        Play.Tap("BtnLevelSelect");
        Host.Run(1);
        Play.Tap("Level4");
        Assert.Equal(new[] { "chartboost interstitial" }, AdStandIn.Shown);
        Assert.Equal(0, GameTimer.instance.adTimeCount);
    }

    [Fact]
    public void RemoteConfig_StoredAndApplied()
    {
        using AdConfigServer server = AdConfigServer.Start(0);
        Play.Fresh();
        Play.Open(server.BaseAddress);
        // The config request finishes asynchronously, so Play.Until waits for AdDistSave to be
        // stored.
        Assert.True(Play.Until(() => PlayerPrefs.HasKey("AdDistSave")));
        string served = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "AdConfigServer", "ballinto", "googleplay", "1.json")).Trim();
        // The stored config is the served file wrapped as the single item of an Items array.
        Assert.Equal("{\"Items\":[" + served + "]}", PlayerPrefs.GetString("AdDistSave"));
        // Each log line lists a placement's weights in network order; the gdt and vungle weights
        // are matched as any number.
        Assert.Matches(@"banner:\{gdt:\d+,admob:0,chartboost:\d+,applovin:50,", Play.Log);
        Assert.Matches(@"inter:\{gdt:\d+,admob:10,chartboost:40,applovin:20,ironsrc:0,vungle:\d+,unity:50,\}", Play.Log);
        Assert.Matches(@"video:\{gdt:\d+,admob:20,chartboost:40,applovin:10,ironsrc:0,vungle:\d+,unity:60,\}", Play.Log);
    }

    [Fact]
    public void Video_AppLovinAdMobAndIronSourceEventsHandTheReward()
    {
        Play.Menu();
        VideoAD video = VideoAD.instance;
        int rewards = 0;
        video.SetRewardCallback(() => rewards++);
        foreach (string network in new[] { "applovin", "admob", "ironsrc" })
        {
            Play.Weights(network + ":1");
            // Each network is preloaded and given one frame before its video is shown.
            video.PreLoadVideo();
            Host.Frame();
            video.ShowADVideo();
            // The loading panel shows while the video starts and hides 0.1 s later; each of the
            // three networks hands over one reward, and ironsrc records its ad as ironsource.
            Assert.True(video.Loading.activeSelf);
            Host.Run(0.1f);
            Assert.False(video.Loading.activeSelf);
        }
        Assert.Equal(3, rewards);
        Assert.Equal(new[] { "applovin rewarded", "admob rewarded", "ironsource rewarded" }, AdStandIn.Shown.Where(s => s.EndsWith("rewarded")));
    }

    [Fact]
    public void StarData_LoadedIntoSaveManager()
    {
        Play.Fresh();
        // StarDone stays set for the run: so a new start.
        using var start = new NewStart();
        start.Open(0.1f);
        object save = start.Static("SaveManager", "instance");
        Assert.True((bool)NewStart.Get(save, "StarDone"));
        // StarDatas, read by name from the new start, must match the 120 entries of StarData.json
        // in order.
        var loaded = ((IEnumerable)NewStart.Get(save, "StarDatas")).Cast<object>().Select(d => string.Join(",", (IEnumerable<int>)NewStart.Get(d, "star")));
        var file = SaveManager.GetStarData("StarData.json").Select(d => string.Join(",", d.star));
        Assert.Equal(120, file.Count());
        Assert.Equal(file, loaded);
    }

    [Fact]
    public void Analytics_EventsReachEachSink_SessionOnce()
    {
        Play.Menu();
        int started = TalkingDataPlugin.SessionsStarted, stopped = TalkingDataPlugin.SessionsStopped;
        // At least one analytics session has started by the time the menu is up.
        Assert.True(started > 0);
        Play.Level(1);
        // Opening a level stops the session once and reports the unlock to both sinks, TalkingData
        // as name:label and Firebase as name:level=label.
        Assert.Equal(stopped + 1, TalkingDataPlugin.SessionsStopped);
        Assert.Contains("UnlockLevel:UnlockLevel - 1", TalkingDataPlugin.Events);
        Assert.Contains("UnlockLevel:level=UnlockLevel - 1", FirebaseAnalytics.Events);
        Play.Tap("BtnPause");
        Host.Run(0.6f);
        Play.Tap("BtnBackToMain");
        Host.Run(1);
        Assert.Equal("Main", Host.ActiveScene);
        // Returning to Main starts no second session.
        Assert.Equal(started, TalkingDataPlugin.SessionsStarted);
    }

    [Fact]
    public void MainComponents_ScreenShotAdaptScreenHopLoadingLogo()
    {
        // Works in a temporary directory set as the current one, and the finally block restores
        // and deletes it whatever the outcome.
        string before = Directory.GetCurrentDirectory(), folder = Directory.CreateTempSubdirectory().FullName;
        Directory.SetCurrentDirectory(folder);
        try
        {
            Play.Menu();
            // One press of Space writes exactly one screenshot file into the current directory.
            Host.HoldKey(KeyCode.Space);
            Host.Frame();
            Host.ReleaseKey(KeyCode.Space);
            Host.Frame();
            Assert.Equal(new[] { "1334x750_screenshot_0.png" }, Directory.GetFiles(folder).Select(Path.GetFileName));
        }
        finally
        {
            Directory.SetCurrentDirectory(before);
            Directory.Delete(folder, true);
        }
        // On the default screen the canvas matches height (1), and the camera's orthographic size
        // is 10.
        Assert.Equal((1f, 10f), (UnityEngine.Object.FindObjectOfType<CanvasScaler>().matchWidthOrHeight, Camera.main.orthographicSize));

        RectTransform ball = (RectTransform)GameObject.Find("MenuBall").transform;
        float y0 = ball.anchoredPosition.y;
        Host.Run(0.5f);
        // The menu ball hops: more than 50 up after 0.5 s, and back within 20 of its start by 1.05
        // s.
        Assert.True(ball.anchoredPosition.y > y0 + 50);
        Host.Run(0.55f);
        Assert.True(ball.anchoredPosition.y < y0 + 20);

        // LoadNextScene shows the loading panel first, and the scene has switched 0.1 s later.
        VideoAD.instance.LoadNextScene("GameOn");
        Assert.True(VideoAD.instance.Loading.activeSelf);
        Host.Run(0.1f);
        Assert.Equal("GameOn", Host.ActiveScene);

        // A 4:3 screen: the canvas matches the width, the camera sees more.
        Play.Fresh();
        Host.SetScreen(1024, 768);
        Play.Open();
        Assert.Equal(0f, UnityEngine.Object.FindObjectOfType<CanvasScaler>().matchWidthOrHeight);
        // Worked: 768 / 1024 = 0.75, and 0.75 / (750 / 1334) × 10 = 0.75 / 0.5622 × 10 ≈ 13.34,
        // compared to three decimal places.
        Assert.Equal(0.75f / (750f / 1334) * 10, Camera.main.orthographicSize, 3);

        // The logo of each language (read once a run: so a new start each).
        foreach (string culture in new[] { "zh-CN", "en-US" })
        {
            Play.Fresh(culture);
            using var start = new NewStart();
            // Checks only that a logo was loaded for the culture.
            Assert.NotNull(NewStart.Get(start.Static("ResourcesManager", "Instance"), "gameLogo"));
        }
    }

    /// <summary>
    /// Counts the RewardBegin and RewardEnd calls, so the test can tell when the coin flight starts
    /// and ends.
    /// </summary>
    class Counter : RewardCallback
    {
        public int begun, ended;
        public override void RewardBegin() => begun++;
        public override void RewardEnd() => ended++;
    }

    [Fact]
    public void RewardsFlyToTheTargetAndCallBack_TipPopsUp()
    {
        Play.Fresh();
        VideoReward reward = null;
        Counter counter = null;
        Text tip = null;
        // Wired as a scene holds them (Awake sizes the rewards by rewardNum).
        Host.Build(() =>
        {
            reward = new GameObject("VideoReward").AddComponent<VideoReward>();
            reward.rewardNum = 3;
            reward.rewardSpawnLocation = new GameObject("Spawn").transform;
            reward.rewardTarget = new GameObject("Target").transform;
            // The target sits at z 3, yet the coins end at z 0 below.
            reward.rewardTarget.position = new Vector3(5, 5, 3);
            reward.rewardPrefabs = Host.Prefab(new GameObject("Coin", typeof(RewardProgress)));
            reward.videoButton = new GameObject("BtnVideo");
            reward.rewardParticle = new GameObject("Particle");
            reward.rewardParticle.SetActive(false);
            reward.rewardCallback = counter = new GameObject("Callback").AddComponent<Counter>();
            GameObject panel = new GameObject("TipPanel");
            panel.SetActive(false);
            tip = new GameObject("Tip", typeof(Text)).GetComponent<Text>();
            tip.transform.SetParent(panel.transform);
            new GameObject("Buy").AddComponent<BuyUICallback>().popUp = tip;
        });
        Host.Frame();
        reward.RewardStart();
        // RewardStart calls RewardBegin once and spawns rewardNum = 3 coins under the spawn
        // location.
        Assert.Equal((1, 0, 3), (counter.begun, counter.ended, reward.rewardSpawnLocation.childCount));
        Host.Run(1.1f);
        // After 1.1 s every coin sits at the target's x and y with z 0; RewardEnd has run once,
        // the video button is hidden and the particle is shown.
        Assert.All(reward.rewardSpawnLocation.Cast<Transform>(), coin => Assert.Equal(new Vector3(5, 5, 0), coin.position));
        Assert.Equal((1, false, true), (counter.ended, reward.videoButton.activeSelf, reward.rewardParticle.activeSelf));
        Host.Run(0.6f);
        // The particle is switched off again 0.6 s later.
        Assert.False(reward.rewardParticle.activeSelf);

        // PopTip sets the tip's text and shows the inactive panel that holds it.
        BuyUICallback.instance.PopTip("Restored");
        Assert.Equal(("Restored", true), (tip.text, tip.transform.parent.gameObject.activeSelf));
    }
}
