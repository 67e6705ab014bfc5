/*
 * Counts seconds of play and gates interstitial ads on them. One instance survives scene loads,
 * and its coroutine adds one to adTimeCount each second. InterAdCheck compares that count with a
 * threshold per AdTimePoint. ShowAdInter then either shows an ad and resets the count, or preloads
 * one when the threshold is not met.
 */
using UnityEngine;
using System.Collections;

public class GameTimer : MonoBehaviour
{
    [HideInInspector]
    public int adTimeCount;

    private static GameTimer Inst = null;

    public static GameTimer instance{
        get{
            return Inst;
        }
    }

    private int gameTimeCount;

    private int time = 60;

    // Use this for initialization
    void Start ()
    {
        gameTimeCount = 0;
        adTimeCount = 0;

        StartCoroutine(GameTimerFromStart());
    }

    void Awake()
    {
        // A second copy from a reloaded scene destroys itself, so the counters keep running in the
        // first one.
        if (Inst != null && Inst != this)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            Inst = this;
        }
        DontDestroyOnLoad(gameObject);
    }
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    IEnumerator GameTimerFromStart(){
        while (true)
        {
            yield return new WaitForSeconds(1);
            gameTimeCount++;
            adTimeCount++;
        }
    }

    public void ResetAdTime(){
        adTimeCount = 0;
    }

    /// <summary>
    /// Thresholds are multiples of time, which is 60 s: YOU_WIN_POP 90 s, RESTART_CLICK 150,
    /// RESTART_AUTO 180, LEVEL_LIST 210, NEXT_LEVEL_IN_WIN 240; NONE, POINT_NUM and any other value
    /// never pass.
    /// </summary>
    public bool InterAdCheck(AdTimePoint pointNow){
        switch (pointNow)
        {
            case AdTimePoint.NONE:
                return false;
            case AdTimePoint.YOU_WIN_POP:
                return adTimeCount >= (int)(time * 1.5);
            case AdTimePoint.LEVEL_LIST:
                return adTimeCount >= (int)(time * 3.5);
            case AdTimePoint.RESTART_CLICK:
                return adTimeCount >= (int)(time * 2.5);
            case AdTimePoint.NEXT_LEVEL_IN_WIN:
                return adTimeCount >= time * 4;
            case AdTimePoint.RESTART_AUTO:
                return adTimeCount >= time * 3;
            case AdTimePoint.POINT_NUM:
                return false;
            default:
                return false;
        }
    }

    public void ShowAdInter(AdTimePoint point){
        if (InterAdCheck(point))
        {
            // With fewer than three completed levels nothing is shown and the counter is not
            // reset, so it keeps growing.
            if (GameGlobal.instance.GetCompleteLevelsNum() < 3)
            {
                return;
            }
            AdsManager.instance.ShowADInter();
            ResetAdTime();
        }
        else
        {
            AdsManager.instance.PreLoadInter();
        }
    }
}
