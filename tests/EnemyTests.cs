/*
 * Plays Tutorial03 with three levels stored and checks each enemy through engine positions and the
 * host's printed lines. The first test samples the spider and bat every frame, then opens the exit
 * and follows the mummy from its hidden mesh to its fall and removal. The second waits for the
 * Ancient to reach and kill the player.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
	[Fact]
	public void SpidersClimbBatsCircleGhostsDriftAndAMummyRisesOnSightAndWalksOff ()
	{
		Play("03", 3);
		Transform spider = Find("Spider"), bat = Find("Bat"), ghost = Find("Ghost"), mummy = Find("Mummy");
		Vector3 batStart = bat.position;
		// The spider bounds start at the far end of the expected range, so each assertion passes
		// only if the spider really reached that height.
		float ghostDistance = Vector3.Distance(ghost.position, player.position), lowest = 3, highest = 1, batFarthest = 0, batLowest = 1, batHighest = 1;

		Frames(7.2f, line =>
		{
			lowest = System.Math.Min(lowest, spider.position.y);
			highest = System.Math.Max(highest, spider.position.y);
			batFarthest = System.Math.Max(batFarthest, Vector3.Distance(bat.position, batStart));
			batLowest = System.Math.Min(batLowest, bat.position.y);
			batHighest = System.Math.Max(batHighest, bat.position.y);
		});

		// The third argument is decimal places, so lowest must round to 1.0.
		Assert.Equal(1, lowest, 1);
		Assert.Equal(3, highest, 1);
		Assert.InRange(batFarthest, 2, 2.5f);
		Assert.True(Vector3.Distance(bat.position, batStart) < 0.3f, "a full circle in 7.2 s");
		Assert.True(batHighest - batLowest > 0.1f, "the bat bobs");
		Assert.True(GameObject.Find("PlayBatSound"));
		Assert.True(Vector3.Distance(ghost.position, player.position) < ghostDistance - 0.5f);

		// Once the exit is open the mummy rises when the player crosses its view, then walks off
		// the tiles and falls.
		Run(openTutorial03);
		Assert.False(mummy.Find("Mesh").gameObject.activeSelf);
		Assert.Contains("MummyA", Run("axis Vertical 1", "wait 0.3"));
		Assert.True(mummy.Find("Mesh").gameObject.activeSelf);
		Run("axis Vertical -1", "wait 2.8", "axis Vertical 0");
		WaitFor(() => mummy.position.y < 0, 20);
		Assert.InRange(mummy.position.x, 0.5f, 1.5f);
		// The bool conversion makes this true once the mummy is destroyed, even though the
		// reference is still held.
		WaitFor(() => !mummy, 6);
		Assert.False(Player.dead);
	}

	[Fact]
	public void TheAncientPatrolsThenChargesOnSightAndKills ()
	{
		Play("03", 3);
		Transform ancient = Find("Ancient");
		Run(openTutorial03);
		Run("axis Vertical -1", "wait 0.9", "axis Vertical 0", "wait 3");
		Assert.True(ancient.position.x > 3.5f, "patrols toward the row's end");
		WaitFor(() => Player.dead, 30);
		Assert.True(ancient.Find("Mesh").GetComponent<Animation>().IsPlaying("Charge"));
		Assert.True(Vector3.Distance(ancient.position, player.position) < 0.5f);
	}
}
