/// <summary>
/// Fixed names of IronSource ad units; AdsManager passes the rewarded video and interstitial names
/// to IronSource.Agent.init.
/// </summary>
public static class IronSourceAdUnits
{
    public static string REWARDED_VIDEO
    {
        get { return "rewardedvideo"; }
    }

    public static string INTERSTITIAL
    {
        get { return "interstitial"; }
    }

    public static string OFFERWALL
    {
        get { return "offerwall"; }
    }

    public static string BANNER
    {
        get { return "banner"; }
    }
}
