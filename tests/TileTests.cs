/*
 * Plays Tutorial02 with three levels stored and checks its tiles: the falling and post tiles, the
 * spikes, the lever and the bridge it moves, and the moving tile that carries the player. It also
 * checks a fade tile whose collider and ray hit follow its transparency.
 */
using UnityEngine;
using Xunit;

public class TileTests : GameTest
{
	static TileScript Tile (string name) => GameObject.Find(name).GetComponent<TileScript>();

	[Fact]
	public void TilesDropTheSwitchFiresTheLeverRaisesTheBridgeAndMovingTilesCarry ()
	{
		Play("02", 3);
		Assert.Contains("sounds: stepOn stepOff stepOn stepOff stepOn stepOff Spikes", Run("axis Vertical 1", "wait 2.6"));
		Assert.True(Find("FallTile").position.y < -3);
		Assert.InRange(Find("PostTile").position.y, -2, -0.1f);
		Assert.NotEqual(0, Find("PostTile").eulerAngles.x);
		Assert.Equal(1, Find("Spikes").GetComponent<Trap>().dir);

		// Near the lever its button takes the jump button's place and pulls it.
		Assert.Contains("controls: JoystickControl JoystickButton2 |", Run("wait 1.6", "axis Vertical 0"));
		// Find gives null or a destroyed object here, and either one converts to false, so the
		// fallen tile is gone.
		Assert.False(GameObject.Find("FallTile"));
		Assert.Contains("sounds: lever", Run("tap JoystickButton2"));
		Assert.Equal(-5, Find("BridgeTile").position.y, 1);
		Run("wait 3");
		// The bridge rises five units within three seconds of the pull.
		Assert.Equal(0, Find("BridgeTile").position.y, 1);

		// Moving tile: shuttles between its blockers, carrying whoever stands on it.
		Run("axis Horizontal -1", "wait 1.8", "axis Horizontal 0");
		Transform moving = Find("MovingTile");
		// Waits until the moving tile lines up with the player along z and its dir is -1, so the
		// step forward lands on it.
		WaitFor(() => Mathf.Abs(moving.position.z - player.position.z) < 0.1f && Tile("MovingTile").dir == -1);
		Run("axis Vertical 1", "wait 0.6", "axis Vertical 0");
		Assert.Equal(moving, player.parent);
		float z = player.position.z;
		Run("wait 1.5");
		// The player moves 0.7 to 0.8 units in 1.5 s while parented to the tile.
		Assert.InRange(Mathf.Abs(player.position.z - z), 0.7f, 0.8f);
	}

	[Fact]
	public void TheLeverRestsASecondAndAClearFadeTileHasNoFloor ()
	{
		Play("02", 3);
		Run("axis Vertical 1", "wait 4.2", "axis Vertical 0");
		Assert.Contains("sounds: lever", Run("key l"));
		// A second pull 0.9 s later is ignored and plays no sound, while one at 1.0 s works and
		// reverses the bridge's dir.
		Assert.EndsWith("sounds: ", Run("wait 0.9", "key l"));
		Assert.Equal(1, Tile("BridgeTile").dir);
		Assert.Contains("sounds: lever", Run("wait 0.1", "key l"));
		Assert.Equal(-1, Tile("BridgeTile").dir);

		Play("02", 3);
		Run("axis Vertical 1", "wait 2.6", "axis Vertical 0", "axis Horizontal 1", "wait 1.8", "axis Horizontal 0");
		GameObject fade = GameObject.Find("FadeTile");
		int clearFrames = 0;

		Frames(6, line =>
		{
			bool clear = !fade.GetComponent<Collider>().enabled;
			Assert.True(!clear || fade.GetComponent<Renderer>().material.color.a == 0);
			Assert.NotEqual(clear, Physics.Raycast(fade.transform.position + Vector3.up, -Vector3.up, 2, 256));
			clearFrames += clear ? 1 : 0;
		});

		// The tile must be clear for 55 to 65 of the frames run.
		Assert.InRange(clearFrames, 55, 65);
		WaitFor(() => !fade.GetComponent<Collider>().enabled);
		Assert.Contains("falling", Run("axis Vertical 1", "wait 0.6"));
	}
}
