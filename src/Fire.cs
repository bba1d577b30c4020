/*
 * Flickers a flame by randomising its scale and yaw again about every 0.01 s, and hides it once
 * the player is dead.
 */
using UnityEngine;

public class Fire : MonoBehaviour
{
    private float frameWait;
	
	private Transform myTransform;
	
	void Start ()
	{
		myTransform = transform;
	}
	
	
	void Update ()
	{
	  if (Player.dead)
	  {
          GetComponent<Renderer>().enabled = false;
		  return;
	   }	
		
      // frameWait must build past 0.01 s before each new shape, so at high frame rates several
      // frames share one shape.
      if (frameWait < 0.01f)
  	   {
		  frameWait += Time.deltaTime;
	   }
	   else
	   {
		   frameWait = 0;
	       // Z gets the larger 2–2.5 range, and the fixed 270° pitch keeps the flame pointing the
	       // same way while only its yaw changes.
	       myTransform.localScale = new Vector3(Random.Range(0.8f,1.5f),Random.Range(0.8f,1.5f),Random.Range(2,2.5f));
           myTransform.eulerAngles = new Vector3(270,Random.Range(0f,360f),0);	
	   }
	   
       GetComponent<Renderer>().enabled = true;
	}
}
