/*
 * Rotates its object about its local forward axis at 25 degrees per second.
 */
using UnityEngine;

public class Spin : MonoBehaviour
{
	private Transform myTransform;
	
	void Start ()
	{
		myTransform = transform;
	}
	
	void Update ()
	{
		myTransform.Rotate (Vector3.forward * 25.0f * Time.deltaTime);
	}
}
