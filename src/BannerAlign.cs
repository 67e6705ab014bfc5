/// <summary>
/// Two banner placement options, valued 0 and 1 by declaration order.
/// </summary>
public enum BannerAlign
{
    BOTTOM_Y_0,
    BOTTOM_Y_15,
}
