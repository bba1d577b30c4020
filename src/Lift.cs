/*
 * Lowers the exit lift from y 5 to the floor once GameLogic.exitActive is set. It then waits for
 * the player to stand within 0.3 units of a point one unit above it, carries the player down to y
 * -5 and sets GameLogic.levelComplete. Each descent runs at 1.5 units/s, about 3.3 seconds for 5
 * units, with sounds and camera-shake requests.
 */
using UnityEngine;

public class Lift : MonoBehaviour
{
	private Transform myTransform;
	private Transform playerTransform;
	private Transform centerPosition;
	
	private GameObject sounds;
	
	void Start ()
	{
		sounds = transform.Find("Sounds").gameObject;
		sounds.SetActive(false);
		
		myTransform = transform;
		
		myTransform.position = new Vector3(myTransform.position.x, 5, myTransform.position.z);
		
		// The Center marker is parented to the lift so it stays one unit above it while the lift
		// moves.
		centerPosition = new GameObject("Center").transform;
		centerPosition.position = myTransform.position + Vector3.up;
		centerPosition.parent = myTransform;
	}
	
	void Update ()
	{
	  if (!playerTransform){
		    playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
		}
		else
		{
		 if (GameLogic.exitActive)
		 {
			if (!GameLogic.onLift)
			{
		      if (myTransform.position.y > 0)
		      {
		         myTransform.Translate(-Vector3.up*Time.deltaTime*1.5f,Space.World);
				 sounds.SetActive(true);   
		      
			     CameraControl.shake = true;
			     CameraControl.shakeTime = 0.1f;
                 CameraControl.shakeDistance = 0.002f;	
		
		      }
		     else
		     {
		   	  if (Vector3.Distance(playerTransform.position, centerPosition.position) < 0.3f)
		      {
                // Parenting the player makes it ride the lift down.
                playerTransform.parent = myTransform;
                GameLogic.onLift = true;
		      } 
			  
			  sounds.SetActive(false);
		     }
			}
			else if (myTransform.position.y > -5)
		    {
		     myTransform.Translate(-Vector3.up*Time.deltaTime*1.5f,Space.World);
			 sounds.SetActive(true);
			 
			 CameraControl.shake = true;
		   }
		   else
		   {
			 GameLogic.levelComplete = true;
			 
			 sounds.SetActive(false);
			 
			 CameraControl.shake = true;
			 CameraControl.shakeTime = 0.1f;
             CameraControl.shakeDistance = 0.002f;	
			
			 // Removing only this component stops Update from setting levelComplete again; the
			 // lift object stays.
			 Destroy(this);
		   }
		 }
	   }
	}
}
