/// <summary>
/// Ad trigger points; POINT_NUM evaluates to 5, one past RESTART_AUTO.
/// </summary>
public enum AdTimePoint
{ 
    NONE = -1,
    YOU_WIN_POP = 0,
    LEVEL_LIST = 1,
    RESTART_CLICK = 2,
    NEXT_LEVEL_IN_WIN = 3,
    RESTART_AUTO = 4,

    POINT_NUM,
}
