/*
 * Serializable circular-motion settings, with an Inspector-hidden runtime object and counter.
 */
using UnityEngine;

[System.Serializable]
public class CIRCLEMOVE 
{
	public string moveName;
	public Vector2 centerPosition;
	public float radius;
	public float moveSpeed;
	public int moveDirect;

	[HideInInspector]
	public GameObject moveObj;


	[HideInInspector]
	public float  Cnt;
}
