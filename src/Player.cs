/*
 * Drives the player character once the game has started. It finds the on-screen controls and the
 * goal one per frame, then damps the rigidbody, runs the death countdown that reloads the level,
 * and handles falling or height snapping. It also turns joystick and keyboard input into walking,
 * turning, lever use or a timed forward jump. UpdateStep raycasts down to find the tile
 * underneath, calls StepOff and StepOn on TileScript when that tile changes, and parents the
 * player to tiles that allow it so moving tiles carry it. The static flags are shared with
 * TileScript: lever tiles write lever, and switch tiles read isJumping.
 */
using UnityEngine;

public class Player : MonoBehaviour {
	
	/// <summary>
	/// Set here once the player sinks to y -1; TileScript.Activate ignores lever use while it is
	/// true, and the death branch runs every frame until the reload.
	/// </summary>
	public static bool dead;
	public static bool falling;
	public static bool isJumping;
	/// <summary>
	/// The lever tile within reach, written and cleared by TileScript.Update; while it is not null
	/// the lever button replaces the jump button.
	/// </summary>
	public static TileScript lever;
	
    public AudioClip goalSound;
    public AudioClip fallSound;
    public AudioClip dieSound;
    public AudioClip jumpSound;
    public AudioClip landSound;
	public GameObject dustParticle;

	private GameObject jumpObject;
	private GameObject leverButtonObject;
	private Quaternion rotation;
	private RaycastHit rayHit;
	private LayerMask layerMask;
	private Transform myTransform;
	private Transform goal;
	private Transform mesh;

	private bool ankhCollected;
    private bool deathSequence;
    private bool soundPlayed;
	private float deathCounter;
	private float jumpCount;
	private float wait;
	
	private Rigidbody body;
	private Joystick control;
    private Joystick jumpButton;
	private Joystick leverButton;
	
	private TileScript oldTileScript;
	private TileScript newTileScript;
	
	void Start () 
	{
		myTransform = transform;
		body = GetComponent<Rigidbody> ();
		mesh = transform.Find ("Mesh");
		// UpdateStep's downward ray only hits colliders on the layers set in this mask.
		layerMask = 256;
		
		// Static fields keep their values across scene reloads, so every load clears them here.
		dead = false;
		falling = false;
		isJumping = false;
		lever = null;
		
		// Keeps only the yaw from the scene placement, removing any pitch or roll.
		myTransform.eulerAngles = new Vector3 (0, myTransform.eulerAngles.y, 0);

        mesh.GetComponent<Animation>()["Idle"].speed = 0.2f;
        mesh.GetComponent<Animation>()["Jump"].speed = 0.4f;
        mesh.GetComponent<Animation>()["Death"].speed = 0.4f;

        mesh.GetComponent<Animation>()["Jump"].wrapMode = WrapMode.Once;
        // ClampForever holds the last death frame, so the body stays down until the level reloads.
        mesh.GetComponent<Animation>()["Death"].wrapMode = WrapMode.ClampForever;

        mesh.GetComponent<Animation>().Play("Idle");
		
	}
	
