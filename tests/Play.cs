// Shared start for the tests. The engine stand-in's state is static, so the tests run one at a time,
// each from a fresh start through the host API, with the example's scenes.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    static StringWriter log;

    /// <summary>A loopback address where nothing listens.</summary>
    public static readonly string DeadAddress;

    static Play()
    {
        // PlayerPrefs keep their file here, not in the user's folder: Host.Reset deletes it.
        Environment.SetEnvironmentVariable("BALLINTO_DATA", Path.Combine(Path.GetTempPath(), "ballinto-tests"));
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        DeadAddress = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
    }

    /// <summary>Everything gone, the device language set, ads with fill and watched to the end, the SDK records empty, Random seeded, the log caught.</summary>
    public static void Fresh(string culture = "en-US")
    {
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        Host.Reset();
        AdStandIn.Fill = true;
        AdStandIn.ClosedEarly = false;
        AdStandIn.Shown.Clear();
        TalkingDataPlugin.Events.Clear();
        FirebaseAnalytics.Events.Clear();
        UnityEngine.Random.InitState(1);
        log = new StringWriter();
        Console.SetError(TextWriter.Synchronized(log));
    }

    /// <summary>Opens "Main" on what is stored; its ad config request gets no answer unless a server is given.</summary>
    public static void Open(string configServer = null)
    {
        // Sound on, as the game stores it on its first run (GameGlobal writes it once a process).
        if (!PlayerPrefs.HasKey("sound_open")) PlayerPrefs.SetInt("sound_open", 1);
        Scenes.ConfigServer = configServer ?? DeadAddress;
        Scenes.Register();
        Host.LoadScene("Main");
        Host.Frame();
        // Left for the level select from GameOn earlier in this process, the game opens on the list: back to the menu.
        if (!Shows("LevelChoiceUI")) return;
        Tap("BtnBackToMain");
        Host.Run(0.7f);
    }

    /// <summary>A fresh start on the Main menu.</summary>
    public static void Menu(string culture = "en-US")
    {
        Fresh(culture);
        Open();
    }

    /// <summary>From Main: level select, the level's button, START on the tips, the curtain open: the level in play.</summary>
    public static void Level(int n)
    {
        Tap("BtnLevelSelect");
        Host.Run(1);
        Tap("Level" + n);
        Host.Run(1.5f);
        Tap("BtnTipContinue");
        Host.Run(3);
    }

    // The winning drag of each of the example's six level layouts, in screen pixels.
    static readonly Vector2[] Wins = { new Vector2(-60, -170), new Vector2(-45, -170), new Vector2(-60, 170), new Vector2(-170, -30), new Vector2(170, -30), new Vector2(-40, -170) };

    /// <summary>The level's winning throw from mid-screen, then 3 s.</summary>
    public static void Win(int n)
    {
        Vector2 d = Wins[(n - 1) % Wins.Length];
        Drag(667, 375, 667 + d.x, 375 + d.y);
        Host.Run(3);
    }

    /// <summary>A finger tap on the active button of that name, then a frame.</summary>
    public static void Tap(string name)
    {
        Assert.True(Host.Click(Shell.Named(name)), "can't tap " + name);
        Host.Frame();
    }

    /// <summary>Whether an object of that name is active.</summary>
    public static bool Shows(string name) => GameObject.Find(name) != null;

    /// <summary>The finger pressed at one screen point and moved to another, a frame each, then lifted unless told.</summary>
    public static void Drag(float x0, float y0, float x1, float y1, bool lift = true)
    {
        Host.Press(x0, y0);
        Host.Frame();
        Host.Move(x1, y1);
        Host.Frame();
        if (!lift) return;
        Host.Release();
        Host.Frame();
    }

    /// <summary>The player log (Debug.Log) since Fresh.</summary>
    public static string Log => log.ToString();

    /// <summary>Runs frames until the condition holds (network answers come in on their own time); false after 10 s.</summary>
    public static bool Until(Func<bool> done)
    {
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            if (clock.Elapsed.TotalSeconds > 10) return false;
            Host.Frame();
            Thread.Sleep(1);
        }
        return true;
    }

    /// <summary>An ad config giving every network's banner, interstitial and video weight: "name:weight,..."; names not given weigh 0.</summary>
    public static AdItem[] Config(string weights)
    {
        var list = AdsManager.instance.AD_NAME.Select(n => new VersionAd { n = n }).ToList();
        foreach (string pair in weights.Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] p = pair.Split(':');
            var ad = new VersionAd { n = p[0], a = int.Parse(p[1]) };
            int i = list.FindIndex(x => x.n == ad.n);
            if (i < 0) list.Add(ad);
            else list[i] = ad;
        }
        return new[] { new AdItem { banners = list, inters = list, videos = list } };
    }

    /// <summary>The weights applied, as ZenRequest applies a served config.</summary>
    public static void Weights(string weights) => AdsManager.instance.SetAdValue(Config(weights));

    /// <summary>The weights stored as the last served config, which Main applies at its start.</summary>
    public static void SavedWeights(string weights) => PlayerPrefs.SetString("AdDistSave", JsonHelper.ToJson(Config(weights)));
}

/// <summary>
/// A new start of the program in this process: fresh copies of the game, the stand-ins and the
/// example, so every singleton and static is made anew. Reached by name.
/// </summary>
sealed class NewStart : AssemblyLoadContext, IDisposable
{
    static readonly string[] Own = { "BallInto", "Stubs", "BallInto.Example" };

    public NewStart() : base(true) { }

    protected override Assembly Load(AssemblyName name) =>
        Own.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;

    public Type Type(string name) => Own.Select(a => LoadFromAssemblyName(new AssemblyName(a)).GetType(name)).First(t => t != null);

    /// <summary>A static method's result, or a static property's or field's value when no arguments follow and there is no such method.</summary>
    public object Static(string type, string member, params object[] args) => Member(Type(type), null, member, args);

    public static object Get(object target, string member, params object[] args) => Member(target.GetType(), target, member, args);

    static object Member(Type t, object target, string member, object[] args)
    {
        MethodInfo m = t.GetMethods().FirstOrDefault(x => x.Name == member && x.GetParameters().Length == args.Length);
        if (m != null) return m.Invoke(target, args);
        PropertyInfo p = t.GetProperty(member);
        return p != null ? p.GetValue(target) : t.GetField(member).GetValue(target);
    }

    /// <summary>Opens "Main" in this start, its ad config request unanswered, and runs the seconds.</summary>
    public void Open(float seconds)
    {
        Type("Scenes").GetField("ConfigServer").SetValue(null, Play.DeadAddress);
        Static("Scenes", "Register");
        Static("UnityEngine.Host", "LoadScene", "Main");
        Static("UnityEngine.Host", "Run", seconds);
    }

    public void Dispose() => Unload();
}
