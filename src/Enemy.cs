/*
 * Runs five enemy behaviours chosen by enemyType: a spider bobbing between heights 1 and 3, a
 * circling bat, a mummy that wakes and walks once it faces the player, an ancient that patrols
 * until it sees the player and then charges, and a ghost that drifts toward the player. Start sets
 * per-type height, animation speeds and timers. Update does nothing until GameLogic.hasStarted,
 * kills the player on contact within 0.5 units, then runs the branch for the type. The mummy and
 * the ancient act only once GameLogic.exitActive is set; they fall when they walk off ground and
 * are destroyed below y -20.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public enum EnemyType {Spider = 1, Bat = 2, Mummy = 3, Ancient = 4, Ghost = 5}
   
    public EnemyType enemyType = EnemyType.Spider;
    /// <summary>
    /// For spiders dir sets the starting direction; for bats its sign and size scale the turning
    /// rate.
    /// </summary>
    public int dir;
	public AudioClip soundA;
	public AudioClip soundB;
	
	[HideInInspector]
    public bool activated;
	
	 private LayerMask layerMask;
     private Transform myTransform;
	 private Transform playerTransform;
	 private Transform tomb;
	 private Transform mesh;
	 private float wait;
	 private float turnWait;
	 private Quaternion rotation;
	 private bool walking;
	 private bool turned;
	 private bool died;
	 private bool waited;
	 private Vector3 startPos;
	
	void Start ()
	{
	   myTransform = transform;
	
	   switch (enemyType)
	   {
	     case EnemyType.Spider:
	         wait = 1;
	         mesh = transform.Find("Spider");
	         myTransform.Rotate(Vector3.forward*Random.Range(0,360));
		  // dir 1 starts the spider high at 3, from where it drops; any other value starts it low at
		  // 1, from where it climbs.
		  if (dir == 1)
              myTransform.position = new Vector3(myTransform.position.x, 3, myTransform.position.z);	
	      else
	          myTransform.position = new Vector3(myTransform.position.x, 1, myTransform.position.z);
	        break;
	     case EnemyType.Bat:
	         myTransform.position = new Vector3(myTransform.position.x, 1, myTransform.position.z);
	         mesh = transform.Find("Bat");
		 mesh.GetComponent<Animation>()["Default Take"].speed = 2;
	        break;
	     case EnemyType.Mummy:
	         layerMask = 1 << 8;
		  tomb = transform.Find("Tomb");
		  mesh = transform.Find("Mesh"); 
		  mesh.GetComponent<Animation>()["WakeUp"].speed = 0.25f;
		  mesh.GetComponent<Animation>()["Walk"].speed = 0.25f;
		  mesh.gameObject.SetActive(false);
	
		  // Unparenting the tomb leaves it in place while the mummy moves away.
		  tomb.parent = null;
	        break;
	     case EnemyType.Ancient:
	         wait = 2;
	         layerMask = 1 << 8;
             // A point half a unit ahead of the spawn, which the ancient turns back toward after
             // it reaches an edge.
             startPos = myTransform.position + 	myTransform.forward*0.5f;	 
		  mesh = transform.Find("Mesh"); 
		  mesh.GetComponent<Animation>()["Idle"].speed = 0.25f;
		  mesh.GetComponent<Animation>()["Walk"].speed = 0.25f;
		  mesh.GetComponent<Animation>()["Charge"].speed = 0.75f;
		  mesh.GetComponent<Animation>()["Prepare"].speed = 0.4f;
	        break;
	     case EnemyType.Ghost:
	         transform.Find("Ghost").GetComponent<Animation>()["Idle"].speed = 0.1f;
	       break;
		}
	}

	void Update ()
	{
	  if (!GameLogic.hasStarted)
		  return;
	  
	  // The first frame after the start only looks up the player and returns, so the later
	  // branches can use playerTransform.
	  if (!playerTransform){
		    playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
		    return;
		}
		else
		{
		  if (Vector3.Distance(playerTransform.position, myTransform.position) < 0.5f)	
		        Player.dead = true;
		}
		
	  switch (enemyType)
	  {
	   case EnemyType.Spider:
		    if (dir == 1)
			{
                 // Climbs at 1 unit/s after a 1-second pause; at the top it flips dir and plays
                 // the clip forward from its start.
                 if (myTransform.position.y < 3)	
                 {
		             if (wait > 0){
		                wait -= Time.deltaTime;
		              }
		              else
		                myTransform.Translate(Vector3.up*Time.deltaTime,Space.World);
	             }
		         else
		         {
			         dir = -1;			
			         wait = 1;
		             mesh.GetComponent<Animation>()["Default Take"].speed = 0.25f;
					 mesh.GetComponent<Animation>()["Default Take"].time = 0;
		             mesh.GetComponent<Animation>().Play();
		         }
		     }
		     else
			 {
                 if (myTransform.position.y > 1)	
                 {
		             if (wait > 0){
		                wait -= Time.deltaTime;
		              }
		              else
		                myTransform.Translate(-Vector3.up*Time.deltaTime,Space.World);
	             }
		         else
		         {
			         dir = 1;			       
			         wait = 1;
		             // At the bottom the same clip runs backward from its end, mirroring the
		             // change made at the top.
		             mesh.GetComponent<Animation>()["Default Take"].speed = -0.25f;
				     mesh.GetComponent<Animation>()["Default Take"].time = mesh.GetComponent<Animation>()["Default Take"].length;	
		             mesh.GetComponent<Animation>().Play();		
		         }	
		     }
	      break;
	   case EnemyType.Bat:
		      // GameLogic reads this flag when it starts its level sounds.
		      GameLogic.bats = true;
		      // Turns 50·dir degrees per second while moving forward 1 unit/s, so it flies in a
		      // circle; the sine term adds up to 0.2 units/s of vertical bob.
		      myTransform.Rotate(Vector3.up*Time.deltaTime*dir*50);
		
		      myTransform.Translate(new Vector3(0,Mathf.Sin(Time.time)*0.2f,1)*Time.deltaTime);		
	     break;
		
	   case EnemyType.Mummy:
	      if (!GameLogic.exitActive)		
		    return;
			
	         // Wakes only while facing the player within CanSeePlayer's 10° cone; activated stops
	         // it from waking twice.
	         if (CanSeePlayer() && !activated)
		     {
		       mesh.gameObject.SetActive(true);
		       activated = true;
			   wait = 2;
			
		       if (soundA)
	            GetComponent<AudioSource>().PlayOneShot(soundA);
		
		  	   tomb.GetComponent<Animation>()["Default Take"].speed = 0.25f;
		       tomb.GetComponent<Animation>().Play();	
		     
		       mesh.GetComponent<Animation>().Play("WakeUp");
		     }
		    
		     // Timeline after waking: 2 s of WakeUp, then walking is set and another 2 s pass; it
		     // moves from 4 s, and the tomb animation runs backward one second later, at 5 s.
		     if (activated)
		     {
		       if (wait > 0)
			   {
		          wait -= Time.deltaTime;
		       }
		       else if (!walking)
			   {
		          walking = true;
			      wait = 2;
		       }
		       else
		       {		
			      if (!turned)
			      {
				      if (turnWait < 1.0f)
					      turnWait += Time.deltaTime;
					  else
					  {
			             turned = true;
			          if (soundA)
	                   GetComponent<AudioSource>().PlayOneShot(soundA);
		
			             tomb.GetComponent<Animation>()["Default Take"].speed = -0.25f;
			             tomb.GetComponent<Animation>()["Default Take"].time = tomb.GetComponent<Animation>()["Default Take"].length;
		          	     tomb.GetComponent<Animation>().Play();	
					  }
			      }
			
			      mesh.GetComponent<Animation>().Play("Walk");
				
			      // The ray starts 0.3 units behind the centre, so the mummy keeps walking until
			      // its back passes the edge, then pitches at 50°/s and falls at 5 units/s.
			      if (Physics.Raycast(myTransform.position - myTransform.forward*0.3f,-Vector3.up,2.0f,layerMask))
			      {
				      myTransform.Translate(Vector3.forward*Time.deltaTime*0.2f);
              	  }
				  else
				  {
			         myTransform.Rotate(-Vector3.left*Time.deltaTime*50);
                     myTransform.Translate(-Vector3.up*Time.deltaTime*5,Space.World);
				  
		        	 // The died flag makes soundB play once per fall, not every frame.
		        	 if (!died)
			         {
				         died = true;
				         if (soundB)
	                     GetComponent<AudioSource>().PlayOneShot(soundB);
	                 }
                  }				  
               }					
		     }
	  break;
	  case EnemyType.Ancient:
	     if (!GameLogic.exitActive)		
		    return;	
		    
		    // Once activated: 1.5 s of Prepare, then walking is set with a 0.25 s pause and
		    // soundA, then it charges at 0.75 units/s until it runs off an edge.
		    if (activated)
			{
			   if (wait > 0)
			   {
		          wait -= Time.deltaTime;
		       }
		       else if (!walking)
			   {
		          walking = true;
			      wait = 0.25f;
				  
		           if (soundA)
	                   GetComponent<AudioSource>().PlayOneShot(soundA);
			   }
			   else
			   {
                  mesh.GetComponent<Animation>().Play("Charge");
				
			      if (Physics.Raycast(myTransform.position - myTransform.forward*0.3f,-Vector3.up,2.0f,layerMask))
			      {
				      myTransform.Translate(Vector3.forward*Time.deltaTime*0.75f);
              	  }
				  else
				  {
			         myTransform.Rotate(-Vector3.left*Time.deltaTime*50);
                     myTransform.Translate(-Vector3.up*Time.deltaTime*5,Space.World);
				  
		        	 if (!died)
			         {
				         died = true;
				         if (soundB)
	                     GetComponent<AudioSource>().PlayOneShot(soundB);
	                 }
                  }					 
			   }
			}	
			else
			{
               // Unactivated patrol: first it turns toward startPos while turnWait lasts, then it
               // walks forward at 0.25 units/s while ground lies 0.6 units ahead.
               if (turnWait > 0)
			   {
		          turnWait -= Time.deltaTime;
			      rotation = Quaternion.LookRotation(startPos - myTransform.position);
				  myTransform.rotation = Quaternion.Slerp (myTransform.rotation, rotation, Time.deltaTime*2.0f);
				
			      mesh.GetComponent<Animation>().Play("Idle");
			   }
			   else if (Physics.Raycast(myTransform.position + myTransform.forward*0.6f,-Vector3.up,2.0f,layerMask))
			   {
			      // Seeing the player during patrol cancels any turn and starts the 1.5 s Prepare
			      // before the charge.
			      if (CanSeePlayer() && !activated)
				  {
					  activated = true;
					  wait = 1.5f;
					  turned = true;
			 		  turnWait = 0;
			 		  mesh.GetComponent<Animation>().Play("Prepare");
					
				  }
				
                  if (wait > 0)
			      {
		             wait -= Time.deltaTime;
		          }	
				  else if (!activated)
					{
			            mesh.GetComponent<Animation>().Play("Walk");			
	                    myTransform.Translate(Vector3.forward*0.25f*Time.deltaTime);
				        // Walking clears turned, so the next edge can start another turn.
				        turned = false;
				    }			
             				  
			   }
			   else
			   {
			      // With no ground ahead it idles 3 s, then sets turnWait to 2.5 so the following
			      // frames turn it back toward startPos; turned stays set until walking resumes.
			      if (!waited)
			      {
				      wait = 3;
				      waited = true;
			          mesh.GetComponent<Animation>().Play("Idle");
			      }
                  if (wait > 0)
			      {
		             wait -= Time.deltaTime;
		          }	
				  else if (!turned)
				  {
					 turnWait = 2.5f;
			         turned = true;
					 waited = false;
				  } 			   
			   }
		    }			
	  break;		
	
	  case EnemyType.Ghost:
	    // The ghost freezes while the player is dead or falling.
	    if (Player.dead || Player.falling)
			    return;
			
		  // Turns smoothly toward the player and creeps forward at 0.1 units/s, so it follows
		  // slowly wherever the player goes.
		  rotation = Quaternion.LookRotation(playerTransform.position - myTransform.position);
			  myTransform.rotation = Quaternion.Slerp (myTransform.rotation, rotation, Time.deltaTime*5.0f);
		   
		  myTransform.Translate(Vector3.forward*Time.deltaTime*0.1f);
	  break;		
	}
	
  if (myTransform.position.y <= -20)
          Destroy(gameObject);
			
	}
	
	/// <summary>
	/// True when the player lies within 10° of the forward axis, at any distance and with nothing
	/// checked in between; a player straight ahead gives 0°, one directly beside it 90°.
	/// </summary>
	bool CanSeePlayer()
	{
	  if (Vector3.Angle(playerTransform.position - myTransform.position, myTransform.forward) <= 10)
	        return true;
		else
	        return false;
	}
}
