/*
 * On Start, fetches remote ad settings for this app's name, channel and ad version, saves them in
 * PlayerPrefs and hands the parsed items to the ad manager; on failure only the error is logged.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;

public class ZenRequest : MonoBehaviour
{
    public string baseUrl = "https://zen.adconfig.example";

    IEnumerator GetRequest()
    {
        string str = string.Format("{0}/client/versionitem/{1}/{2}/{3}", baseUrl,
                Configuration.APP_NAME, Configuration.CHANNEL, Configuration.AD_VERSION);
        Debug.Log(str);

        DownloadHandlerJson downloader = new DownloadHandlerJson();
        UnityWebRequest www = new UnityWebRequest(str, UnityWebRequest.kHttpVerbGET);
        www.downloadHandler = downloader;

       

        yield return www.SendWebRequest();


        if (www.isNetworkError || www.isHttpError) {
            Debug.Log("zen request error "+ www.error);
        }
        else {
            Debug.Log("zen request success");
            string jsonStr = DownloadHandlerJson.GetContent(www);
            // The response is wrapped as an Items array, the form passed to JsonHelper.FromJson
            // below, so a single-object response becomes a one-element array.
            jsonStr = "{\"Items\":[" + jsonStr + "]}";
            Debug.Log(jsonStr);

            PlayerPrefs.SetString(AdsManager.AD_DIST_SAVE, jsonStr);

            AdItem[] items = JsonHelper.FromJson<AdItem>(jsonStr);
            AdsManager.instance.SetAdValue(items);

        }
        www.Dispose();
    }

    void Start()
    {
        StartCoroutine(GetRequest());

        
    }

    void Update()
    {

    }

}
