// Stand-in for Google Play Games (GooglePlayGames): activation only; scores go through the engine's Social.
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool Activated { get; private set; }

        public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Activated = true;
            Debug.Log("[play games] activated");
            return Instance;
        }
    }
}
