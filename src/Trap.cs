/*
 * One MonoBehaviour drives seven kinds of trap, chosen by trapType. Start places and orients each
 * kind according to dir. Update animates it each frame once GameLogic.hasStarted is set, and
 * Activate reverses dir and fires the projectile, sound and particle effects. Swing, Press and
 * Spinning move only while GameLogic.exitActive is set, Spikes ease toward the height that dir
 * selects, and BearTrap waits for the player. Both dir and activated are shared between Update and
 * Activate, so an Activate call changes how the next Update behaves.
 */
using UnityEngine;

public class Trap : MonoBehaviour {
   
	public enum TrapType {
		Swing = 1,
		Press = 2,
		Boulder = 3,
		Dart = 4,
		Spikes = 5,
		Spinning = 6,
		BearTrap = 7,
	}

	public TrapType trapType = TrapType.Swing;

	public bool activated;

	/// <summary>
	/// Used as a sign. Start and Update test dir == 1 and treat any other value as the opposite
	/// direction, and Spinning multiplies its turn speed by it.
	/// </summary>
	public int dir;

	public Transform effectOffset;

	public GameObject projectile;
	public GameObject particle;
	public AudioClip sound;

	Transform myTransform;
	GameObject tip;
	GameObject mesh;

	Transform playerTransform;

	bool played;

	/// <summary>
	/// For Swing this is the rotation per frame in degrees, from 1 to 2. For Press it is the
	/// seconds of pause left before the next move.
	/// </summary>
	float wait;

	LayerMask layerMask;

	RaycastHit hit;
	

	void Start () {

		myTransform = transform;

		switch(trapType) {
		
		case TrapType.Swing:

			myTransform.position = new Vector3(myTransform.position.x, 2.2f, myTransform.position.z);
			myTransform.Rotate(new Vector3(0f, (dir * 180), -120f));
			wait = Random.Range(1f, 2f);

			break;

		case TrapType.Press:

			wait = 1f;

			if (dir == 1)
				myTransform.position = new Vector3(myTransform.position.x, 3f, myTransform.position.z);
			else
				myTransform.position = new Vector3(myTransform.position.x, 1f, myTransform.position.z);

			break;

		case TrapType.Boulder:

			myTransform.position = new Vector3(myTransform.position.x, 3f, myTransform.position.z);

			break;

		case TrapType.Spikes:

			tip = transform.Find("Tip").gameObject;

			if (dir == 1)
				myTransform.position = new Vector3(myTransform.position.x, 0f, myTransform.position.z);
			else {
				myTransform.position = new Vector3(myTransform.position.x, -1f, myTransform.position.z);
				tip.SetActive(false);
			}
			break;

		case TrapType.Spinning:

			tip = transform.Find("Tip").gameObject;
			tip.SetActive(false);

			break;
		case TrapType.BearTrap:

			// Layer 8 only: a downward ray of 2 units parents the bear trap to the object below
			// it, so the trap moves with that object.
			layerMask = 1 << 8;

			if (Physics.Raycast(myTransform.position, -Vector3.up, out hit, 2f, layerMask))
				myTransform.parent = hit.transform;

			layerMask = ~layerMask;

			mesh = transform.Find("Mesh").gameObject;

			myTransform.Rotate(Vector3.up * Random.Range(0, 360), Space.World);

			break;
		}
	}
	
