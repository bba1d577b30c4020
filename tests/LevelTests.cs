/*
 * Drives Tutorial01 with typed commands and checks the printed line of player pose, state,
 * controls, fade and sounds, along with prefs and camera statics. finishTutorial01 is the whole
 * route to the exit, and tests run slices of it to check each stage. One test reuses the route for
 * level fifteen by swapping in that scene's setup.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	/// <summary>From Tutorial01's start: walk, jump the gap past the ankh, cross the ankh tile, wait
	/// for the lift, step onto it and ride it down.</summary>
	static readonly string[] finishTutorial01 =
	{
		"axis Vertical 1", "wait 1.6", "axis Vertical 0", "key l", "wait 2", "axis Vertical 1", "wait 1.4",
		"axis Vertical 0", "wait 3.5", "axis Vertical 1", "wait 0.8", "axis Vertical 0", "wait 8",
	};

	[Fact]
	public void TheLevelFadesInAndTheIntroHoldsPlayForTwoSeconds ()
	{
		Start();
		string line = Run("wait 3", "click Play", "click Tutorial", "click 01", "wait 2.1");
		Assert.Contains("\"Welcome to the tomb\"@0.00", line);
		Assert.Contains("player (0.00, 1.00, -3.00) heading 0 Idle | controls:  | fade 1.00", line);
		Assert.Equal(Find("TileStart").rotation.eulerAngles.y, player.eulerAngles.y);

		Assert.Contains("controls:  |", Run("wait 1", "key x"));
		line = Run("wait 2");
		Assert.Contains("labels: \"Welcome to the tomb\" \"Walk with the stick", line);
		Assert.Contains("fade 0.00", line);
		Assert.Contains("labels:  | player (0.00, 1.00, -3.00) heading 0 Idle | controls: JoystickControl JoystickButton JoystickButton2", Run("key x"));
	}

	[Fact]
	public void AxesAndTheStickWalkTurnAndStepTiles ()
	{
		Play("01");
		// One second forward from z -3 ends at -1.65, which is 1.35 units, and the steps sound on,
		// off, on.
		Assert.Contains("player (0.00, 1.00, -1.65) heading 0 Walk | controls: JoystickControl JoystickButton | fade 0.00, exit closed | sounds: stepOn stepOff stepOn", Run("axis Vertical 1", "wait 1"));
		Assert.True(Vector3.Distance(Camera.main.transform.position, Find("Target").position + Vector3.up) < 0.6f);

		// Backwards is capped at half speed: 0.75 units a second.
		Assert.Contains("player (0.00, 1.00, -2.40) heading 0 Walk", Run("axis Vertical -1", "wait 1"));
		// One second of Horizontal turns the heading 50 degrees without moving the player.
		Assert.Contains("player (0.00, 1.00, -2.40) heading 50 Idle", Run("axis Vertical 0", "axis Horizontal 1", "wait 1"));
		Assert.Contains("heading 50 Walk", Run("axis Horizontal 0", "touch JoystickControl 0 1", "wait 0.5"));
		// Half a second along heading 50 at full speed covers 0.75 units, so x should be 0.75
		// times sin 50 degrees, about 0.57, checked to one decimal.
		Assert.Equal(0.75f * Mathf.Sin(50 * Mathf.Deg2Rad), player.position.x, 1);
		Assert.Contains("heading 50 Idle", Run("release", "wait 0.1"));
	}

	[Fact]
	public void AJumpWindsUpThenCarriesOneAndAHalfUnitsAndLands ()
	{
		Play("01");
		Run("axis Vertical 1", "wait 1.6", "axis Vertical 0");
		Assert.Contains("player (0.00, 1.00, -0.75) heading 0 Jump jumping", Run("tap JoystickButton", "wait 0.5"));
		string line = Run("wait 1.6");
		// The landing point shows a jump of 1.53 units, from z -0.75 to 0.78.
		Assert.Contains("player (0.00, 1.00, 0.78) heading 0 Idle | controls: JoystickControl JoystickButton | fade 0.00, exit closed | sounds: jump goal land stepOff stepOn", line);
		// The landing dust sits half a unit below the player's position.
		Assert.Equal(0.5f, player.position.y - Find("Dust").position.y, 3);

		// From further back the jump ends over the gap.
		Play("01");
		Assert.Contains("falling", Run("axis Vertical 1", "wait 1.4", "axis Vertical 0", "key l", "wait 2.1"));
	}

	[Fact]
	public void RidingTheLiftDownCompletesTheLevelAndOpensTheNext ()
	{
		Play("01");
		// The first seven commands walk, jump and cross the ankh tile, and the opening leaves
		// shakeDistance at 0.002.
		Assert.Contains("exit open", Run(finishTutorial01.Take(7).ToArray()));
		Assert.Equal(0.002f, CameraControl.shakeDistance, 3);
		// The next four commands wait for the lift and step onto it, which hides the controls.
		Assert.Contains("on the lift | controls:  |", Run(finishTutorial01.Skip(7).Take(4).ToArray()));
		Assert.Contains("labels: \"3%\" | menu: LevelSelect, open: 01 02 Back |", Run(finishTutorial01.Skip(11).ToArray()));
		Assert.Equal(2, PlayerPrefs.GetInt("Tutorial"));
	}

	[Fact]
	public void ReplayingKeepsProgressAndLevelFifteenReturnsToTheDifficultySelect ()
	{
		Play("01", 5);
		Assert.Contains("menu: LevelSelect, open: 01 02 03 04 05 Back |", Run(finishTutorial01));
		Assert.Equal(5, PlayerPrefs.GetInt("Tutorial"));

		// Level fifteen gets Tutorial01's setup, so the same route finishes it.
		Application.scenes["Tutorial15"] = Application.scenes["Tutorial01"];
		Play("15", 15);
		Assert.Contains("menu: DifficultySelect, open: Tutorial VeryEasy |", Run(finishTutorial01));
		Assert.Equal(16, PlayerPrefs.GetInt("Tutorial"));
	}

	[Fact]
	public void DeathHidesTheControlsFadesAndReloadsAfterThreeSeconds ()
	{
		Play("01");
		Assert.Contains("Walk dead falling | controls:  | fade 0.10, exit closed | sounds: stepOn fall", Run("axis Vertical -1", "wait 1.4"));
		Assert.Contains("dead falling", Run("axis Vertical 0", "wait 2.6"));
		// At 1.4 + 2.6 + 0.4 seconds after walking back, the level has reloaded with the player at
		// the start and a full fade.
		Assert.Contains("player (0.00, 1.00, -3.00) heading 0 Idle | controls:  | fade 1.00", Run("wait 0.4"));

		Play("01");
		Run("wait 0.2");
		// Setting the static flag directly kills the player with no trap.
		Player.dead = true;
		Assert.Contains("Death dead | controls:  | fade 0.03, exit closed | sounds: die", Run("wait 0.1"));
		Assert.StartsWith("Tutorial01", Run("wait 2.9"));
		// At three seconds the reloaded scene is printed while the flag is still set, and 0.2 s
		// later it has been cleared.
		Assert.True(Player.dead);
		Assert.DoesNotContain("dead", Run("wait 0.2"));
	}

	[Fact]
	public void TheCameraSetsFogFollowsTheFadeAndQuakes ()
	{
		Start();
		Run("wait 3", "click Play", "click Tutorial", "click 01", "wait 3");
		Assert.True(RenderSettings.fog);
		Assert.Equal(RenderSettings.fogColor, Camera.main.backgroundColor);
		// Listener volume follows the fade as 1 minus currentAlpha, within 0.02.
		Assert.InRange(AudioListener.volume - (1 - CameraControl.currentAlpha), -0.02f, 0.02f);
		Assert.InRange(AudioListener.volume, 0.1f, 0.9f);

		int seconds = 0;

		while (!Run("wait 0.5").Contains("rumble"))
		{
			// The counter counts half-second polls, so the rumble must come within about two
			// minutes.
			Assert.InRange(seconds++, 0, 240);
		}

		Assert.True(Moves(Camera.main.transform), "the quake shakes the camera");
		Run("wait 7");
		Assert.False(Moves(Camera.main.transform), "the quake lasts as long as the rumble clip");

		// A camera with no rumble clip sets up all the same.
		Start();
		System.Action tutorial01 = Application.scenes["Tutorial01"];
		// The wrapper runs the scene's own setup, then clears the camera's rumble clip.
		Application.scenes["Tutorial01"] = () => { tutorial01(); Camera.main.GetComponent<CameraControl>().rumbleSound = null; };
		Run("wait 3", "click Play", "click Tutorial", "click 01", "wait 3");
		Assert.Equal(RenderSettings.fogColor, Camera.main.backgroundColor);
	}

	static bool Moves (Transform camera)
	{
		// Gives true if the camera moved more than 0.001 units over 0.1 s.
		Vector3 before = camera.position;
		Run("wait 0.1");
		return Vector3.Distance(before, camera.position) > 0.001f;
	}
}
