/*
 * Sets the attached camera's background color and its near and far clip planes at start.
 */
using UnityEngine;

public class TitleCamera : MonoBehaviour
{
	void Start () 
	{
		GetComponent<Camera>().backgroundColor = new Color(0.04f, 0.025f, 0.01f);
		GetComponent<Camera>().farClipPlane = 100.0f;
		GetComponent<Camera>().nearClipPlane = 0.4f;	
	}
}
