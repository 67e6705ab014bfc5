using UnityEngine;

/// <summary>
/// Settings for an object that oscillates along X and/or Y. The hidden fields are runtime state
/// that LevelConfig fills in.
/// </summary>
[System.Serializable]
public class DATACONFIG//上下左右滚动的物品数据配置
{
    public GameObject moveObj;
    public float moveSpeedX;
    public float moveSpeedY;
    public float moveDistanceX;
    public float moveDistanceY;
    public bool moveDirectX;
    public bool moveDirectY;
    [HideInInspector]
    public Transform moveTransform;
    [HideInInspector]
    public float CntX;
    [HideInInspector]
    public float CntY;
    [HideInInspector]
    public Vector2 position0;
}
