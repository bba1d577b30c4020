// A replacement for the on-screen joystick asset that the Unity engine's maker ships, not that
// asset: the control that Player reads as JoystickControl, JoystickButton and JoystickButton2.
using UnityEngine;

public class Joystick : MonoBehaviour
{
	/// <summary>The stick's offset, -1..1 on each axis; a field, as Player adds to it.</summary>
	public Vector2 position;
	public int tapCount;

	/// <summary>The part of the screen the control covers, in pixels from the bottom left.</summary>
	public Rect rect;

	void Update ()
	{
		position = Vector2.zero;
		tapCount = 0;

		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			Vector2 center = rect.center;
			var offset = new Vector2((touch.position.x - center.x) / (rect.width / 2), (touch.position.y - center.y) / (rect.height / 2));

			// A touch inside the rect moves the stick; its offset from the centre is at most 1 either way.
			if (Mathf.Abs(offset.x) <= 1 && Mathf.Abs(offset.y) <= 1)
			{
				position = offset;
				tapCount = touch.tapCount;
			}
		}
	}
}
