/*
 * Gives a corpse a random roll and, if layer-8 ground lies within 2 units below, parents it to
 * that ground so it moves with it.
 */
using UnityEngine;

public class Corpse : MonoBehaviour
{
   private LayerMask layerMask;
   
   private Transform myTransform;
   
   private RaycastHit hit;
   
   void Start ()
   {
	   myTransform = transform;
		
       layerMask = 1 << 8;
		
	   myTransform.Rotate(Vector3.forward*Random.Range(0,360));
	
       if (Physics.Raycast(myTransform.position,-Vector3.up,out hit,2.0f,layerMask))
	   {
          myTransform.parent = hit.transform;
       }
   }
}
