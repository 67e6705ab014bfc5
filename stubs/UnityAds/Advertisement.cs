// Stand-in for Unity Ads (UnityEngine.Advertisements): one placement cache filled on Initialize.
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Finished, Skipped, Failed }

    public static class Advertisement
    {
        static bool ready;

        public static bool isSupported { get { return true; } }

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            ready = AdStandIn.Fill;
            Debug.Log("[unity ads] initialized " + gameId + (ready ? ", ad ready" : ", no fill"));
        }

        public static bool IsReady(string placementId = null)
        {
            return isInitialized && ready && AdStandIn.Fill;
        }

        // Plays to the end at once; the SDK caches the next ad by itself, here on the next frame.
        public static void Show(string placementId = null)
        {
            if (!IsReady(placementId))
            {
                return;
            }
            ready = false;
            AdStandIn.Show("unity " + placementId);
            AdStandIn.Later(() => ready = AdStandIn.Fill);
        }
    }
}
