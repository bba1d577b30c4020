// The host's part: turns typed commands into input, runs frames of 1/30 s and tells what the
// screen holds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
	public const float FrameTime = 1 / 30f;
	const string usage = "commands: click NAME, key K, axis Vertical|Horizontal V, touch NAME X Y, tap NAME, release, wait S";

	static readonly string[] menus = { "TitleScreen", "DifficultySelect", "LevelSelect" };
	static readonly Dictionary<string, Touch> heldTouches = new Dictionary<string, Touch>();

	public static void Start ()
	{
		Scenes.Register();
		Input.axes.Clear();
		heldTouches.Clear();
		AudioSource.played.Clear();
		Application.LoadLevel("FrontEnd");
		// One frame loads the scene, the next starts its scripts.
		Frames(0);
		Frames(0);
	}

	/// <summary>Runs one command and returns the line that shows the screen after it.</summary>
	public static string Run (string command)
	{
		try
		{
			return Command(command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is KeyNotFoundException)
		{
			return usage;
		}
	}

	static string Command (string[] words)
	{
		float Number (int i) => float.Parse(words[i], CultureInfo.InvariantCulture);

		switch (words[0])
		{
		case "click":
			GameObject target = GameObject.Find(words[1]);

			if (!target)
			{
				return "nothing named " + words[1] + " on screen";
			}

			// The button goes down for one frame; the next frame lets the script act on it.
			Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
			Input.mouseButtonDown = true;
			Frames(2);
			break;
		case "key":
			Input.keysDown.Add(words[1]);
			Frames(1);
			break;
		case "axis":
			Input.axes[words[1]] = Number(2);
			break;
		case "touch":
			heldTouches[words[1]] = TouchOver(words[1], Number(2), Number(3));
			break;
		case "tap":
			Input.touches.Add(TouchOver(words[1], 0, 0));
			Frames(1);
			break;
		case "release":
			heldTouches.Clear();
			break;
		case "wait":
			Frames((int)Math.Round(Number(1) / FrameTime));
			break;
		default:
			return usage;
		}

		return Describe();
	}

	static Touch TouchOver (string control, float x, float y)
	{
		Rect rect = Scenes.controlRects[control];
		return new Touch { position = new Vector2(rect.center.x + x * rect.width / 2, rect.center.y + y * rect.height / 2), tapCount = 1 };
	}

	static void Frames (int count)
	{
		for (int i = 0; i < Math.Max(count, 1); i++)
		{
			Input.touches.AddRange(heldTouches.Values);
			Application.RunFrame(count == 0 ? 0 : FrameTime);
			Input.touches.Clear();
		}
	}

	/// <summary>The scene, the time, the labels, then the menu or the player, and the sounds since the last line.</summary>
	public static string Describe ()
	{
		var line = new List<string> { $"{Application.loadedLevelName} {Time.time:0.00}s" };
		line.Add("labels: " + string.Join(" ", GUI.labels.Select(l => $"\"{l.text}\"" + (l.color.a < 0.995f ? $"@{Math.Max(l.color.a, 0):0.00}" : ""))));
		GameObject menu = menus.Select(GameObject.Find).FirstOrDefault(m => m);
		GameObject player = GameObject.FindGameObjectWithTag("Player");

		if (menu)
		{
			line.Add($"menu: {menu.name}, open: " + string.Join(" ", Scenes.menuEntries.Where(Clickable)));
		}
		else if (player)
		{
			string state = Player.dead ? " dead" : "";
			state += Player.falling ? " falling" : "";
			state += Player.isJumping ? " jumping" : "";
			state += GameLogic.onLift ? " on the lift" : "";
			string animation = new[] { "Idle", "Walk", "Jump", "Death" }.FirstOrDefault(player.transform.Find("Mesh").GetComponent<Animation>().IsPlaying);
			line.Add($"player {player.transform.position} heading {player.transform.eulerAngles.y:0} {animation}{state}");
			line.Add("controls: " + string.Join(" ", Scenes.controlRects.Keys.Where(c => GameObject.Find(c))));
			line.Add($"fade {Math.Max(CameraControl.currentAlpha, 0):0.00}, exit {(GameLogic.exitActive ? "open" : "closed")}");
		}

		line.Add("sounds: " + string.Join(" ", AudioSource.played.Select(c => c.name)));
		AudioSource.played.Clear();
		return string.Join(" | ", line);
	}

	/// <summary>Whether a click on the entry would reach it, not a lock in front of it.</summary>
	static bool Clickable (string name)
	{
		GameObject entry = GameObject.Find(name);
		Camera camera = Camera.main;
		return entry && Physics.Raycast(camera.ScreenPointToRay(camera.WorldToScreenPoint(entry.transform.position)), out RaycastHit hit) && hit.collider.gameObject == entry;
	}
}
