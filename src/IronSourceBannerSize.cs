/// <summary>
/// Four banner sizes numbered explicitly 1 through 4, with no zero member.
/// </summary>
public enum IronSourceBannerSize
{
    BANNER = 1,
    LARGE_BANNER = 2,
    RECTANGLE_BANNER = 3,
    TABLET_BANNER = 4,
}
