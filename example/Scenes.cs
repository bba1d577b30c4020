// The scenes the engine would load, built in code: the objects, components and settings that the
// game's scripts look up. Art is left out; sounds are named clips.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TileType = TileScript.TileType;

public static class Scenes
{
	public static readonly string[] tiers = { "Tutorial", "VeryEasy", "Easy", "Normal", "Hard", "VeryHard" };
	public static readonly string[] levels = Enumerable.Range(1, 15).Select(n => n.ToString("00")).ToArray();
	public static readonly string[] menuEntries = new[] { "Play" }.Concat(tiers).Concat(levels).Append("Back").ToArray();

	/// <summary>The screen rects of the on-screen controls; the lever button takes the jump button's place.</summary>
	public static readonly Dictionary<string, Rect> controlRects = new Dictionary<string, Rect>
	{
		["JoystickControl"] = new Rect(40, 40, 200, 200),
		["JoystickButton"] = new Rect(760, 40, 160, 160),
		["JoystickButton2"] = new Rect(760, 40, 160, 160),
	};

	public static void Register ()
	{
		Application.scenes["FrontEnd"] = FrontEnd;
		Application.scenes["Tutorial01"] = Tutorial01;
	}

	static GameObject Obj (string name, Vector3 localPosition, GameObject parent = null, string tag = "Untagged")
	{
		var obj = new GameObject(name) { tag = tag };

		if (parent)
		{
			obj.transform.parent = parent.transform;
		}

		obj.transform.localPosition = localPosition;
		return obj;
	}

	static GameObject Box (string name, Vector3 localPosition, GameObject parent = null)
	{
		GameObject box = Obj(name, localPosition, parent);
		box.AddComponent<Collider>();
		return box;
	}

	static T Add<T> (GameObject obj) where T : Component, new()
	{
		if (!obj.GetComponent<AudioSource>())
		{
			obj.AddComponent<AudioSource>();
		}

		return obj.AddComponent<T>();
	}

	static AudioClip Clip (string name) => new AudioClip(name, 0.5f);

	static GameObject Camera (bool onTitle)
	{
		GameObject camera = Obj("Main Camera", Vector3.zero, null, "MainCamera");
		camera.AddComponent<Camera>();
		CameraControl control = Add<CameraControl>(camera);
		control.onTitle = onTitle;
		control.rumbleSound = new AudioClip("rumble", 4);
		Obj("Fade", Vector3.forward * 0.5f, camera).AddComponent<Renderer>();
		return camera;
	}

	/// <summary>Title, difficulty and level screens: buttons ten units ahead of the camera, each lock
	/// a box in front of its button.</summary>
	static void FrontEnd ()
	{
		Camera(true).AddComponent<TitleCamera>();
		GameObject titleObject = Obj("TitleScreen", Vector3.zero), difficultySelect = Obj("DifficultySelect", Vector3.zero), levelSelect = Obj("LevelSelect", Vector3.zero);
		Box("Play", new Vector3(0, -2, 10), titleObject);
		GameObject[] tierButtons = tiers.Select((tier, i) => Box(tier, new Vector3(i * 2 - 5, 0, 10), difficultySelect)).ToArray();
		GameObject[] levelButtons = levels.Select((level, i) => Box(level, new Vector3(i % 5 * 2 - 4, 3 - i / 5 * 2, 10), levelSelect)).ToArray();
		Box("Back", new Vector3(0, -3, 10), levelSelect);
		Obj("Ankh", new Vector3(0, 2, 10)).AddComponent<TitleSpin>();

		GameObject titleHolder = Obj("Title", Vector3.zero);
		Obj("Back", new Vector3(0, 0, 20), titleHolder).AddComponent<Renderer>();
		Title title = Add<Title>(titleHolder);
		title.titleObject = titleObject;
		title.difficultySelect = difficultySelect;
		title.levelSelect = levelSelect;
		title.difficultyLocks = tierButtons.Select(b => Box("Lock", -Vector3.forward, b)).ToArray();
		title.levelLocks = levelButtons.Select(b => Box("Lock", -Vector3.forward, b)).ToArray();
		title.levelCollider = levelButtons.Select(b => b.GetComponent<Collider>()).ToArray();
		title.clickSound = Clip("click");
	}

