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
		Application.scenes["Tutorial02"] = Tutorial02;
		Application.scenes["Tutorial03"] = Tutorial03;
	}

	static GameObject Obj (string name, Vector3 localPosition, GameObject parent = null, string tag = "Untagged", float heading = 0)
	{
		var obj = new GameObject(name) { tag = tag };
		obj.transform.Rotate(new Vector3(0, heading, 0));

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
	/// under an inactive holder, which is returned for the level's other prefabs.</summary>
	static GameObject Level (string introText1, string introText2 = "", string introText3 = "")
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
		return prefabs;
	}

	/// <summary>A 1x1x1 tile on layer 8 with its top at y 0.5, so the player stands at y 1.</summary>
	static TileScript Tile (float x, float z, TileType type = TileType.Solid, string name = null)
	{
		GameObject tile = Blocker(x, 0, z, name ?? type + "Tile");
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
		}

		if (type == TileType.Switch || type == TileType.Lever)
		{
			Obj("Switch", new Vector3(0, 0, 0.36f), tile);
		}

		return script;
	}

	static GameObject Blocker (float x, float y, float z, string name = "Blocker")
	{
		GameObject box = Box(name, new Vector3(x, y, z));
		box.layer = 8;
		return box;
	}

	/// <summary>The start tile, tiles along z, the ankh over the tile before the ankh tile, the ankh
	/// tile, one more tile and the lift; null leaves a gap.</summary>
	static TileScript[] Path (float startZ, params TileType?[] middle)
	{
		var tiles = new List<TileScript>();
		Tile(0, startZ, TileType.Solid, "TileStart").gameObject.tag = "StartTile";
		float z = startZ;

		foreach (TileType? type in middle)
		{
			z++;

			tiles.Add(type.HasValue ? Tile(0, z, type.Value) : null);
		}

		Obj("Ankh", new Vector3(0, 1, z), null, "Goal");
		Tile(0, z + 1, TileType.Switch, "AnkhTile").ankhTile = true;
		Tile(0, z + 2);

		GameObject lift = Blocker(0, 0, z + 3, "Lift");
		Obj("Sounds", Vector3.zero, lift).AddComponent<AudioSource>();
		lift.AddComponent<Lift>();
		return tiles.ToArray();
	}

	/// <summary>The intro and the plain path: a gap to jump, the ankh, the ankh tile and the lift.</summary>
	static void Tutorial01 ()
	{
		Level("Welcome to the tomb", "Walk with the stick, jump with the button", "Take the ankh, then ride the lift down");
		Path(-3, TileType.Solid, TileType.Solid, null, TileType.Solid);
	}

	/// <summary>A trap facing the heading given, with a point for its effects; Spikes and Spinning
	/// carry a killing tip, a bear trap its mesh.</summary>
	static Trap TrapAt (Trap.TrapType type, float x, float y, float z, int dir = 1, float heading = 0)
	{
		GameObject obj = Obj(type.ToString(), new Vector3(x, y, z), null, "Untagged", heading);
		Trap trap = Add<Trap>(obj);
		trap.trapType = type;
		trap.dir = dir;
		trap.sound = Clip(type.ToString());
		trap.effectOffset = Obj("Effect", Vector3.zero, obj).transform;

		if (type == Trap.TrapType.Spikes || type == Trap.TrapType.Spinning)
		{
			Obj("Tip", new Vector3(type == Trap.TrapType.Spinning ? 1 : 0, 1, 0), obj).AddComponent<TrapTip>();
		}

		if (type == Trap.TrapType.BearTrap)
		{
			Obj("Mesh", Vector3.zero, obj).AddComponent<Animation>();
		}

		return trap;
	}

	/// <summary>An enemy at the player's height, with its animated children.</summary>
	static Enemy EnemyAt (Enemy.EnemyType type, float x, float z, float heading, params string[] children)
	{
		GameObject obj = Obj(type.ToString(), new Vector3(x, 1, z), null, "Untagged", heading);

		foreach (string child in children)
		{
			Obj(child, Vector3.zero, obj).AddComponent<Animation>();
		}

		Enemy enemy = Add<Enemy>(obj);
		enemy.enemyType = type;
		enemy.dir = 1;
		enemy.soundA = Clip(type + "A");
		enemy.soundB = Clip(type + "B");
		return enemy;
	}

	/// <summary>One tile of every type on or beside the path: Fall, Post, a Switch raising spikes
	/// beside it, a Fade tile, a Moving tile shuttling between blockers, a Lever raising the bridge.</summary>
	static void Tutorial02 ()
	{
		Level("");
		TileScript[] path = Path(-6, TileType.Fall, TileType.Post, TileType.Switch, TileType.Solid, TileType.Solid, TileType.Lever, TileType.Bridge, TileType.Solid);
		Tile(1, -3);
		path[2].attachedTraps = new[] { TrapAt(Trap.TrapType.Spikes, 1, 0, -3, -1) };
		path[5].dir = 1;
		path[5].clickSound = Clip("lever");
		path[5].attachedTiles = new[] { path[6] };
		path[6].dir = -1;

		Tile(1, -2, TileType.Fade);
		Blocker(-1, 0.5f, -3);
		Blocker(-1, 0.5f, 2);
		TileScript moving = Tile(-1, -1, TileType.Moving);
		moving.transform.Rotate(new Vector3(90, 0, 0));
		moving.dir = 1;
	}

	/// <summary>One trap and one enemy of every type, and the scenery. The switch fires a dart across
	/// it and a boulder across the next tile; a bear trap lies on the path to be jumped.</summary>
	static void Tutorial03 ()
	{
		GameObject prefabs = Level("");
		TileScript[] path = Path(-6, TileType.Switch, TileType.Fall, TileType.Solid, TileType.Solid);

		GameObject dart = Obj("Arrow", Vector3.zero, prefabs);
		Add<Dart>(dart).hitSound = Clip("dartHit");
		GameObject boulder = Obj("Rock", Vector3.zero, prefabs);
		Obj("Mesh", Vector3.zero, boulder);
		Obj("RollingSound", Vector3.zero, boulder).AddComponent<AudioSource>();
		Boulder rolling = Add<Boulder>(boulder);
		rolling.impactSound = Clip("impact");
		rolling.rayDistance = 0.5f;

		Trap dartTrap = TrapAt(Trap.TrapType.Dart, 5, 1, -5, 1, -90);
		dartTrap.projectile = dart;
		Tile(1, -4);
		Tile(2, -4);
		Trap boulderTrap = TrapAt(Trap.TrapType.Boulder, 2, 3, -4, 1, 90);
		boulderTrap.projectile = boulder;
		Tile(-1, -4);
		path[0].attachedTraps = new[] { dartTrap, boulderTrap, TrapAt(Trap.TrapType.Spikes, -1, 0, -4, 1) };
		TrapAt(Trap.TrapType.BearTrap, 0, 1, -3);

		Trap swing = TrapAt(Trap.TrapType.Swing, 2, 0, 0);
		swing.particle = Obj("Sparks", Vector3.zero, prefabs);
		TrapAt(Trap.TrapType.Press, -2, 0, -2);
		TrapAt(Trap.TrapType.Spinning, -2, 0, -1);

		EnemyAt(Enemy.EnemyType.Spider, 1, -2, 0, "Spider");
		EnemyAt(Enemy.EnemyType.Bat, 3, -2, 0, "Bat");
		Tile(-2, 0);
		Tile(-1, 0);
		EnemyAt(Enemy.EnemyType.Mummy, -2, 0, 90, "Tomb", "Mesh");

		for (int x = 1; x <= 4; x++)
		{
			Tile(x, -1);
		}

		EnemyAt(Enemy.EnemyType.Ancient, 3, -1, 90, "Mesh");
		EnemyAt(Enemy.EnemyType.Ghost, -3, 2, 0, "Ghost");

		Obj("Cage", new Vector3(3, 2, 2)).AddComponent<Cage>();
		Obj("Corpse", new Vector3(0.3f, 0.6f, -4)).AddComponent<Corpse>();
		Obj("Fire", new Vector3(-1, 1, 1)).AddComponent<Renderer>().gameObject.AddComponent<Fire>();
		Obj("Spin", new Vector3(1, 2, 1)).AddComponent<Spin>();

		for (int i = 0; i < 9; i++)
		{
			Tile(2 + i % 3, 2 + i / 3);
		}

		Obj("Scarab", new Vector3(3, 0.6f, 3)).AddComponent<Scarab>();
	}
}
