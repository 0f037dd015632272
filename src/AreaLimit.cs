using System.Collections;
using UnityEngine;

/// <summary>Screen bounds in view units: the view is 320 wide, centred on its origin.</summary>
public class AreaLimit
{
	public static float _screen_left = -160;
	public static float _screen_right = 160;
	public static Vector2 _screen_center = new Vector2(0, 0);
}
