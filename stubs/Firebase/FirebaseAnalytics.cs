// Stand-in for Firebase Analytics (Firebase.Analytics): keeps and logs the events it is given.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        // Logged events in order: "name" or "name:parameter=value".
        public static readonly List<string> Events = new List<string>();

        public static void LogEvent(string name)
        {
            Add(name);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Add(name + ":" + parameterName + "=" + parameterValue);
        }

        static void Add(string ev)
        {
            Events.Add(ev);
            Debug.Log("[firebase] event " + ev);
        }
    }
}
