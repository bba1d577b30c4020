/*
 * Gives each tile its behaviour according to tileType: Start does per-type setup, and Update
 * animates each type once the game has started. Player.UpdateStep calls StepOn and StepOff as the
 * player crosses tiles, and switch tiles also call them themselves from an upward raycast. Fall
 * and Post tiles drop after being left. Switches, and levers through Activate, fire attached traps
 * and negate dir on attached tiles, which raises or sinks bridges and reverses moving or fading
 * tiles. The stepped flag makes StepOn and StepOff act once per transition.
 */
using UnityEngine;

public class TileScript : MonoBehaviour
{	
	/// <summary>
	/// Fall is 1 and the following values count up from it.
	/// </summary>
	public enum TileType {Fall = 1, Fade, Post, Switch, Moving, Bridge, Lever, Solid};
	public TileType tileType = TileType.Solid;
	public bool ankhTile;
	[HideInInspector]
	public bool canParent;
	/// <summary>
	/// The meaning of dir depends on the type: Fade uses 1 for fading out and 0 for fading in;
	/// Bridge uses 1 for raised; Moving and Lever use ±1 for travel direction or handle side.
	/// </summary>
	public int dir;
	public AudioClip stepOnSound;
    public AudioClip stepOffSound;
    public AudioClip clickSound;
	public Trap[] attachedTraps;
	public TileScript[] attachedTiles;
	
	private bool falling;
	private bool stepped;
	private LayerMask layerMask;
	private Transform myTransform;
	private Transform switchTransform;
	private Transform playerTransform;
	private float alpha;
	private float wait;
	
	void Start ()
	{
		myTransform = transform;
		
		switch (tileType)
		{
		case TileType.Solid:
		case TileType.Fall:
		case TileType.Post:
			if (gameObject.name != "TileStart")
			{
				// Random.Range(0, 4) returns 0 to 3, so the tile turns a random multiple of 90
				// degrees; the tile named TileStart keeps its rotation.
				myTransform.Rotate (Vector3.up * Random.Range(0, 4) * 90, Space.World);
			}
			
			break;
		case TileType.Fade:
			if (dir == 1)
			{
				// Alpha runs between -1 and 2 and is clamped to 0..1 for display, so each cycle
				// holds about one second fully clear and one second fully opaque.
				alpha = -1;
			}
			else
			{
				alpha = 2;
			}

			UpdateAlpha();
			break;
		case TileType.Switch:
			layerMask = 256;
			// After the inversion, the switch ray hits every layer except those in mask 256.
			layerMask = ~layerMask;
			
			switchTransform = transform.Find("Switch");
			break;
		case TileType.Moving:
			layerMask = 256;
			canParent = true;
			break;
		case TileType.Bridge:
			if (dir == 1)
			{
				// A bridge with dir 1 starts raised at y 0; otherwise it starts hidden at -5.
				myTransform.position = new Vector3(myTransform.position.x, 0, myTransform.position.z);
			}
			else
			{
				myTransform.position = new Vector3(myTransform.position.x, -5, myTransform.position.z);
			}
			break;
		case TileType.Lever:
			switchTransform = transform.Find("Switch");
			// The handle starts turned 30 degrees toward the side given by dir.
			switchTransform.Rotate (-Vector3.up * dir * 30);
			break;
		}
		
		if (tileType != TileType.Switch)
		{
			// Only switch tiles can keep the ankh flag.
			ankhTile = false;
		}
	}
	
