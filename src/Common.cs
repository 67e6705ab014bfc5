/*
 * A lazily created singleton that holds a log flag and a system-language check. Its constructor
 * calls Init_Store, and AdsManager.instance reads it so that it is created along with the manager.
 */
using System;
using UnityEngine;


public class Common
{
    private static Common commonInstance;//单例
    public bool logOpen;

    private Common()
    {
        Init_Store();
    }

    public static Common instance
    {
        get
        {
            if (commonInstance == null)
            {
                commonInstance = new Common();
            }
            return commonInstance;
        }
    }

    //判断系统语言是否是中文
    public int isChineseLanguge()
    {
        string strChinese;
        // Goes through Java's Locale class via AndroidJavaClass, so it needs the Android runtime.
        // getDefault().getDisplayLanguage(Locale.US) names the language in English, so a Chinese
        // locale gives "Chinese" and returns 1; anything else returns 0.
        UnityEngine.AndroidJavaClass jc = new UnityEngine.AndroidJavaClass("java/util/Locale");
        UnityEngine.AndroidJavaObject jo_default = jc.CallStatic<UnityEngine.AndroidJavaObject>("getDefault");	//获取局部语言环境信息的可能选项
        UnityEngine.AndroidJavaObject jo_value = jc.GetStatic<UnityEngine.AndroidJavaObject>("US"); 			//获取局部语言环境信息值
        strChinese = jo_default.Call<string>("getDisplayLanguage", jo_value);								//获取显示系统语言
        if (strChinese.Equals("Chinese"))
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    //初始化Store商店
    private void Init_Store()
    {
    }
}