	/// <summary>What every level holds: camera, GameLogic with its controls, and the player prefab
	/// under an inactive holder.</summary>
	static void Level (string introText1, string introText2 = "", string introText3 = "")
	{
		Camera(false);
		GameObject logicObject = Obj("GameLogic", Vector3.zero), buttons = Obj("Controls", Vector3.zero);
		Obj("PlayBatSound", Vector3.zero, logicObject).AddComponent<AudioSource>();
		Obj("Backdrop", Vector3.zero, logicObject);

		foreach (KeyValuePair<string, Rect> control in controlRects)
		{
			Obj(control.Key, Vector3.zero, buttons).AddComponent<Joystick>().rect = control.Value;
		}

		GameObject prefabs = Obj("Prefabs", Vector3.zero);
		prefabs.SetActive(false);
		GameObject playerObject = Obj("Player", Vector3.zero, prefabs, "Player");
		playerObject.AddComponent<Rigidbody>();
		playerObject.AddComponent<Collider>().size = new Vector3(0.6f, 1, 0.6f);
		Obj("Mesh", Vector3.zero, playerObject).AddComponent<Animation>();
		Obj("Target", new Vector3(0, 1, -2.5f), playerObject);

		Player player = Add<Player>(playerObject);
		player.goalSound = Clip("goal");
		player.fallSound = Clip("fall");
		player.dieSound = Clip("die");
		player.jumpSound = Clip("jump");
		player.landSound = Clip("land");
		player.dustParticle = Obj("Dust", Vector3.zero, prefabs);

		GameLogic logic = logicObject.AddComponent<GameLogic>();
		logic.playerPrefab = playerObject;
		logic.buttons = buttons;
		logic.introText1 = introText1;
		logic.introText2 = introText2;
		logic.introText3 = introText3;
	}

	/// <summary>A 1x1x1 tile on layer 8 with its top at y 0.5, so the player stands at y 1.</summary>
	static TileScript Tile (float x, float z, TileType type = TileType.Solid, string name = "Tile")
	{
		GameObject tile = Box(name, new Vector3(x, 0, z));
		tile.layer = 8;
		tile.AddComponent<Renderer>();
		TileScript script = Add<TileScript>(tile);
		script.tileType = type;
		script.attachedTraps = new Trap[0];
		script.attachedTiles = new TileScript[0];
		script.stepOnSound = Clip("stepOn");
		script.stepOffSound = Clip("stepOff");

		if (type == TileType.Switch)
		{
			// Turned so that the tile's local z, along which its plate moves, is world up.
			tile.transform.Rotate(new Vector3(-90, 0, 0));
			Obj("Switch", new Vector3(0, 0, 0.36f), tile);
		}

		return script;
	}

	/// <summary>The start tile, tiles along z, the ankh over the tile before the ankh tile, the ankh
	/// tile, one more tile and the lift; null leaves a gap.</summary>
	static void Path (float startZ, params TileType?[] middle)
	{
		Tile(0, startZ, TileType.Solid, "TileStart").gameObject.tag = "StartTile";
		float z = startZ;

		foreach (TileType? type in middle)
		{
			z++;

			if (type.HasValue)
			{
				Tile(0, z, type.Value);
			}
		}

		Obj("Ankh", new Vector3(0, 1, z), null, "Goal");
		Tile(0, z + 1, TileType.Switch).ankhTile = true;
		Tile(0, z + 2);

		GameObject lift = Box("Lift", new Vector3(0, 0, z + 3));
		lift.layer = 8;
		Obj("Sounds", Vector3.zero, lift).AddComponent<AudioSource>();
		lift.AddComponent<Lift>();
	}

	/// <summary>The intro and the plain path: a gap to jump, the ankh, the ankh tile and the lift.</summary>
	static void Tutorial01 ()
	{
		Level("Welcome to the tomb", "Walk with the stick, jump with the button", "Take the ankh, then ride the lift down");
		Path(-3, TileType.Solid, TileType.Solid, null, TileType.Solid);
	}
}
