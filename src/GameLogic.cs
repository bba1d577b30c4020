/*
 * Runs a level: resets the shared static flags, spawns the player prefab one unit above the
 * StartTile-tagged object, shows optional intro text until a key or touch, and on levelComplete
 * saves progress and loads nextLevel. Other scripts set onLift, exitActive, bats and
 * levelComplete, and Update reacts to them after a 0.2-second start delay.
 */
using UnityEngine;

public class GameLogic : MonoBehaviour
{
    //Exit and Spawn Control
	static public bool exitActive;
	static public bool onLift;
	
	static public bool bats;
	
	static public bool levelComplete;
	static public bool hasStarted;

	//Public variables
	
	public GameObject playerPrefab;
	
	public GameObject buttons;
    public string introText1;
    public string introText2;
    public string introText3;

    public string nextLevel;
   
    public GUIStyle customGUI;
    public GUIStyle customGUI2;
	
	 //Private variables
    private Transform startingTile;
	private bool startedSounds;
	private bool turnedOff;
	private float startSoundDelay;
    private float introWait;
    private GameObject batSource, backdrop;
	
	void Start ()
	{
		useGUILayout = false;
	
		// Statics keep their values across scene loads, so each level clears them here.
		onLift = false;
		exitActive = false;
		
		bats = false;
		
		levelComplete = false;
		hasStarted = false;
		
		batSource = transform.Find("PlayBatSound").gameObject;
		backdrop = transform.Find("Backdrop").gameObject;
		
		batSource.SetActive(false);
		
		startSoundDelay = 0.2f;	
	
	    startingTile = GameObject.FindGameObjectWithTag("StartTile").transform;
	
	    Instantiate(playerPrefab,startingTile.position + Vector3.up,startingTile.rotation);
        
		// With no intro text the level begins at once; otherwise hasStarted waits for input in
		// Update.
		if (introText1 == string.Empty)
		{
          backdrop.SetActive(false);
		  buttons.SetActive(true);
		
		  hasStarted = true;
		}
		else
		{
		  buttons.SetActive(false);
		}
		
		// Overwrites any inspector value, so completion always loads FrontEnd.
		nextLevel = "FrontEnd";
	}
	
	void Update ()
	{
		if (startSoundDelay > 0)
		{
			startSoundDelay -= Time.deltaTime;
			return;
		}
		
         if (!startedSounds)
		 {
		   // Checked once, right after the start delay, so only bats flagged by then enable the
		   // sound.
		   if (bats)  
		      batSource.SetActive(true);
		
		   startedSounds = true;
		 }
		  
		
	   if (levelComplete)
	   {
	       if (nextLevel == "FrontEnd")
		   {
				Title.skipTitle = true;
		   }
			
		   if (Title.levelIntSelected != 15)
		       Title.skipSelect = true;  
		   else
		       Title.skipSelect = false;			
		
	       // Stores the next level as unlocked under the difficulty's key only when it is higher:
	       // finishing level 4 with 3 stored saves 5; with 7 stored nothing changes.
	       if (PlayerPrefs.GetInt(Title.difficultySelected) < Title.levelIntSelected + 1)
	       {
		   	   PlayerPrefs.SetInt(Title.difficultySelected, Title.levelIntSelected + 1);
		   }	
		
	       Application.LoadLevel(nextLevel);
		
		}
		
		if (onLift || Player.dead)
		{
			// turnedOff makes the buttons hide only once.
			if (!turnedOff)
			{
				turnedOff = true;
				buttons.SetActive(false);
			}
		} 
		
     if (introText1 != string.Empty)
     {
       // Input is ignored for the first 2 seconds of the intro so it cannot be skipped at once.
       if (introWait < 2)
	       introWait += Time.deltaTime;
       else
	   {
          if (Input.touchCount > 0 || Input.anyKeyDown)
		  {
			 backdrop.SetActive(false);
             // Clearing introText1 ends the intro both for this branch and for OnGUI.
             introText1 = string.Empty;
             hasStarted = true;
             buttons.SetActive(true);			 
		  }	  
       }
    }		
	}
	
	void OnGUI()
{
  // Scales GUI coordinates from a 960×640 layout to the actual screen.
  GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width / 960.0f, Screen.height / 640.0f, 1));
	      
  if (introText1 == string.Empty)
	    return;
	
     // Text alpha mirrors the fade, so the labels appear as the black quad clears.
     GUI.color = new Color(1,1,1,1 - CameraControl.currentAlpha);
	    GUI.Label (new Rect(220, 115, 520,40), introText1,customGUI2);
	
	    GUI.Label (new Rect(220, 305, 520,40), introText2,customGUI);
	    GUI.Label (new Rect(220, 495, 520,40), introText3,customGUI);
}
}
