/*
 * Sets up and animates the objects of one level. Awake runs Init, which creates balls, their
 * optional paired opposite balls and buckets at scene markers named like Wballpos0, and registers
 * each ball with GamePlayManager. Start then finds the configured movers, records their starting
 * positions or scales and zeroes their phase counters. While GamePlayManager.objectCanMove is
 * true, Update drives sliding, rotation, pulsing door widths and circular orbits from those
 * counters.
 */
using UnityEngine;

public class LevelConfig : MonoBehaviour
{
    public DATACONFIG[] moveConfig;
    public BUCKETCONFIG[] bucketConfig;
    public ROTATEOBJECTS[] rotateObjs;
    public SCALEDOOR[] doorsScale;
    public CIRCLEMOVE[] circleMove;
    public BUCKETCHGCOLOR[] chgClrBuckets;
    public STARDATA starData;
    public GRAVITY_DIRECT gravityDirect;
    public float windPowerX;//x方向风力
    public float windPowerY;//y方向风力

    void Start()
    {
        // The transform and starting position of each mover are cached here. position0 marks the
        // left or bottom end of its travel, because the offsets in Update run from 0 up to
        // moveDistance.
        if (moveConfig.Length > 0)
        {
            for (int i = 0; i < moveConfig.Length; i++)
            {
                moveConfig[i].moveTransform = moveConfig[i].moveObj.transform;
                moveConfig[i].position0 = moveConfig[i].moveTransform.position;
                moveConfig[i].CntX = 0;
                moveConfig[i].CntY = 0;
            }
        }
        if (bucketConfig.Length > 0)
        {
            for (int i = 0; i < bucketConfig.Length; i++)
            {
                string name = bucketConfig[i].moveName;
                // Buckets are looked up by name. Init has already run in Awake, so created names
                // such as WBucket0 can be found here. The object must exist and be active, or
                // reading .transform throws.
                bucketConfig[i].moveTransform = GameObject.Find(name).transform;
                bucketConfig[i].position0 = bucketConfig[i].moveTransform.position;
                bucketConfig[i].CntX = 0;
                bucketConfig[i].CntY = 0;
            }
        }
        if (doorsScale.Length > 0)
        {
            for (int i = 0; i < doorsScale.Length; i++)
            {
                doorsScale[i].scaleX = doorsScale[i].door.transform.localScale.x;
                doorsScale[i].CntX = 0;
                // The full x scale is saved as scaleX and each door starts at zero width. The
                // two-argument Vector3 keeps y and sets z to 0.
                doorsScale[i].door.transform.localScale = new Vector3(0, doorsScale[i].door.transform.localScale.y);
            }
        }
        if (circleMove.Length > 0)
        {
            for (int i = 0; i < circleMove.Length; i++)
            {
                string name = circleMove[i].moveName;
                circleMove[i].moveObj = GameObject.Find(name);
                circleMove[i].Cnt = 0;
            }
        }
        if (chgClrBuckets.Length > 0)
        {
            foreach (BUCKETCHGCOLOR bucket in chgClrBuckets)
            {
                // Marks each named bucket's CatchBoxConfig as color-changing and passes it the
                // configured chgTime.
                GameObject obj = GameObject.Find(bucket.chgBucketName);
                obj.GetComponent<CatchBoxConfig>().isChgColor = true;
                obj.GetComponent<CatchBoxConfig>().chgTime = bucket.chgTime;
            }
        }
    }
    /// <summary>
    /// Runs before Start, so the objects created by Init exist when Start looks them up by name.
    /// </summary>
    private void Awake()
    {
        Init();
    }
    void Update()
    {
        // While movement is off, no counter advances, so each object resumes from the same phase.
        if (!GamePlayManager.instance.objectCanMove)
            return;
        if (moveConfig.Length > 0)
        {
            for (int i = 0; i < moveConfig.Length; i++)
            {
                if (moveConfig[i].moveDirectX)
                {
                    moveConfig[i].CntX += moveConfig[i].moveSpeedX * Time.deltaTime;
                    // The offset is d/2·(1+sin CntX), which always lies in 0..d. With
                    // moveDistanceX = 4: CntX = 0 gives 2, π/2 gives 4, and 3π/2 gives 0.
                    // Resetting after 2π keeps the counter small, and since sin(2π) = sin(0) there
                    // is no jump.
                    float x = moveConfig[i].moveDistanceX / 2 * (1 + Mathf.Sin(moveConfig[i].CntX));
                    // Only x is driven here. y is read back from the current position, so a Y
                    // motion on the same object is not overwritten.
                    float y = moveConfig[i].moveTransform.position.y;
                    if (moveConfig[i].CntX > 2 * Mathf.PI)
                    {
                        moveConfig[i].CntX = 0;
                    }
                    moveConfig[i].moveTransform.position = new Vector2(x + moveConfig[i].position0.x, y);
                }
                if (moveConfig[i].moveDirectY)
                {
                    moveConfig[i].CntY += moveConfig[i].moveSpeedY * Time.deltaTime;
                    float x = moveConfig[i].moveTransform.position.x;
                    float y = moveConfig[i].moveDistanceY / 2 * (1 + Mathf.Sin(moveConfig[i].CntY));
                    if (moveConfig[i].CntY > 2 * Mathf.PI)
                    {
                        moveConfig[i].CntY = 0;
                    }
                    // When both axes are enabled, the X branch writes first and this branch reads
                    // that new x, so both motions apply in the same frame.
                    moveConfig[i].moveTransform.position = new Vector2(x, y + moveConfig[i].position0.y);
                }
            }
        }
        if (bucketConfig.Length > 0)
        {
            for (int i = 0; i < bucketConfig.Length; i++)
            {
                if (bucketConfig[i].moveDirectX)
                {
                    bucketConfig[i].CntX += bucketConfig[i].moveSpeedX * Time.deltaTime;
                    float x = bucketConfig[i].moveDistanceX / 2 * (1 + Mathf.Sin(bucketConfig[i].CntX));
                    float y = bucketConfig[i].moveTransform.position.y;
                    if (bucketConfig[i].CntX > 2 * Mathf.PI)
                    {
                        bucketConfig[i].CntX = 0;
                    }
                    bucketConfig[i].moveTransform.position = new Vector2(x + bucketConfig[i].position0.x, y);
                }
                if (bucketConfig[i].moveDirectY)
                {
                    bucketConfig[i].CntY += bucketConfig[i].moveSpeedY * Time.deltaTime;
                    float x = bucketConfig[i].moveTransform.position.x;
                    float y = bucketConfig[i].moveDistanceY / 2 * (1 + Mathf.Sin(bucketConfig[i].CntY));
                    if (bucketConfig[i].CntY > 2 * Mathf.PI)
                    {
                        bucketConfig[i].CntY = 0;
                    }
                    bucketConfig[i].moveTransform.position = new Vector2(x, y + bucketConfig[i].position0.y);
                }
            }
        }
        for (int i = 0; i < rotateObjs.Length; i++)
        {
            // A direction of 0 is treated as -1 and stored back. Any other value scales the spin
            // rate, given in degrees per second.
            if (rotateObjs[i].rotateDirect == 0)
                rotateObjs[i].rotateDirect = -1;
            float z = rotateObjs[i].rotateObj.transform.localEulerAngles.z + rotateObjs[i].rotateSpeed * Time.deltaTime * rotateObjs[i].rotateDirect;
            rotateObjs[i].rotateObj.transform.localEulerAngles = new Vector3(0, 0, z);
        }
        for (int i = 0; i < doorsScale.Length; i++)
        {
            doorsScale[i].CntX += doorsScale[i].scaleSpeed * Time.deltaTime;
            float sy = doorsScale[i].door.transform.localScale.y;
            // The width is scaleX/2·(1+sin CntX), ranging from 0 to scaleX; the extra 0.01 keeps
            // it just above zero. This counter is never wrapped.
            float sx = doorsScale[i].scaleX / 2 * (1 + Mathf.Sin(doorsScale[i].CntX));
            doorsScale[i].door.transform.localScale = new Vector3(sx + 0.01f, sy);
        }
        for (int i = 0; i < circleMove.Length; i++)
        {
            // Cnt is an angle in radians, and the sign of moveDirect sets the direction of travel.
            // Example: radius 2, center (1,0) and Cnt = π/2 give a local position of (1,2). Only
            // rising past 2π resets Cnt; a negative direction lets it keep falling.
            circleMove[i].Cnt += circleMove[i].moveSpeed * Time.deltaTime * circleMove[i].moveDirect;
            float x = circleMove[i].centerPosition.x + circleMove[i].radius * Mathf.Cos(circleMove[i].Cnt);
            float y = circleMove[i].centerPosition.y + circleMove[i].radius * Mathf.Sin(circleMove[i].Cnt);
            circleMove[i].moveObj.transform.localPosition = new Vector3(x, y);
            if (circleMove[i].Cnt > 2 * Mathf.PI)
            {
                circleMove[i].Cnt = 0;
            }
        }
    }
    /// <summary>
    /// 初始化关卡物品
    /// </summary>
    private void Init()
    {
        // ballIndex follows creation order across all balls, and each opposite ball takes the next
        // index after its parent. Example: markers Wballpos0 (with oppsiteW_Wballpos0) and
        // Wballpos1 give Wball0 = 0, its opposite = 1 and Wball1 = 2, the same order in which they
        // are added to shootBalls.
        GameObject oppsiteObj = null;//预设好的障碍物和道具的对向物
        int ballIndex = 0;//球索引定义 同时也是GP的下标
        int num = 0;//根据名字识别某对象的数量
        //白球
        num = GetObjsNum("Wball");
        for (int i = 0; i < num; i++)//提取已创好的白球(需要根据实际数量创建)
        {
            string posName = "Wballpos" + i;
            GameObject posObj = FindObj(posName, i);
            GameObject whiteBallObj = Instantiate(LevelPrefabsManager.instance.whiteBallPrefab, this.transform);
            // The marker's world position is used as the ball's local position under this object.
            whiteBallObj.transform.localPosition = posObj.transform.position;
            whiteBallObj.name = "Wball" + i;
            GamePlayManager.instance.shootBalls.Add(whiteBallObj);
            whiteBallObj.GetComponent<BallShoot>().ballIndex = ballIndex;
            ballIndex++;
            SetCircleCollider(whiteBallObj);
            oppsiteObj = null;
            // A marker named "oppsiteW_" + posName adds a white opposite ball, and "oppsiteB_" +
            // posName adds a black one. If both exist, the parent's oppsiteBall ends up pointing
            // at the black one, because it is assigned last.
            oppsiteObj = GameObject.Find("oppsiteW_" + posName);
            if (oppsiteObj != null)
            {
                GameObject oppsiteBallObj = Instantiate(LevelPrefabsManager.instance.whiteBallPrefab, this.transform);
                oppsiteBallObj.transform.localPosition = oppsiteObj.transform.position;
                oppsiteBallObj.GetComponent<BallShoot>().isOppsiteBall = true;
                oppsiteBallObj.GetComponent<BallShoot>().ballIndex = ballIndex;
                oppsiteBallObj.name = "oppsiteW_Wball" + i;
                whiteBallObj.GetComponent<BallShoot>().oppsiteBall = oppsiteBallObj;
                oppsiteBallObj.GetComponent<BallShoot>().parentBall = whiteBallObj;
                GamePlayManager.instance.shootBalls.Add(oppsiteBallObj);
                SetCircleCollider(oppsiteBallObj);
                ballIndex++;
            }
            oppsiteObj = null;
            oppsiteObj = GameObject.Find("oppsiteB_" + posName);
            if (oppsiteObj != null)
            {
                GameObject oppsiteBallObj = Instantiate(LevelPrefabsManager.instance.blackBallPrefab, this.transform);
                oppsiteBallObj.transform.localPosition = oppsiteObj.transform.position;
                oppsiteBallObj.GetComponent<BallShoot>().isOppsiteBall = true;
                oppsiteBallObj.GetComponent<BallShoot>().ballIndex = ballIndex;
                oppsiteBallObj.name = "oppsiteB_Wball" + i;
                whiteBallObj.GetComponent<BallShoot>().oppsiteBall = oppsiteBallObj;
                oppsiteBallObj.GetComponent<BallShoot>().parentBall = whiteBallObj;
                GamePlayManager.instance.shootBalls.Add(oppsiteBallObj);
                SetCircleCollider(oppsiteBallObj);
                ballIndex++;
            }
        }
        //黑球
        num = GetObjsNum("Bball");
        // Same steps as for white balls, giving black balls the indexes that follow all white
        // balls and their opposites.
        for (int i = 0; i < num; i++)//提取已创好的黑球(需要根据实际数量创建)
        {
            string posName = "Bballpos" + i;
            GameObject posObj = FindObj(posName, i);
            GameObject blackBallObj = Instantiate(LevelPrefabsManager.instance.blackBallPrefab, this.transform);
            blackBallObj.transform.localPosition = posObj.transform.position;
            blackBallObj.name = "Bball" + i;
            GamePlayManager.instance.shootBalls.Add(blackBallObj);
            SetCircleCollider(blackBallObj);
            blackBallObj.GetComponent<BallShoot>().ballIndex = ballIndex;
            ballIndex++;
            oppsiteObj = null;
            oppsiteObj = GameObject.Find("oppsiteW_" + posName);
            if (oppsiteObj != null)
            {
                GameObject oppsiteBallObj = Instantiate(LevelPrefabsManager.instance.whiteBallPrefab, this.transform);
                oppsiteBallObj.transform.localPosition = oppsiteObj.transform.position;
                oppsiteBallObj.GetComponent<BallShoot>().isOppsiteBall = true;
                oppsiteBallObj.GetComponent<BallShoot>().ballIndex = ballIndex;
                oppsiteBallObj.name = "oppsiteW_Bball" + i;
                blackBallObj.GetComponent<BallShoot>().oppsiteBall = oppsiteBallObj;
                oppsiteBallObj.GetComponent<BallShoot>().parentBall = blackBallObj;
                SetCircleCollider(oppsiteBallObj);
                GamePlayManager.instance.shootBalls.Add(oppsiteBallObj);
                ballIndex++;
            }
            oppsiteObj = null;
            oppsiteObj = GameObject.Find("oppsiteB_" + posName);
            if (oppsiteObj != null)
            {
                GameObject oppsiteBallObj = Instantiate(LevelPrefabsManager.instance.blackBallPrefab, this.transform);
                oppsiteBallObj.transform.localPosition = oppsiteObj.transform.position;
                oppsiteBallObj.GetComponent<BallShoot>().isOppsiteBall = true;
                oppsiteBallObj.GetComponent<BallShoot>().ballIndex = ballIndex;
                oppsiteBallObj.name = "oppsiteB_Bball" + i;
                blackBallObj.GetComponent<BallShoot>().oppsiteBall = oppsiteBallObj;
                oppsiteBallObj.GetComponent<BallShoot>().parentBall = blackBallObj;
                GamePlayManager.instance.shootBalls.Add(oppsiteBallObj);
                SetCircleCollider(oppsiteBallObj);
                ballIndex++;
            }
        }
        //白碗
        num = GetObjsNum("WBucket");
        for (int i = 0; i < num; i++)//提取已创好的白碗(需要根据实际数量创建)
        {
            string posName = "WBucketpos" + i;
            GameObject posObj = FindObj(posName, i);
            GameObject whiteBucketObj = Instantiate(LevelPrefabsManager.instance.whiteBucketPrefab, this.transform);
            whiteBucketObj.transform.localPosition = posObj.transform.position;
            // A bucket takes the marker's rotation and its scale times 1.75. Buckets are not added
            // to shootBalls.
            whiteBucketObj.transform.localScale = posObj.transform.localScale * 1.75f;
            whiteBucketObj.transform.localEulerAngles = posObj.transform.localEulerAngles;
            whiteBucketObj.name = "WBucket" + i;
        }
        //黑碗
        num = GetObjsNum("BBucket");
        for (int i = 0; i < num; i++)//提取已创好的黑碗(需要根据实际数量创建)
        {
            string posName = "BBucketpos" + i;
            GameObject posObj = FindObj(posName, i);
            GameObject blackBucketObj = Instantiate(LevelPrefabsManager.instance.blackBucketPrefab, this.transform);
            blackBucketObj.transform.localPosition = posObj.transform.position;
            blackBucketObj.transform.localScale = posObj.transform.localScale * 1.75f;
            blackBucketObj.transform.localEulerAngles = posObj.transform.localEulerAngles;
            blackBucketObj.name = "BBucket" + i;
        }
    }
    /// <summary>
    /// Creates a follower collider under this level and links it both ways: ColliderFollow.ball
    /// points to the ball, and BallShoot.circleCollider points back to the collider.
    /// </summary>
    private void SetCircleCollider(GameObject ball)
    {
        GameObject circleColliderObj = Instantiate(LevelPrefabsManager.instance.circleCollider, this.transform);
        circleColliderObj.GetComponent<ColliderFollow>().ball = ball;
        ball.GetComponent<BallShoot>().circleCollider = circleColliderObj;
    }
    /// <summary>
    /// Looks up an existing object by name and returns null if none is found. The num argument is
    /// not used.
    /// </summary>
    private GameObject FindObj(string objname, int num)
    {
        GameObject obj = null;
        if (GameObject.Find(objname) != null)
        {
            obj = GameObject.Find(objname);
        }
        return obj;
    }
    /// <summary>
    /// 获取curPlayingMode预制体的对象总数
    /// </summary>
    /// <returns></returns>
    public int GetObjsNum(string objname)
    {
        string playingObjName = string.Empty;
        int num = 0;
        playingObjName = objname + "pos" + num;
        while (GameObject.Find(playingObjName) != null)
        {
            num++;
            playingObjName = objname + "pos" + num;
        }
        return num;
    }
}
