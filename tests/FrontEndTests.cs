/*
 * Starts the game from the title with the given stored progress and reads the host's printed line
 * to check which menu shows and which buttons are open.
 */
using UnityEngine;
using Xunit;

public class FrontEndTests : GameTest
{
	[Fact]
	public void FirstRunStoresTutorialOneAndOpensOnlyTutorial ()
	{
		Assert.Contains("menu: TitleScreen, open: Play |", Start());
		// No progress is passed, so Start sets no Returning flag, and the stored Tutorial 1 and
		// zero tiers come from the game's first run.
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
		Assert.All(new[] { "VeryEasy", "Easy", "Normal", "Hard", "VeryHard" }, tier => Assert.Equal(0, PlayerPrefs.GetInt(tier)));

		string line = Run("wait 3", "click Play");
		Assert.Contains("labels: \"2%\" | menu: DifficultySelect, open: Tutorial |", line);
		Assert.Contains("menu: DifficultySelect,", Run("click VeryEasy"));
	}

	[Fact]
	public void AFullTierOpensTheNext ()
	{
		// Tutorial 16 is what finishing level fifteen stores, and that is enough to open VeryEasy.
		Start(("Tutorial", 16));
		Assert.Contains("open: Tutorial VeryEasy |", Run("click Play"));
		Assert.Contains("menu: LevelSelect, open: 01 Back |", Run("click VeryEasy"));
		// The locks and colliders of the tier seen before give way to this tier's.
		Assert.Contains("menu: LevelSelect, open: 01 02 03 04 05 06 07 08 09 10 11 12 13 14 15 Back |", Run("click Back", "click Tutorial"));
	}

	[Fact]
	public void StoredLevelsOpenAndTheOthersStayLocked ()
	{
		Start(("Tutorial", 3));
		Assert.Contains("menu: LevelSelect, open: 01 02 03 Back |", Run("click Play", "click Tutorial"));
		// Level 05 is locked, so the click and the wait leave the same level list.
		Assert.Contains("menu: LevelSelect, open: 01 02 03 Back |", Run("click 05", "wait 3"));
		Assert.Contains("menu: DifficultySelect,", Run("click Back"));
	}

	[Fact]
	public void AnOpenLevelFadesOutForTwoSecondsThenLoads ()
	{
		Start();
		Run("wait 3", "click Play", "click Tutorial", "click 01");
		Assert.StartsWith("FrontEnd", Run("wait 1.9"));
		Assert.StartsWith("Tutorial01", Run("wait 0.2"));
	}
}
