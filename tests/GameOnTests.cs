// The GameOn scene and the rules of play it rests on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the GameOn scene through the Play and Host helpers: taps and drags at screen points,
/// advances time with Host.Run and Host.Frame, then asserts on scene objects, PlayerPrefs and
/// singletons. Each test sets its stored progress before a scene opens, through Unlocked, by
/// writing Level keys by hand, or by starting from Play.Menu. Progress keys are zero-based, so
/// Level(n-1) holds level n; the win tests read 1 as unlocked and 2 as passed. Waits such as 0.6 s
/// for a panel or 3 s for the level title are the times the assertions need to see each change.
/// </summary>
public class GameOnTests
{
    /// <summary>
    /// Looks an object up by name across the scene; the tests use names such as Wball0 or WBucket0
    /// that each stand for one object.
    /// </summary>
    static Transform Find(string name) => GameObject.Find(name).transform;
    /// <summary>
    /// Turns a position into comma-separated text, so the level-state table below can compare
    /// positions as strings before and after a level opens.
    /// </summary>
    static string P(Vector3 v) => v.x + "," + v.y + "," + v.z;

    /// <summary>Main with level n unlocked (n-1 stored as unlocked).</summary>
    static void Unlocked(int n)
    {
        Play.Fresh();
        // Unlocked(6) writes Level5 = 1: key n-1 holds level n, and 1 is the value for unlocked
        // but not yet passed.
        PlayerPrefs.SetInt("Level" + (n - 1), 1);
        Play.Open();
    }

    [Fact]
    public void LevelStart_BuiltWithGravityWindTipsTitleCurtain_NoTipsOnRestart()
    {
        Unlocked(6);
        Play.Tap("BtnLevelSelect");
        Host.Run(1);
        // Opened from level select, so the tips panel comes first and play stays off until the
        // panel is dismissed.
        Play.Tap("Level6");
        Host.Run(1.5f);
        Assert.Equal(("GameOn", true, true, true, false), (Host.ActiveScene, Play.Shows("IllustrationUI"), Play.Shows("WindTip"), Play.Shows("GravityTip"), Play.Shows("MirrorTip")));
        // Level 6 has a sideways gravity of 2 next to the downward -9.81, and the wind tip is
        // shown alongside it.
        Assert.Equal(new Vector2(2, -9.81f), Physics2D.gravity);
        Assert.Equal((new Vector3(-12, -6), new Vector3(1, -6)), (Find("Wball0").position, Find("WBucket0").position));
        Assert.Equal(new Vector3(1.75f, 1.75f, 1.75f), Find("WBucket0").localScale);
        Assert.False(GamePlayManager.instance.isGameOn);
        Assert.False(Play.Shows("BtnNextLevelUiPop"));

        Play.Tap("BtnTipContinue");
        // The title is up 0.6 s after the tips close; it has two spaces between LEVEL and the
        // padded number, while the win panel's text has one.
        Host.Run(0.6f);
        var title = GameOnUIController.instance.StartLevelText;
        Assert.Equal((true, "LEVEL  006"), (title.gameObject.activeInHierarchy, title.text));
        // About 3 s later the title and the SceneSwitchTwo curtain are gone, and isGameOn turns
        // true.
        Host.Run(3);
        Assert.Equal((false, false, true), (Play.Shows("SceneSwitchTwo"), title.gameObject.activeInHierarchy, GamePlayManager.instance.isGameOn));

        // A restart reloads the level without the tips panel but with the title again, and play
        // opens after the same 3 s.
        Play.Tap("BtnRestart");
        Host.Run(1);
        Assert.False(Play.Shows("IllustrationUI"));
        Assert.True(GameOnUIController.instance.StartLevelText.gameObject.activeInHierarchy);
        Host.Run(3);
        Assert.True(GamePlayManager.instance.isGameOn);
    }

