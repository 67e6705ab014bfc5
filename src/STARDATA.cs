/*
 * Serializable holder for a single integer field, star3.
 */
using UnityEngine;

[System.Serializable]
public class STARDATA 
{
	
	public int star3;
}