	void Update ()
	{
		if (!GameLogic.hasStarted)
		{
			return;
		}
		
		switch (tileType)
		{
		// Fall tiles simply drop off of the screen, destroy when off view
		case TileType.Fall:
			if (falling)
			{
				// The tile drops 5 units per second and is destroyed at y -10.
				myTransform.Translate (-Vector3.up * Time.deltaTime * 5, Space.World);
				
				if (myTransform.position.y <= -10) 
				{
					Destroy(gameObject);
				}
			}
			break;
		// Fade tiles change their opacity over time
		case TileType.Fade:
			// Alpha falls to -1, then dir switches to 0 and alpha climbs to 2, so a full cycle
			// takes about 6 s.
			if (dir == 1)
			{
				if (alpha > -1)
				{
					alpha -= Time.deltaTime;
				}
				else
				{
					dir = 0;
				}
			}
			
			if (dir == 0)
			{
				if (alpha < 2)
				{
					alpha += Time.deltaTime;
				}
				else
				{
					dir = 1;
				}
			}
			
			UpdateAlpha();
			break;
		// Post tiles simply drop off of the screen and spin like mad
		case TileType.Post:
			if (falling)
			{
				myTransform.Translate (-Vector3.up * Time.deltaTime, Space.World);
				myTransform.Rotate (new Vector3(5, 5, 5) * Time.deltaTime);
				
				if (myTransform.position.y <= -10) 
				{
					Destroy(gameObject);
				}
			}
			break;
		// Switch Tiles must be pressed to activate things
		case TileType.Switch:
			// Extra insurance against an accidental trigger
			if (wait < 0.2f)
			{
				// StepOn and StepOff both reset wait, so the check below runs again only after 0.2
				// s without such a call.
				wait += Time.deltaTime;
				return;
			}

			// A player jumping over the switch does not press or release it.
			if (Player.isJumping)
			{
				return;
			}

			// The ray looks 0.75 units up from the knob for anything on a layer outside mask 256.
			if (Physics.Raycast(switchTransform.position, Vector3.up, 0.75f, layerMask))
			{
				StepOn();
			}
			else
			{
				StepOff();
			}
			
			if (stepped)
			{
				// The knob slides between local z 0.28 when pressed and 0.36 when raised.
				if (switchTransform.localPosition.z > 0.28f)
				{
					switchTransform.Translate (-Vector3.up * Time.deltaTime, Space.World);
				}
			}
			else
			{
				if (switchTransform.localPosition.z < 0.36f)
				{
					switchTransform.Translate (Vector3.up * Time.deltaTime, Space.World);
				}
			}
			break;
		// Moving tiles only stop when bumping into objects or reaching their start
		case TileType.Moving:
			// The tile travels half a unit per second along its own up axis, signed by dir.
			myTransform.Translate (Vector3.up * dir * Time.deltaTime * 0.5f);

			// The tile reverses when something lies within 0.5 units in its direction of travel.
			if (Physics.Raycast(myTransform.position + Vector3.up * 0.5f, myTransform.up * dir, 0.5f, layerMask))
			{
				dir = -dir;
			}
			break;
		// Bridges must be pressed two times to become visible
		case TileType.Bridge:
			if (dir == 1)
			{
				if (myTransform.position.y < -0.01f)
				{
					// A bridge rises 2 units per second to about y 0, or sinks to -5.
					myTransform.Translate (Vector3.up * Time.deltaTime * 2, Space.World);
				}
			}
			else
			{
				if (myTransform.position.y > -5)
				{
					myTransform.Translate (-Vector3.up * Time.deltaTime * 2, Space.World);
				}
			}
			break;
		// Levers allow activations of traps remotely when player gets close
		case TileType.Lever:
			if (!playerTransform)
			{
				// The player is looked up once, and the first frame returns right after the
				// lookup.
				playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
				return;
			}

			if (wait > 0)
			{
				wait -= Time.deltaTime;
			}

			if (Vector3.Distance(playerTransform.position, myTransform.position) <= 1.3f)
			{
				// A lever claims Player.lever within 1.3 units and releases it only if it still
				// owns it, so it does not clear another nearby lever's claim.
				Player.lever = this;
			}
			else if (Player.lever == this)
			{
				Player.lever = null;
			}
			
			if (dir == 1)
			{
				// Euler angles wrap into 0–360, so each range check spans across 0 to stop the
				// handle about 30 to 35 degrees to either side.
				if (switchTransform.localEulerAngles.y < 35 || switchTransform.localEulerAngles.y > 330)
				{
					switchTransform.Rotate (-Vector3.up * Time.deltaTime * 50.0f);
				}
			}
			else
			{
				if (switchTransform.localEulerAngles.y > 300 || switchTransform.localEulerAngles.y < 30)
				{
					switchTransform.Rotate (Vector3.up * Time.deltaTime * 50.0f);
				}
			}
			break;
		}
	}
	
	// Set the alpha channel and collider for fading tiles
	void UpdateAlpha ()
	{
		if (alpha < 0)
		{
			// The collider is off while alpha is below 0, so the player's downward ray finds
			// nothing and the player falls.
			GetComponent<Collider>().enabled = false;
		}
		else
		{
			GetComponent<Collider>().enabled = true;
		}
		
		GetComponent<Renderer>().material.color = new Color(1.0f, 1.0f, 1.0f, Mathf.Clamp01(alpha));
	}

	// Only lever tile types are allowed to trigger remotely
	public void Activate ()
	{
		// The one-second wait set below acts as a cooldown, and activation is ignored after death.
		if (Player.dead || wait > 0)
		{
			return;
		}

		dir = -dir;
		wait = 1;

		if (clickSound)
		{
			GetComponent<AudioSource>().PlayOneShot (clickSound);
		}
		
		foreach (Trap currentTrap in attachedTraps)
		{
			currentTrap.Activate ();
		}
		
		foreach (TileScript currentTile in attachedTiles)
		{
			// Negating dir means a second activation puts each attached tile back.
			currentTile.dir = -currentTile.dir;
		}
	}
	
	// Set the actions for being stepped on
	public void StepOn ()
	{
		// This is also here for switch insurance
		wait = 0;

		// Repeated calls while stepped only reset wait, so the effects run once per press.
		if (stepped)
		{
			return;
		}
		
		// Normal switches act when pressed; the ankh switch acts when released, in StepOff.
		if (tileType == TileType.Switch && !ankhTile)
		{
			foreach (Trap currentTrap in attachedTraps)
			{
				currentTrap.Activate ();
			}
			
			foreach (TileScript currentTile in attachedTiles)
			{
				currentTile.dir = -currentTile.dir;
			}
		}

		if (stepOnSound)
		{
			GetComponent<AudioSource>().PlayOneShot (stepOnSound);
		}
		
		stepped = true;
	}
	
	// Set the actions for being stepped off of
	public void StepOff ()
	{
		// This is also here for switch insurance
		wait = 0;

		if (!stepped)
		{
			return;
		}
		
		switch (tileType)
		{
		case TileType.Fall:
		case TileType.Post:
			// Fall and Post tiles start dropping only once the player leaves them.
			falling = true;
			break;
		case TileType.Switch:
			if (ankhTile)
			{
				// Leaving the ankh switch sets the exit flag in GameLogic.
				GameLogic.exitActive = true;
				
				foreach (Trap currentTrap in attachedTraps)
				{
					currentTrap.Activate ();
				}
				
				foreach (TileScript currentTile in attachedTiles)
				{
					currentTile.dir = -currentTile.dir;
				}
			}
			break;
		}

		if (stepOffSound)
		{
			GetComponent<AudioSource>().PlayOneShot (stepOffSound);
		}
		
		stepped = false;
	}
}
