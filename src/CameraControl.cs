/*
 * Drives the camera: it sets fog and clipping, fades a black quad in and out, follows the player
 * from the player's child "Target" point, and shakes on request. Other scripts ask for a shake by
 * setting the static shake, shakeTime and shakeDistance, and LateUpdate starts the Shake coroutine
 * whenever shake is true. currentAlpha is the fade's opacity, from 1 (black) to 0 (clear); it also
 * sets the audio listener volume and is read by GameLogic's intro text. On the title screen a set
 * loadLevel flag fades to black and then loads a level.
 */
using UnityEngine;
using System.Collections;

public class CameraControl : MonoBehaviour
{
   public AudioClip rumbleSound;
   public bool onTitle;
   
   static public bool loadLevel;
   static public bool shake;
   static public float shakeTime;
   static public float shakeDistance;
    
   static public float currentAlpha;
   
   private Transform myTransform;
   private Transform playerTransform;
   private Transform targetPosition;
   
   private GameObject fadeQuad;
   private Material fadeMaterial;

   private float quakeWait;
   private float startTime;
   private float rumbleLength;
   private float wait;
   
   private Color fogColor;
		
   void Start ()
   {
	   loadLevel = false;
	
	   myTransform = transform;
	   if (rumbleSound)
	      rumbleLength = rumbleSound.length;
	   quakeWait = Random.Range(30f,120f);
	   fadeQuad = transform.Find("Fade").gameObject;
	   // Scenes start fully black so the fade-in below can reveal them.
	   currentAlpha = 1;
	   fadeMaterial = fadeQuad.GetComponent<Renderer>().material;

       fogColor = new Color(0.04f,0.025f,0.01f,1.0f);
	   
	   GetComponent<Camera>().backgroundColor = fogColor;
	   GetComponent<Camera>().farClipPlane = 100;
       GetComponent<Camera>().nearClipPlane = 0.4f;
	
       RenderSettings.fog = true;
       RenderSettings.fogMode = FogMode.Linear;
       RenderSettings.fogStartDistance = 0;
       RenderSettings.fogEndDistance = 9;
       RenderSettings.fogColor = fogColor;

       RenderSettings.ambientLight = new Color(0.5f,0.5f,0.5f,1.0f);
   }

   void LateUpdate ()
   {
       AudioListener.volume = 1.0f - currentAlpha;
	
	 if (onTitle)
	 {
	     if (loadLevel)
	     {	  
		    // At 0.5 per second a full fade from 0 to 1 takes two seconds before the level loads.
		    if (currentAlpha < 1.0f)
		    { 
		       currentAlpha += Time.deltaTime*0.5f;
               fadeMaterial.color = new Color(0,0,0,currentAlpha);	   
		    }
		    else
		    {
		       Application.LoadLevel(Title.difficultySelected + Title.levelSelected);
		    }    
	     }
	     else
	     {
		   wait += Time.deltaTime;
		
		   // Holding the fade for the first half second keeps the scene black briefly after
		   // loading.
		   if (currentAlpha > 0 && wait > 0.5f)
		   {
	         currentAlpha -= Time.deltaTime*0.5f;
             fadeMaterial.color = new Color(0,0,0,currentAlpha);
		   }
	     }
	 }
     else
	 {	  
	   // The first frame only finds the player and snaps to its Target, so the later steps never
	   // run with null transforms.
	   if (!playerTransform){
		 playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
         targetPosition = playerTransform.Find("Target");
		 myTransform.position = targetPosition.position;
		 return;
		}
		else
		{
	       if (!Player.dead && !GameLogic.onLift)
	       {
	          myTransform.LookAt(playerTransform.position + Vector3.up*0.5f);
              myTransform.position = Vector3.Lerp(myTransform.position, targetPosition.position + Vector3.up, Time.deltaTime*2);
	          // Keeps the look direction from LookAt but takes the up axis from the player, so the
	          // camera rolls with the player.
	          myTransform.rotation = Quaternion.LookRotation(myTransform.rotation*Vector3.forward,playerTransform.rotation*Vector3.up);
	
		      wait += Time.deltaTime;
		
		      if (currentAlpha > 0 && wait > 0.5f)
		      {
	            currentAlpha -= Time.deltaTime*0.5f;
                fadeMaterial.color = new Color(0,0,0,currentAlpha);
		      }	
	       }
	       else
	       {
		      // While the player is dead or on the lift, the camera fades to black and returns
		      // early, so no quake starts and no shake coroutine begins.
		      if (currentAlpha < 1.0f)
		      {
		         currentAlpha += Time.deltaTime*0.5f;
                 fadeMaterial.color = new Color(0,0,0,currentAlpha); 	  
		      }				
				return;
	       }		   
		}
		
	    if (quakeWait > 0)	
		{
          quakeWait -= Time.deltaTime;
		}
		else
		{
		  // A random quake every 30 to 120 seconds shakes for the length of the rumble clip.
		  quakeWait = Random.Range(30f,120f);
		  shakeTime = rumbleLength;
          shakeDistance = 0.05f;
	      shake = true;
		  
		  if (rumbleSound)
		     GetComponent<AudioSource>().PlayOneShot(rumbleSound);
		}
		
	    if (shake)
			StartCoroutine (Shake());		
	 }
  }
	
  IEnumerator Shake() 
  {
    startTime = Time.time;
    // Clearing the flag first means one request starts only one coroutine.
    shake = false;
	 
    while (Time.time <  startTime + shakeTime)
    {
      myTransform.position = myTransform.position + Random.insideUnitSphere*shakeDistance;
      // Strength decays by 0.5% each frame on the shared static itself, so a later request that
      // sets only shake reuses the reduced value.
      shakeDistance *= 0.995f;
	  
      yield return 0;
    }	
  }	
}
