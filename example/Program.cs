// The start: serves the ad config on loopback, opens "Main" and plays the typed commands on standard
// input as the player's finger and keys; standard output is the screen, the game's log goes to stderr.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each scene build starts from nothing: Stage empties Panels, and every camera, canvas, panel and
/// service is made again. Show and Owner therefore only ever see the scene built last.
/// </summary>
public static class Program
{
    /// <summary>
    /// Returns 2 on any argument it does not understand, and 0 once standard input ends or a quit
    /// command is read.
    /// </summary>
    public static int Main(string[] args)
    {
        // The defaults match the 1334x750 screen that the level drags are measured in. "--screen"
        // replaces both numbers only when both parse as positive integers.
        int width = 1334, height = 750;
        for (int i = 0; i < args.Length; i++)
        {
            // "--screen" also uses up the next argument by advancing i. For example "--screen
            // 800x600" splits into "800" and "600". When "--screen" is the last argument, size
            // stays null and the loop falls through to the usage message.
            string[] size = args[i] == "--screen" && i + 1 < args.Length ? args[++i].Split('x') : null;
            // A bad size such as "0x5" fails here. The argument it then checks is "0x5", not
            // "--no-ads", so it ends in the usage message too.
            if (size != null && size.Length == 2 && int.TryParse(size[0], out width) && int.TryParse(size[1], out height) && width > 0 && height > 0) continue;
            // This takes effect before any scene is built, since the server and scenes start only
            // after all arguments are read.
            if (args[i] == "--no-ads") { AdStandIn.Fill = false; continue; }
            Console.Error.WriteLine("usage: dotnet run --project example [-- [--screen WxH] [--no-ads]]");
            return 2;
        }
        // The using block disposes the server only after the command loop and PlayerPrefs.Save, so
        // the config address stays valid for the whole session.
        using (AdConfigServer server = AdConfigServer.Start(0))
        {
            // This must come before Register and LoadScene, because BuildMain reads ConfigServer
            // when it creates ZenRequest.
            Scenes.ConfigServer = server.BaseAddress;
            Scenes.Register();
            // The screen size is set before the first scene is built, because BuildGameOn works
            // out its world edges from Screen.width and Screen.height.
            Host.SetScreen(width, height);
            Host.LoadScene("Main");
            // One frame runs before the first command is read, so even the first "show" sees a
            // scene that has been through a frame.
            Host.Frame();
            string line;
            // The loop stops at end of input or when Execute returns false for quit. Preferences
            // are saved in both cases.
            while ((line = Console.ReadLine()) != null && Shell.Execute(line, Console.Out)) { }
            PlayerPrefs.Save();
        }
        return 0;
    }
}

