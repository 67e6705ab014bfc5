/*
 * On start, restores ad weights saved in PlayerPrefs as JsonHelper array JSON when a save exists,
 * then shows the banner at the bottom through AdsManager.
 */
using UnityEngine;
using UnityEngine.UI;
using Chartboost = ChartboostSDK.Chartboost;
using CBLocation = ChartboostSDK.CBLocation;

public class BannerShow : MonoBehaviour {

    
	void Awake () {
        AdsManager adManager = AdsManager.instance;
	}


    private void Start()
    {
        if (PlayerPrefs.HasKey(AdsManager.AD_DIST_SAVE))
        {
            string strSave = PlayerPrefs.GetString(AdsManager.AD_DIST_SAVE);
            AdItem[] arr = JsonHelper.FromJson<AdItem>(strSave);
            AdsManager.instance.SetAdValue(arr);
        }
        AdsManager.instance.ShowADBanner(BannerAlign.BOTTOM_Y_0);
    }
}
