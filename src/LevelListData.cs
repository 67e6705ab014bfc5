using UnityEngine;

/// <summary>
/// Level list data.
/// 关卡的数据类，因为关卡简单，所以UI和数据是一起的。
/// </summary>
public class LevelListData : MonoBehaviour {

    /// <summary>
    /// 关卡序号
    /// </summary>
    public int index;

    /// <summary>
    /// 是否已锁定
    /// </summary>
    public bool isLocked;
}
