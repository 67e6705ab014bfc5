/*
 * Keeps a static instance set in Awake and shares a localized description with a store link
 * through the platform share call.
 */
using UnityEngine;

/// <summary>
/// 分享
/// </summary>
public class SocialShare : MonoBehaviour {

    public static SocialShare instance { get; private set; }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 分享信息+链接
    /// </summary>
    public void SendShareMsg(string text,string url)
    {
        // The link follows the text directly, with no separator.
        GPShare.instance.ShareToAndroid("My Share", text+url);
    }

    /// <summary>
    /// 分享
    /// </summary>
    public void Share()
    {
        Configuration.instance.PlayButtonClicked();
        string rateUrl = "https://play.google.com/store/apps/details?id=com.example.ballinto";

        // A result of 0 picks the English description; any other value picks the Chinese one.
        if (Common.instance.isChineseLanguge() == 0)
        {
            SendShareMsg(Configuration.SHARE_DESCRIPTION_EN,rateUrl);
        }
        else
        {
            SendShareMsg(Configuration.SHARE_DESCRIPTION_CN, rateUrl);
        }
    }
}