/// <summary>The typed commands: tap NAME, press X Y, move X Y, release, key NAME, wait S, show, quit.</summary>
public static class Shell
{
    /// <summary>Runs one command (at least one frame, unless it is not understood); false on quit.</summary>
    public static bool Execute(string line, TextWriter output)
    {
        // Splitting with null separators splits on any whitespace, and RemoveEmptyEntries drops
        // the gaps, so "press  300   300" yields three words.
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # return at once and run no frame, which lets
        // scripts carry comments.
        if (w.Length == 0 || w[0].StartsWith("#")) return true;
        switch (w[0])
        {
            // The when guards send a wrong word count to default. For example "quit now" prints
            // unknown command and keeps running.
            case "quit" when w.Length == 1:
                return false;
            case "tap" when w.Length == 2:
                Button button = Named(w[1]);
                // A missing button and a button that cannot be pressed both print a message and
                // return without running a frame.
                if (button == null) { output.WriteLine("no button " + w[1] + " on the screen"); return true; }
                if (!Host.Click(button)) { output.WriteLine("can't press " + w[1]); return true; }
                break;
            // If Xy rejects the words, this case does not match and the line falls to default.
            case "press" when Xy(w, out Vector2 at):
                Host.Press(at.x, at.y);
                break;
            case "move" when Xy(w, out Vector2 to):
                Host.Move(to.x, to.y);
                break;
            case "release" when w.Length == 1:
                Host.Release();
                break;
            // Names are matched case-insensitively. Enum.IsDefined rejects numeric strings like
            // "9999" that TryParse accepts but which name no key.
            case "key" when w.Length == 2 && Enum.TryParse(w[1], true, out KeyCode key) && Enum.IsDefined(key) && key != KeyCode.None:
                // The key is held for exactly one frame. ReleaseKey runs after that frame with no
                // further frame here, so the release is seen on the next command's frame.
                Host.HoldKey(key);
                Host.Frame();
                Host.ReleaseKey(key);
                return true;
            // The number is read with the invariant culture, so "0.5" works under any locale.
            // Negative or unparseable values go to default.
            case "wait" when w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s) && s >= 0:
                // Time is counted as 60 frames a second, rounded, with at least one frame. So
                // "wait 0.5" runs 30 frames, and "wait 0" or "wait 0.001" runs 1.
                for (int i = Math.Max(1, (int)Math.Round(s * 60)); i > 0; i--) Host.Frame();
                return true;
            case "show" when w.Length == 1:
                // The text is written before the shared frame below, so it shows the state from
                // before that frame.
                output.Write(Show());
                break;
            default:
                output.WriteLine("unknown command: " + line.Trim());
                return true;
        }
        // Tap, press, move, release and show all end here with exactly one frame.
        Host.Frame();
        return true;
    }

    /// <summary>The active button whose object has that name, one that can be pressed first.</summary>
    public static Button Named(string name)
    {
        // FindObjectsOfType returns only active objects. Several buttons share a name, such as
        // BtnBackToMain, so the name alone may match more than one.
        Button[] named = UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.name == name).ToArray();
        // An interactable match is preferred. If none is, a non-interactable one is still
        // returned, so that Execute can print "can't press" rather than "no button".
        return named.FirstOrDefault(b => b.IsInteractable()) ?? named.FirstOrDefault();
    }

    static bool Xy(string[] w, out Vector2 at)
    {
        // The out parameter must be assigned even when parsing fails.
        at = default;
        // Exactly three words are needed, the command and two coordinates.
        if (w.Length != 3 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            || !float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)) return false;
        at = new Vector2(x, y);
        return true;
    }

    /// <summary>What the screen shows: scene, background, active panels with texts and buttons, balls, buckets, obstacles, aim dots.</summary>
    public static string Show()
    {
        var o = new StringBuilder();
        // A timeScale of 0 is flagged, since the scene will not move however long the script
        // waits.
        o.AppendLine("scene " + Host.ActiveScene + (Time.timeScale == 0 ? " (time stopped)" : ""));
        // The background is the shared Light material's colour, written as six hex digits.
        o.AppendLine("background #" + Hex(Scenes.Light.color));
        // Panels are listed in build order. The implicit bool on p skips panels already destroyed,
        // as well as inactive ones.
        foreach (GameObject panel in Scenes.Panels.Where(p => p && p.activeInHierarchy))
        {
            // Only texts whose nearest registered panel is this one are kept. Texts inside buttons
            // are also skipped, because Describe prints them with their buttons.
            var texts = panel.GetComponentsInChildren<Text>().Where(t => Owner(t.transform) == panel && t.GetComponentInParent<Button>() == null && t.text != "");
            // When a panel has no texts, TrimEnd removes the space left after its name.
            o.AppendLine(("panel " + panel.name + " " + string.Join(" ", texts.Select(t => "\"" + t.text + "\""))).TrimEnd());
            ScrollRect view = panel.GetComponentInChildren<ScrollRect>();
            // The scroll position 0..1 is mapped onto six pages. For example, 0.4 gives round(2) +
            // 1 = 3.
            if (view != null) o.AppendLine("  page " + (Mathf.RoundToInt(view.horizontalNormalizedPosition * 5) + 1) + " of 6");
            // Only buttons that belong to this panel and sit on the page in view are listed.
            var buttons = panel.GetComponentsInChildren<Button>().Where(b => Owner(b.transform) == panel && OnPage(b.transform)).Select(Describe).ToList();
            if (buttons.Count > 0) o.AppendLine("  buttons: " + string.Join(", ", buttons));
        }
        Camera cam = Camera.main;
        // Without a main camera, world positions can't be turned into pixels, so only the panel
        // lines are returned.
        if (cam == null) return o.ToString();
        foreach (BallShoot b in UnityEngine.Object.FindObjectsOfType<BallShoot>())
            o.AppendLine("ball " + b.name + " " + Shade(b.ballColor) + (b.isBallComplete ? " landed" : "") + " " + At(cam, b.transform.position));
        foreach (CatchBoxConfig c in UnityEngine.Object.FindObjectsOfType<CatchBoxConfig>())
            o.AppendLine("bucket " + c.name + " " + Shade(c.blockColor) + " " + At(cam, c.transform.position));
        // Triggers are skipped, which leaves out bucket catch areas and boundary walls. So are the
        // balls' own colliders. Size is the object's scale, not the collider's.
        foreach (Collider2D c in UnityEngine.Object.FindObjectsOfType<Collider2D>().Where(c => !c.isTrigger && c.GetComponent<BallShoot>() == null))
            o.AppendLine("obstacle " + c.name + " " + At(cam, c.transform.position) + " turned " + Mathf.RoundToInt(c.transform.eulerAngles.z)
                + " size " + Num(c.transform.lossyScale.x) + "x" + Num(c.transform.lossyScale.y));
        Dots(o, cam, "Dots", "aim dots");
        Dots(o, cam, "GameGuideDots", "guide dots");
        return o.ToString();
    }

    // The panel a UI object belongs to: the nearest registered panel above it.
    static GameObject Owner(Transform t)
    {
        // The walk goes up through the parents and stops at the first object registered in Panels.
        // It returns null when the chain reaches the root without finding one.
        for (; t != null; t = t.parent)
            if (Scenes.Panels.Contains(t.gameObject)) return t.gameObject;
        return null;
    }

    // Inside a paged scroll view only the page in view shows.
    static bool OnPage(Transform t)
    {
        // The loop looks two levels up for a ScrollRect. For a level button, that is found when t
        // is the page, whose parent is Content and grandparent is ScrollView.
        for (; t.parent != null && t.parent.parent != null; t = t.parent)
        {
            ScrollRect view = t.parent.parent.GetComponent<ScrollRect>();
            // The page in view is the child index nearest to the scroll position times (pages -
            // 1). With six pages, 0.2 gives round(1) = 1, which is Page2.
            if (view != null) return t.GetSiblingIndex() == Mathf.RoundToInt(view.horizontalNormalizedPosition * (t.parent.childCount - 1));
        }
        // An object with no scroll view above it always counts as shown.
        return true;
    }

    static string Describe(Button b)
    {
        Text label = b.GetComponentInChildren<Text>();
        // Empty labels are left out, because Btn gives every captioned button a Text even when its
        // caption is "".
        return b.name + (label != null && label.text != "" ? " \"" + label.text + "\"" : "") + (b.IsInteractable() ? "" : " (can't press)");
    }

    static void Dots(StringBuilder o, Camera cam, string holder, string what)
    {
        GameObject g = GameObject.Find(holder);
        // Only enabled dot renderers are reported. The colour is taken from the first of them.
        var dots = g == null ? new SpriteRenderer[0] : g.GetComponentsInChildren<SpriteRenderer>().Where(r => r.enabled).ToArray();
        if (dots.Length > 0) o.AppendLine(what + " " + Shade(dots[0].color) + ": " + string.Join(" ", dots.Select(d => Px(cam, d.transform.position))));
    }

    /// <summary>
    /// The colour number follows Scenes.Ball: greater than 0 is black, anything else is white.
    /// </summary>
    static string Shade(int colour) => colour > 0 ? "black" : "white";
    /// <summary>
    /// Any colour other than pure white or black is shown as "tinted".
    /// </summary>
    static string Shade(Color c) => c == Color.white ? "white" : c == Color.black ? "black" : "tinted";

    /// <summary>
    /// Alpha is dropped, so white prints as FFFFFF.
    /// </summary>
    static string Hex(Color c) => string.Concat(new[] { c.r, c.g, c.b }.Select(v => Mathf.RoundToInt(v * 255).ToString("X2")));

    /// <summary>
    /// At most two decimals, with the invariant culture: 0.8 prints "0.8" and 3 prints "3".
    /// </summary>
    static string Num(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);

    static string At(Camera cam, Vector3 world)
    {
        Vector3 s = cam.WorldToScreenPoint(world);
        // A point outside 0..Screen.width or 0..Screen.height in either axis is reported as off
        // screen instead of being given pixels.
        return s.x < 0 || s.y < 0 || s.x > Screen.width || s.y > Screen.height ? "off screen" : "at " + Px(cam, world);
    }

    static string Px(Camera cam, Vector3 world)
    {
        Vector3 s = cam.WorldToScreenPoint(world);
        // These are Unity screen pixels, which start at the bottom left, rounded to whole numbers.
        return "(" + Mathf.RoundToInt(s.x) + ", " + Mathf.RoundToInt(s.y) + ")";
    }
}
