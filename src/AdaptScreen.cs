/*
 * Runs once on Awake to fit the UI and cameras against a 1334x750 design. When the screen is
 * relatively taller than the design, the canvas matches width and every camera's view is enlarged
 * by the aspect ratio. Otherwise the canvas matches height and the cameras are left alone.
 */
using UnityEngine;

//模拟器只支持16：9，竖版窗口。故无法模拟21：9下，UI是否适配高度。建议真机查看。

public class AdaptScreen : MonoBehaviour
{
    public Camera[] orthographicsCamera;    //正交相机
    public Camera[] perspectiveCamera;      //透视相机
    public UnityEngine.UI.CanvasScaler canvasScaler;//角试图适配
    // Use this for initialization

    void Awake()
    {
        float designResolutionWidth = 1334;	//UI界面宽
        float designResolutionHeigh = 750;	//UI界面高
        float screenWidth = 0.0f;	//屏幕宽
        float screenHeight = 0.0f;		//屏幕高
        float matchValue = 0;
        screenWidth = Screen.width;
        screenHeight = Screen.height;
        UnityEngine.Debug.LogFormat("--{0},{1}", screenWidth, screenHeight);
        float designAspect = designResolutionHeigh / designResolutionWidth;		//设计相机宽高比值
        float screenAspect = screenHeight / screenWidth;
        if (screenAspect > designAspect)
        {
            // Example: a 4:3 screen such as 2048x1536 gives screenAspect 0.75 against about 0.562.
            // That makes matchValue about 0.75, and the orthographic size becomes 0.75/0.562*10,
            // about 13.3.
            matchValue = designAspect / screenAspect;
        }
        if (matchValue == 0)		//全面屏 或者无刘海
        {
            canvasScaler.matchWidthOrHeight = 1;
        }
        else
        {
            canvasScaler.matchWidthOrHeight = 0;
            for (int i = 0; i < orthographicsCamera.Length; i++)
            {
                 orthographicsCamera[i].orthographicSize = screenAspect /designAspect * 10;
            }
            for (int i = 0; i < perspectiveCamera.Length; i++)
            {
                // On devices reported as iPhone X the field of view is set to 70 outright.
                // AdBridge reports false, so the ratio branch is the one taken.
                if (AdBridge.instance.isIphoneXDevice())
                {
                    perspectiveCamera[i].fieldOfView = 70;
                }
                else
                {
                    perspectiveCamera[i].fieldOfView = perspectiveCamera[i].fieldOfView * (screenAspect / designAspect);
                }
            }
        }
    }
}
