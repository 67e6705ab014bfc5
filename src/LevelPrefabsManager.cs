/*
 * Holds the ball, bucket and collider prefabs that LevelConfig creates, through a static instance.
 * If several exist, the first one to wake stays registered.
 */
using UnityEngine;

public class LevelPrefabsManager : MonoBehaviour
{
    public static LevelPrefabsManager instance;
    public GameObject whiteBallPrefab;
    public GameObject blackBallPrefab;
    public GameObject whiteBucketPrefab;
    public GameObject blackBucketPrefab;
    public GameObject circleCollider;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    void Start()
    {

    }

    void Update()
    {

    }
}
