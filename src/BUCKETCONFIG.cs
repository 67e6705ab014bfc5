/*
 * Serializable per-axis movement settings (speed, distance, direction flag), plus Inspector-hidden
 * runtime fields for the transform, counters and start position.
 */
using UnityEngine;

[System.Serializable]
public class BUCKETCONFIG 
{
	public string moveName;
	public float moveSpeedX;
	public float moveSpeedY;
	public float moveDistanceX;
	public float moveDistanceY;
	public bool  moveDirectX;
	public bool moveDirectY;

	[HideInInspector]
	public Transform  moveTransform;

	[HideInInspector]
	public float  CntX;
	[HideInInspector]
	public float  CntY;
	[HideInInspector]
	public Vector2 position0;

}
