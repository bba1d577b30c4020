/*
 * Drops a boulder under its own gravity and bounces it off layer-8 ground three times, with sound,
 * dust and camera shake at each bounce. After that it rolls along its local backward axis while
 * the child mesh spins to match. Each frame Update casts a ray downward to choose airborne or
 * grounded handling, then moves by yVel in world space and by zVel in local space. It sets
 * Player.dead when within 0.5 units of the player and destroys itself below y -20.
 */
using UnityEngine;

public class Boulder : MonoBehaviour
{
	public AudioClip impactSound;
	public GameObject particle;
	public float rayDistance;
	
	private GameObject rollingSound;

	private Transform myTransform;
	private Transform playerTransform;
	private Transform mesh;
	
	private float yVel;
	private float zVel;
	private float wait;
	private int bounces;
	
	private LayerMask layerMask;
	
	void Start ()
	{
	    myTransform = transform;
		
		mesh = transform.Find("Mesh");
		mesh.Rotate(Vector3.forward*90);
		
		rollingSound = transform.Find("RollingSound").gameObject;
		rollingSound.SetActive(false);
		
		layerMask = 1 << 8;
	}
	
	
	void Update()
	{
		if (!Physics.Raycast(myTransform.position,-Vector3.up,rayDistance,layerMask))
		{
			rollingSound.SetActive(false);
			
		    // Gravity of 8 units/s² that stops adding speed once yVel reaches -10; falling from
		    // rest takes about 1.25 seconds to get there.
		    if (yVel > -10)
			 yVel -= Time.deltaTime*8;
			
             if (bounces == 3)
             {
               // Once rolling, any airborne frame shrinks forward speed by 15%, so leaving the
               // ground slows the boulder sharply.
               zVel *= 0.85f;
             }			 
		}
		else
		{
			if (wait > 0){
		        wait -= Time.deltaTime;
		    }
		    else
		    {
		      // Reverses and halves vertical speed: landing at -10 sends it back up at 5.
		      yVel = -yVel*0.5f;
			
              if (bounces < 3)
              {
			    // For 0.05 s after a bounce, grounded frames only count down, so yVel is not
			    // reversed again while the boulder is still within ray range.
			    wait = 0.05f;
                bounces ++;			  
			
			    if (impactSound)
                       GetComponent<AudioSource>().PlayOneShot(impactSound);
		
			    if (particle)
                       Instantiate(particle, myTransform.position - Vector3.up*0.5f, myTransform.rotation);
			
			    // The third bounce uses a lighter shake and starts the rolling loop instead of the
			    // stronger bounce shake.
			    if (bounces == 3 && rollingSound)
                {
				  rollingSound.SetActive(true);
				  CameraControl.shake = true;
			      CameraControl.shakeTime = 0.25f;
                  CameraControl.shakeDistance = 0.002f;
			    }
			    else
			    {
				CameraControl.shake = true;
			    CameraControl.shakeTime = 0.25f;
                CameraControl.shakeDistance = 0.005f;
			    }

              }
              else
              {
                // After the third bounce vertical motion stops and zVel grows backward at 5
                // units/s² until it nears -5.
                yVel = 0;
			 		 
			    if (zVel > -5)
				  zVel -= Time.deltaTime*5;
              }		  
		    }
		}
		
        myTransform.Translate(Vector3.up*Time.deltaTime*yVel,Space.World);		
        myTransform.Translate(Vector3.forward*Time.deltaTime*zVel);
        
        // Spin rate follows zVel, so the mesh turns 80 degrees for each unit travelled.
        mesh.Rotate(-Vector3.up*Time.deltaTime*zVel*80);			
		
 	   if (myTransform.position.y <= -20)
          Destroy(gameObject);
		
		if (!playerTransform){
		    playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
		}
		else
		{
		   if (Vector3.Distance(playerTransform.position, myTransform.position) < 0.5f)	
		      Player.dead = true;
		}	
	}
}
