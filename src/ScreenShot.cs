using UnityEngine;

/// <summary>
/// Saves a screenshot while Space is held.
/// </summary>
public class ScreenShot : MonoBehaviour 
{
	private int   index;
	private int   screenWidth;
	private int   screenHight;
	// Use this for initialization
	void Start () 
	{
		index=0;
		// Size is captured once, so file names keep the starting size after a resize.
		screenWidth=Screen.width;
		screenHight=Screen.height;

	}
	
	// Update is called once per frame
	void Update () 
	{
		// GetKey is true on every held frame, so holding Space writes one file per frame.
		if(Input.GetKey(KeyCode.Space))
		{
			string name=screenWidth+"x"+screenHight
				+"_screenshot_"+index+".png";
			ScreenCapture.CaptureScreenshot(name);
			// The index keeps names unique, for example "1080x1920_screenshot_0.png", then 1.
			index++;
		}
	}
}
