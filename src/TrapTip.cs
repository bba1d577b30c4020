/*
 * Kills the player once the player comes within 0.5 units of this object, finding the player by
 * tag on first use.
 */
using UnityEngine;

public class TrapTip : MonoBehaviour {

	Transform myTransform;
	Transform playerTransform;

	void Start () {
	
		myTransform = transform;
	
	}

	void Update () {

		if (!playerTransform)
			playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
		else {
			if (Vector3.Distance(playerTransform.position, myTransform.position) < 0.5f)
				Player.dead = true;
		}
	}
}
