/*
 * Drives one ball that sits frozen at its start point until GamePlayManager.ThrowBall applies an
 * impulse, clears its constraints and calls Shot. From then on it reports through
 * GamePlayManager.instance. A "Catch" trigger whose CatchBoxConfig color equals ballColor marks it
 * complete and calls BallThrowInCatchBox. More than 8 seconds of flight, a near-still collision or
 * a "Boundary" trigger calls ThrowBallFail. The ballExplode latch lets each ball report failure
 * once until ResetBall clears it, and partner balls take their collision gate from
 * isThrownJudgeMyself instead of the manager's isBallThrown.
 */
using UnityEngine;

public class BallShoot : MonoBehaviour
{
    public int ballColor = 0;//颜色，向左跑表示白色为0，向右跑表示黑色为1
    public int ballIndex;  //用来标识球在数组中的顺序,每一关的盘子上有两个球
    /// <summary>
    /// A ball with this set is never picked for aiming by GamePlayManager.SetShootBall, and the
    /// off-screen parking in Update does not apply to it.
    /// </summary>
    public bool isOppsiteBall = false;
    [HideInInspector]
    public GameObject oppsiteBall;//矛盾球  一个球对应另外一个球
    [HideInInspector]
    public GameObject parentBall;  //矛盾球才会有独立的控制脚本  isOppsiteBall = true

    [HideInInspector]
    public bool isBallComplete = false; //判断小球是否已经落入正确的位置
    [HideInInspector]
    public GameObject circleCollider;
    /// <summary>
    /// Set by this ball's first failure report; each of the three failure paths here checks it
    /// first, so ThrowBallFail runs once per ball per attempt.
    /// </summary>
    [HideInInspector]
    public bool ballExplode = false;  //小球是否已经爆炸的flag

    /// <summary>
    /// Captured in Start and restored by ResetBall.
    /// </summary>
    [HideInInspector]
    public Vector2 ballPos0;
    private float shotTime;
    private float routePerTime = 0.05f; //产生路径的时间
    private bool isBallMoving = false;  //小球是否开始运动
    Rigidbody2D ballRigidbody2D;
    /// <summary>
    /// Set by GamePlayManager.ThrowBall on a partner ball; Awake clears it and ResetBall leaves it
    /// as it is.
    /// </summary>
    [HideInInspector]
    public bool isThrownJudgeMyself = false;
    /// <summary>
    /// Starts equal to routePerTime, so the first debug frame already passes the threshold and
    /// drops a dot at once.
    /// </summary>
    float routeCnt;
    bool ballCatch = false;
    Vector2 posOut = new Vector2(0, -100);
    /// <summary>
    /// Returns the ball to ballPos0, clears its flight and result flags and freezes position and
    /// rotation so it waits for the next throw.
    /// </summary>
    public void ResetBall()//其他球碰撞后被重置
    {
        shotTime = 0;
        isBallComplete = false;
        ballExplode = false;
        isBallMoving = false;
        this.transform.position = ballPos0;
        ballRigidbody2D.constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
    }
    void Awake()
    {
        routeCnt = routePerTime;
        isBallComplete = false;
        ballExplode = false;
        isBallMoving = false;
        isThrownJudgeMyself = false;
        ballRigidbody2D = this.gameObject.GetComponent<Rigidbody2D>();
        ballRigidbody2D.velocity = Vector2.zero;
        // Needs GamePlayManager.instance, which the manager assigns in its own Awake.
        ballRigidbody2D.gravityScale = GamePlayManager.instance.gravityScale;
        ballRigidbody2D.mass = 3.0f;
    }
    void Start()
    {
        shotTime = 0;
        ballPos0 = this.transform.position;
        ballRigidbody2D.constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
    }