    [Fact]
    public void AimShowsTheArcInTheBallsColour_ReleaseThrowsBothBalls_DragBackCancels()
    {
        Unlocked(2);
        Play.Level(2);
        Transform ball = Find("Bball0"), partner = Find("oppsiteW_Bball0");
        Vector3 b0 = ball.position, p0 = partner.position;
        SpriteRenderer[] dots = Find("Dots").GetComponentsInChildren<SpriteRenderer>();
        // Passing lift: false keeps the finger down after the drag, so the aim state can be
        // checked before release; the trajectory dots are black, the colour of Bball0.
        Play.Drag(667, 375, 622, 205, lift: false);
        Assert.True(Play.Shows("DownDot"));
        Assert.All(dots, d => Assert.True(d.enabled && d.color == Color.black));
        Assert.Contains("ball_aim", AudioSource.Played);

        // Back above the press point, then let go: no throw.
        Host.Move(667, 420);
        // The frame lets the aim update for the new touch point, after which every dot is hidden.
        Host.Frame();
        Assert.All(dots, d => Assert.False(d.enabled));
        // Releasing in this state leaves both balls at their start, even after 0.5 s of play.
        Host.Release();
        Host.Run(0.5f);
        Assert.Equal((b0, p0), (ball.position, partner.position));

        // A drag shorter than 0.1 units: no throw either.
        Play.Drag(667, 375, 667, 373);
        Host.Run(0.5f);
        Assert.Equal((b0, p0), (ball.position, partner.position));

        // After a first pair has landed, the next pair's first landing keeps input locked.
        GamePlayManager manager = GamePlayManager.instance;
        // The catches are called directly in place of real landings, two before the new throw and
        // one after it.
        manager.BallThrowInCatchBox();
        manager.BallThrowInCatchBox();
        Play.Drag(667, 375, 622, 205);
        manager.BallThrowInCatchBox();
        // Had the third catch ended the throw, isBallThrown would already read false here.
        Assert.True(manager.isBallThrown);
        Host.Run(0.3f);
        // 0.3 s after the release the thrown ball has moved up and to the right of its start.
        Assert.True(ball.position.x > b0.x && ball.position.y > b0.y);
        // The partner mirrors the ball across x = 0: a ball at (3, 2) puts its partner at (-3, 2),
        // with z at 0.
        Assert.Equal(new Vector3(-ball.position.x, ball.position.y), partner.position);
    }

    [Fact]
    public void Landing_StoresThePassUnlocksNextReportsAndShowsTheWin()
    {
        Play.Menu();
        Play.Level(1);
        // The guide panel shows on level 1, and the win below stores game_guide = 1.
        Assert.True(Play.Shows("GameGuidePanel"));
        Play.Win(1);
        Assert.True(Find("Wball0").GetComponent<BallShoot>().isBallComplete);
        // A win on level 1 writes Level0 = 2 (passed) and Level1 = 1 (unlocked).
        Assert.Equal((2, 1, 1), (PlayerPrefs.GetInt("Level0"), PlayerPrefs.GetInt("Level1"), PlayerPrefs.GetInt("game_guide")));
        // The leaderboard receives the number of passed levels: 1 here, and 3 in the Main scene
        // test where Level0 to Level2 are passed.
        Assert.Equal(1L, Social.BestScores["YOUR_LEADERBOARD_ID"]);
        Assert.Equal((true, "LEVEL 001"), (Play.Shows("GameFinish"), GameOnUIController.instance.WinLevelList.text));
    }

