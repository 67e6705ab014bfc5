// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (the Unity engine's social API): the player's best score per leaderboard is kept.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
    public struct Range
    {
        public int from, count;
        public Range(int fromValue, int valueCount) { from = fromValue; count = valueCount; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>The best score reported to each leaderboard.</summary>
        public static readonly Dictionary<string, long> BestScores = new Dictionary<string, long>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!BestScores.TryGetValue(board, out long best) || score > best) BestScores[board] = score;
            Debug.Log("Social.ReportScore " + score + " to " + board);
            callback?.Invoke(true);
        }

        internal static void Reset() => BestScores.Clear();
    }
}
