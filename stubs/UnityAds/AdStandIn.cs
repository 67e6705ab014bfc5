// Stand-in support shared by the ad-network stand-ins: the fill switch, the record of shown ads,
// and delivery of SDK callbacks on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdStandIn
{
    // Off: every load or cache request fails and no network counts as ready.
    public static bool Fill = true;

    // On: the player closes a Chartboost rewarded video before its end, so it never completes.
    public static bool ClosedEarly = false;

    // Every ad shown, in order, as "network kind", e.g. "admob rewarded", "chartboost interstitial".
    public static readonly List<string> Shown = new List<string>();

    internal static void Show(string what)
    {
        Shown.Add(what);
        Debug.Log("[ad stand-in] shown " + what);
    }

    // Runs the action on a later frame, as the native SDKs' callbacks arrive.
    internal static void Later(Action action)
    {
        AdStandInRunner.Queue(action);
    }
}

// Hidden object that survives scene loads; made again when the host has destroyed it.
class AdStandInRunner : MonoBehaviour
{
    static AdStandInRunner runner;
    readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

    internal static void Queue(Action action)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("[AdStandIn]");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<AdStandInRunner>();
        }
        runner.queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
    }

    void Update()
    {
        int frame = Time.frameCount;
        List<KeyValuePair<int, Action>> due = queue.FindAll(e => e.Key < frame);
        queue.RemoveAll(e => e.Key < frame);
        foreach (KeyValuePair<int, Action> e in due)
        {
            e.Value();
        }
    }
}
