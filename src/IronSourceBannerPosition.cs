/// <summary>
/// Banner positions numbered explicitly from 1, so zero is no member.
/// </summary>
public enum IronSourceBannerPosition
{
    TOP = 1,
    BOTTOM = 2,
}
