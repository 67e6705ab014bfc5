using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Reports scores to Google Play Games. Creating the singleton activates the platform once, so
/// Unity's Social API goes there.
/// </summary>
public class Leaderboard
{
    private static Leaderboard _instance;

    private Leaderboard()
    {
        PlayGamesPlatform.Activate();
    }

    public static Leaderboard instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Leaderboard();
            }
            return _instance;
        }
    }

    public void ReportScore(long score, string board)
    {
        Social.ReportScore(score, board, (bool success) =>
        {
            Debug.LogFormat("--report score {0} to {1}: {2}", score, board, success);
        });
    }
}