    void Update()
    {
        if (!isOppsiteBall)
        {
            // A completed main ball that drifts more than 2 units past the window is parked at
            // posOut, and the timeout and route code below no longer run for it.
            if (isBallComplete)
            {
                if (BallOutWindow())
                {
                    this.transform.position = posOut;
                }
                return;
            }
        }
        if (!isBallComplete && !GamePlayManager.instance.isGameReseting && isBallMoving)
        {
            shotTime += Time.deltaTime;
            // The 8-second flight limit counts only while the ball is moving, not complete and not
            // during a failure reset.
            if (shotTime > 8)
            {
                if (!ballExplode)
                {
                    ballExplode = true;
                    GamePlayManager.instance.ThrowBallFail();
                }
                return;
            }
        }
        if (GameGlobal.instance.debugRoute) //产生路线
        {
            if (!GamePlayManager.instance.isBallThrown)
            {
                return;
            }
            // With route debugging on, a dot is dropped about every 0.05 s, roughly 20 per second
            // of flight, under RouteDots.
            routeCnt += Time.deltaTime;
            if (routeCnt > routePerTime)
            {
                var aline = Instantiate(GamePlayManager.instance.TrajectoryPointPrefab, GamePlayManager.instance.RouteDots);
                aline.transform.position = this.transform.position;
                aline.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                routeCnt = 0;
            }
        }
    }
    public void Shot()
    {
        shotTime = 0;
        isBallMoving = true;
    }

    bool BallOutWindow()
    {
        // The window is the global boundary plus a 2-unit margin; with boundaryX 5, an x below -7
        // or above 7 counts as outside.
        float boundaryX = GameGlobal.instance.boundaryX;
        float boundaryY = GameGlobal.instance.boundaryY;
        if (this.transform.position.x < -(boundaryX + 2) || this.transform.position.x > boundaryX + 2 || this.transform.position.y < -(boundaryY + 2) || this.transform.position.y > boundaryY + 2) {
            return true;
        }
        return false;
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        // Every contact damps the ball first; a completed ball is then slowed again to 5% and
        // ignores the rest of the checks.
        ballRigidbody2D.velocity *= Constants.ballLostPower;

        if (isBallComplete)
        {
            ballRigidbody2D.velocity *= 0.05f;
            return;
        }

        if (!GamePlayManager.instance.isGameOn)
        {
            return;
        }
        // Main balls react only once the manager marks a throw; partner balls only once their own
        // flag is set.
        if (!isOppsiteBall)
        {
            if (!GamePlayManager.instance.isBallThrown)
            {
                return;
            }
        }
        else
        {
            if (!isThrownJudgeMyself)
            {
                return;
            }
        }

        if (collision.contacts.Length <= 0)
        {
            return;
        }

        //只有被丢出去的球才能触发撞击效果
        Vector2 velocity = gameObject.GetComponent<Rigidbody2D>().velocity; //获取运动方向
        //产生撞击效果
        RaycastHit2D hit = Physics2D.Raycast(transform.position, velocity);
        Vector2 reflectDir = Vector2.Reflect(velocity, hit.normal);

        // The velocity read above already includes the damping, so both the effect direction and
        // the stall test below use the slowed value.
        GamePlayManager.instance.GameCollisionEffect(collision.contacts[0].point, velocity, ballColor);
        // A contact that leaves the ball nearly still counts as a failure: a velocity of (0.3,
        // 1.5) fails, while (0.3, 2.5) does not.
        if (Mathf.Abs(ballRigidbody2D.velocity.x) < 0.5f)
        {
            if (Mathf.Abs(ballRigidbody2D.velocity.y) < 2f)
            {
                if (!GamePlayManager.instance.isGameReseting)
                {
                    if (!ballExplode)
                    {
                        ballExplode = true;
                        GamePlayManager.instance.ThrowBallFail();
                    }
                }
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (!isBallComplete && collision.gameObject.tag == "Catch" && collision.gameObject.transform.parent.GetComponent<CatchBoxConfig>().blockColor == ballColor)
        {
            isBallComplete = true;
            ballRigidbody2D.velocity *= 0.5f;
            // For level index 63 the catch slows the ball to 5% instead of 50%.
            if (GameGlobal.instance.Level == 63)
            {
                ballRigidbody2D.velocity *= 0.1f;
            }
            GamePlayManager.instance.BallThrowInCatchBox();
            SoundController.data.PlayBallInto();
        }
        // Runs after the catch check, so a ball completed in this same call is not failed.
        if (!isBallComplete && collision.gameObject.tag == "Boundary" && !ballExplode)
        {
            ballExplode = true;
            GamePlayManager.instance.ThrowBallFail();
        }
    }
}
