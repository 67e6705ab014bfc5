/*
 * Runs the start menu. Awake fixes frame rate and physics settings, stores the visible screen
 * edges in world units, picks the start animation by language and seeds missing level-unlock keys.
 * Start sets the localized labels, fades in from black when arriving from a level, and sets the
 * shared glowing material's color. Each button handler fades the full-screen GameSwitchScene
 * overlay to black over 0.3 s, swaps panels in the completion callback, then fades back to clear
 * and hides the overlay. Update picks a new random background color every 8 seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameStartUIController : MonoBehaviour
{
    public static GameStartUIController instance;
    public GameObject GameStart;
    public GameObject Setting;
    public GameObject LevelChoiceUI;
    public GameObject GameSwitchScene;
    public GameObject Loading;

    public Material lightMaterial;//自发光物体的材质
    public Text SettingText;
    public Text MusicText;
    public Text ShareText;
    public Text CommentText;
    public Text MoreGameText;
    public Text RemoveAdsText;
    public Text RestoreText;
    public Transform Floor;
    /// <summary>
    /// floorPos0 is where the floor starts; floorPos1 is 20 world units straight below it, the
    /// target when level select slides the floor away.
    /// </summary>
    private Vector3 floorPos0;
    private Vector3 floorPos1;

    public RuntimeAnimatorController GameStartCN;
    public RuntimeAnimatorController GameStartEN;

    [HideInInspector]
    public float boundary_X;
    [HideInInspector]
    public float boundary_Y;
    /// <summary>
    /// Seconds since the last background color change, advanced in Update.
    /// </summary>
    private float changeTime;
    /// <summary>
    /// Taps on the hidden button counted by BtnAdBackdoor; nothing resets it, so every tap after
    /// the fifth repeats the unlock.
    /// </summary>
    private int clickTimes;

    // Use this for initialization
    void Start()
    {
        floorPos0 = Floor.position;
        floorPos1 = new Vector3(floorPos0.x, floorPos0.y - 20, floorPos0.z);
        // The music label follows SOUND_OPEN: any stored value above 0 counts as on, and 0 or a
        // missing key counts as off.
        if (Common.instance.isChineseLanguge() > 0)
        {
            SettingText.text = "设置";
            MusicText.text = (PlayerPrefs.GetInt(Constants.SOUND_OPEN) > 0) ? "音乐 开" : "音乐 关";
            ShareText.text = "分享";
            MoreGameText.text = "更多游戏";
            CommentText.text = "点评";
            RemoveAdsText.text = "去除广告";
            RestoreText.text = "恢复购买";
        }
        else
        {
            SettingText.text = "SETTINGS";
            MusicText.text = (PlayerPrefs.GetInt(Constants.SOUND_OPEN) > 0) ? "MUSIC ON" : "MUSIC OFF";
            ShareText.text = "SHARE";
            CommentText.text = "REVIEW";
            MoreGameText.text = "MORE GAMES";
            RemoveAdsText.text = "REMOVE ADS";
            RestoreText.text = "RESTORE";
        }
        // Back from a level to level select: open straight on LevelChoiceUI with the overlay fully
        // black, then fade it to clear in 0.3 s and hide it.
        if (GameGlobal.instance.levelSelectFromGameOn)//从gameon过来的瞬间亮到暗
        {
            LevelChoiceUI.SetActive(true);
            GameStart.SetActive(false);
            GameSwitchScene.SetActive(true);
            GameSwitchScene.GetComponent<Image>().color = new Color(0, 0, 0, 1);
            GameSwitchScene.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 0.3f).SetEase(Ease.Linear).onComplete = () =>
            {
                GameSwitchScene.SetActive(false);
            };
        }
        // Back from a level to the main menu: the panels stay as they are and only the
        // black-to-clear fade plays.
        if (GameGlobal.instance.toMainFromGameOn)
        {
            GameSwitchScene.SetActive(true);
            GameSwitchScene.GetComponent<Image>().color = new Color(0, 0, 0, 1);
            GameSwitchScene.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 0.3f).SetEase(Ease.Linear).onComplete = () =>
            {
                GameSwitchScene.SetActive(false);
            };
        }

        // On the first start the color is set at once. Later starts tween from the current
        // material color over 2 s, and bgClr is only updated when that tween completes.
        if (GameGlobal.instance.firstStart)
        {
            GameGlobal.instance.firstStart = false;
            lightMaterial.color = GameGlobal.instance.BackgroundColor();
            GameGlobal.instance.bgClr = lightMaterial.color;
        }
        else
        {
            lightMaterial.DOColor(GameGlobal.instance.BackgroundColor(), 2f).SetEase(Ease.Linear).onComplete = () =>
            {
                GameGlobal.instance.bgClr = GameGlobal.instance.BackgroundColor();
            };
        }
        GameGlobal.instance.ReportCompleteLevels();
    }
    private void Update()
    {
        changeTime += Time.deltaTime;
        // After 8 s, RandBgColor picks a new color. The material and the LevelChoiceUI image both
        // tween to it over 2 s, and bgClr takes the new value only at the end of the material
        // tween.
        if (changeTime > 8)//切换颜色
        {
            changeTime = 0;
            GameGlobal.instance.RandBgColor();
            lightMaterial.DOColor(GameGlobal.instance.BackgroundColor(), 2f).SetEase(Ease.Linear).onComplete = () =>
            {
                GameGlobal.instance.bgClr = GameGlobal.instance.BackgroundColor();
            };
            LevelChoiceUI.GetComponent<Image>().DOColor(GameGlobal.instance.BackgroundColor(), 2f).SetEase(Ease.Linear);
        }
    }
    /// <summary>
    /// Runs before this object's Start, so the level keys and GAME_GUIDE already exist when Start
    /// runs.
    /// </summary>
    private void Awake()
    {
        instance = this;
        Time.fixedDeltaTime = 0.02f;
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
        Physics2D.gravity = new Vector2(0, -9.81f);
        // The top-right screen pixel converted to world space; its x and y are stored as the
        // horizontal and vertical boundaries.
        Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        GameGlobal.instance.boundaryX = pos.x;
        GameGlobal.instance.boundaryY = pos.y;
        GameStart.GetComponent<Animator>().runtimeAnimatorController = (Common.instance.isChineseLanguge() > 0) ? GameStartCN : GameStartEN;
        CheckLevelUnlockData();
        // GAME_GUIDE is written only once: 1 if level 0's stored value is above 1, otherwise 0. On
        // a fresh install CheckLevelUnlockData has just set level 0 to 1, so the result is 0.
        if (!PlayerPrefs.HasKey(Constants.GAME_GUIDE))
        {
            if (PlayerPrefs.GetInt(GameGlobal.instance.GetLevelKey(0)) > 1)
            {
                PlayerPrefs.SetInt(Constants.GAME_GUIDE, 1);
            }
            else
            {
                PlayerPrefs.SetInt(Constants.GAME_GUIDE, 0);
            }
        }
    }
    /// <summary>
    /// For each of the LEVEL_NUM levels, writes a default only when the key is missing: 1
    /// (unlocked) for level 0 and 0 (locked) for every other level. Values already stored are left
    /// as they are.
    /// </summary>
    private void CheckLevelUnlockData()
    {
        string keyname = string.Empty;
        int unlock = 0;//0表示锁住，1表示解锁
        for (int i = 0; i < Constants.LEVEL_NUM; i++)
        {
            keyname = GameGlobal.instance.GetLevelKey(i);
            unlock = (i > 0) ? 0 : 1;
            if (!PlayerPrefs.HasKey(keyname))
            {
                PlayerPrefs.SetInt(keyname, unlock);
            }
        }
    }
    /// <summary>
    /// Each *DarkComplete callback runs when the overlay is fully black. It changes the visible
    /// panels, resets the overlay to opaque black and starts the fade to clear.
    /// AlfaChangefadeComplete then hides the overlay.
    /// </summary>
    private void SettingAlfaChangeDarkComplete()
    {
        Setting.SetActive(true);
        GameSwitchScene.GetComponent<Image>().color = new Color(0, 0, 0, 1);
        GameSwitchScene.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 0.3f).SetEase(Ease.Linear).onComplete = AlfaChangefadeComplete;
    }
    private void AlfaChangefadeComplete()
    {
        GameSwitchScene.SetActive(false);
    }
    private void LevelsSceneAlfaChangeDarkComplete()
    {
        GameStart.SetActive(false);
        LevelChoiceUI.SetActive(true);
        GameSwitchScene.GetComponent<Image>().color = new Color(0, 0, 0, 1);
        GameSwitchScene.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 0.3f).SetEase(Ease.Linear).onComplete = AlfaChangefadeComplete;
    }
    private void BackToMainAlfaChangeDarkComplete()
    {
        GameStart.SetActive(true);
        LevelChoiceUI.SetActive(false);
        Setting.SetActive(false);
        GameSwitchScene.GetComponent<Image>().color = new Color(0, 0, 0, 1);
        GameSwitchScene.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 0.3f).SetEase(Ease.Linear).onComplete = AlfaChangefadeComplete;
    }
    /// <summary>
    /// The music label is refreshed before the settings panel opens, because BtnMusicCtrl may have
    /// changed SOUND_OPEN since Start.
    /// </summary>
    public void BtnSetting()
    {
        if (Common.instance.isChineseLanguge() > 0)
        {
            MusicText.text = (PlayerPrefs.GetInt(Constants.SOUND_OPEN) > 0) ? "音乐 开" : "音乐 关";
        }
        else
        {
            MusicText.text = (PlayerPrefs.GetInt(Constants.SOUND_OPEN) > 0) ? "MUSIC ON" : "MUSIC OFF";
        }
        SoundController.data.PlayButtonClicked();
        GameSwitchScene.SetActive(true);
        GameSwitchScene.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        GameSwitchScene.GetComponent<Image>().DOColor(new Color(0, 0, 0, 1), 0.3f).SetEase(Ease.Linear).onComplete = SettingAlfaChangeDarkComplete;
    }
    public void BtnLevelSelect()
    {
        SoundController.data.PlayButtonClicked();
        GameSwitchScene.SetActive(true);
        GameSwitchScene.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        // The floor slides down to floorPos1 over the same 0.3 s as the fade.
        GameSwitchScene.GetComponent<Image>().DOColor(new Color(0, 0, 0, 1), 0.3f).SetEase(Ease.Linear).onComplete = LevelsSceneAlfaChangeDarkComplete;
        Floor.DOMove(floorPos1, 0.3f).SetEase(Ease.Linear);
    }
    public void BtnBackToMain()
    {
        // The floor snaps back to its start position at once, before the fade begins.
        Floor.position = floorPos0;
        SoundController.data.PlayButtonClicked();
        GameSwitchScene.SetActive(true);
        GameSwitchScene.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        GameSwitchScene.GetComponent<Image>().DOColor(new Color(0, 0, 0, 1), 0.3f).SetEase(Ease.Linear).onComplete = BackToMainAlfaChangeDarkComplete;
    }
    /// <summary>
    /// Flips SOUND_OPEN between 1 and 0, stops or starts the music to match, and rewrites the label
    /// in the current language.
    /// </summary>
    public void BtnMusicCtrl()
    {
        if (PlayerPrefs.GetInt(Constants.SOUND_OPEN) > 0)
        {
            SoundController.data.MusicStop();
            PlayerPrefs.SetInt(Constants.SOUND_OPEN, 0);
            SoundController.data.PlayButtonClicked();
            MusicText.text = (Common.instance.isChineseLanguge() > 0) ? "音乐 关" : "MUSIC OFF";
        }
        else
        {
            SoundController.data.MusicPlay();
            PlayerPrefs.SetInt(Constants.SOUND_OPEN, 1);
            MusicText.text = (Common.instance.isChineseLanguge() > 0) ? "音乐 开" : "MUSIC ON";
        }
    }
    public void BtnAdBackdoor()
    {
        clickTimes++;
        // Triggers from the sixth tap onward. It sets the ads backdoor flag, shows the build info
        // and makes the remove-ads and restore buttons visible.
        if (clickTimes > 5)
        {
            AdsManager.instance.backdoorOpen = true;
            BuildDate.instance.OnShow();
            RemoveAdsText.transform.parent.gameObject.SetActive(true);
            RestoreText.transform.parent.gameObject.SetActive(true);
        }
    }
}
