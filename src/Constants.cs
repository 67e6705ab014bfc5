/// <summary>
/// Shared preference key strings, the level count of 120, and the ballLostPower factor.
/// </summary>
public class Constants
{
    public const string SOUND_OPEN = "sound_open";
    public const string GAME_RATE = "game_rate";
    public const string GAME_GUIDE = "game_guide";
    public const int LEVEL_NUM = 120;

    public const float ballLostPower = 0.7f;
}
