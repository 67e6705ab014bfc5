/*
 * Sends every analytics event to four sinks: TalkingData, AdBridge's MTA and FIR trackers, and
 * Firebase Analytics. The typed helpers fix the event ID and parameter name, then pass through to
 * one of the two Track overloads.
 */
using UnityEngine;
using Firebase.Analytics;

public class TrackEvent
{
    public static void Track(string eventId)
    {
        TalkingDataPlugin.TrackEvent(eventId);

        AdBridge.instance.MTAtrack(eventId);
        AdBridge.instance.FIRtrack(eventId);
        FirebaseAnalytics.LogEvent(eventId);
    }

    public static void Track(string eventId, string paramName, string content)
    {
        // TalkingData receives only the content as a label, while the parameter name goes to the
        // other three sinks.
        TalkingDataPlugin.TrackEventWithLabel(eventId, content);
        AdBridge.instance.MTAtrackKeyValue(eventId, paramName, content);
        AdBridge.instance.FIRtrackKeyValue(eventId, paramName, content);
        FirebaseAnalytics.LogEvent(eventId, paramName, content);
    }

    public static void TrackVideoShow(AdType ad)
    {
        string eventId = "show_video";
        string paramName = "ad_name";
        // The ad type is sent as its enum name, so AdType.AD_ADMOB is logged as AD_ADMOB.
        Track(eventId,paramName,ad.ToString());
    }

    public static void TrackEnterLevel(string level)
    {
        string eventId = "enter_level";
        string paramName = "level";
        Track(eventId, paramName, level);
    }

    public static void TrackEnterMoreGame()
    {
        string eventId = "enter_moregame";
        Track(eventId);
    }

    public static void TrackClickMoreGame(string appName)
    {
        string eventId = "click_moregame";
        string paramName = "app_name";
        Track(eventId, paramName, appName);
    }

    public static void TrackInterShow(AdType ad)
    {
        string eventId = "show_inter";
        string paramName = "ad_name";
        Track(eventId, paramName, ad.ToString());
    }

    public static void TrackReceiveGift()
    {
        string eventId = "receive_gift";
        Track(eventId);
    }
}
