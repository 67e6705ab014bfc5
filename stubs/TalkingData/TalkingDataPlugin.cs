// Stand-in for the TalkingData analytics plugin: keeps and logs what it is given.
using System.Collections.Generic;
using UnityEngine;

public static class TalkingDataPlugin
{
    static bool logEnabled;

    // Tracked events in order: "id" or "id:label".
    public static readonly List<string> Events = new List<string>();
    public static int SessionsStarted;
    public static int SessionsStopped;

    public static void SetLogEnabled(bool enable)
    {
        logEnabled = enable;
    }

    public static void SessionStarted(string appId, string channelId)
    {
        SessionsStarted++;
        Log("session started " + appId + " " + channelId);
    }

    public static void SessionStoped()
    {
        SessionsStopped++;
        Log("session stopped");
    }

    /// <summary>
    /// Events are only kept and logged here; the TalkingData plugin sends them on to its analytics
    /// service.
    /// </summary>
    public static void TrackEvent(string eventId)
    {
        Events.Add(eventId);
        Log("event " + eventId);
    }

    public static void TrackEventWithLabel(string eventId, string label)
    {
        Events.Add(eventId + ":" + label);
        Log("event " + eventId + ":" + label);
    }

    static void Log(string text)
    {
        if (logEnabled) Debug.Log("[talkingdata] " + text);
    }
}
