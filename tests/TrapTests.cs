/*
 * Plays Tutorial02 and Tutorial03 and checks that the traps fire and kill, reading sound names
 * from the printed line and poses and statics from the engine. The boulder test steers the player
 * frame by frame while recording shakes. The swing test counts passes through the bottom of the
 * arc against swing sounds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TrapTests : GameTest
{
	[Fact]
	public void SpikesDartsAndBouldersKill ()
	{
		Play("02", 3);
		Assert.Contains("Spikes", Run("axis Vertical 1", "wait 2"));
		Assert.Contains("Death dead", Run("axis Vertical 0", "axis Horizontal 1", "wait 1.8", "axis Horizontal 0", "axis Vertical 1", "wait 0.5"));

		// Standing on Tutorial03's switch: the dart it fires across it flies and kills.
		Play("03", 3);
		Assert.Contains("sounds: stepOn stepOff Dart Boulder Spikes", Run("axis Vertical 1", "wait 0.8"));
		Run("axis Vertical 0");
		// Standing still on the switch, the player must be killed by the dart within 1.5 s.
		WaitFor(() => Player.dead, 1.5f);

		// One tile on, the boulder drops, bounces three times, shaking the camera less the third
		// time, then rolls over the player.
		Play("03", 3);
		Run("axis Vertical 1");
		var shakes = new List<float>();
		float distanceAtDeath = -1;
		Frames(5, line =>
		{
			// Each frame stops the walk once z passes -4.05, so the player halts one tile on and
			// waits there.
			Run(player.position.z > -4.05f ? "axis Vertical 0" : "axis Vertical 1");

			if (line.Contains("impact"))
			{
				shakes.Add(CameraControl.shakeDistance);
			}

			if (Player.dead && distanceAtDeath < 0)
			{
				// The distance is recorded once, at the first dead frame.
				distanceAtDeath = Vector3.Distance(player.position, Find("Rock").position);
			}
		});

		Assert.Equal(new[] { 0.005f, 0.005f, 0.002f }, shakes.ConvertAll(s => (float)Math.Round(s, 3)));
		Assert.InRange(distanceAtDeath, 0, 0.5f);
	}

	[Fact]
	public void SwingPressAndSpinningMoveOnceTheExitOpensAndTheBearTrapSprings ()
	{
		Play("03", 3);
		Transform swing = Find("Swing"), press = Find("Press"), spinning = Find("Spinning");
		// Runs all but the final wait, so the exit is not open yet.
		Run(openTutorial03[..8]);
		Assert.Equal(240, swing.eulerAngles.z, 1);
		Assert.Equal(3, press.position.y);
		Assert.Equal(0, spinning.eulerAngles.y);
		Assert.Contains("exit open", Run("wait 1"));
		Assert.NotEqual(240, swing.eulerAngles.z, 1);
		Assert.NotEqual(0, spinning.eulerAngles.y);
		Assert.True(GameObject.Find("Tip"));

		// The press lands for the second time once the lift is down, and shakes the camera.
		WaitFor(() => Run("wait 0.03").Contains("Press"), 7);
		Assert.InRange(CameraControl.shakeDistance, 0.045f, 0.05f);
		Assert.InRange(press.position.y, 0.85f, 1);

		Play("03", 3);
		string line = Run("axis Vertical 1", "wait 2.2");
		Assert.Contains("Death dead", line);
		Assert.Contains("BearTrap", line);
		Assert.True(Find("BearTrap").Find("Mesh").GetComponent<Animation>().IsPlaying("Default Take"));
	}

	[Fact]
	public void AJumpClearsTheBearTrapAndTheSwingSoundsOncePerPass ()
	{
		Play("03", 3);
		Run(openTutorial03);
		Assert.False(Player.dead);
		Assert.False(Find("BearTrap").GetComponent<Trap>().activated);

		Transform swing = Find("Swing");
		int passes = 0, sounds = 0;
		bool atBottom = false;

		Frames(20, line =>
		{
			// The bottom is within two degrees of zero, which eulerAngles reports as either just
			// above 0 or just below 360.
			bool bottom = swing.eulerAngles.z > 358 || swing.eulerAngles.z < 2;
			// A pass counts only on the frame the swing enters the bottom.
			passes += bottom && !atBottom ? 1 : 0;
			atBottom = bottom;
			sounds += line.Contains("Swing") ? 1 : 0;
		});

		Assert.InRange(passes, 3, 10);
		Assert.Equal(passes, sounds);
	}
}
