/*
 * Flies a dart forward at 5 units/s on a level heading and removes it once it leaves the square
 * from -6.5 to 6.5 on x and z. It sets Player.dead within 0.4 units of the player.
 */
using UnityEngine;

public class Dart : MonoBehaviour
{
	public AudioClip hitSound;
	
	private Transform myTransform;
	private Transform playerTransform;
	
	void Start ()
	{
	   myTransform = transform;
	
       // Keeping only the yaw means the dart travels flat whatever tilt it spawned with.
       myTransform.eulerAngles = new Vector3(0,myTransform.eulerAngles.y,0);	
	}
	
	
	void Update ()
	{
     // No movement happens until the player has been found on an earlier frame.
     if (!playerTransform){
		    playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
		}
		else
		{		
           myTransform.Translate(Vector3.forward*Time.deltaTime*5);
		
	       if (myTransform.position.x <= -6.5f || myTransform.position.x >= 6.5f)
		      Destroy(gameObject);
		
		   if (myTransform.position.z <= -6.5f || myTransform.position.z >= 6.5f)
		    Destroy(gameObject);
		
		   if (Vector3.Distance(playerTransform.position, myTransform.position) < 0.4f)
		   {
		      if (hitSound)
                       GetComponent<AudioSource>().PlayOneShot(hitSound);
		
		 	  Player.dead = true;
			  Destroy(gameObject);
		   }
	   }
   }
}
