/*
 * Serializable door scaling settings, with Inspector-hidden runtime counter and X scale.
 */
using UnityEngine;

[System.Serializable]
public class SCALEDOOR 
{
	public GameObject door;
	public float      scaleSpeed;
	[HideInInspector]
	public float      CntX;
	[HideInInspector]
	public float      scaleX;
}
