/*
 * Starts an analytics session once, guarded by a static flag, and ends the session whenever a
 * component instance is destroyed.
 */
using UnityEngine;

/// <summary>
/// 统计bug类
/// </summary>
public class Statistics : MonoBehaviour
{
    public static Statistics instance { get; private set; }


    void Awake()
    {
        instance = this;
        // The static flag outlives each instance, so a later component's Awake only reassigns
        // instance.
        if (!started)
        {
            initStatTracker();
            Debug.Log("talking data start...!!!!!!!!!!");

            TalkingDataPlugin.SetLogEnabled(true);
            TalkingDataPlugin.SessionStarted("YOUR_TALKINGDATA_APP_ID", Configuration.CHANNEL);
            started = true;
        }
    }

    void OnDestroy()
    {
        TalkingDataPlugin.SessionStoped();
        Debug.Log("onDestroy");
    }


    void initStatTracker()
    {
    }


    private static bool started = false;
}