	void Update () {
	
		if (GameLogic.hasStarted == false)
			return;

		switch(trapType) {

		case TrapType.Swing:
			
			activated = GameLogic.exitActive;

			if (activated) {

				// The swing reverses when z enters 90–100 or 260–270. With a step of at most 2
				// degrees per frame, these 10-degree bands cannot be skipped.
				if (myTransform.eulerAngles.z > 90f && myTransform.eulerAngles.z < 100f) {
					dir = -1;
					played = false;
				}
				
				if (myTransform.eulerAngles.z < 270f && myTransform.eulerAngles.z > 260f) {
					dir = 1;
					played = false;
				}

				// Near z = 0, the bottom of the arc, the hit effects play once per pass. played
				// blocks repeats on the several frames spent inside this window.
				if ((myTransform.eulerAngles.z > 358f || myTransform.eulerAngles.z < 2f) && played == false) {

					if (sound)
						GetComponent<AudioSource>().PlayOneShot(sound);

					if (particle)
						Instantiate(particle, effectOffset.position, myTransform.rotation);

					played = true;
				}

				myTransform.Rotate(Vector3.forward * dir * wait);
			}

			break;

		case TrapType.Press:

			activated = GameLogic.exitActive;

			if (activated) {
			
				// Press cycle: wait 1 s, rise at 1 unit/s to y 3, wait 1 s, drop at 3 units/s to y
				// 1, play the impact effects and shake the camera, then start again.
				if (dir == 1) {
					if (myTransform.position.y < 3f) {
						if (wait > 0f)
							wait -= Time.deltaTime;	
						else
							myTransform.Translate(Vector3.up * Time.deltaTime );
					}
					else {
						dir = -1;
						wait = 1f;
					}
				}
				else {
					if (myTransform.position.y > 1f) {
						if (wait > 0f)
							wait -= Time.deltaTime;
						else
							myTransform.Translate(-Vector3.up * Time.deltaTime * 3f );
					}
					else {

						if (sound)
							GetComponent<AudioSource>().PlayOneShot(sound);
						
						if (particle)
							Instantiate(particle, effectOffset.position, myTransform.rotation);

						dir = 1;
						wait = 1f;

						CameraControl.shake = true;
						CameraControl.shakeTime = 0.25f;
						CameraControl.shakeDistance = 0.05f;
					}
				}

			}

			break;

		case TrapType.Spikes:

			// Not gated by exitActive. The spikes slide at 1 unit/s in world space toward y 0 when
			// dir is 1, or toward y −1 otherwise. Activate sets which target they move toward.
			if (dir == 1) {
				if (myTransform.position.y < 0f)
					myTransform.Translate(Vector3.up * Time.deltaTime, Space.World);
			}
			else if (myTransform.position.y > -1f)
				myTransform.Translate(-Vector3.up * Time.deltaTime, Space.World);
			
			break;

		case TrapType.Spinning:

			activated = GameLogic.exitActive;

			if (activated) {
				myTransform.Rotate(Vector3.up * Time.deltaTime * 50 * dir, Space.World);
				tip.SetActive(activated);
			}

			break;

		case TrapType.BearTrap:

			// The player is looked up by tag on the first frame, so the closing check begins on
			// the following frame.
			if (!playerTransform)
				playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
			else {
				// A jumping player passes over safely. activated stops a closed trap from
				// triggering again.
				if (activated == false && Player.isJumping == false && Vector3.Distance(playerTransform.position, myTransform.position) < 0.5f) {

					Activate();
					Player.dead = true;
				}
			}

			break;
		}
	}

	public void Activate() {
		
		// Each call reverses dir and re-arms played, even when the trap is already activated.
		dir = -dir;
		played = false;
		
		// Spikes fire their effects on every call, before the activated guard. This makes each
		// call a toggle, and the tip is shown only when raising.
		if (trapType == TrapType.Spikes) {
			
			if (dir == 1)
				tip.SetActive(true);
			else
				tip.SetActive(false);

			if (projectile)
				Instantiate(projectile, effectOffset.position, myTransform.rotation);

			if (sound)
				GetComponent<AudioSource>().PlayOneShot(sound);

			if (particle)
				Instantiate(particle, effectOffset.position, myTransform.rotation);
			
		}

		// Every other kind fires its effects only on the first call.
		if (activated)
			return;

		activated = true;

		switch(trapType) {
		case TrapType.Boulder:
		case TrapType.Dart:
			
			if (projectile)
				Instantiate(projectile, effectOffset.position, myTransform.rotation);
			
			if (sound)
				GetComponent<AudioSource>().PlayOneShot(sound);
			
			if (particle)
				Instantiate(particle, effectOffset.position, myTransform.rotation);

			break;

		case TrapType.BearTrap:

			// Plays the closing animation at double speed.
			mesh.GetComponent<Animation>()["Default Take"].speed = 2f;
			mesh.GetComponent<Animation>().Play();
				
			if (sound)
				GetComponent<AudioSource>().PlayOneShot(sound);
			
			break;
		}
	}
}
