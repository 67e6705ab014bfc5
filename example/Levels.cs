// The level prefabs Prefabs/level/Level_001 … Level_120: six layouts of the markers LevelConfig.Init
// looks up and of obstacles, cycled over the numbers. Each is won by one throw; the drags (screen
// pixels at 1334x750, 37.5 px a world unit) are noted at each layout. Level 1: press 300 300, move
// 240 130, release.
using UnityEngine;

public static class Levels
{
    public static void Register()
    {
        Host.Build(() =>
        {
            GameObject rock = Host.Prefab(Scenes.Node("Rock", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer)));
            GameObject[] layouts = { Throw(), Mirror(), Ceiling(), LeftWall(), RightWall(), Windy(rock) };
            for (int n = 1; n <= 120; n++)
                Host.RegisterAsset("Prefabs/level/Level_" + n.ToString("D3"), layouts[(n - 1) % layouts.Length]);
        });
    }

    static LevelConfig Level(string name, GRAVITY_DIRECT gravity)
    {
        LevelConfig lv = Scenes.Node(name, null, typeof(LevelConfig)).GetComponent<LevelConfig>();
        lv.gravityDirect = gravity;
        lv.moveConfig = new DATACONFIG[0];
        lv.bucketConfig = new BUCKETCONFIG[0];
        lv.rotateObjs = new ROTATEOBJECTS[0];
        lv.doorsScale = new SCALEDOOR[0];
        lv.circleMove = new CIRCLEMOVE[0];
        lv.chgClrBuckets = new BUCKETCHGCOLOR[0];
        lv.starData = new STARDATA { star3 = 1 };
        return lv;
    }

    // A marker: where LevelConfig puts a ball or bucket (turned by angle, for buckets).
    static void Mark(LevelConfig lv, string name, float x, float y, float angle = 0)
    {
        Scenes.Node(name, lv.transform, x, y).transform.localEulerAngles = new Vector3(0, 0, angle);
    }

    static GameObject Block(LevelConfig lv, string name, float x, float y, float w, float h)
    {
        GameObject b = Scenes.Node(name, lv.transform, x, y, typeof(BoxCollider2D), typeof(SpriteRenderer));
        b.transform.localScale = new Vector3(w, h, 1);
        return b;
    }

    // Gravity down: over the wall into the bucket. Drag (-60, -170).
    static GameObject Throw()
    {
        LevelConfig lv = Level("Throw", GRAVITY_DIRECT.Down);
        Mark(lv, "Wballpos0", -12, -6);
        Mark(lv, "WBucketpos0", -1, -6);
        Block(lv, "Wall", -7, -7.5f, 0.8f, 3);
        return lv.gameObject;
    }

    // A black ball and its white mirror partner, under a turning bar. Drag (-45, -170).
    static GameObject Mirror()
    {
        LevelConfig lv = Level("Mirror", GRAVITY_DIRECT.Down);
        Mark(lv, "Bballpos0", -10, -6);
        Mark(lv, "oppsiteW_Bballpos0", 10, -6);
        Mark(lv, "BBucketpos0", -2, -6);
        Mark(lv, "WBucketpos0", 2, -6);
        lv.rotateObjs = new[] { new ROTATEOBJECTS { rotateObj = Block(lv, "Bar", 0, 7, 5, 0.4f), rotateSpeed = 60, rotateDirect = 1 } };
        return lv.gameObject;
    }

    // Gravity up: the bucket hangs from the top; a sliding block and an orbiting one. Drag (-60, 170).
    static GameObject Ceiling()
    {
        LevelConfig lv = Level("Ceiling", GRAVITY_DIRECT.Up);
        Mark(lv, "Wballpos0", -12, 6);
        Mark(lv, "WBucketpos0", -1, 6, 180);
        lv.moveConfig = new[] { new DATACONFIG { moveObj = Block(lv, "Slider", 6, -2, 3, 0.5f), moveDirectX = true, moveDistanceX = 5, moveSpeedX = 1.5f } };
        Block(lv, "Orbiter", 12.5f, 4, 1, 1);
        lv.circleMove = new[] { new CIRCLEMOVE { moveName = "Orbiter", centerPosition = new Vector2(10, 4), radius = 2.5f, moveSpeed = 1.5f, moveDirect = 1 } };
        return lv.gameObject;
    }

    // Gravity left: the bucket slides along the fall line, so the ball meets it; a scaling door. Drag (-170, -30).
    static GameObject LeftWall()
    {
        LevelConfig lv = Level("LeftWall", GRAVITY_DIRECT.Left);
        Mark(lv, "Wballpos0", -14, -3);
        Mark(lv, "WBucketpos0", -15, 2.5f, -90);
        lv.bucketConfig = new[] { new BUCKETCONFIG { moveName = "WBucket0", moveDirectX = true, moveDistanceX = 3, moveSpeedX = 1 } };
        lv.doorsScale = new[] { new SCALEDOOR { door = Block(lv, "Door", 8, 5, 3, 0.4f), scaleSpeed = 2 } };
        return lv.gameObject;
    }

    // Gravity right, with a bucket off the path that flips colour every 2 s. Drag (170, -30).
    static GameObject RightWall()
    {
        LevelConfig lv = Level("RightWall", GRAVITY_DIRECT.Right);
        Mark(lv, "Wballpos0", 14, -3);
        Mark(lv, "WBucketpos0", 13.5f, 2.5f, 90);
        Mark(lv, "BBucketpos0", 4, -7);
        lv.chgClrBuckets = new[] { new BUCKETCHGCOLOR { chgBucketName = "BBucket0", chgTime = 2 } };
        Block(lv, "Post", 0, -6, 0.6f, 6);
        return lv.gameObject;
    }

    // Wind to the right and rocks falling on the far side. Drag (-40, -170).
    static GameObject Windy(GameObject rock)
    {
        LevelConfig lv = Level("Windy", GRAVITY_DIRECT.Down);
        lv.windPowerX = 2;
        Mark(lv, "Wballpos0", -12, -6);
        Mark(lv, "WBucketpos0", 1, -6);
        FallingObstacleCtrl falling = Scenes.Node("Falling", lv.transform, typeof(FallingObstacleCtrl)).GetComponent<FallingObstacleCtrl>();
        falling.fallingObj = new[] { new FallingObj { fallingObject = rock, beginFallTime = 1, PerTime = 2, fallingPosition = new Vector2(12, 11), rotateSpeed = 30 } };
        return lv.gameObject;
    }
}
