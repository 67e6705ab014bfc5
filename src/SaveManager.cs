/*
 * A lazily created singleton, not a component, that holds per-level star data from StarData.json
 * in streaming assets. Load and GetStarData read the file synchronously through System.IO.
 * LoadStarForAndroid only starts a WWW request, which the GetStarData component checks each frame
 * and copies into StarDatas before setting StarDone.
 */
using System.IO;
using System.Text;
using UnityEngine;

public class SaveManager
{
    private static SaveManager _instance;
    public WWW wwwStars;
    public bool StarDone;
    /// <summary>
    /// One slot per level; each stays null until the star file has been loaded.
    /// </summary>
    public StarData[] StarDatas = new StarData[Constants.LEVEL_NUM];

    private SaveManager()
    {
    }

    public static SaveManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SaveManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 以json档案格式读取角色资料
    /// </summary>
    /// <param name="name">档名</param>
    /// <returns>读取数据</returns>
    public static byte[] Load(string name)
    {
        try
        {
            // Reads from the platform's streamingAssetsPath. A missing file or a read error
            // returns null instead of throwing.
            string filePath = Application.streamingAssetsPath + "/" + name;
            if (File.Exists(filePath))
            {
                return File.ReadAllBytes(filePath);
            }
            return null;
        }
        catch (System.Exception ex)
        {
            Debug.Log("file coldnot be read:" + ex.Message);
            return null;
        }
    }
    /// <summary>
    /// Android streamingAssetsPath read file
    /// </summary>
    /// <param name="name"></param>
    public void LoadStarForAndroid(string name)
    {
        string filePath = Application.streamingAssetsPath + "/" + name;
        // On Android the streaming assets sit inside the APK, where File cannot read them, so a
        // WWW request is used. Callers must wait until isDone before reading bytes.
        wwwStars = new WWW(filePath);
    }
    public static StarData[] GetStarData(string fileName)
    {
        byte[] data = Load(fileName);
        if (data != null)
        {
            string json = Encoding.UTF8.GetString(data);
            StarData[] starDatas = JsonHelper.FromJson<StarData>(json);
            return starDatas;
        }
        else
        {
            Debug.Log("---- stream is None");
            return null;
        }
    }
}
/// <summary>
/// One level's star values, deserialized from the JSON array through JsonHelper.
/// </summary>
[System.Serializable]
public class StarData
{
    public System.Collections.Generic.List<int> star = new System.Collections.Generic.List<int>();
}
