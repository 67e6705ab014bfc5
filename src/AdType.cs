/// <summary>
/// Ad networks; unnumbered members continue from 3, so AD_MAX is 7.
/// </summary>
public enum AdType
{
    AD_GDT = 0,
    AD_ADMOB = 1,
    AD_CHARTBOOST = 2,
    AD_APPLOVIN = 3,
    AD_IRONSRC,
    AD_VUNGLE,
    AD_UNITY,
    AD_MAX,
    AD_NONE = -1,
}
