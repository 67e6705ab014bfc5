// The game's rules that need no scene.
using System;
using Prinovio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Range = UnityEngine.SocialPlatforms.Range;

/// <summary>
/// Each test that reads or writes PlayerPrefs, ad records or scene objects starts with Play.Fresh;
/// the JSON, build date, Range and missing-file tests need no such reset.
/// </summary>
public class RulesTests
{
    [Fact]
    public void GameTimer_DueAtEachTimePoint_ShownOnlyAfterThreeLevels()
    {
        Play.Fresh();
        new GameObject("VideoAD").AddComponent<VideoAD>();
        var timer = new GameObject("GameTimer").AddComponent<GameTimer>();
        // Chartboost gets weight 1 and every other network 0, so any interstitial shown later is
        // chartboost's.
        Play.Weights("chartboost:1");
        // Each point is paired with the count at which it falls due: for example, RESTART_CLICK
        // must be false at 149 and true at 150.
        var due = new[] { (AdTimePoint.YOU_WIN_POP, 90), (AdTimePoint.RESTART_CLICK, 150), (AdTimePoint.RESTART_AUTO, 180),
            (AdTimePoint.LEVEL_LIST, 210), (AdTimePoint.NEXT_LEVEL_IN_WIN, 240) };
        // The count goes up once a second of play.
        foreach (var (point, seconds) in due)
        {
            while (timer.adTimeCount < seconds - 1) Host.Frame();
            Assert.False(timer.InterAdCheck(point));
            while (timer.adTimeCount < seconds) Host.Frame();
            Assert.True(timer.InterAdCheck(point));
        }
        // NONE is never due, even with the count past every threshold.
        Assert.False(timer.InterAdCheck(AdTimePoint.NONE));

        // Due, but only two levels passed: nothing shown and the count goes on.
        PlayerPrefs.SetInt("Level0", 2);
        PlayerPrefs.SetInt("Level1", 2);
        PlayerPrefs.SetInt("Level2", 1);
        timer.ShowAdInter(AdTimePoint.NEXT_LEVEL_IN_WIN);
        Assert.Empty(AdStandIn.Shown);
        Assert.True(timer.InterAdCheck(AdTimePoint.NEXT_LEVEL_IN_WIN));

        // Three passed levels now, so the ad shows. After showing, YOU_WIN_POP (due at 90) is no
        // longer due, so the count has fallen below 90.
        PlayerPrefs.SetInt("Level2", 2);
        timer.ShowAdInter(AdTimePoint.NEXT_LEVEL_IN_WIN);
        Assert.Equal(new[] { "chartboost interstitial" }, AdStandIn.Shown);
        Assert.False(timer.InterAdCheck(AdTimePoint.YOU_WIN_POP));
    }

    [Fact]
    public void CompletedLevels_CountOnlyPassedOnes()
    {
        Play.Fresh();
        PlayerPrefs.SetInt("Level0", 2);
        // Level1 at 1 is skipped, while the gaps up to Level7 and Level119 do not matter: Level0,
        // Level7 and Level119 give 3.
        PlayerPrefs.SetInt("Level1", 1);
        PlayerPrefs.SetInt("Level7", 2);
        PlayerPrefs.SetInt("Level119", 2);
        Assert.Equal(3, GameGlobal.instance.GetCompleteLevelsNum());
    }

    [Fact]
    public void JsonHelper_WrapsArraysInItems()
    {
        var stars = new[] { new StarData { star = { 1, 2 } }, new StarData { star = { 3 } } };
        string json = JsonHelper.ToJson(stars);
        Assert.StartsWith("{\"Items\":[", json);
        StarData[] back = JsonHelper.FromJson<StarData>(json);
        Assert.Equal(new[] { 1, 2 }, back[0].star);
        Assert.Equal(new[] { 3 }, back[1].star);
    }

    [Fact]
    public void BuildDate_CountsDaysAndTwoSecondStepsFrom2000()
    {
        Version v = typeof(BuildDate).Assembly.GetName().Version;
        // Revision counts two-second steps, so a Revision of 21600 adds 43200 s, which is noon of
        // that day.
        Assert.Equal(new DateTime(2000, 1, 1).AddDays(v.Build).AddSeconds(v.Revision * 2), BuildDate.Date());
    }

    [Fact]
    public void Range_LastAndContains()
    {
        // Start 5 and count 3 cover 5 to 7, so Last is 5 + 3 - 1. With a count of 0 there is no
        // last value, and Last throws.
        var range = new Range(5, 3);
        Assert.Equal(7, range.Last());
        Assert.True(range.Contains(5));
        Assert.True(range.Contains(7));
        Assert.False(range.Contains(8));
        Assert.False(range.Contains(4));
        Assert.Throws<InvalidOperationException>(() => new Range(5, 0).Last());
    }

    [Fact]
    public void CommonUI_ValueIsThePercentOfTheFill()
    {
        Play.Fresh();
        var ui = new GameObject("Loading", typeof(CommonUI)).GetComponent<CommonUI>();
        // With no loadImage the setter has nothing to fill, so Value reads 0. Once an image is
        // set, 45 becomes a fillAmount of 0.45.
        ui.Value = 40;
        Assert.Equal(0, ui.Value);
        ui.loadImage = new GameObject("Fill").AddComponent<Image>();
        ui.Value = 45;
        Assert.Equal(0.45f, ui.loadImage.fillAmount);
        Assert.Equal(45, ui.Value);
    }

    [Fact]
    public void SaveManager_MissingFileGivesNull()
    {
        Assert.Null(SaveManager.Load("NoSuchFile.json"));
        Assert.Null(SaveManager.GetStarData("NoSuchFile.json"));
    }
}
