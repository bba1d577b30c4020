/*
 * Turns its object about its own vertical axis at 25 degrees per second, in the negative
 * direction.
 */
using UnityEngine;

public class TitleSpin : MonoBehaviour
{
	private Transform myTransform;
	
	void Start ()
	{
		myTransform = transform;	
	}
	
	void Update ()
	{
		myTransform.Rotate (-Vector3.up * 25.0f * Time.deltaTime);	
	}
}
