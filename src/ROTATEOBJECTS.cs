/*
 * Serializable settings pairing an object with a rotation speed and integer direction.
 */
using UnityEngine;
[System.Serializable]
public class ROTATEOBJECTS 
{
	public GameObject  rotateObj;

	public float       rotateSpeed;
	public int         rotateDirect;
}