    [Fact]
    public void Failure_PastTheBoundaryTheBallExplodesAndResets_FifthReloads()
    {
        Play.Menu();
        Play.Level(1);
        GamePlayManager manager = GamePlayManager.instance;
        Transform ball = Find("Wball0");
        for (int i = 1; i <= 4; i++)
        {
            // A drag from 667,375 to 867,175 throws the ball off the level; 0.5 s later it has
            // fallen below y = -50.
            Play.Drag(667, 375, 867, 175);
            Host.Run(0.5f);
            Assert.True(ball.position.y < -50);
            // Within 2 s more it is back at its start (-12, -6), judgeSwitchSceneTimes has counted
            // the failure, and play is still on.
            Host.Run(2);
            Assert.Equal((new Vector3(-12, -6), i, true), (ball.position, GameGlobal.instance.judgeSwitchSceneTimes, manager.isGameOn));
        }
        // The fifth failure reloads the scene instead: a new GamePlayManager, the counter back at
        // 0 and, as with a restart, no tips panel.
        Play.Drag(667, 375, 867, 175);
        Host.Run(2.5f);
        Assert.NotSame(manager, GamePlayManager.instance);
        Assert.Equal((false, 0), (Play.Shows("IllustrationUI"), GameGlobal.instance.judgeSwitchSceneTimes));
    }

    [Fact]
    public void LevelObjects_StillUntilTheLevelOpens_ThenMove()
    {
        // Each entry reads a level's moving parts as text: for level 2 a bar's angle, for 3 two
        // positions, for 4 the bucket and a door's scale, and for 6 the number of fallingO
        // objects.
        var state = new Dictionary<int, Func<string>>
        {
            [2] = () => Find("Bar").localEulerAngles.z.ToString(),
            [3] = () => P(Find("Slider").position) + P(Find("Orbiter").position),
            [4] = () => P(Find("WBucket0").position) + P(Find("Door").localScale),
            [6] = () => UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == "fallingO").ToString(),
        };
        // Deconstructs each KeyValuePair into the level number and its reader.
        foreach (var (level, now) in state)
        {
            Unlocked(level);
            Play.Tap("BtnLevelSelect");
            Host.Run(1);
            Play.Tap("Level" + level);
            Host.Run(1.5f);
            // Read 1.5 s after the level opens and again 1 s later while the tips panel is up; the
            // two reads must match, and after the tips close and 5 s pass the value must differ.
            string still = now();
            Host.Run(1);
            Assert.Equal(still, now());
            Play.Tap("BtnTipContinue");
            Host.Run(5);
            Assert.NotEqual(still, now());
        }

