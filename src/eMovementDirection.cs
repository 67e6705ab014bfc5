/// <summary>
/// Four movement directions valued 0 to 3: Up, Down, Left, Right.
/// </summary>
[System.Serializable]
public enum eMovementDirection
{
    Up,
    Down,
    Left,
    Right,
}
