using UnityEngine;

public class GameGlobal  {

    private static GameGlobal ggInstance;

    public int bgColorIndex = -1;
    public int Level;
    public bool firstStart = true;
	public Color bgClr;



	public bool debugRoute;
	public bool isRestartGame;
	public bool levelSelectFromGameOn;
	public bool toMainFromGameOn;

	public float boundaryX;
	public float boundaryY;

	public int playOneLevelTimes;


    public int LastLevel;

    public int judgeSwitchSceneTimes;

    private GameGlobal()
    {
        
        Level = 0;
        LastLevel = 0;
        playOneLevelTimes = 0;
        judgeSwitchSceneTimes = 0;
        firstStart = true;
        
        levelSelectFromGameOn = false;
        toMainFromGameOn = false;

        if (!PlayerPrefs.HasKey(Constants.SOUND_OPEN))
        {
            PlayerPrefs.SetInt(Constants.SOUND_OPEN, 1);
        }

        if (!PlayerPrefs.HasKey(Constants.GAME_RATE))
        {
            PlayerPrefs.SetInt(Constants.GAME_RATE, 0);
        }

        for (int i = 0; i < Constants.LEVEL_NUM; ++i)
        {
            if (!PlayerPrefs.HasKey(GetFirstTimeKey(i)))
            {
                PlayerPrefs.SetInt(GetFirstTimeKey(i), 0);
            }
        }
        RandBgColor();
    }


    public string GetFirstTimeKey(int index)
    {
        return "firstTime" + index;
    }

    public string GetLevelKey(int index)
    {
        return "Level" + index;
    }

	//GameColor0 68BE59 
	//GameColor1 7560C5 
	//GameColor2 21BF94 
	//GameColor3 9E3ACD
	//GameColor4 E8B930 
	//GameColor5 54ABBB
	//GameColor6 3C9BDC
	//GameColor7 E12D73
	public Color BackgroundColor()
	{
        string[] rgb = { "68BE598F", "7560C58F", "21BF948F", "9E3ACD8F", "E8B9308F", "54ABBB8F", "3C9BDC8F", "E12D7391", "ffffffff" };
        
		byte r = byte.Parse(rgb[bgColorIndex].Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
		byte g = byte.Parse(rgb[bgColorIndex].Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
		byte b = byte.Parse(rgb[bgColorIndex].Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        byte a = byte.Parse(rgb[bgColorIndex].Substring(6, 2), System.Globalization.NumberStyles.HexNumber);

        return new Color(r/255.0f,g/255.0f,b/255.0f,a/255.0f);

    }

	public void RandBgColor()
	{
        int temp = 0;
        while(true)
        {
            temp = Random.Range(0, 8);
            if (bgColorIndex != temp)
                break;
        }
        bgColorIndex = temp;
	}

	public void ReportCompleteLevels()
	{
        int completeLevelNum = GetCompleteLevelsNum();
        Leaderboard.instance.ReportScore(completeLevelNum, Configuration.LEADERBOARD_ID[0]);
	}

    public int GetCompleteLevelsNum()
    {
        int completeLevelNum = 0;


        for (int i = 0; i < Constants.LEVEL_NUM; ++i)
        {
            if (PlayerPrefs.GetInt(GetLevelKey(i)) > 1)
            {
                completeLevelNum += 1;
            }
        }
        return completeLevelNum;
    }


	public static GameGlobal instance {
		get {
			if (ggInstance == null) {
				ggInstance = new GameGlobal ();
			}

			return ggInstance;
		}
	}

    public int GetSecFrom2000()
    {
        int sec = 0;
        System.DateTime start = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
        System.DateTime now = System.DateTime.Now;
        long milli = (now.Ticks - start.Ticks) / 10000L;
        sec = (int)(milli / 1000L);
#if UNITY_EDITOR
        Debug.Log("now " + System.DateTime.Now.ToString());
        Debug.Log("sec " + sec);
#endif
        return sec;
    }



}
