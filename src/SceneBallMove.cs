/*
 * Bounces a UI element up and down in repeating arcs above its starting anchored position.
 */
using UnityEngine;
public class SceneBallMove : MonoBehaviour 
{
	public float v;
	public float g;
	private float t;
	private Vector3  pos0;
	void  Start () 
	{

		pos0=gameObject.GetComponent<RectTransform>().anchoredPosition;

	}
	
	// Update is called once per frame
	void   Update () 
	{
		t=t+Time.deltaTime;

		// Height is v·t − g·t²; with v=10 and g=5 it drops below zero after t=2, which restarts
		// the arc.
		float tempY=v *t - (2 * g *t*t) /2;
		gameObject.GetComponent<RectTransform>().anchoredPosition=new Vector3(pos0.x,pos0.y+tempY,0);

		if(tempY<0)
		{
			t=0;
		}
	}
}
