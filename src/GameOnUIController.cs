/*
 * Drives the in-level interface of the GameOn scene: localized labels, the two screen transitions,
 * the pause, tip, next-level, win and review panels, and the buttons that reload or leave the
 * scene. Two transition styles recur: a black full-screen Image on SceneSwitchOne fades in, the
 * panels are swapped while it is opaque, then it fades out and is hidden; and the
 * SwitchBgL/SwitchBgR curtain halves slide together before a scene load or apart when a level
 * starts. Most tweens use SetUpdate(true) so they keep running while Time.timeScale is 0, and the
 * handlers restore timeScale to 1 and reset GamePlayManager's isGameOn, isDraging and clickMoving
 * flags when play resumes. Level indexes are 0-based, shown to the player as Level + 1 with three
 * digits, and index 119 is treated as the last level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class GameOnUIController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can reach this controller through it from their Start onward.
    /// </summary>
    public static GameOnUIController instance;

    public GameObject Pause;

    public GameObject GameFinish;

    /// <summary>
    /// SceneSwitchTwo holds the curtain used for scene loads and level starts; SceneSwitchOne is
    /// the overlay whose Image fades to black and back between panels.
    /// </summary>
    public GameObject SceneSwitchTwo;
    public GameObject SceneSwitchOne;
    public GameObject SwitchBgL;
    public GameObject SwitchBgR;
    /// <summary>
    /// The close targets are the positions the curtain halves have in the scene at Start (curtain
    /// shut); the open targets are the same points moved 23 units outward on x.
    /// </summary>
    Vector3 SceneCloseTargetLeft;
    Vector3 SceneCloseTargetRight;
    Vector3 SceneOpenTargetLeft;
    Vector3 SceneOpenTargetRight;

    public GameObject TipButton;
    public GameObject ResetButton;
    public GameObject PauseButton;

    public GameObject NextLevel_UI;
    public GameObject NextLevel_Btn;
    public GameObject GameCommentUI;

    public GameObject IllustrationUI;
    public RectTransform WinImg;
    public RectTransform ImageImg;
    public RectTransform GravityImg;
    public GameObject IllustrationPlayNowText;
    public GameObject IllustrationContinueText;

    public Material lightMaterial;
    public Transform boundaryUiTran;
    public Transform boundaryTran;

    public Text PauseText;
    public Text MusicText;
    public Text LevelListText;
    public Text HomePageText;
    public Text ContinueText;
    public Text WinText;
    public Text WinLevelList;
    public Text HomeText;
    public Text ReviewText;
    public Text WinLevelListText;
    public Text RestartText;
    public Text NextText;
    public Text FeatureText;
    public Text StartText;
    public Text IllContinueText;
    public Text WindText;
    public Text MirrorText;
    public Text GravityText;
    public GameObject CommentText_CN;
    public GameObject CommentText_EN;
    public Text BtnCommentText;
    public Text BtnNoThanksText;
    public Text StartLevelText;
    public Text popText;

    int enableNextTipButtonTimes = 5;

    /// <summary>
    /// Returns true when the current 1-based level number (Level + 1) is in a fixed list, checked
    /// one entry at a time; Start then draws the in-game buttons in black.
    /// </summary>
    private bool CheckSpecialLevel()
    {
        int[] arr = {103,88,79,78,75,66,62,56,50,45,37,32,22,28,20,11,60,61,63,64,92,94,104,110,26,73};

        for (int i = 0; i < arr.Length; i++)
        {
            if (GameGlobal.instance.Level + 1 == arr[i])
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same check against a second fixed list of 1-based level numbers; Start treats a match in
    /// either list the same way.
    /// </summary>
    private bool CheckSpecialLevelOnPhoneX()
    {
        int[] arr = {11,22,43,51,55,60,61,69,74,81,85,101,106,107,109,116};

        for (int i = 0; i < arr.Length; i++)
        {
            if (GameGlobal.instance.Level + 1 == arr[i])
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Runs after Awake, so the localized labels are already set when the level label and button
    /// colors are applied here.
    /// </summary>
    void Start()
    {
        // Height over width; an exact 0.75 (for example 768 by 1024) gets its own side-wall
        // placement, and every other ratio uses the one in the else branch.
        float screenAspect = 1.0f * Screen.height / Screen.width;
        float adding = 0.0f;
        if (screenAspect == 0.75f)
        {
            // On the 0.75 ratio, children 2 and 3 of the physics boundary follow the matching UI
            // anchors, pushed 4.36 units outward on each side.
            adding = 4.36f;
            boundaryTran.GetChild(2).position = new Vector3(boundaryUiTran.GetChild(2).position.x + adding, boundaryUiTran.GetChild(2).position.y);
            boundaryTran.GetChild(3).position = new Vector3(boundaryUiTran.GetChild(3).position.x - adding, boundaryUiTran.GetChild(3).position.y);
        }
        else 
        {
            // For other ratios, the side walls sit 3.55 units beyond plus or minus
            // GameGlobal.boundaryX at y 0, for example boundaryX 5 puts them at x -8.55 and 8.55.
            adding = 3.55f;
            boundaryTran.GetChild(2).position = new Vector3((-1.0f * GameGlobal.instance.boundaryX) - adding, 0.0f);
            boundaryTran.GetChild(3).position = new Vector3(GameGlobal.instance.boundaryX + adding, 0.0f);
        }

        // Children 0 and 1 copy the x and y of their UI anchors; z becomes 0 because the
        // two-argument Vector3 constructor is used.
        boundaryTran.GetChild(0).position = new Vector3(boundaryUiTran.GetChild(0).position.x, boundaryUiTran.GetChild(0).position.y);
        boundaryTran.GetChild(1).position = new Vector3(boundaryUiTran.GetChild(1).position.x, boundaryUiTran.GetChild(1).position.y);

        //swich scene                  
        SceneCloseTargetLeft = new Vector3(SwitchBgL.transform.position.x, SwitchBgL.transform.position.y, SwitchBgL.transform.position.z);
        // The curtain closing target is read before any tween runs, so this only works while the
        // halves still start out closed in the scene.
        SceneCloseTargetRight = new Vector3(SwitchBgR.transform.position.x, SwitchBgR.transform.position.y, SwitchBgR.transform.position.z);
        SceneOpenTargetLeft = new Vector3(SwitchBgL.transform.position.x - 23.0f, SwitchBgL.transform.position.y, SwitchBgL.transform.position.z);
        SceneOpenTargetRight = new Vector3(SwitchBgR.transform.position.x + 23.0f, SwitchBgR.transform.position.y, SwitchBgR.transform.position.z);

        //switch Level
        WinLevelList.text = "LEVEL " + string.Format("{0:D3}", GameGlobal.instance.Level + 1);

        //Change Background color
        ChangeBackgroundColor();

        // A fresh level shows the "play now" caption on the illustration panel; BtnTipContinue
        // uses which caption is active to tell the first showing from a later tip.
        IllustrationPlayNowText.SetActive(true);
        IllustrationContinueText.SetActive(false);

        if (CheckSpecialLevel()||CheckSpecialLevelOnPhoneX())
        {
            NextLevel_Btn.GetComponent<Image>().color = Color.black;
            NextLevel_Btn.transform.GetChild(0).GetComponent<Image>().color = Color.black;
            TipButton.GetComponent<Image>().color = Color.black;
            TipButton.transform.GetChild(0).GetComponent<Image>().color = Color.black;
            ResetButton.GetComponent<Image>().color = Color.black;
            ResetButton.transform.GetChild(0).GetComponent<Image>().color = Color.black;
            PauseButton.GetComponent<Image>().color = Color.black;
            PauseButton.transform.GetChild(0).GetComponent<Image>().color = Color.black;
        }
    }

    /// <summary>
    /// Hides all three illustration cards so CheckIllustration can later show only the ones the
    /// level uses, then fills every label in Chinese or English depending on
    /// Common.isChineseLanguge.
    /// </summary>
    void Awake()
    {
        //calling instance
        instance = this;
        WinImg.parent.gameObject.SetActive(false);
        ImageImg.parent.gameObject.SetActive(false);
        GravityImg.parent.gameObject.SetActive(false);

        if(Common.instance.isChineseLanguge() > 0)
        {
            PauseText.text = "暂停";
            // The music label shows the stored SOUND_OPEN setting, where any value above 0 means
            // on.
            MusicText.text = PlayerPrefs.GetInt(Constants.SOUND_OPEN)>0?"音乐 开":"音乐 关";
            LevelListText.text = "关卡列表";
            HomePageText.text = "主页";
            ContinueText.text = "继续";
            WinText.text = "过关了！";
            HomeText.text = "主页";
            ReviewText.text = "点评";
            WinLevelListText.text = "关卡列表";
            RestartText.text = "重新开始";
            NextText.text = "下一关";
            CommentText_CN.SetActive(true);
            CommentText_EN.SetActive(false);
            BtnCommentText.text = "点评";
            BtnNoThanksText.text = "不，谢谢了";
            FeatureText.text = "特  性";
            StartText.text = "开始";
            IllContinueText.text = "继续";
            WindText.text = "风向";
            MirrorText.text = "镜像";
            GravityText.text = "重力";
        }
        else 
        {
            PauseText.text = "PAUSE";
            MusicText.text = PlayerPrefs.GetInt(Constants.SOUND_OPEN)>0?"MUSIC ON":"MUSIC OFF";
            LevelListText.text = "LEVEL SELECT";
            HomePageText.text = "HOME PAGE";
            ContinueText.text = "CONTINUE";
            WinText.text = "YOU WIN !";
            HomeText.text = "HOME PAGE";
            ReviewText.text = "REVIEW";
            WinLevelListText.text = "LEVEL SELECT";
            RestartText.text = "RESTART";
            NextText.text = "NEXT";
            CommentText_CN.SetActive(false);
            CommentText_EN.SetActive(true);
            BtnCommentText.text = "REVIEW";
            BtnNoThanksText.text = "NO  THANKS";

            FeatureText.text = "FEATURE";
            StartText.text = "START";
            IllContinueText.text = "CONTINUE";
            WindText.text = "Windy";
            MirrorText.text = "Mirror";
            GravityText.text = "Gravity";
        }
    }

    void Update()
    {
        
    }

    //Switch Scene

    void SwitchSceneOpen()
    {
        // Objects may move as soon as the curtain starts to open, while isGameOn only turns true
        // when it has finished.
        GamePlayManager.instance.objectCanMove = true;
        SceneSwitchTwo.SetActive(true);
        SwitchBgL.transform.position = SceneCloseTargetLeft;
        SwitchBgR.transform.position = SceneCloseTargetRight;
        SwitchBgL.transform.DOMove(SceneOpenTargetLeft, 1.5f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () =>
        {
            SceneSwitchTwo.SetActive(false);
            StartCoroutine(RotateTipButton());
            NextLevelButtonEffect(3);
            Time.timeScale = 1;
            GamePlayManager.instance.isGameOn = true;
        };
        SwitchBgR.transform.DOMove(SceneOpenTargetRight, 1.5f).SetEase(Ease.Linear).SetUpdate(true);
    }

    //Button Effect
    public void NextLevelButtonEffect(int round)
    {
        // Starts from scale 1 so a pulse interrupted midway does not leave the button scaled.
        NextLevel_Btn.transform.localScale = Vector3.one;
        float rad = 0;
        DOTween.To(() => rad, x => rad = x, round * 2 * Mathf.PI, round * 0.5f).SetEase(Ease.Linear).OnUpdate(() =>
        {
            float scale = 0.15f * Mathf.Sin(rad);
            NextLevel_Btn.transform.localScale = new Vector3(1.0f + scale, 1.0f + scale, 1.0f + scale);
        });
    }

    /// <summary>
    /// Waits one second of scaled time, then turns the tip button through 720 degrees on z (two
    /// full turns, toward negative z) over 3 s.
    /// </summary>
    IEnumerator RotateTipButton()
    {
        yield return new WaitForSeconds(1.0f);
        TipButton.transform.Rotate(Vector3.zero);
        float rad = 0;
        DOTween.To(() => rad, x => rad = x, 180 * 4f, 3f).SetEase(Ease.Linear).OnUpdate(() =>
        {
            // Sets localRotation directly from rad each frame, so the button ends at -720 degrees,
            // the same pose as 0.
            TipButton.transform.localRotation = Quaternion.Euler(0, 0, -rad);
        });
    }

    /// <summary>
    /// Counts wins in GAME_RATE and shows the review prompt instead of the win panel when the count
    /// reaches 5 to 49.
    /// </summary>
    public void GameFinishPop() 
    {
        // A missing key reads as 0. Since only values below 5 are written back, the stored count
        // stops at 4: wins one to four store 1 to 4, and every later win computes 5 and shows the
        // prompt until a prompt button writes 100 (never again, as 101 skips the range) or 0
        // (prompt returns on the fifth win after that).
        int rate = PlayerPrefs.GetInt(Constants.GAME_RATE)+1;
        if(rate < 5)
        {
            PlayerPrefs.SetInt(Constants.GAME_RATE, rate);
        }

        if(rate >= 5 && rate < 50)
        {
            // The win panel is hidden so that only the review panel appears behind the fade.
            GameFinish.SetActive(false);
            SceneSwitchOne.SetActive(true);
            SceneSwitchOne.GetComponent<Image>().DOColor(new Color(0,0,0,1), 0.25f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () => {
                GameCommentUI.SetActive(true);
                SceneSwitchOne.GetComponent<Image>().DOColor(new Color(0,0,0,0), 0.25f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () => {
                    SceneSwitchOne.SetActive(false);
                };
            };
        }
        else 
        {
            FinishPop();
        }
    }

    /// <summary>
    /// Fades to black, shows the win panel, fades back out, and requests an interstitial ad for the
    /// win point at the same time as the fade starts.
    /// </summary>
    void FinishPop()
    {
        SceneSwitchOne.SetActive(true);
        SceneSwitchOne.GetComponent<Image>().DOColor(new Color(0,0,0,1), 0.25f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () => {
            GameFinish.SetActive(true);
            SceneSwitchOne.GetComponent<Image>().DOColor(new Color(0,0,0,0), 0.25f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () => {
                SceneSwitchOne.SetActive(false);                
            };
        };

        GameTimer.instance.ShowAdInter(AdTimePoint.YOU_WIN_POP);
    }

    /// <summary>
    /// Blends the shared light material toward GameGlobal.BackgroundColor over 2 s of scaled time;
    /// bgClr is only updated when the blend completes, so it still holds the old color during the
    /// tween.
    /// </summary>
    void ChangeBackgroundColor()
    {
        lightMaterial.DOColor(GameGlobal.instance.BackgroundColor(), 2).SetEase(Ease.Linear).onComplete = () => {
            GameGlobal.instance.bgClr = GameGlobal.instance.BackgroundColor();
        };
    }

    /// <summary>
    /// Restarts the current level by closing the curtain over 0.5 s and reloading GameOn; the pause
    /// menu and dots are cleared and gameplay is stopped first so no input is read while the
    /// curtain closes.
    /// </summary>
    public void ResetLevel()
    {
        Pause.SetActive(false);
        GamePlayManager.instance.ClearDots(); //for dot reset
        // A new random background color is picked before the reload, and ChangeBackgroundColor in
        // the next Start blends toward it.
        GameGlobal.instance.RandBgColor();
        GamePlayManager.instance.isGameOn = false;
        StartLevelText.gameObject.SetActive(false);
        SceneSwitchTwo.SetActive(true);
        // Curtain halves are snapped to the open position first so the close tween always starts
        // from the same place.
        GameGlobal.instance.judgeSwitchSceneTimes = 0;
        SwitchBgL.transform.position = SceneOpenTargetLeft;
        SwitchBgR.transform.position = SceneOpenTargetRight;
        // SetUpdate(true) lets the curtain close from the pause menu, where timeScale is 0.
        SwitchBgL.transform.DOMove(SceneCloseTargetLeft, 0.5f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () => {
            Time.timeScale = 1;
            SceneManager.LoadScene("GameOn");
        };
        SwitchBgR.transform.DOMove(SceneCloseTargetRight, 0.5f).SetEase(Ease.Linear).SetUpdate(true);
    }

    /// <summary>
    /// Called with the level's wind vector, gravity direction and mirror flag; collects an
    /// illustration card for each feature the level uses, in the order wind, gravity, mirror, lays
    /// them out side by side and either shows the illustration panel (first entry) or starts the
    /// level directly (restart or no features).
    /// </summary>
    public void CheckIllustration(float windX, float windY, GRAVITY_DIRECT dir, bool isOppsite)
    {
        int illuCount = 0;
        TipButton.SetActive(false);
        List<GameObject> gos = new List<GameObject>();
        // Any non-zero wind component counts as wind; the mirror card is ImageImg's parent and is
        // added when isOppsite is true.
        if (windX != 0 || windY != 0)
        {
            illuCount ++;
            gos.Add(WinImg.parent.gameObject);
        }
        if(dir != GRAVITY_DIRECT.NONE)
        {
            illuCount ++;
            gos.Add(GravityImg.parent.gameObject);
        }
        if(isOppsite)
        {
            illuCount ++;
            gos.Add(ImageImg.parent.gameObject);
        }

        // With at least one feature and not a restart, the level waits on the illustration panel
        // with gameplay off until BtnTipContinue starts it.
        if(illuCount > 0 && !GameGlobal.instance.isRestartGame)
        {
            SceneSwitchOne.SetActive(true);
            SceneSwitchOne.GetComponent<Image>().color = new Color(0, 0, 0, 1);
            // This fade-in from black has no SetUpdate(true), so it runs on scaled time.
            SceneSwitchOne.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 0.3f).SetEase(Ease.Linear).onComplete = () =>
            {
                SceneSwitchOne.SetActive(false);
            };

            TipButton.SetActive(true);
            GamePlayManager.instance.isGameOn = false;
            IllustrationUI.SetActive(true);
            for(int i = 0; i < illuCount; i ++)
            {
                gos[i].SetActive(true);
                // The spacing is 250 units. For two cards the x values are (i - 1)·250 + 125,
                // giving -125 and 125; otherwise (i - count/2)·250 with integer division, giving 0
                // for one card and -250, 0, 250 for three.
                float xx = illuCount == 2 ? 
                            (i - 1) * 250 + (illuCount % 2 + 1) * 250 / 2 :
                            (i - illuCount/2) * 250;
                gos[i].GetComponent<RectTransform>().anchoredPosition = new Vector3(xx, 3.0f, 0f);

            }
        }
        else
        {            
            // On a restart the cards are still placed, 30 units lower, and the level starts
            // straight away through DelaySceneOpen.
            if(illuCount > 0)
            {
                for(int i = 0; i < illuCount; i ++)
                {
                    gos[i].SetActive(true);
                    float xx = illuCount == 2 ? 
                            (i - 1) * 250 + (illuCount % 2 + 1) * 250 / 2 :
                            (i - illuCount/2) * 250;
                    gos[i].GetComponent<RectTransform>().anchoredPosition = new Vector3(xx, -30.0f, 0f);

                }
                TipButton.SetActive(true);
            }
            StartCoroutine(DelaySceneOpen());
        }

        if(illuCount > 0)
        {
            TipButton.SetActive(true);
        }

        // The first visit to a level only records the visit; on later visits, if the level is not
        // the last and the next level's key is still 0 (VideoCallBack sets it to 1), the
        // next-level button is offered.
        if(PlayerPrefs.GetInt(GameGlobal.instance.GetFirstTimeKey(GameGlobal.instance.Level)) == 0)
        {
            PlayerPrefs.SetInt(GameGlobal.instance.GetFirstTimeKey(GameGlobal.instance.Level), 1);
        }
        else if(GameGlobal.instance.Level < 119 && PlayerPrefs.GetInt(GameGlobal.instance.GetLevelKey(GameGlobal.instance.Level + 1)) == 0)
        {
            EnableNextLvTipButton();
        }
        //过关按钮旋转
        float angle = Mathf.Rad2Deg * Mathf.Atan2(windY, windX);
        WinImg.Rotate(new Vector3(0f, 0f, angle));
        //重力arrow旋转
        GravityImg.Rotate(new Vector3(0f, 0f, (float)dir * -90f));
    }

    /// <summary>
    /// Shows the curtain with the level number growing in over 0.4 s, waits one second of scaled
    /// time, then opens the curtain through SwitchSceneOpen and logs a tracking event for the level
    /// number.
    /// </summary>
    IEnumerator DelaySceneOpen(){
        SceneSwitchTwo.SetActive(true);
        StartLevelText.gameObject.SetActive(true);
        // Two spaces follow LEVEL here, and D3 pads the number, for example Level 4 shows "LEVEL
        // 005".
        StartLevelText.text = "LEVEL  " + string.Format("{0:D3}", GameGlobal.instance.Level + 1);
        StartLevelText.gameObject.transform.localScale = Vector3.zero;
        StartLevelText.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f).SetUpdate(true).SetEase(Ease.Linear);
        // WaitForSeconds uses scaled time, which is why BtnTipContinue resumes time before
        // starting this coroutine.
        yield return new WaitForSeconds(1);
        StartLevelText.gameObject.SetActive(false);
        SwitchSceneOpen();
        //记录场景解锁行为
        TrackEvent.Track("UnlockLevel", "level", "UnlockLevel - " + (GameGlobal.instance.Level+1).ToString());
    }

    /// <summary>
    /// 启用NEXT LEVEL图标按钮
    /// </summary>
    public void EnableNextLvTipButton()
    {
        // Puts the next-level button on the pause button's row, at x 170 when the tip button is
        // active and 260 when it is not.
        float y = PauseButton.GetComponent<RectTransform>().anchoredPosition.y;
        NextLevel_Btn.SetActive(true);
        NextLevel_Btn.GetComponent<RectTransform>().anchoredPosition = TipButton.activeSelf ? new Vector3(170, y, 0) : new Vector3(260, y, 0);
    }

    //*************************************BUTTON FUNCTION*********************************************
    //********************Next Level Button
    public void BtnNextLevelUiPop()
    {
        NextLevel_Btn.transform.localScale = new Vector3(1, 1, 1);
        Time.timeScale = 0;
        SceneSwitchOne.SetActive(true);
        GamePlayManager.instance.isGameOn = false;
        GamePlayManager.instance.isDraging = false;
        GamePlayManager.instance.clickMoving = false;

        SceneSwitchOne.GetComponent<Image>().DOColor(new Color(0, 0, 0, 1), 0.25f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () =>
        {
            NextLevel_UI.SetActive(true);
            SceneSwitchOne.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 0.25f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () =>
            {
                SceneSwitchOne.SetActive(false);
            };
        };
        SoundController.data.PlayButtonClicked();
    }

    /// <summary>
    /// Closes the next-level panel and resumes play, resetting playOneLevelTimes; time only
    /// restarts after the fade-out completes, so nothing moves while the screen is dark.
    /// </summary>
    public void BtnNextLevelUiNoThanks()
    {
        NextLevel_Btn.transform.localScale = new Vector3(1, 1, 1);
        GameGlobal.instance.playOneLevelTimes = 0;
        SceneSwitchOne.SetActive(true);
        SceneSwitchOne.GetComponent<Image>().DOColor(new Color(0, 0, 0, 1), 0.25f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () =>
        {
            NextLevel_UI.SetActive(false);
            GamePlayManager.instance.isGameOn = true;
            GamePlayManager.instance.isDraging = false;
            GamePlayManager.instance.clickMoving = false;
            SceneSwitchOne.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 0.25f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () =>
            {
                Time.timeScale = 1;
                SceneSwitchOne.SetActive(false);
            };
        };
        SoundController.data.PlayButtonClicked();
    }

    //********Reset Button
    public void BtnRestart()
    {
        // CheckIllustration reads this flag to skip the illustration panel and start the level at
        // once.
        GameGlobal.instance.isRestartGame = true;
        // The ad request comes before ResetLevel starts the curtain and the scene reload.
        GameTimer.instance.ShowAdInter(AdTimePoint.RESTART_CLICK);
        ResetLevel();
        SoundController.data.PlayButtonClicked();
    }

    //********Pause Button
    public void BtnPause()
    {
        Time.timeScale = 0;
        GamePlayManager.instance.isGameOn = false;
        GamePlayManager.instance.isDraging = false;
        GamePlayManager.instance.clickMoving = false;
        GamePlayManager.instance.ClearDots();
        GamePlayManager.instance.DownDot.SetActive(false);
        if(Common.instance.isChineseLanguge() > 0)
        {
            MusicText.text = PlayerPrefs.GetInt(Constants.SOUND_OPEN)>0?"音乐 开":"音乐 关";
        }
        else 
        {
            MusicText.text = PlayerPrefs.GetInt(Constants.SOUND_OPEN)>0?"MUSIC ON":"MUSIC OFF";
        }
        SceneSwitchOne.SetActive(true);
        SceneSwitchOne.GetComponent<Image>().DOColor(new Color(0, 0, 0, 1), 0.25f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () =>
        {
            Pause.SetActive(true);
            SceneSwitchOne.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 0.25f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () =>
            {
                SceneSwitchOne.SetActive(false);
            };
        };
        SoundController.data.PlayButtonClicked();
    }

    //*************Tip Button
    public void BtnTip()
    {
        Time.timeScale = 0;
        GamePlayManager.instance.isGameOn = false;
        SceneSwitchOne.SetActive(true);
        SceneSwitchOne.GetComponent<Image>().DOColor(new Color(0, 0, 0, 1), 0.25f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () =>
        {
            IllustrationUI.SetActive(true);
            IllustrationPlayNowText.SetActive(false);
            IllustrationContinueText.SetActive(true);
            SceneSwitchOne.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 0.25f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () =>
            {
                SceneSwitchOne.SetActive(false);
            };
        };
        SoundController.data.PlayButtonClicked();
    }

    /// <summary>
    /// Handles both illustration captions: with "play now" active it closes the curtain and runs
    /// the level intro, otherwise it only fades the panel out and resumes play.
    /// </summary>
    public void BtnTipContinue()
    {
        //Start Playing Now Button
        if(IllustrationPlayNowText.activeSelf)
        {
            SceneSwitchTwo.SetActive(true);
            StartLevelText.gameObject.SetActive(false);
            SwitchBgL.transform.position = SceneOpenTargetLeft;
            SwitchBgR.transform.position = SceneOpenTargetRight;
            SwitchBgL.transform.DOMove(SceneCloseTargetLeft, 0.4f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () => {
                // Time is resumed before the coroutine starts, since its WaitForSeconds would
                // otherwise not advance.
                Time.timeScale = 1;
                //DelaySceneOpen
                StartCoroutine(DelaySceneOpen());
                IllustrationUI.SetActive(false);
            };
            SwitchBgR.transform.DOMove(SceneCloseTargetRight, 0.4f).SetEase(Ease.Linear).SetUpdate(true);

        }//Continue Btn
        else 
        {
            SceneSwitchOne.SetActive(true);
            SceneSwitchOne.GetComponent<Image>().DOColor(new Color(0, 0, 0, 1), 0.25f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () =>
            {
                IllustrationUI.SetActive(false);
                SceneSwitchOne.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 0.25f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () =>
                {
                    Time.timeScale = 1;
                    GamePlayManager.instance.isGameOn = true;
                    GamePlayManager.instance.isDraging = false;
                    GamePlayManager.instance.clickMoving = false;
                    SceneSwitchOne.SetActive(false);
                };
            };
        }      
        SoundController.data.PlayButtonClicked();
    }

    //*************Home Button
    public void BtnBackToMain()
    {
        StartLevelText.gameObject.SetActive(false);
        SceneSwitchTwo.SetActive(true);
        SwitchBgL.transform.position = SceneOpenTargetLeft;
        SwitchBgR.transform.position = SceneOpenTargetRight;
        SwitchBgL.transform.DOMove(SceneCloseTargetLeft, 0.5f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () => {
            Time.timeScale = 1;
            GameGlobal.instance.toMainFromGameOn = true;
            SceneManager.LoadScene("Main");
        };
        SwitchBgR.transform.DOMove(SceneCloseTargetRight, 0.5f).SetEase(Ease.Linear).SetUpdate(true);
        SoundController.data.PlayButtonClicked();
    }

    //*************Continue Button
    public void BtnContinue()
    {
        SceneSwitchOne.SetActive(true);
        SceneSwitchOne.GetComponent<Image>().DOColor(new Color(0, 0, 0, 1), 0.25f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () =>
        {
            Pause.SetActive(false);
            SceneSwitchOne.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 0.25f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () =>
            {
                Time.timeScale = 1;
                SceneSwitchOne.SetActive(false);
                GamePlayManager.instance.isGameOn = true;
                GamePlayManager.instance.clickMoving = false;
            };
        };
        SoundController.data.PlayButtonClicked();
    }

    //*************Music Button
    public void BtnMusicControl()
    {
        if(PlayerPrefs.GetInt(Constants.SOUND_OPEN) > 0)
        {
            PlayerPrefs.SetInt(Constants.SOUND_OPEN, 0);
            SoundController.data.MusicStop();
            // The click sound is played after the music stops; turning music on plays no click.
            SoundController.data.PlayButtonClicked();
            MusicText.text = Common.instance.isChineseLanguge() > 0? "音乐 关" : "MUSIC OFF";
        }
        else 
        {
            PlayerPrefs.SetInt(Constants.SOUND_OPEN, 1);
            SoundController.data.MusicPlay();
            MusicText.text = Common.instance.isChineseLanguge() > 0? "音乐 开" : "MUSIC ON";
        }
    }

    //*************Next Level Button
    public void BtnNextLevel()
    {
        SoundController.data.PlayButtonClicked();

        if (GameGlobal.instance.Level >= 119)
        {
            BtnLevelSelect();
        }
        else
        {
            GameGlobal.instance.Level = GameGlobal.instance.Level + 1;
            GameGlobal.instance.playOneLevelTimes = 0;
            GameGlobal.instance.judgeSwitchSceneTimes = 0;
            // LastLevel follows the new level index.
            GameGlobal.instance.LastLevel = GameGlobal.instance.Level;
            GameGlobal.instance.isRestartGame = false;
            GameGlobal.instance.RandBgColor();

            GameTimer.instance.ShowAdInter(AdTimePoint.NEXT_LEVEL_IN_WIN);

            SceneSwitchTwo.SetActive(true);
            StartLevelText.gameObject.SetActive(false);
            SwitchBgL.transform.position = SceneOpenTargetLeft;
            SwitchBgR.transform.position = SceneOpenTargetRight;
            SwitchBgL.transform.DOMove(SceneCloseTargetLeft, 0.5f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () => {
                Time.timeScale = 1;
                SceneManager.LoadScene("GameOn");
            };
            SwitchBgR.transform.DOMove(SceneCloseTargetRight, 0.5f).SetEase(Ease.Linear).SetUpdate(true);            
        }
    }

    //*************Level Select Button
    public void BtnLevelSelect()
    {
        GamePlayManager.instance.isGameOn = false;
        StartLevelText.gameObject.SetActive(false);
        SceneSwitchTwo.SetActive(true);
        SwitchBgL.transform.position = SceneOpenTargetLeft;
        SwitchBgR.transform.position = SceneOpenTargetRight;
        SwitchBgL.transform.DOMove(SceneCloseTargetLeft, 0.5f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () => {
            Time.timeScale = 1;
            GameGlobal.instance.levelSelectFromGameOn = true;
            SceneManager.LoadScene("Main");
        };
        SwitchBgR.transform.DOMove(SceneCloseTargetRight, 0.5f).SetEase(Ease.Linear).SetUpdate(true);
        SoundController.data.PlayButtonClicked();
    }

    
    /// <summary>
    /// Opens the store page built from Configuration.BUNDLE_ID.
    /// </summary>
    public void BtnReviewGame()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Configuration.BUNDLE_ID);
    }

    /// <summary>
    /// Stores 100 in GAME_RATE, which is above the 5 to 49 range, so GameFinishPop never shows the
    /// prompt again; then opens the store page and swaps the review panel for the win panel.
    /// </summary>
    public void BtnGameComment()
    {
        PlayerPrefs.SetInt(Constants.GAME_RATE, 100);
        BtnReviewGame();
        SceneSwitchOne.SetActive(true);
        SceneSwitchOne.GetComponent<Image>().DOColor(new Color(0,0,0,1), 0.25f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () => {
            GameCommentUI.SetActive(false);
            GameFinish.SetActive(true);
            SceneSwitchOne.GetComponent<Image>().DOColor(new Color(0,0,0,0), 0.25f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () => {
                SceneSwitchOne.SetActive(false);
            };
        };
    }

    /// <summary>
    /// Stores 0 in GAME_RATE, so the prompt comes back on the fifth win after this, then shows the
    /// win panel and requests the win ad that was skipped when the prompt opened.
    /// </summary>
    public void BtnGameCommentNoThanks()
    {
        PlayerPrefs.SetInt(Constants.GAME_RATE, 0);
        SceneSwitchOne.SetActive(true);
        SceneSwitchOne.GetComponent<Image>().DOColor(new Color(0,0,0,1), 0.25f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () => {
            GameCommentUI.SetActive(false);
            GameFinish.SetActive(true);
            SceneSwitchOne.GetComponent<Image>().DOColor(new Color(0,0,0,0), 0.25f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () => {
                SceneSwitchOne.SetActive(false);
            };
        };
        GameTimer.instance.ShowAdInter(AdTimePoint.YOU_WIN_POP);
    }

    /// <summary>
    /// Shows a rewarded video with VideoCallBack as its reward handler when one is ready; otherwise
    /// asks for one to load and shows a localized "no resource" popup.
    /// </summary>
    public void BtnWatchVideo()
    {
        if(VideoAD.instance.VideoReady())
        {
            VideoAD.instance.SetRewardCallback(VideoCallBack);
                        
            VideoAD.instance.ShowADVideo();
        }
        else
        {
            VideoAD.instance.PreLoadVideo();
            popText.text = Common.instance.isChineseLanguge() > 0 ? "暂无视频资源" : "No Resource";
            popText.transform.parent.gameObject.SetActive(true);
        }
        SoundController.data.PlayButtonClicked();
    }

    /// <summary>
    /// Reward handler: sets the current and next level keys to 1, then moves on like BtnNextLevel
    /// but with a 0.4 s curtain and no interstitial ad, and asks for another video to load.
    /// </summary>
    void VideoCallBack()
    {
        //看完解锁下一关，且不轮询广告
        int level = GameGlobal.instance.Level;
        //当前关
        string key = GameGlobal.instance.GetLevelKey(level);
        PlayerPrefs.SetInt(key, 1);
        //若观看最后一关，则不解锁下一关
        if(level < 119)
        {
            key = GameGlobal.instance.GetLevelKey(level+1);
            // The next level's key is written only when it is still 0 or below, so a value already
            // set is kept.
            if(PlayerPrefs.GetInt(key) <= 0)
            {
                PlayerPrefs.SetInt(key, 1);
            }
        }
        
        // Level is unchanged since the keys were written, so at index 119 this branch goes to
        // level select.
        if (GameGlobal.instance.Level >= 119)
        {
            BtnLevelSelect();
        }
        else
        {
            GameGlobal.instance.Level = GameGlobal.instance.Level + 1;
            GameGlobal.instance.playOneLevelTimes = 0;
            GameGlobal.instance.judgeSwitchSceneTimes = 0;
            GameGlobal.instance.LastLevel = GameGlobal.instance.Level;
            GameGlobal.instance.isRestartGame = false;
            GameGlobal.instance.RandBgColor();
            SceneSwitchTwo.SetActive(true);
            StartLevelText.gameObject.SetActive(false);
            SwitchBgL.transform.position = SceneOpenTargetLeft;
            SwitchBgR.transform.position = SceneOpenTargetRight;
            SwitchBgL.transform.DOMove(SceneCloseTargetLeft, 0.4f).SetEase(Ease.Linear).SetUpdate(true).onComplete = () => {
                Time.timeScale = 1;
                SceneManager.LoadScene("GameOn");
            };
            SwitchBgR.transform.DOMove(SceneCloseTargetRight, 0.4f).SetEase(Ease.Linear).SetUpdate(true);
        }
        //Load next ad
        VideoAD.instance.PreLoadVideo();
    }
}
