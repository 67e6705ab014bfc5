/*
 * Each frame, moves this object to the assigned ball's current position.
 */
using UnityEngine;

public class ColliderFollow : MonoBehaviour
{

    [HideInInspector]
    public GameObject ball;

	void Start ()
    {
	    
	}
	
	void Update ()
    {
        transform.position = ball.transform.position;
	}
}
