// Each test starts the example as a player does, with a prefs file of its own. The engine is
// static state, so the tests run one at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

	protected GameTest ()
	{
		Environment.SetEnvironmentVariable("UNITY_PREFS", prefs);
		Title.skipTitle = Title.skipSelect = false;
	}

	/// <summary>Starts the game; the progress given is stored first, as a returning player's.</summary>
	protected string Start (params (string tier, int level)[] progress)
	{
		if (progress.Length > 0)
		{
			PlayerPrefs.SetInt("Returning", 1);
			Array.ForEach(progress, p => PlayerPrefs.SetInt(p.tier, p.level));
		}

		Host.Start();
		return Host.Describe();
	}

	/// <summary>Clicks from the title to a Tutorial level, waits for it to fade in and presses a key
	/// to end the intro where there is one.</summary>
	protected string Play (string level, int stored = 1)
	{
		Start(("Tutorial", stored));
		return Run("wait 3", "click Play", "click Tutorial", "click " + level, "wait 5", "key x");
	}

	/// <summary>From Tutorial03's start: over the switch, a jump over the bear trap past the ankh,
	/// then across the ankh tile, which opens the exit.</summary>
	protected static readonly string[] openTutorial03 = { "axis Vertical 1", "wait 1.4", "axis Vertical 0", "key l", "wait 2", "axis Vertical 1", "wait 1.4", "axis Vertical 0", "wait 1" };

	protected static Transform Find (string name) => GameObject.Find(name).transform;

	protected static Transform player => GameObject.FindGameObjectWithTag("Player").transform;

	/// <summary>Runs a frame at a time for the seconds given, handing on the line printed after each.</summary>
	protected static void Frames (float seconds, Action<string> afterEach)
	{
		for (int frame = 0; frame < Math.Round(seconds / Host.FrameTime); frame++)
		{
			afterEach(Run("wait 0.03"));
		}
	}

	/// <summary>Runs a frame at a time until the condition holds, for at most the seconds given.</summary>
	protected static void WaitFor (Func<bool> condition, float seconds = 30)
	{
		for (float time = 0; !condition(); time += Host.FrameTime)
		{
			Assert.True(time < seconds, "waited " + seconds + " s");
			Run("wait 0.03");
		}
	}

	/// <summary>Types the commands and returns the line printed after the last.</summary>
	protected static string Run (params string[] commands)
	{
		string line = null;
		Array.ForEach(commands, command => line = Host.Run(command));
		return line;
	}

	public void Dispose ()
	{
		File.Delete(prefs);
	}
}