        // The bucket that flips colour, and the collider that follows each thrown ball.
        Unlocked(5);
        Play.Level(5);
        var bucket = Find("BBucket0").GetComponent<CatchBoxConfig>();
        var colours = new HashSet<int>();
        // The increment runs Host.Frame after each read, so the first colour is read before any
        // frame passes; across 150 reads blockColor must take exactly two values.
        for (int i = 0; i < 150; i++, Host.Frame()) colours.Add(bucket.blockColor);
        Assert.Equal(2, colours.Count);
        // A throw on level 5; 0.3 s later the ColliderFollow sits on the white ball's position.
        Play.Drag(667, 375, 837, 345);
        Host.Run(0.3f);
        ColliderFollow follow = UnityEngine.Object.FindObjectOfType<ColliderFollow>();
        Assert.Equal(Find("Wball0").position, follow.transform.position);
        Assert.NotEqual(new Vector3(14, -3), follow.transform.position);
    }

    [Fact]
    public void InGameMenu_PauseMusicTipsRestartLevelSelectNextHome()
    {
        Play.Menu();
        Play.Level(1);
        GameOnUIController ui = GameOnUIController.instance;
        Play.Tap("BtnPause");
        Host.Run(0.6f);
        // Pausing stops time at Time.timeScale 0, and the Pause panel shows after 0.6 s.
        Assert.Equal((0f, true, "PAUSE"), (Time.timeScale, Play.Shows("Pause"), ui.PauseText.text));
        // Besides changing its label, the music button writes sound_open and stops or starts
        // SoundController's AudioSource.
        Play.Tap("BtnMusicControl");
        Assert.Equal((0, "MUSIC OFF", false), (PlayerPrefs.GetInt("sound_open"), ui.MusicText.text, SoundController.data.GetComponent<AudioSource>().isPlaying));
        Play.Tap("BtnMusicControl");
        Assert.Equal((1, "MUSIC ON", true), (PlayerPrefs.GetInt("sound_open"), ui.MusicText.text, SoundController.data.GetComponent<AudioSource>().isPlaying));
        Play.Tap("BtnContinue");
        Host.Run(0.6f);
        Assert.Equal((1f, false, true), (Time.timeScale, Play.Shows("Pause"), GamePlayManager.instance.isGameOn));

        // The tip button reopens the tips panel mid-level, with time stopped and its continue text
        // shown.
        Play.Tap("BtnTip");
        Host.Run(0.6f);
        Assert.Equal((0f, true, true), (Time.timeScale, Play.Shows("IllustrationUI"), ui.IllustrationContinueText.activeSelf));
        Play.Tap("BtnTipContinue");
        Host.Run(0.6f);
        Assert.Equal((1f, false, true), (Time.timeScale, Play.Shows("IllustrationUI"), GamePlayManager.instance.isGameOn));

        // Restart from the pause menu, with time stopped.
        Play.Tap("BtnPause");
        Host.Run(0.6f);
        // Restart from the pause menu: 1 s later a new GameOnUIController instance shows that the
        // scene was reloaded.
        Play.Tap("BtnRestart");
        Host.Run(1);
        Assert.NotSame(ui, GameOnUIController.instance);
        Host.Run(3);
        Play.Tap("BtnPause");
        Host.Run(0.6f);
        // Level select from the pause menu goes back to Main with the level list open.
        Play.Tap("BtnLevelSelect");
        Host.Run(1);
        Assert.Equal(("Main", true), (Host.ActiveScene, Play.Shows("LevelChoiceUI")));

        Play.Tap("Level1");
        Host.Run(1.5f);
        Play.Tap("BtnTipContinue");
        Host.Run(3);
        Play.Win(1);
        // Next level from the win panel loads GameOn again, now at level 2.
        Play.Tap("BtnNextLevel");
        Host.Run(1);
        Assert.Equal(("GameOn", "LEVEL 002"), (Host.ActiveScene, GameOnUIController.instance.WinLevelList.text));
        Play.Tap("BtnPause");
        Host.Run(0.6f);
        Play.Tap("BtnBackToMain");
        Host.Run(1);
        // Going home from the pause menu also brings timeScale back to 1.
        Assert.Equal(("Main", true, 1f), (Host.ActiveScene, Play.Shows("GameStart"), Time.timeScale));
    }

    [Fact]
    public void SkipByVideo_NoResourceWithoutFill_ElseNextLevelUnlockedAndLoaded()
    {
        Play.Fresh();
        PlayerPrefs.SetInt("firstTime0", 1);
        Play.Open();
        Play.Level(1);
        // The skip button opens NextLevel_UI, which offers a video in exchange for skipping the
        // level.
        Play.Tap("BtnNextLevelUiPop");
        Host.Run(0.6f);
        Assert.True(Play.Shows("NextLevel_UI"));

        AdStandIn.Fill = false;
        // With no ad fill the video cannot show, and a popup says No Resource.
        Play.Tap("BtnWatchVideo");
        Assert.Equal((true, "No Resource"), (Play.Shows("Popup"), GameOnUIController.instance.popText.text));
        AdStandIn.Fill = true;
        Play.Tap("BtnClose");
        // GameOn's VideoAD draws by its built-in weights: seeded to fall on Chartboost.
        UnityEngine.Random.InitState(1);
        Play.Tap("BtnWatchVideo");
        Assert.Equal("chartboost rewarded", AdStandIn.Shown.Last());
        Host.Run(1);
        // Skipping unlocks level 2 (Level1 = 1) but leaves Level0 at 1, not the 2 a win writes,
        // and 1 s later level 2 is loaded.
        Assert.Equal((1, 1, "LEVEL 002"), (PlayerPrefs.GetInt("Level0"), PlayerPrefs.GetInt("Level1"), GameOnUIController.instance.WinLevelList.text));
    }

    [Fact]
    public void Passing_StoresThePassAndUnlocksTheNext_TheLastLeadsToLevelSelect()
    {
        // A next level passed before stays passed.
        Play.Fresh();
        PlayerPrefs.SetInt("Level1", 2);
        Play.Open();
        Play.Level(1);
        Play.Win(1);
        // The win does not lower an already-passed Level1 from 2 to 1.
        Assert.Equal((2, 2), (PlayerPrefs.GetInt("Level0"), PlayerPrefs.GetInt("Level1")));

        Unlocked(119);
        Play.Level(119);
        Play.Win(119);
        // Winning level 119 passes Level118 and unlocks Level119, the last key.
        Assert.Equal((2, 1), (PlayerPrefs.GetInt("Level118"), PlayerPrefs.GetInt("Level119")));

        Unlocked(120);
        Play.Level(120);
        Play.Win(120);
        // Level 120 is the last level: its win writes Level119 = 2, creates no Level120 key, and
        // the next button leads back to Main's level list.
        Assert.Equal((2, false), (PlayerPrefs.GetInt("Level119"), PlayerPrefs.HasKey("Level120")));
        Play.Tap("BtnNextLevel");
        Host.Run(1);
        Assert.Equal(("Main", true), (Host.ActiveScene, Play.Shows("LevelChoiceUI")));
    }

    [Fact]
    public void ReviewPrompt_OnTheFifthWin_NoThanksCountsAgain_ReviewOpensTheStore()
    {
        Play.Fresh();
        // game_rate counts wins toward the review prompt: this win raises it from 3 to 4 without a
        // prompt.
        PlayerPrefs.SetInt("game_rate", 3);
        Play.Open();
        Play.Level(1);
        Play.Win(1);
        Assert.Equal((true, false, 4), (Play.Shows("GameFinish"), Play.Shows("GameCommentUI"), PlayerPrefs.GetInt("game_rate")));

        foreach (var (answer, rate) in new[] { ("BtnGameCommentNoThanks", 0), ("BtnGameComment", 100) })
        {
            Play.Fresh();
            // At 4, the next win shows the review prompt in place of the win panel.
            PlayerPrefs.SetInt("game_rate", 4);
            Play.Open();
            Play.Level(1);
            Play.Win(1);
            Assert.Equal((false, true), (Play.Shows("GameFinish"), Play.Shows("GameCommentUI")));
            Play.Tap(answer);
            Host.Run(0.6f);
            // Either answer closes the prompt onto the win panel; no thanks resets game_rate to 0,
            // and review sets it to 100.
            Assert.Equal((true, false, rate), (Play.Shows("GameFinish"), Play.Shows("GameCommentUI"), PlayerPrefs.GetInt("game_rate")));
        }
        // The review answer is the only one that opens a URL, the store page.
        Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.zenbetix.ballinto" }, Application.OpenedURLs);
    }

    [Fact]
    public void WrongColourBucket_IsPassedThrough()
    {
        Unlocked(2);
        Play.Level(2);
        BallShoot black = Find("Bball0").GetComponent<BallShoot>(), white = Find("oppsiteW_Bball0").GetComponent<BallShoot>();
        Collider2D whiteCatch = Find("WBucket0").Find("Catch").GetComponent<Collider2D>();
        // This drag aims the black ball at the white bucket.
        Play.Drag(667, 375, 597, 205);
        bool inside = false;
        for (int i = 0; i < 90 && !inside; i++)
        {
            Host.Frame();
            // ClosestPoint returns the point itself when that point lies inside the collider, so
            // equality means the black ball is within the white catch area.
            inside = whiteCatch.ClosestPoint(black.transform.position) == (Vector2)black.transform.position;
        }
        Assert.True(inside);
        Host.Run(1);
        // Passing through the wrong bucket completes neither ball and leaves Level1 at 1.
        Assert.Equal((false, false, 1), (black.isBallComplete, white.isBallComplete, PlayerPrefs.GetInt("Level1")));
    }
}
