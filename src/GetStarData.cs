/*
 * Starts an asynchronous WWW read of StarData.json in Awake. It then checks the request each frame
 * until it finishes, parses the UTF-8 JSON into StarData entries, copies them into
 * SaveManager.StarDatas and sets StarDone so that checking stops.
 */
using UnityEngine;

/// <summary>
/// 获取需要的关卡数据
/// </summary>
public class GetStarData : MonoBehaviour
{
    void Awake()
    {
        string name = "StarData.json";
        SaveManager.instance.LoadStarForAndroid(name);
    }
    void Update()
    {
        if (!SaveManager.instance.StarDone)
        {
            if (SaveManager.instance.wwwStars.isDone)
            {
                byte[] data = SaveManager.instance.wwwStars.bytes;
                // If the request returns no bytes, StarDone stays false and the check repeats on
                // every later frame.
                if (data != null)
                {
                    string json = System.Text.Encoding.UTF8.GetString(data);
                    StarData[] _starDatas = JsonHelper.FromJson<StarData>(json);
                    // Entries are copied by position, so file entry i becomes the star data for
                    // level i.
                    for (int i = 0; i < _starDatas.Length; i++)
                    {
                        SaveManager.instance.StarDatas[i] = _starDatas[i];
                    }
                    SaveManager.instance.StarDone = true;//跳出
                }
            }
        }
    }
}
