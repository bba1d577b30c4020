/*
 * Makes a scarab wander over tiles. Each frame it raycasts down; with nothing beneath it, it
 * tumbles and drops, and it is destroyed below y -20. Otherwise it finishes any turn in progress,
 * walks while a tile lies 0.6 units ahead, and at an edge pauses briefly before picking a new
 * random turn.
 */
using UnityEngine;

public class Scarab : MonoBehaviour 
{
	private int dir;
	private LayerMask layerMask;
	private Transform myTransform;
	private float wait;
	private float turnWait;
	
	void Start ()
	{
		myTransform = transform;
		layerMask = 256;
		
		// Starting with a turn gives a random initial heading.
		ChangeDirection();
	}
	
	void Update ()
	{
		// If the Scarab has no tile, he must fall until off screen
        if (!Physics.Raycast(myTransform.position, -Vector3.up, 2, layerMask))
		{
			myTransform.Rotate (-Vector3.left * Time.deltaTime * 50.0f);
			myTransform.Translate (-Vector3.up * Time.deltaTime * 5, Space.World);
		}
		// Turning or walking
		else if (turnWait > 0)
		{
			turnWait -= Time.deltaTime;
			// Turning at 100 degrees per second for 0.5 to 1 s rotates 50 to 100 degrees.
			myTransform.Rotate (Vector3.up * 100.0f * Time.deltaTime * dir);
		}
        else if (Physics.Raycast(myTransform.position + myTransform.forward * 0.6f, -Vector3.up, 2, layerMask))
		{
			myTransform.Translate (Vector3.forward * Time.deltaTime);
		}
		else if (wait > 0)
		{
			wait -= Time.deltaTime;
		}
	    else
	    {
	    	ChangeDirection();
	    }
		
		if (myTransform.position.y <= -20) 
		{
        	Destroy(gameObject);
        }
	}
	
	// Only choose between left and right
	private void ChangeDirection ()
	{
		turnWait = Random.Range (0.5f, 1.0f);
		wait = Random.Range (0.1f, 0.2f);
		// The integer Random.Range excludes its maximum, so this gives 0 or 1, and 0 becomes -1
		// for a left turn.
		dir = Random.Range (0, 2);
		
		if (dir == 0)
		{
			dir = -1;
		}
	}
}
