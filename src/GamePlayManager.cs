/*
 * Runs one level: Awake registers the singleton and builds aim dot pools, and Start loads the
 * level prefab and sets 2D gravity from its direction plus wind. A press picks the first
 * incomplete main ball, a drag toward the gravity side becomes a slingshot impulse previewed as a
 * dotted arc, and release throws that ball and mirrors the impulse onto its partner. BallShoot
 * calls back BallThrowInCatchBox, which reopens input and checks completion, or ThrowBallFail,
 * which explodes the balls, then resets the unfinished ones or restarts the level. The flags
 * isGameOn, isBallThrown and isGameReseting are shared with BallShoot and gate input and collision
 * judging.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GamePlayManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; BallShoot reads it in its own Awake, so balls must be created after this
    /// component wakes.
    /// </summary>
    public static GamePlayManager instance;
    public Transform RouteDots;
    public GameObject DownDot;
    public GameObject GameGuidePanel;
    public GameObject GameGuideDots;
    public GameObject GameGuideDottedLine;
    public GameObject GameGuideCancelText;
    public GameObject TrajectoryPointPrefab;
    public GameObject ballBlastParticle;
    public GameObject ballContactParticle;
    public GameObject Lights;
    public Text testText;

    /// <summary>
    /// Copied onto each BallShoot's Rigidbody2D in its Awake and used as the multiplier in the arc
    /// formulas, so preview and flight use the same scale.
    /// </summary>
    public float gravityScale;
    public float throwTimeDestroyBall; // 丢出去一段时间仍然没有放入目标盘子，那么爆炸销毁,单位 s
    /// <summary>
    /// Multiplies the drag vector in GetForceFrom, so doubling it doubles the impulse and the arc's
    /// launch speed.
    /// </summary>
    public float power;     //抛小球的力度
    GameObject SpawnedObjects;
    GameObject LevelObjects;
    List<GameObject> trajectoryPoints;  //轨迹点
    //发射的力度
    Vector2 ThrowForce;
    Rigidbody2D ballRigidbody2d;    //小球2D刚体
    public int aimDotsNum;    //瞄准轨迹点数量
    /// <summary>
    /// True while the current drag points toward gravity and is at least 0.1 units long; only then
    /// does release throw.
    /// </summary>
    [HideInInspector]
    public bool clickMoving = false;
    Vector2 ballPosition;
    GameObject currentLevel;

    [HideInInspector]
    public List<GameObject> shootBalls = new List<GameObject>();   //球盘上的两个球 需要解析出来的小球
    /// <summary>
    /// Set by ThrowBall and cleared on landing or at the end of a failure reset; while true, Update
    /// and LateUpdate ignore input, and main balls judge collisions.
    /// </summary>
    [HideInInspector]
    public bool  isBallThrown; //点击鼠标发射小球
    float  windPowerX ;  // 位置x方向的风，负数向左
    float  windPowerY;   // 位置y方向的风，负数表示向下
    /// <summary>
    /// Partner of the ball being aimed, or null; it decides whether landings count in pairs and
    /// whether a failure explodes two balls.
    /// </summary>
    GameObject oBall;
    [HideInInspector]
    public bool isGameOn;
    [HideInInspector]
    public bool objectCanMove;
    private Vector2 mouseDownPosition;
    public int debugLevel;
    [HideInInspector]
    public bool isDraging;

    [HideInInspector]
    public bool isGameReseting; //是否处于游戏失败点击重置状态  此时的触碰判定失效

    //重力方向
    [HideInInspector]
    public GRAVITY_DIRECT gravityDirect;

    /// <summary>
    /// Last drag length in half-unit steps, compared in CheckDragingSound.
    /// </summary>
    int dragDistance;
    /// <summary>
    /// Landings seen so far from the current pair, either 0 or 1.
    /// </summary>
    int catchNum;

    void Start()
    {
        clickMoving = false;
        isBallThrown = false;
        isGameReseting = false;

        isGameOn = false;
        float boundaryX = GameGlobal.instance.boundaryX;
        float boundaryY = GameGlobal.instance.boundaryY;
        Debug.Log("boundary_X : " + boundaryX + ",boundary_Y : " + boundaryY);

        // Loading the level in Start means instance was already set in Awake when the prefab's
        // balls wake.
        LevelBorn();

        // isChineseLanguge() above 0 selects the Chinese hint; any other value selects the English
        // one.
        GameGuideCancelText.GetComponent<Text>().text = Common.instance.isChineseLanguge()>0? "向上滑动可以取消": "You can cancel this by sliding up";
    }

    void Awake()
    {
        instance = this;
        // Sets a 0.02 s physics step and a 60 fps target; vSyncCount must be 0 for targetFrameRate
        // to take effect.
        Time.fixedDeltaTime = 0.02f;
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;

        //管理基本物体
        LevelObjects = new GameObject("LevelObjects");
        SpawnedObjects = new GameObject("SpawnedObjects");

        GameObject Dots = new GameObject("Dots");
        Dots.transform.parent = SpawnedObjects.transform;
        trajectoryPoints = new List<GameObject>();
        float pointSize = 0.15f;
        // Aim dots shrink by 2% per index, so with pointSize 0.15 dot 0 is 0.15 and dot 10 is
        // 0.12; they start hidden and are repositioned each frame rather than recreated.
        for (int i = 0; i < aimDotsNum; ++i)
        {
            float scaleFactor = 1 - 0.02f * i;
            GameObject dot = Instantiate(TrajectoryPointPrefab);
            dot.transform.parent = Dots.transform;
            dot.transform.localScale = new Vector3(pointSize * scaleFactor, pointSize * scaleFactor, pointSize * scaleFactor);
            dot.GetComponent<Renderer>().enabled = false;
            trajectoryPoints.Insert(i, dot);
        }
        // Guide dots get the same sizes in a reddish tint and become child i of GameGuideDots, the
        // order SetGameGuideDotsPosition relies on through GetChild(i).
        for (int i = 0; i < aimDotsNum; ++i)
        {
            float scaleFactor = 1 - 0.02f * i;
            GameObject dot = Instantiate(TrajectoryPointPrefab, GameGuideDots.transform);
            dot.transform.localScale = new Vector3(pointSize * scaleFactor, pointSize * scaleFactor, pointSize * scaleFactor);
            dot.GetComponent<SpriteRenderer>().color = new Color(0.7f, 0.4f, 0.4f);
        }
        GameGuideDots.SetActive(false);

        shootBalls.Clear();
    }

    void Update()
    {
        // Input is ignored until the game is on, while a ball is in flight, while the finish or
        // pause panel is open, and while more than one finger touches.
        if (!isGameOn)
        {
            return;
        }
        if (isBallThrown)
        {
            return;
        }
        if (GameOnUIController.instance.GameFinish.activeSelf || GameOnUIController.instance.Pause.activeSelf)
        {
            return;
        }
        if (Input.touchCount > 1)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            // The press point is the slingshot anchor for the whole drag.
            mouseDownPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            SetShootBall();
            isDraging = true;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // Release throws only if clickMoving is still true at this frame; a short or wrong-way
            // drag just hides the dots.
            isDraging = false;
            DownDot.SetActive(false);
            GameGuideDots.SetActive(false);
            if (clickMoving)
            {
                ClearDots();
                ThrowBall();
            }
            clickMoving = false;
        }

        if (isDraging)
        {
            Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The drag counts only while the pointer is on the gravity side of the press point,
            // for example below it when gravity is Down; moving back across cancels and hides the
            // arc.
            if (gravityDirect == GRAVITY_DIRECT.Down && pos.y < mouseDownPosition.y
                || gravityDirect == GRAVITY_DIRECT.Up && pos.y > mouseDownPosition.y
                || gravityDirect == GRAVITY_DIRECT.Left && pos.x < mouseDownPosition.x
                || gravityDirect == GRAVITY_DIRECT.Right && pos.x > mouseDownPosition.x
                )
            {
                clickMoving = true;

                // DownDot marks the press point once per drag and is hidden on release.
                if (!DownDot.activeSelf)
                {
                    DownDot.SetActive(true);
                    DownDot.transform.position = mouseDownPosition;
                }
            }
            else
            {
                clickMoving = false;
                ClearDots();
            }
        }
    }

    /// <summary>
    /// Runs after Update, so it sees the clickMoving value set this frame and redraws the arc from
    /// it.
    /// </summary>
    void LateUpdate()
    {
        if (!isGameOn)
        {
            return;
        }
        if (isBallThrown)
        {
            return;
        }
        if (GameOnUIController.instance.GameFinish.activeSelf || GameOnUIController.instance.Pause.activeSelf)
        {
            return;
        }
        if (Input.touchCount > 1)
        {
            return;
        }


        if (clickMoving)
        {
            Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Drags shorter than 0.1 world units count as no drag: no force, no arc, and a release
            // throws nothing.
            if (Vector2.Distance(mouseDownPosition, mousePosition) < 0.1f)
            {
                clickMoving = false;
                ClearDots();
                return;
            }
            // The impulse is the drag reversed times power: press at (0,0), drag to (-1,-2), power
            // 10 gives (10,20); dividing by mass 3 gives the launch velocity (3.33, 6.67) the arc
            // is drawn with.
            ThrowForce = -GetForceFrom(mouseDownPosition, mousePosition);
            UpdateTrajectory(ballPosition, ThrowForce / ballRigidbody2d.mass);

            CheckDragingSound(mousePosition);
        }
    }

    void CheckDragingSound(Vector2 mousePos)
    {
        // The cast floors the doubled distance, so the aim sound plays each time the drag crosses
        // a multiple of 0.5 units; going from 1.4 to 1.6 moves from 2 to 3.
        int dis = (int)(Vector2.Distance(mouseDownPosition, mousePos) * 2f);
        if (dragDistance != dis)
        {
            dragDistance = dis;
            SoundController.data.PlayBallAim();
        }
    }


    /// <summary>
    /// Draws the tutorial arc from the first ball with a fixed impulse of (26,102) divided by its
    /// mass, using the Down-gravity formula of UpdateTrajectory; shootBalls must hold at least one
    /// ball.
    /// </summary>
    void SetGameGuideDotsPosition()
    {
        Vector3 pos0 = shootBalls[0].transform.position;
        Vector2 pos1 = new Vector2(26, 102);
        Vector3 tempForce = pos1 / shootBalls[0].GetComponent<Rigidbody2D>().mass;
        float forceMagnitude = Mathf.Sqrt(tempForce.x * tempForce.x + tempForce.y * tempForce.y);
        float forceAngle = Mathf.Rad2Deg * Mathf.Atan2(tempForce.y, tempForce.x);
        float time = 0.0f;
        time += 0.05f;
        for (int i = 0; i < aimDotsNum; ++i)
        {
            float dx = forceMagnitude * time * Mathf.Cos(forceAngle * Mathf.Deg2Rad);
            float dy = forceMagnitude * time * Mathf.Sin(forceAngle * Mathf.Deg2Rad) - Physics2D.gravity.magnitude * gravityScale * time * time / 2.0f;
            Vector3 pos = new Vector3(pos0.x + dx, pos0.y + dy, 0);
            GameGuideDots.transform.GetChild(i).transform.position = pos;
            GameGuideDots.transform.GetChild(i).GetComponent<Renderer>().enabled = true;
            time += 0.05f;
        }
    }

    /// <summary>
    /// Shows the dotted cancel line at the press point together with the cancel hint.
    /// </summary>
    void GameGuideCancelCheck()
    {
        GameGuideDottedLine.SetActive(true);
        GameGuideDottedLine.transform.position = mouseDownPosition;

        GameGuideCancelText.SetActive(true);
   }

    /// <summary>
    /// True when any listed ball is a partner ball; the result feeds the level illustration check.
    /// </summary>
    bool HasOppsiteBall()
    {
        for (int m = 0; m < shootBalls.Count; m++)
        {
            if (shootBalls[m].GetComponent<BallShoot>().isOppsiteBall)
            {
                return true;
            }
        }
        return false;
    }

    void LevelBorn()
    {
        int levelNo = 0;
        if (debugLevel > 0)
        {
            // debug指定关卡
            levelNo = debugLevel;
        }
        else
        {
            levelNo = GameGlobal.instance.Level + 1;
        }

        // Level numbers are one above the global index and padded to three digits, so index 4
        // loads "Prefabs/level/Level_005"; a debugLevel above 0 overrides this. Resources.Load
        // returns null for a missing path, and Instantiate cannot take null.
        string lvPath = "Prefabs/level/Level_"+string.Format("{0:D3}", levelNo);
        currentLevel = Instantiate((GameObject)Resources.Load(lvPath), LevelObjects.transform);

        windPowerX = currentLevel.GetComponent<LevelConfig>().windPowerX;
        windPowerY = currentLevel.GetComponent<LevelConfig>().windPowerY;
        gravityDirect = currentLevel.GetComponent<LevelConfig>().gravityDirect; //重力方向
        // Gravity is set only after wind and direction are read, because SetGameGravity folds the
        // wind into it.
        SetGameGravity();

        GameOnUIController.instance.CheckIllustration(windPowerX, windPowerY, gravityDirect, HasOppsiteBall());
        StartCoroutine(EnableLight());
        StartCoroutine(CheckGameGuide());
    }

    /// <summary>
    /// Wind is added to the base pull along the gravity axis and used alone on the other axis: Down
    /// with windX 1 and windY 0 gives (1, -9.81), and Up negates the y sum, so windY 2 gives
    /// (windX, 7.81). Left and Right do the same on x, and an unlisted direction leaves
    /// Physics2D.gravity unchanged.
    /// </summary>
    void SetGameGravity()
    {
        float normalgG = -9.81f;
        gravityDirect = currentLevel.GetComponent<LevelConfig>().gravityDirect; //重力方向
        switch (gravityDirect)
        {
            case GRAVITY_DIRECT.Down:
                Physics2D.gravity = new Vector2(windPowerX, normalgG + windPowerY);
                break;
            case GRAVITY_DIRECT.Up:
                Physics2D.gravity = new Vector2(windPowerX, -(normalgG + windPowerY));
                break;
            case GRAVITY_DIRECT.Left:
                Physics2D.gravity = new Vector2(normalgG + windPowerX, windPowerY);
                break;
            case GRAVITY_DIRECT.Right:
                Physics2D.gravity = new Vector2(-(normalgG + windPowerX), windPowerY);
                break;
            default:
                break;
        }
    }

    IEnumerator EnableLight()
    {
        yield return new WaitForSeconds(0.1f);
        Lights.SetActive(true);
    }

    IEnumerator CheckGameGuide()
    {
        // 防止游戏引导盖住关卡配置的 游戏引导界面
        yield return new WaitForSeconds(0.1f);
        // The tutorial shows only on level index 0 while the guide pref is 0, which is also what
        // GetInt returns when the key was never set.
        int levelIndex = GameGlobal.instance.Level;
        if (levelIndex == 0 && PlayerPrefs.GetInt(Constants.GAME_GUIDE) == 0)
        {
            GameGuideDots.SetActive(true);
            SetGameGuideDotsPosition();
            GameGuidePanel.SetActive(true);
        }
    }

    /// <summary>
    /// Picks the first ball in list order that is neither complete nor a partner; if none
    /// qualifies, the previously cached position, rigidbody and partner stay. Dots are drawn black
    /// for ballColor above 0 and white otherwise.
    /// </summary>
    void SetShootBall()
    {
        GameObject obj = null;
        for (int m = 0; m < shootBalls.Count; m++)
        {
            if (!shootBalls[m].GetComponent<BallShoot>().isBallComplete && !shootBalls[m].GetComponent<BallShoot>().isOppsiteBall)
            {
                obj = shootBalls[m];
                break;
            }
        }
        if(obj == null)
        {
            return;
        }
        ballPosition = new Vector2(obj.transform.position.x, obj.transform.position.y);
        ballRigidbody2d = obj.GetComponent<Rigidbody2D>();
        oBall = obj.GetComponent<BallShoot>().oppsiteBall;

        Color dotsColor =  obj.GetComponent<BallShoot>().ballColor>0? new Color(0, 0, 0): new Color(1, 1, 1);
        for (int m=0; m < trajectoryPoints.Count; m++)
        {
            trajectoryPoints[m].GetComponent<SpriteRenderer>().color = dotsColor;
        }
    }

    void ThrowBall()
    {
        //抛出小球
        ballRigidbody2d.AddForce(ThrowForce, ForceMode2D.Impulse);
        // Setting isBallThrown locks aiming until the ball lands or the failure reset ends, and
        // Shot starts the ball's flight timer.
        ballRigidbody2d.constraints = RigidbodyConstraints2D.None;
        isBallThrown = true;
        ballRigidbody2d.gameObject.GetComponent<BallShoot>().Shot();

        SoundController.data.PlayBallShoot();
        //如果有矛盾球，矛盾球也要一同发射出去
        if (oBall != null)
        {
            // The partner needs its own flag because its collision judging ignores isBallThrown.
            oBall.GetComponent<BallShoot>().isThrownJudgeMyself = true;
            //矛盾球受到的发射力为 水平反方向的力
            if (gravityDirect == GRAVITY_DIRECT.Down || gravityDirect == GRAVITY_DIRECT.Up)
            {
                // The partner's impulse mirrors the throw across the gravity axis: with Down or Up
                // gravity, (10,20) becomes (-10,20); with Left or Right it becomes (10,-20).
                oBall.GetComponent<Rigidbody2D>().AddForce(new Vector2(-ThrowForce.x, ThrowForce.y), ForceMode2D.Impulse);
            }
            else if (gravityDirect == GRAVITY_DIRECT.Left || gravityDirect == GRAVITY_DIRECT.Right)
            {
                oBall.GetComponent<Rigidbody2D>().AddForce(new Vector2(ThrowForce.x, -ThrowForce.y), ForceMode2D.Impulse);
            }
            oBall.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            oBall.GetComponent<BallShoot>().Shot();
        }
    }

    /// <summary>
    /// Returns (to - from) scaled by power, ignoring z.
    /// </summary>
    Vector2 GetForceFrom(Vector3 fromPos, Vector3 toPos)
    {
        return (new Vector2(toPos.x, toPos.y) - new Vector2(fromPos.x, fromPos.y)) * power;
    }

    /// <summary>
    /// 生成小球的行径轨迹
    /// </summary>
    /// <param name="startPos">打击开始的位置</param>
    /// <param name="forceVector">受力矢量</param>
    void UpdateTrajectory(Vector3 startPos, Vector3 forceVector)
    {
        // Dot i sits at time 0.05·(i+1) on the path v·t ± g·gravityScale·t²/2 along the gravity
        // axis, where g is the magnitude of Physics2D.gravity including wind. Splitting v into
        // magnitude and angle and back yields its plain components. For example, with Down
        // gravity, v (3,6), g 9.81 and scale 1, the first dot lands 0.15 right and about 0.288 up
        // from the ball.
        float forceMagnitude = Mathf.Sqrt(forceVector.x * forceVector.x + forceVector.y * forceVector.y);
        float forceAngle = Mathf.Rad2Deg * Mathf.Atan2(forceVector.y, forceVector.x);
        float time = 0.0f;
        time += 0.05f;
        for (int i = 0; i < aimDotsNum; ++i)
        {
            float dx = 0.0f, dy = 0.0f;
            if (gravityDirect == GRAVITY_DIRECT.Down || gravityDirect == GRAVITY_DIRECT.Up)
            {
                dx = forceMagnitude * time * Mathf.Cos(forceAngle * Mathf.Deg2Rad);
                if (gravityDirect == GRAVITY_DIRECT.Down)
                {
                    dy = forceMagnitude * time * Mathf.Sin(forceAngle * Mathf.Deg2Rad) - Physics2D.gravity.magnitude * gravityScale * time * time / 2.0f;
                }
                else if (gravityDirect == GRAVITY_DIRECT.Up)
                {
                    dy = forceMagnitude * time * Mathf.Sin(forceAngle * Mathf.Deg2Rad) + Physics2D.gravity.magnitude * gravityScale * time * time / 2.0f;
                }
            }
            else if (gravityDirect == GRAVITY_DIRECT.Left || gravityDirect == GRAVITY_DIRECT.Right)
            {
                dy = forceMagnitude * time * Mathf.Sin(forceAngle * Mathf.Deg2Rad);
                if (gravityDirect == GRAVITY_DIRECT.Left)
                {
                    dx = forceMagnitude * time * Mathf.Cos(forceAngle * Mathf.Deg2Rad) - Physics2D.gravity.magnitude * gravityScale * time * time / 2.0f;
                }
                if (gravityDirect == GRAVITY_DIRECT.Right)
                {
                    dx = forceMagnitude * time * Mathf.Cos(forceAngle * Mathf.Deg2Rad) + Physics2D.gravity.magnitude * gravityScale * time * time / 2.0f;
                }
            }
            Vector3 pos = new Vector3(startPos.x + dx, startPos.y + dy, 0);
            trajectoryPoints[i].transform.position = pos;
            trajectoryPoints[i].GetComponent<Renderer>().enabled = true;
            time += 0.05f;
        }
    }

    /// <summary>
    /// Hides the pooled dots without destroying them.
    /// </summary>
    public void ClearDots()
    {
        for (int i = 0; i < aimDotsNum; ++i)
        {
            trajectoryPoints[i].GetComponent<Renderer>().enabled = false;
        }
    }

    #region 小球落入目标盘子
    /// <summary>
    /// Each landing that reopens input also clears the failure streak kept in
    /// judgeSwitchSceneTimes.
    /// </summary>
    public void BallThrowInCatchBox()
    {
        // With a partner ball, the first landing of the pair leaves input locked and only the
        // second unlocks it. catchNum is cleared by that second landing and by ThrowBallFail.
        if (oBall != null)
        {
            if (catchNum > 0)
            {
                isBallThrown = false;
                GameGlobal.instance.judgeSwitchSceneTimes = 0;
                catchNum = 0;
            }
            else
            {
                catchNum++;
            }
        }
        else
        {
            isBallThrown = false;
            GameGlobal.instance.judgeSwitchSceneTimes = 0;
        }
        // Checked after each landing, so both balls of a pair must be complete before the level
        // ends.
        if (IsFinishLevel())
        {
            StartCoroutine(LevelCompleteFinish());
        }
    }

    //判定本关卡的所有小球是否都落入目标盘子了
    bool IsFinishLevel()
    {
        // An empty list counts as finished, and partner balls must be complete too.
        for (int m = 0; m < shootBalls.Count; m++)
        {
            if (!shootBalls[m].GetComponent<BallShoot>().isBallComplete)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Progress and the guide pref are saved before the 1 s wait; after it, input stops, every ball
    /// is frozen in place and the finish popup opens.
    /// </summary>
    IEnumerator LevelCompleteFinish()
    {
        objectCanMove = false;
        int levelIndex = GameGlobal.instance.Level;
        string lvKey = GameGlobal.instance.GetLevelKey(levelIndex);
        PlayerPrefs.SetInt(lvKey, 2);
        // Completing a level marks it as 2 and unlocks the next one as 1, but only below index
        // 119 (the last level), and only if the next level is not already at 1 or 2.
        if (levelIndex < 119)
        {
            lvKey = GameGlobal.instance.GetLevelKey(levelIndex + 1);
            if (PlayerPrefs.GetInt(lvKey) <= 0)
            {
                PlayerPrefs.SetInt(lvKey, 1);
            }
        }


        GameGlobal.instance.ReportCompleteLevels();

        if (PlayerPrefs.GetInt(Constants.GAME_GUIDE) == 0)
        {
            PlayerPrefs.SetInt(Constants.GAME_GUIDE, 1);
        }
        yield return new WaitForSeconds(1);

        isGameOn = false;
        objectCanMove = false;

        //定格小球的位置，避免刷新闪烁的视觉上的问题
        for (int m = 0; m < shootBalls.Count; m++)
        {
            shootBalls[m].GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
        }
        GameOnUIController.instance.GameFinishPop();
    }
    #endregion

    #region 游戏失败
    //游戏失败界面弹出，等待重试
    //停止触碰判定，小球爆炸，直接切换至游戏开始状态   
    public void ThrowBallFail()
    {
        // Stops input, explodes the aimed ball and its partner where they are and parks them at
        // (0,-100) until the delayed reset; clearing catchNum makes a half-landed pair start over.
        // The explosion fragments take their base direction from the last ThrowForce.
        catchNum = 0;
        isGameOn = false;
        //存储小球的爆炸位置
        Vector2 ballpos = new Vector2(0, -100);
        BallExplode(ballRigidbody2d.gameObject.transform.position, ballRigidbody2d.gameObject.GetComponent<BallShoot>().ballColor);
        ballRigidbody2d.gameObject.transform.position = ballpos;
        if (oBall != null)
        {
            BallExplode(oBall.transform.position, oBall.GetComponent<BallShoot>().ballColor);
            oBall.transform.position = ballpos;
        }

        StartCoroutine(FailResetBall());
    }

    /// <summary>
    /// isGameReseting stops a second failure arriving during the reset from starting another one.
    /// Each failure without a landing raises judgeSwitchSceneTimes, so failures 1 to 4 in a row get
    /// the fade reset, and the fifth restarts the level through the UI and zeroes the count.
    /// </summary>
    IEnumerator FailResetBall()
    {
        yield return new WaitForSeconds(1);
        if (!isGameReseting)
        {
            isGameReseting = true;
            GameGlobal.instance.judgeSwitchSceneTimes++;
            if (GameGlobal.instance.judgeSwitchSceneTimes > 4)
            {
                GameGlobal.instance.isRestartGame = true;
                GameGlobal.instance.judgeSwitchSceneTimes = 0;
                GameTimer.instance.ShowAdInter(AdTimePoint.RESTART_AUTO);
                GameOnUIController.instance.ResetLevel();
            }
            else
            {
                GameOnUIController.instance.SceneSwitchOne.SetActive(true);
                // Fades to black over 0.25 s (SetUpdate(true) makes the tween ignore timeScale),
                // resets the unfinished balls while the screen is dark, then fades back; only
                // after that does it reopen input and clear isGameReseting.
                GameOnUIController.instance.SceneSwitchOne.GetComponent<Image>().DOColor(new Color(0, 0, 0, 1), 0.25f).SetEase(Ease.Linear).SetUpdate(true)
                    .onComplete = () =>
                    {
                        for (int m = 0; m < shootBalls.Count; m++)
                        {
                            // Completed balls stay where they landed. An unfinished main ball also
                            // resets its partner, and an unfinished partner resets its parent, so
                            // a pair can be reset from both sides.
                            if (!shootBalls[m].GetComponent<BallShoot>().isBallComplete) //如果没有分配到
                            {
                                if (!shootBalls[m].GetComponent<BallShoot>().isOppsiteBall)
                                {
                                    shootBalls[m].GetComponent<BallShoot>().ResetBall();
                                    if (shootBalls[m].GetComponent<BallShoot>().oppsiteBall)
                                    {
                                        shootBalls[m].GetComponent<BallShoot>().oppsiteBall.GetComponent<BallShoot>().ResetBall();
                                    }
                                }
                                else if (shootBalls[m].GetComponent<BallShoot>().isOppsiteBall)
                                {
                                    shootBalls[m].GetComponent<BallShoot>().ResetBall();
                                    shootBalls[m].GetComponent<BallShoot>().parentBall.GetComponent<BallShoot>().ResetBall();
                                }
                            }
                        }

                        GameOnUIController.instance.SceneSwitchOne.GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 0.25f).SetEase(Ease.Linear).SetUpdate(true)
                        .onComplete = () =>
                        {
                            isGameOn = true;
                            isDraging = false;
                            clickMoving = false;
                            isBallThrown = false;
                            isGameReseting = false; //游戏失败点击动态即将重置完成了 
                            GameOnUIController.instance.SceneSwitchOne.SetActive(false);
                            GameOnUIController.instance.NextLevelButtonEffect(2);
                        };
                    };
            }
        }
    }
    #endregion
    #region 打击爆炸时的效果，模拟打击效果
    /// <summary>
    /// Spawns 10 fragments sized 0.18 to 0.27, each pushed by ThrowForce rotated by a random whole
    /// angle from 0 to 359 and scaled by 0.65 to 0.73. Removing BallShoot and the circle collider
    /// stops the copies from running ball logic or colliding, and each copy is destroyed after 1.5
    /// s.
    /// </summary>
    void BallExplode(Vector2 pos, int ballColor)
    {
        int pSum = 10;
        for (int m = 0; m < pSum; m++)
        {
            float pSize = UnityEngine.Random.Range(0.18f, 0.27f);
            GameObject particle;
            if (ballColor > 0)
            {
                particle = Instantiate(LevelPrefabsManager.instance.blackBallPrefab, RouteDots);
            }
            else
            {
                particle = Instantiate(LevelPrefabsManager.instance.whiteBallPrefab, RouteDots);
            }
            particle.transform.position = pos;
            particle.transform.localScale = new Vector3(pSize, pSize, pSize);
            particle.GetComponent<Rigidbody2D>().AddForce(RotationMatrix(ThrowForce, UnityEngine.Random.Range(0, 360)) * UnityEngine.Random.Range(0.65f, 0.73f), ForceMode2D.Impulse);
            Destroy(particle.GetComponent<BallShoot>());
            Destroy(particle.GetComponent<CircleCollider2D>());
            Destroy(particle, 1.5f);
        }
        SoundController.data.PlayBallBroken();
    }

    /// <summary>
    /// Spawns 3 or 4 small fragments (the integer Random.Range excludes 5) along the hit direction
    /// turned by -90 to 89 degrees, pushed 4 times as hard, each destroyed after 1.5 s.
    /// </summary>
    public void GameCollisionEffect(Vector2 pos, Vector2 direction, int ballColor)
    {
        float pSize = 0.12f;
        int pSum = UnityEngine.Random.Range(3, 5);
        for (int m = 0; m < pSum; m++)
        {
            GameObject particle;
            if (ballColor > 0)
            {
                particle = Instantiate(LevelPrefabsManager.instance.blackBallPrefab, RouteDots);
            }
            else
            {
                particle = Instantiate(LevelPrefabsManager.instance.whiteBallPrefab, RouteDots);
            }
            particle.transform.position = pos;
            particle.transform.localScale = new Vector3(pSize, pSize, pSize);
            particle.GetComponent<Rigidbody2D>().AddForce(RotationMatrix(direction, UnityEngine.Random.Range(-90, 90)) * 4, ForceMode2D.Impulse);
            Destroy(particle.GetComponent<BallShoot>());
            Destroy(particle.GetComponent<CircleCollider2D>());
            Destroy(particle, 1.5f);
        }
        SoundController.data.PlayBallHit();
    }

    //矢量旋转 + 随机角度
    Vector2 RotationMatrix(Vector2 v, float angle)
    {
        // Rotates v clockwise by angle degrees, so (1,0) at 90 gives (0,-1); the random angles
        // used by the callers span both sides, so the spread is the same either way.
        float x = v.x;
        float y = v.y;
        float tempx = 0;
        float tempy = 0;
        float sin = Mathf.Sin(Mathf.PI * angle / 180);
        float cos = Mathf.Cos(Mathf.PI * angle / 180);

        tempx = x * cos + y * sin;
        tempy = x * -sin + y * cos;

        return new Vector2(tempx, tempy);
    }
    #endregion
}
