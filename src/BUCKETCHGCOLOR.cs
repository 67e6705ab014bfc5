/*
 * Serializable pairing of a bucket name with a float change time.
 */
using UnityEngine;

[System.Serializable]
public class BUCKETCHGCOLOR
{
	public string chgBucketName;
	public float  chgTime;
}