	void Update ()
	{
		// Wait until game starts
		if (!GameLogic.hasStarted)
		{
			return;
		}

		// Find the on-screen joystick controls
		if (GameLogic.onLift)
		{
			mesh.GetComponent<Animation>().Play ("Idle");
			return;
		}
        else if (!control)
        {
            // Each lookup returns at once, so the three controls and the goal are found over
            // successive frames before any movement is processed.
            control = GameObject.Find ("JoystickControl").GetComponent<Joystick> ();
			return;
		}
		else if (!jumpButton)
		{
            jumpButton = GameObject.Find("JoystickButton").GetComponent<Joystick>();
			jumpObject = jumpButton.gameObject;
			return;
        }
		else if (!leverButtonObject)
		{
			leverButtonObject = GameObject.Find ("JoystickButton2");
			leverButton = leverButtonObject.GetComponent<Joystick> ();
			return;
		}
		
		// Find the goal
        if (!ankhCollected && !goal) 
		{
            // After the goal is collected and destroyed, this search is skipped for the rest of
            // the level.
            goal = GameObject.FindGameObjectWithTag("Goal").transform;
			return;
        }

		// Stop player movement
		if (body)
		{
			// The velocity shrinks by a fixed factor per frame, not per second, for example 10,
			// then 9, then 8.1.
			body.velocity *= 0.9f;
		}
		
		// Die, it's the end of the world
		if (dead)
		{
			if (!deathSequence)
			{
                // A fall has already played fallSound when y reached -1, so only a death on solid
                // ground plays the death animation and sound.
                if (!falling)
                {
                    mesh.GetComponent<Animation>().Play("Death");
                    if (dieSound) 
					{
						GetComponent<AudioSource>().PlayOneShot (dieSound);
					}
                }

                deathSequence = true;
				// Three seconds of frame time pass before the current scene reloads.
				deathCounter = 3.0f;
			}

			if (deathCounter > 0)
			{
				deathCounter -= Time.deltaTime;
			}
			else
			{
				Application.LoadLevel (Application.loadedLevelName);
			}
		}
		
		// If player is falling then keep falling until below screen
		if (falling)
		{
			if (myTransform.position.y > -15)
			{
				// The player sinks 5 units per second, so from height 1 it reaches y -1 in 0.4 s,
				// which sets dead below, and it stops at -15.
				myTransform.Translate (-Vector3.up * Time.deltaTime * 5, Space.World);
			}
		}
		else
		{
			// Snap to standard height
			myTransform.position = new Vector3(myTransform.position.x, 1, myTransform.position.z);
		}
        
		// Do not process during end sequence or if dead
		if (GameLogic.onLift || dead)
		{
			return;
		}

		// Exactly one of the two buttons is shown, and a lever in range takes priority over
		// jumping.
		if (lever)
		{
			leverButtonObject.SetActive(true);
			jumpObject.SetActive(false);
		}
		else 
		{
			leverButtonObject.SetActive(false);
			jumpObject.SetActive(true);
		}

		if (!isJumping)
		{
			// Control movement and animation
			control.position.y += Input.GetAxis ("Vertical");
			control.position.x += Input.GetAxis ("Horizontal");

			if (control.position.y != 0)
			{
				// The walk animation speed follows the input, so a negative y plays it backwards.
				mesh.GetComponent<Animation>()["Walk"].speed = control.position.y * 1.5f;
				mesh.GetComponent<Animation>().Play ("Walk");
				
				if (wait > 0)
				{
					wait -= Time.deltaTime;
				}
				else
				{
					// While walking, the tile check runs at most every 0.1 s, without landing
					// effects.
					wait = 0.1f;
					UpdateStep (false);
				}
			}
			else
			{
				wait = 0;
				mesh.GetComponent<Animation>().Play ("Idle");
			}
			
			// Constrain the maximum speed backwards
			if (control.position.y < -0.5f)
			{
				// This caps backward speed at 0.5 × 1.5 = 0.75 units per second; forward input has
				// no cap here.
				control.position.y = -0.5f;
			}

			myTransform.Translate (Vector3.forward * control.position.y * Time.deltaTime * 1.5f);
			// Full sideways input turns 50 degrees per second.
			myTransform.Rotate (Vector3.up * control.position.x * Time.deltaTime * 50.0f);

			if (lever)
			{
				// The "l" key means lever use when a lever is in range and jump otherwise.
				if (leverButton.tapCount > 0 || Input.GetKeyDown ("l"))
				{
					lever.Activate();
					// This is cleared so one tap gives one activation; the lever tile claims the
					// slot again next frame if the player is still close.
					lever = null;
				}
			}
			else if (jumpButton.tapCount > 0 || Input.GetKeyDown ("l"))
			{
				isJumping = true;
				jumpCount = 0;
				// The player is unparented so a moving tile does not carry it mid-jump.
				myTransform.parent = null;
				
	            mesh.GetComponent<Animation>().Play ("Jump");
			}
		}
		else if (jumpCount < 2)
		{
			// A jump lasts 2 s of jumpCount: 0.5 s with no movement, then 1.5 s forward at 1 unit
			// per second, about 1.5 units in all.
			jumpCount += Time.deltaTime;
			
			if (jumpCount > 0.5f)
			{
				myTransform.Translate (Vector3.forward * Time.deltaTime);

                if (!soundPlayed)
                {
					if (jumpSound)
					{
						GetComponent<AudioSource>().PlayOneShot (jumpSound);
					}

                    soundPlayed = true;
                }
			}
		}
		else
		{
			isJumping = false;
            soundPlayed = false;
			wait = 0;
			// The landing check finds the tile at the new spot, with dust and sound, or starts a
			// fall if there is none.
			UpdateStep (true);
		}

        // The goal is collected within 0.9 units and then destroyed, so it triggers only once.
        if (goal && Vector3.Distance(myTransform.position, goal.position) < 0.9f)
        {
			ankhCollected = true;
			
			if (goalSound)
			{
				GetComponent<AudioSource>().PlayOneShot (goalSound);
			}

            Destroy(goal.gameObject);
        }
		
        // Height is snapped to 1 unless the player is falling, so only a fall reaches -1.
        if (myTransform.position.y <= -1 && !dead) 
		{
			dead = true;
			
			if (fallSound)
			{
				GetComponent<AudioSource>().PlayOneShot (fallSound);
			}
        }
	}
	
	// Check walking on tiles and act accordingly
	void UpdateStep (bool landing)
	{
		// From height 1, a 2-unit ray reaches down to y -1.
		if (Physics.Raycast(myTransform.position, -Vector3.up, out rayHit, 2, layerMask))
		{
			falling = false;

			if (landing)
			{
				if (dustParticle) 
				{
					Instantiate (dustParticle, myTransform.position - Vector3.up * 0.5f + myTransform.right * 0.1f, myTransform.rotation);
					Instantiate (dustParticle, myTransform.position - Vector3.up * 0.5f - myTransform.right * 0.1f, myTransform.rotation);
				}

				if (landSound)
				{
					// The landing sound gets a random pitch between 0.7 and 1.2, and the pitch is
					// set back to 1 for later sounds.
					GetComponent<AudioSource>().pitch = Random.Range (0.7f, 1.2f);
					GetComponent<AudioSource>().PlayOneShot (landSound);
					GetComponent<AudioSource>().pitch = 1;
				}
			}
			
			// The previous tile is kept before the new one is read, so StepOff runs only when the
			// tile under the player changes.
			if (newTileScript)
			{
				oldTileScript = newTileScript;
			}
			
			newTileScript = rayHit.transform.gameObject.GetComponent<TileScript>();
			
			if (oldTileScript)
			{
				if (oldTileScript != newTileScript)
				{
					oldTileScript.StepOff();
				}
				
				oldTileScript = null;
			}
			
			if (newTileScript)
			{
				newTileScript.StepOn();
				
				if (newTileScript.canParent)
				{
					// A parented player moves along with a moving tile.
					myTransform.parent = newTileScript.gameObject.transform;
				}
				else
				{
					myTransform.parent = null;
				}
			}
			else
			{
				myTransform.parent = null;
			}
		}
		else
		{
			falling = true;
			myTransform.parent = null;
			// With the rigidbody destroyed, body is null, so damping stops and the fall is driven
			// by Translate in Update.
			Destroy (body);
		}
	}
}
