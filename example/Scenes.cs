// The host's part: the "Main" and "GameOn" scenes and their prefabs, built in code from the game's
// own components and wired as their fields and lookups expect (the tests build theirs with this too).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>Base address of the ad-config server given to ZenRequest; null keeps the code's own.</summary>
    public static string ConfigServer;

    /// <summary>The panels of the scene built last, in build order (what `show` lists).</summary>
    public static readonly List<GameObject> Panels = new List<GameObject>();

    /// <summary>The light material, one asset that both scenes colour: the background (what `show` prints).</summary>
    public static Material Light;

    /// <summary>Registers "Main", "GameOn" and the level prefabs Prefabs/level/Level_001 … Level_120.</summary>
    public static void Register()
    {
        // One Light material is made here and shared by both scenes, so a colour set in one scene
        // carries over to the other. It must exist before either builder runs.
        Light = new Material { name = "Light" };
        Host.RegisterScene("Main", BuildMain);
        Host.RegisterScene("GameOn", BuildGameOn);
        // The 120 level prefabs are registered together with the two scenes.
        Levels.Register();
    }

    public static GameObject Node(string name, Transform parent, params Type[] types)
    {
        var g = new GameObject(name, types);
        // SetParent with worldPositionStays false keeps the new object's local values, so
        // positions given afterwards are relative to the parent. A null parent leaves it at the
        // scene root.
        if (parent != null) g.transform.SetParent(parent, false);
        return g;
    }

    public static GameObject Node(string name, Transform parent, float x, float y, params Type[] types)
    {
        GameObject g = Node(name, parent, types);
        // Only x and y are set, so z stays 0, in front of the camera at z = -10.
        g.transform.localPosition = new Vector3(x, y);
        return g;
    }

    static GameObject Ui(string name, Transform parent, params Type[] types)
    {
        // RectTransform is listed first, so the object is created with a RectTransform in place of
        // a plain Transform.
        var all = new List<Type> { typeof(RectTransform) };
        all.AddRange(types);
        return Node(name, parent, all.ToArray());
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Ui(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    static GameObject Off(GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    static GameObject Panel(string name, Transform parent, bool active = false)
    {
        GameObject p = Ui(name, parent, typeof(Image));
        // The panel is added to Panels before its active state is set. Show and Owner depend on
        // this list and its order.
        Panels.Add(p);
        p.SetActive(active);
        return p;
    }

    // A button named after its handler; child 0 is its label (when given) or an icon.
    static Button Btn(string name, Transform parent, UnityAction onClick, string label = null)
    {
        Button b = Ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        // Buttons with a null handler get no listener here. The level buttons and
        // RemoveAds/Restore are built this way.
        if (onClick != null) b.onClick.AddListener(onClick);
        // A label is created even for "", so Cap always finds a Text at child 0. A button built
        // without a label has an Icon at child 0 instead, and Cap would return null for it.
        if (label != null) Label("Text", b.transform, label);
        else Ui("Icon", b.transform, typeof(Image));
        return b;
    }

    // The label a button got from Btn.
    static Text Cap(Button b) => b.transform.GetChild(0).GetComponent<Text>();

    static T Service<T>() where T : Component => Node(typeof(T).Name, null, typeof(T)).GetComponent<T>();

    static AudioClip Clip(string name) => new AudioClip { name = name };

    // Camera, event system, canvas and AdaptScreen (which must fit the camera before anyone reads it).
    static Transform Stage()
    {
        // Panels is cleared at the start of every scene, so the list holds only the scene being
        // built.
        Panels.Clear();
        GameObject cam = Node("Main Camera", null, typeof(Camera));
        // The MainCamera tag is what lets Camera.main find this camera, which Show needs.
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        // Half the screen height is 10 world units. At 750 pixels high that is 750 / 2 / 10 = 37.5
        // pixels a unit, the scale the level drags use.
        cam.GetComponent<Camera>().orthographicSize = 10;
        Node("EventSystem", null, typeof(EventSystem));
        GameObject canvas = Ui("Canvas", null, typeof(Canvas), typeof(CanvasScaler));
        AdaptScreen adapt = Service<AdaptScreen>();
        adapt.orthographicsCamera = new[] { cam.GetComponent<Camera>() };
        // Perspective cameras get an empty array rather than null.
        adapt.perspectiveCamera = new Camera[0];
        adapt.canvasScaler = canvas.GetComponent<CanvasScaler>();
        return canvas.transform;
    }

    // Sound, play timer and rewarded video with its loading panel: in both scenes (later copies of the first two go).
    static GameObject Services(Transform canvas)
    {
        SoundController sound = Node("SoundController", null, typeof(AudioSource), typeof(SoundController)).GetComponent<SoundController>();
        sound.GetComponent<AudioSource>().clip = Clip("music");
        sound.buttonClicked = Clip("button");
        sound.SoundBallBroken = Clip("ball_broken");
        sound.SoundBallInto = Clip("ball_into");
        sound.SoundBallShoot = Clip("ball_shoot");
        sound.SoundAim = Clip("ball_aim");
        Service<GameTimer>();
        // Loading is built through Panel, so it starts inactive and is listed by Show. It is
        // returned so that BuildMain can hand it to the menu as well.
        GameObject loading = Panel("Loading", canvas);
        Image fill = Ui("Progress", loading.transform, typeof(Image)).GetComponent<Image>();
        VideoAD video = Service<VideoAD>();
        video.Loading = loading;
        video.loadImage = fill;
        return loading;
    }

    static void BuildMain()
    {
        Transform canvas = Stage();
        GameObject loading = Services(canvas);
        GameStartUIController menu = Service<GameStartUIController>();
        // The menu and VideoAD share the same Loading panel.
        menu.Loading = loading;
        menu.lightMaterial = Light;
        menu.GameStartCN = new RuntimeAnimatorController { name = "GameStartCN" };
        menu.GameStartEN = new RuntimeAnimatorController { name = "GameStartEN" };
        menu.Floor = Node("Floor", null, 0, -9, typeof(SpriteRenderer)).transform;

        // GameStart is the only panel in Main built active. Every other panel starts hidden.
        GameObject start = menu.GameStart = Panel("GameStart", canvas, true);
        start.AddComponent<Animator>();
        Label("Title", start.transform, "BALL INTO");
        SceneBallMove hop = Ui("MenuBall", start.transform, typeof(Image), typeof(SceneBallMove)).GetComponent<SceneBallMove>();
        hop.v = 300;
        hop.g = 300;
        Btn("BtnLevelSelect", start.transform, menu.BtnLevelSelect);
        // An empty caption still creates a Text, so Cap can hand the menu its label.
        menu.SettingText = Cap(Btn("BtnSetting", start.transform, menu.BtnSetting, ""));

        Transform s = (menu.Setting = Panel("Setting", canvas)).transform;
        menu.MusicText = Cap(Btn("BtnMusicCtrl", s, menu.BtnMusicCtrl, ""));
        // The share button's listener belongs to a SocialShare service created here.
        menu.ShareText = Cap(Btn("Share", s, Service<SocialShare>().Share, ""));
        menu.CommentText = Label("CommentText", s);
        menu.MoreGameText = Label("MoreGameText", s);
        Btn("BtnAdBackdoor", s, menu.BtnAdBackdoor);
        Ui("BuildDate", s, typeof(Text), typeof(BuildDate));
        // RemoveAds and Restore get no listener, and their button objects are switched off just
        // below.
        menu.RemoveAdsText = Cap(Btn("RemoveAds", s, null, ""));
        menu.RestoreText = Cap(Btn("Restore", s, null, ""));
        // The caption's parent is the button object, so the whole button is hidden.
        Off(menu.RemoveAdsText.transform.parent.gameObject);
        Off(menu.RestoreText.transform.parent.gameObject);
        Btn("BtnBackToMain", s, menu.BtnBackToMain);

        GameObject levels = menu.LevelChoiceUI = Panel("LevelChoiceUI", canvas);
        LevelScrollRect list = levels.AddComponent<LevelScrollRect>();
        list.levelListText = Label("Title", levels.transform);
        list.completeText = Label("Complete", levels.transform);
        // ScrollRect and CanvasGroup share one object, the one OnPage finds as a page's
        // grandparent.
        GameObject view = Ui("ScrollView", levels.transform, typeof(ScrollRect), typeof(CanvasGroup));
        list.scrollRect = view.GetComponent<ScrollRect>();
        list.canvasgroup = view.GetComponent<CanvasGroup>();
        list.Content = Ui("Content", view.transform).transform;
        list.dotGroups = Ui("PageDots", levels.transform).transform;
        // Six pages of 20 make Level1 to Level120, one per level prefab. Page p and item i give
        // Level(p*20+i); for example p = 2, i = 5 gives Level45.
        for (int p = 0; p < 6; p++)
        {
            Transform page = Ui("Page" + (p + 1), list.Content).transform;
            for (int i = 1; i <= 20; i++)
            {
                Button item = Btn("Level" + (p * 20 + i), page, null);   // LevelScrollRect adds the listener
                // These buttons have no caption, so child 0 is the Icon, and the Number label is
                // placed under it.
                Label("Number", item.transform.GetChild(0));
                Off(Ui("Lock", item.transform, typeof(Image)));
            }
            // One page dot is made per page.
            Ui("Dot" + (p + 1), list.dotGroups, typeof(Image));
        }
        list.changePageBtns = Ui("PageButtons", levels.transform);
        Btn("ClickPreviousPageBtn", list.changePageBtns.transform, list.ClickPreviousPageBtn);
        Btn("ClickNextPageBtn", list.changePageBtns.transform, list.ClickNextPageBtn);
        Btn("BtnBackToMain", levels.transform, menu.BtnBackToMain);
        menu.GameSwitchScene = Panel("GameSwitchScene", canvas);

        Service<BannerShow>();
        ZenRequest zen = Service<ZenRequest>();
        // A null ConfigServer leaves ZenRequest's own baseUrl in place.
        if (ConfigServer != null) zen.baseUrl = ConfigServer;
        Service<GetStarData>();
        Service<Statistics>();
        Service<ChartboostSetup>();
        Service<AppLovinSetup>();
        Service<GPShare>();
        Service<ScreenShot>();
    }

    static RectTransform Tip(string name, Transform parent, out Text text)
    {
        GameObject tip = Ui(name, parent, typeof(Image));
        text = Label("Text", tip.transform);
        // The tip's text is handed back through the out parameter, and the arrow's RectTransform
        // is the return value.
        return (RectTransform)Ui("Arrow", tip.transform, typeof(Image)).transform;
    }

    static GameObject Ball(string name, int color)
    {
        GameObject b = Host.Prefab(Node(name, null, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(BallShoot)));
        // Color 1 is black and 0 is white. The sprite colour is set to match, so both Shade
        // overloads in Show agree.
        b.GetComponent<BallShoot>().ballColor = color;
        b.GetComponent<SpriteRenderer>().color = color > 0 ? Color.black : Color.white;
        return b;
    }

    // A bucket: its colour and, in child "Catch", the trigger a ball lands in.
    static GameObject Bucket(string name, int color)
    {
        GameObject b = Host.Prefab(Node(name, null, typeof(SpriteRenderer), typeof(CatchBoxConfig)));
        b.GetComponent<CatchBoxConfig>().blockColor = color;
        b.GetComponent<SpriteRenderer>().color = color > 0 ? Color.black : Color.white;
        // The catch area is a tagged trigger, 1.2 by 0.8 units, on a child object. Show skips it
        // because it is a trigger.
        GameObject c = Node("Catch", b.transform, typeof(BoxCollider2D));
        c.tag = "Catch";
        c.GetComponent<BoxCollider2D>().isTrigger = true;
        c.GetComponent<BoxCollider2D>().size = new Vector2(1.2f, 0.8f);
        return b;
    }

    static void BuildGameOn()
    {
        Transform canvas = Stage();
        Services(canvas);
        Service<AppLovinSetup>();   // AppLovin's events reach its listener object by name, in this scene too
        GamePlayManager gp = Service<GamePlayManager>();
        GameOnUIController ui = Service<GameOnUIController>();
        LevelPrefabsManager prefabs = Service<LevelPrefabsManager>();
        prefabs.whiteBallPrefab = Ball("WhiteBall", 0);
        prefabs.blackBallPrefab = Ball("BlackBall", 1);
        prefabs.whiteBucketPrefab = Bucket("WhiteBucket", 0);
        prefabs.blackBucketPrefab = Bucket("BlackBucket", 1);
        prefabs.circleCollider = Host.Prefab(Node("BallCollider", null, typeof(CircleCollider2D), typeof(ColliderFollow)));
        // The ball-following collider is a trigger, so Show does not list it as an obstacle.
        prefabs.circleCollider.GetComponent<CircleCollider2D>().isTrigger = true;

        gp.gravityScale = 6;
        gp.power = 20;
        gp.aimDotsNum = 20;
        gp.throwTimeDestroyBall = 8;
        gp.RouteDots = Node("RouteDots", null).transform;
        gp.DownDot = Off(Node("DownDot", null, typeof(SpriteRenderer)));
        gp.Lights = Off(Node("Lights", null, typeof(SpriteRenderer)));
        gp.GameGuideDots = Node("GameGuideDots", null);
        gp.TrajectoryPointPrefab = Host.Prefab(Node("Dot", null, typeof(SpriteRenderer)));
        gp.ballBlastParticle = Host.Prefab(Node("BallBlast", null, typeof(SpriteRenderer)));
        gp.ballContactParticle = Host.Prefab(Node("BallContact", null, typeof(SpriteRenderer)));
        ui.lightMaterial = Light;

        // The screen edges in world units (the camera AdaptScreen will set), where the boundary markers are anchored.
        float h = 10 * Mathf.Max(1, (float)Screen.height / Screen.width / (750f / 1334)), w = h * Screen.width / Screen.height;
        ui.boundaryUiTran = Ui("BoundaryMarkers", canvas).transform;
        ui.boundaryTran = Node("Boundary", null).transform;
        // At 1334x750 the height ratio equals the reference, so h = 10 and w = 10 * 1334 / 750 ≈
        // 17.79. The markers then sit 1.5 units past each edge, for example bottom at y = -11.5. A
        // taller screen raises h while w stays about 17.79.
        Vector2[] edges = { new Vector2(0, -h - 1.5f), new Vector2(0, h + 1.5f), new Vector2(-w - 1.5f, 0), new Vector2(w + 1.5f, 0) };
        for (int i = 0; i < 4; i++)
        {
            string side = new[] { "Bottom", "Top", "Left", "Right" }[i];
            // The marker's world position is set directly, so it lands on the edge point
            // regardless of the canvas layout.
            Ui(side, ui.boundaryUiTran).transform.position = edges[i];
            GameObject wall = Node(side, ui.boundaryTran, typeof(BoxCollider2D));
            wall.tag = "Boundary";
            wall.GetComponent<BoxCollider2D>().isTrigger = true;
            // The walls are triggers tagged Boundary, 2 units thick. At 1334x750 the top and
            // bottom walls are about 4 * 17.79 + 20 ≈ 91 units long.
            wall.GetComponent<BoxCollider2D>().size = i < 2 ? new Vector2(4 * w + 20, 2) : new Vector2(2, 4 * h + 20);
        }

        // HUD is the only panel in GameOn built active.
        Transform hud = Panel("HUD", canvas, true).transform;
        ui.PauseButton = Btn("BtnPause", hud, ui.BtnPause).gameObject;
        ui.PauseButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(350, 320);
        ui.ResetButton = Btn("BtnRestart", hud, ui.BtnRestart).gameObject;
        ui.TipButton = Btn("BtnTip", hud, ui.BtnTip).gameObject;
        // The next-level button starts hidden.
        ui.NextLevel_Btn = Off(Btn("BtnNextLevelUiPop", hud, ui.BtnNextLevelUiPop).gameObject);
        gp.testText = Label("TestText", hud);

        Transform p = (ui.Pause = Panel("Pause", canvas)).transform;
        ui.PauseText = Label("Title", p);
        ui.ContinueText = Cap(Btn("BtnContinue", p, ui.BtnContinue, ""));
        ui.MusicText = Cap(Btn("BtnMusicControl", p, ui.BtnMusicControl, ""));
        ui.RestartText = Cap(Btn("BtnRestart", p, ui.BtnRestart, ""));
        // Pause, GameFinish and the other panels all give their captioned buttons an empty Text,
        // so Cap can pass each label to the controller.
        ui.LevelListText = Cap(Btn("BtnLevelSelect", p, ui.BtnLevelSelect, ""));
        ui.HomePageText = Cap(Btn("BtnBackToMain", p, ui.BtnBackToMain, ""));

        Transform f = (ui.GameFinish = Panel("GameFinish", canvas)).transform;
        ui.WinText = Label("Title", f);
        ui.WinLevelList = Label("Level", f);
        ui.NextText = Cap(Btn("BtnNextLevel", f, ui.BtnNextLevel, ""));
        ui.WinLevelListText = Cap(Btn("BtnLevelSelect", f, ui.BtnLevelSelect, ""));
        ui.HomeText = Cap(Btn("BtnBackToMain", f, ui.BtnBackToMain, ""));
        ui.ReviewText = Cap(Btn("BtnReviewGame", f, ui.BtnReviewGame, ""));

        Transform r = (ui.GameCommentUI = Panel("GameCommentUI", canvas)).transform;
        ui.CommentText_CN = Label("CommentCN", r, "喜欢这个游戏吗？请给我们点评！").gameObject;
        ui.CommentText_EN = Label("CommentEN", r, "Enjoying Ball Into? Please rate it!").gameObject;
        ui.BtnCommentText = Cap(Btn("BtnGameComment", r, ui.BtnGameComment, ""));
        ui.BtnNoThanksText = Cap(Btn("BtnGameCommentNoThanks", r, ui.BtnGameCommentNoThanks, ""));

        Transform n = (ui.NextLevel_UI = Panel("NextLevel_UI", canvas)).transform;
        Btn("BtnWatchVideo", n, ui.BtnWatchVideo);
        Btn("BtnNextLevelUiNoThanks", n, ui.BtnNextLevelUiNoThanks);

        Transform t = (ui.IllustrationUI = Panel("IllustrationUI", canvas)).transform;
        ui.FeatureText = Label("Title", t);
        ui.WinImg = Tip("WindTip", t, out ui.WindText);
        ui.ImageImg = Tip("MirrorTip", t, out ui.MirrorText);
        ui.GravityImg = Tip("GravityTip", t, out ui.GravityText);
        Button go = Btn("BtnTipContinue", t, ui.BtnTipContinue);
        ui.StartText = Label("PlayNow", go.transform);
        ui.IllContinueText = Label("Continue", go.transform);
        ui.IllustrationPlayNowText = ui.StartText.gameObject;
        ui.IllustrationContinueText = ui.IllContinueText.gameObject;

        GameObject pop = Panel("Popup", canvas);
        ui.popText = Label("Text", pop.transform);
        // The popup's close button just hides the popup. It needs no controller method.
        Btn("BtnClose", pop.transform, () => pop.SetActive(false));

        GameObject guide = gp.GameGuidePanel = Panel("GameGuidePanel", canvas);
        // The guide hand is a child of the guide panel, so it shows and hides with that panel.
        guide.AddComponent<GameGuide>().hand = Ui("Hand", guide.transform, typeof(Image));
        gp.GameGuideDottedLine = Off(Ui("DottedLine", guide.transform, typeof(Image)));
        gp.GameGuideCancelText = Off(Label("CancelText", guide.transform).gameObject);

        Transform c = (ui.SceneSwitchTwo = Panel("SceneSwitchTwo", canvas)).transform;   // the curtain
        ui.SwitchBgL = Ui("CurtainL", c, typeof(Image));
        // The curtain halves start centred on the left and right halves of the screen, at plus and
        // minus w / 2 world units.
        ui.SwitchBgL.transform.position = new Vector3(-w / 2, 0);
        ui.SwitchBgR = Ui("CurtainR", c, typeof(Image));
        ui.SwitchBgR.transform.position = new Vector3(w / 2, 0);
        ui.StartLevelText = Label("LevelTitle", c);
        // SceneSwitchOne is the last panel built, so it comes last in the Panels list that Show
        // prints.
        ui.SceneSwitchOne = Panel("SceneSwitchOne", canvas);   // the fade
    }
}
