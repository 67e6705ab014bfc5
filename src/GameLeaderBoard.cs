/*
 * Leaderboard enum whose LEADERBOARD_NUM equals 1, plus a constant leaderboard identifier string.
 */
using UnityEngine;

public enum GameLeaderBoard
{ 
    LEVEL_COMPLETE,

    LEADERBOARD_NUM,
}

public static class GPGSIds
{
    public const string leaderboard_completed_levels = "LEADERBOARD_ID_PLACEHOLDER";
}
