/// <summary>
/// Four gravity directions valued 0 to 3 in order, with NONE as -1.
/// </summary>
[System.Serializable]
public enum GRAVITY_DIRECT
{
    Down,
    Left,
    Up,
    Right,
    NONE = -1,
}
