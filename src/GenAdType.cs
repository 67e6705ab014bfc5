/// <summary>
/// Internal enum of three generation variants, valued 0 to 2 in order.
/// </summary>
internal enum GenAdType
{
    GEN_IOS_CN,
    GEN_IOS_EN,
    GEN_ANDROID,
}
