/*
 * Runs the title, difficulty and level-select screens. On the first run, Start seeds progress in
 * PlayerPrefs, then it computes the completion percent and shows the title or the difficulty
 * screen. Update raycasts mouse clicks onto named colliders, stores the name, and on the next
 * frame switches screens, stores the chosen difficulty or level in static fields, or sets
 * CameraControl.loadLevel. Each difficulty's stored value is its count of unlocked levels, and 16
 * unlocks the next difficulty. OnGUI draws the percent on every screen except the title.
 */
using UnityEngine;

public class Title : MonoBehaviour 
{
	// These two static fields allow for skipping screens when returning from a level
	public static bool skipTitle;
	public static bool skipSelect;
	
	public GameObject[] difficultyLocks;
	public GameObject[] levelLocks;
	public Collider[] levelCollider;
	public GameObject titleObject;
	public GameObject difficultySelect;
	public GameObject levelSelect;
	public AudioClip clickSound;
	
	public static string difficultySelected;
	public static string levelSelected;
	/// <summary>
	/// This is parsed from the two-digit collider name, for example "07" becomes 7.
	/// </summary>
	public static int levelIntSelected;
	
	public GUIStyle customGUI;
	
	private int i;
	private float percent;
	private string lastClick;
	private RaycastHit hit;
	private Ray ray;

	private void Start ()
	{
		useGUILayout = false;
		
		// First run initialization
		if (PlayerPrefs.GetInt("Returning") != 1)
		{
			// The Returning flag marks this setup as done; Tutorial starts at 1 so its first level
			// is open, and the others start at 0.
			PlayerPrefs.SetInt ("Tutorial", 1);
			PlayerPrefs.SetInt ("VeryEasy", 0);
			PlayerPrefs.SetInt ("Easy", 0);
			PlayerPrefs.SetInt ("Normal", 0);
			PlayerPrefs.SetInt ("Hard", 0);
			PlayerPrefs.SetInt ("VeryHard", 0);
			PlayerPrefs.SetInt ("Returning", 1);
		}
		
		// Set the back cube to black
		transform.Find("Back").GetComponent<Renderer>().material.SetColor("_Color",new Color(0, 0, 0, 0.15f));
		
		// Calculate percentage and round it up
		percent = PlayerPrefs.GetInt("Tutorial") + 
		          PlayerPrefs.GetInt("VeryEasy") + 
		          PlayerPrefs.GetInt("Easy") +
		          PlayerPrefs.GetInt("Normal") + 
		          PlayerPrefs.GetInt("Hard") +
		          PlayerPrefs.GetInt("VeryHard");
		
		// 96 is six tiers at their top stored value of 16, all 15 levels cleared; e.g. 17 gives
		// 17.7, rounded up to 18%.
		percent = percent / 96 * 100;
		// Ceil rounds any fraction up to the next whole percent.
		percent = Mathf.Ceil (percent);
		
		// Show the correct screen
		if (skipTitle)
		{
			ShowDifficultySelect();
		}
		else
		{
			ShowTitle();
		}
	}

	void Update ()
	{
        if (Input.GetMouseButtonDown(0))
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        
            if (Physics.Raycast(ray, out hit))
            {
                // A click only records the collider name and returns; the next frame handles it.
                lastClick = hit.collider.gameObject.name;
                return;
            }
        }
		
		if (lastClick == string.Empty)
		{
			return;
		}

		switch(lastClick)
		{
			case "Play":
			case "Back":
				// Play and Back clear both skip flags, so the difficulty screen appears instead of
				// jumping straight to level select.
				skipTitle = false;
				skipSelect = false;
				ShowDifficultySelect();
				GetComponent<AudioSource>().PlayOneShot (clickSound);
				break;
			case "Tutorial":
			case "VeryEasy":
			case "Easy":
			case "Normal":
			case "Hard":
			case "VeryHard":
				// The collider name is also the PlayerPrefs key that ShowLevelSelect reads.
				difficultySelected = lastClick;
				lastClick = string.Empty;
				ShowLevelSelect();
				GetComponent<AudioSource>().PlayOneShot (clickSound);
				break;
			case "01":
			case "02":
			case "03":
			case "04":
			case "05":
			case "06":
			case "07":
			case "08":
			case "09":
			case "10":
			case "11":
			case "12":
			case "13":
			case "14":
			case "15":
				levelSelected = lastClick;
				levelIntSelected = int.Parse(levelSelected);
				lastClick = string.Empty;
				// The actual load is left to CameraControl through this flag.
				CameraControl.loadLevel = true;
				GetComponent<AudioSource>().PlayOneShot (clickSound);
				break;
		}
		
		// The name is cleared every frame, so a click acts once and unmatched names are ignored.
		lastClick = string.Empty;
	}

	void HideAll ()
	{
		titleObject.SetActive(false);
		difficultySelect.SetActive(false);
		levelSelect.SetActive(false);
	}
	
	void ShowTitle ()
	{
		HideAll();
		titleObject.SetActive(true);
	}
	
	void ShowDifficultySelect ()
	{
		// Skip this screen when returning from a level
		if (skipSelect)
		{
			ShowLevelSelect();
			return;
		}
		
		HideAll();
		difficultySelect.SetActive(true);
		// The first difficulty is always open; each later one opens when the one before it stores
		// 16, and VeryHard's value opens nothing further.
		difficultyLocks[0].SetActive(false);

		if (PlayerPrefs.GetInt("Tutorial") == 16)
		{
			difficultyLocks[1].SetActive(false);
		}
		
		if (PlayerPrefs.GetInt("VeryEasy") == 16)
		{
			difficultyLocks[2].SetActive(false);
		}
		
		if (PlayerPrefs.GetInt("Easy") == 16)
		{
			difficultyLocks[3].SetActive(false);
		}

		if (PlayerPrefs.GetInt("Normal") == 16)
		{
			difficultyLocks[4].SetActive(false);
		}

		if (PlayerPrefs.GetInt("Hard") == 16)
		{
			difficultyLocks[5].SetActive(false);
		}
	}
	
	void ShowLevelSelect ()
	{
		HideAll();
		levelSelect.SetActive(true);
		
		// First level is always unlocked
		levelLocks[0].SetActive(false);
		
		// Show the locks and disable the colliders of locked levels, the reverse for unlocked ones
		for (i=1; i<levelLocks.Length; i++)
		{
			// For example, a stored value of 4 unlocks indices 0 to 3 and locks the rest, with
			// colliders off so the locked ones cannot be clicked.
			if (i >= PlayerPrefs.GetInt(difficultySelected))
			{
				levelCollider[i].enabled = false;
				levelLocks[i].SetActive(true);
			}
			else
			{
				levelCollider[i].enabled = true;
				levelLocks[i].SetActive(false);
			}
		}
	}

	private void OnGUI ()
	{
		// The GUI is laid out on a 960×640 canvas scaled to the screen, so x 840 stays near the
		// right edge.
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (Screen.width / 960.0f, Screen.height / 640.0f, 1.0f));
		
		if (titleObject.activeSelf)
		{
			return;
		}
	
		// The label's opacity is the inverse of CameraControl.currentAlpha.
		GUI.color = new Color(1.0f,1.0f,1.0f,1-CameraControl.currentAlpha);
		GUI.Label(new Rect (840, 20, 100, 40), percent.ToString() + "%", customGUI);

	} 
}
