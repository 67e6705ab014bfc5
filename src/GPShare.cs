/*
 * Shares text through an Android Java plugin. Start loads the plugin class and the current Unity
 * activity into static fields. OnShare and ShareToAndroid pass a title and message, with an empty
 * subject, to the plugin's static share method.
 */
using UnityEngine;
using GooglePlayGames;
using System;


public class GPShare : MonoBehaviour {

    public static GPShare instance { get; private set; }
    private static AndroidJavaClass sharePluginClass = null;
    private static AndroidJavaClass unityPlayer = null;
    private static AndroidJavaObject currActivity = null;

    // Use this for initialization
    void Awake () {
        instance = this;
    }

    void Start () {

        sharePluginClass = new AndroidJavaClass("com.ari.tool.UnityAndroidTool");
        if (sharePluginClass == null)
        {
            Debug.Log("sharePluginClass is null");
        }
        else
        {
            Debug.Log("sharePluginClass is not null");
        }

        unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public void OnShare(){
        string title = "我的分享！";
        string msg = "快来和我一起玩吧.  www.zenbetix.com";

        ShareToAndroid(title,msg);
    }

    public void ShareToAndroid (string title, string msgText) {
        CallShare(title,String.Empty,msgText);
    }

    /// <summary>
    /// Needs Start to have run first, since it calls through the static plugin class; the three
    /// arguments reach the Java method in the order handline, subject, text.
    /// </summary>
    public static void CallShare(string handline, string subject, string text) {
        sharePluginClass.CallStatic("share", new object [3] {handline, subject, text});
    }

}
