/*
 * Lifts or lowers a cage by a random offset and gives it a random quarter turn, then rocks it
 * gently back and forth each frame.
 */
using UnityEngine;

public class Cage : MonoBehaviour
{
	private Transform myTransform;
	
	void Start ()
	{
	    myTransform = transform;
	
	    myTransform.Translate(Vector3.up*Random.Range(-1f,2f),Space.World);
        myTransform.Rotate(Vector3.up*Random.Range(0,4)*90,Space.World);		
	}
	
	void Update ()
	{
	    myTransform.Rotate(Vector3.left*0.025f*Mathf.Sin(Time.time));
	}
}
