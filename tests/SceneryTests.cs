/*
 * Drives the title screen and Tutorial03 through Host commands and checks that scenery moves: the
 * ankh turns, the cage, fire and spin change, the scarab wanders, the corpse sinks with its tile
 * and the fire hides on death.
 */
using UnityEngine;
using Xunit;

public class SceneryTests : GameTest
{
	[Fact]
	public void SceneryTurnsSwaysFlickersAndScarabsWander ()
	{
		Start();
		Run("wait 1");
		Assert.Equal(335, Find("Ankh").eulerAngles.y, 0);

		Play("03", 3);
		Transform cage = Find("Cage"), corpse = Find("Corpse"), fire = Find("Fire"), spin = Find("Spin"), scarab = Find("Scarab");
		Quaternion cageRotation = cage.rotation;
		float spinAngle = spin.localEulerAngles.z;
		Vector3 fireScale = fire.localScale, scarabStart = scarab.position;
		float scarabHeading = scarab.eulerAngles.y;
		Assert.Equal(Find("FallTile"), corpse.parent);

		Frames(10, line =>
		{
			// The 3x3 tile grid has centres 2..4 on x and z, so 1.5..4.5 are its outer edges.
			Assert.InRange(scarab.position.x, 1.5f, 4.5f);
			Assert.InRange(scarab.position.z, 1.5f, 4.5f);
		});

		Assert.NotEqual(cageRotation, cage.rotation);
		Assert.NotEqual(fireScale, fire.localScale);
		// Adding 360 before the modulo keeps the difference in 0..360 when the angle wraps past
		// 360.
		Assert.Equal(250, (spin.localEulerAngles.z - spinAngle + 360) % 360, 0);
		Assert.NotEqual(scarabStart, scarab.position);
		Assert.NotEqual(scarabHeading, scarab.eulerAngles.y);

		// The corpse goes down with its tile once the player has crossed it.
		Run("axis Vertical 1", "wait 1.4", "axis Vertical 0", "key l", "wait 2", "axis Vertical 1", "wait 0.3", "axis Vertical 0", "wait 0.5");
		Assert.True(corpse.position.y < -1);

		// With no tile under it a scarab falls; the fire hides while the player is dead.
		scarab.position += Vector3.right * 3;
		// Three units right puts x beyond 4.5, off the grid.
		Run("wait 0.5");
		Assert.True(scarab.position.y < 0);
		Assert.True(fire.GetComponent<Renderer>().enabled);
		Player.dead = true;
		Run("wait 0.1");
		Assert.False(fire.GetComponent<Renderer>().enabled);
	}
}
