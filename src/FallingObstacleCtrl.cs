/*
 * Spawns copies of configured falling objects on timers and destroys them once they leave the play
 * area. Each FallingObj entry first waits out its start delay, then spawns a copy at its position
 * every PerTime seconds, spun by its torque. Both delays are counted in frames using the current
 * frame rate, and nothing advances while the game manager blocks movement.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class FallingObj
{
	public GameObject fallingObject;
	public float beginFallTime;
	public float PerTime;
	public Vector2 fallingPosition;
	public float rotateSpeed;

	[HideInInspector]
	public int countTime;

	[HideInInspector]
	public int beginCountTime;
}

public class FallingObstacleCtrl : MonoBehaviour 
{
	public FallingObj[] fallingObj;

	private List<GameObject> fallList = new List<GameObject>();

	void Start ()
	{
		for (int i = 0; i < fallingObj.Length; i++)
		{
			fallingObj[i].countTime = 0;
			fallingObj[i].beginCountTime = 0;
		}
	}

	void Update ()
	{
		if (GamePlayManager.instance.objectCanMove == false)
		{
			return;
		}

		// Converts second-based settings into frame counts. At 0.02 s per frame this gives 50, so
		// a 1.5 s delay needs 75 frames.
		int framesPerSecond = (int)(1 / Time.deltaTime); 
		for (int i = 0; i < fallingObj.Length; i++)
		{
			// An entry still in its start delay is skipped; the other entries and the cleanup below
			// go on.
			if (fallingObj[i].beginCountTime < fallingObj[i].beginFallTime * framesPerSecond)
			{
				fallingObj[i].beginCountTime++;
				continue;
			}

			fallingObj[i].countTime++;
			if (fallingObj[i].countTime > fallingObj[i].PerTime * framesPerSecond)
			{				
				GameObject go = Instantiate(fallingObj[i].fallingObject, transform);
				go.name = "fallingO";
				go.transform.position = fallingObj[i].fallingPosition;
				fallingObj[i].countTime = 0;
				go.GetComponent<Rigidbody2D>().AddTorque(fallingObj[i].rotateSpeed);
				fallList.Add(go);
			}

		}

		for (int i = 0; i < fallList.Count; i++)
		{
			// An object is removed once it is two units beyond the left, right or bottom boundary;
			// the top is not checked.
			if (fallList[i].transform.position.y < -GameGlobal.instance.boundaryY - 2 || fallList[i].transform.position.x > GameGlobal.instance.boundaryX + 2 || fallList[i].transform.position.x < -GameGlobal.instance.boundaryX - 2)
			{
				Destroy(fallList[i]);
				fallList.RemoveAt(i);
			}
		}
	}

}
