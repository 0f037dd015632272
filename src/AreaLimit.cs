using System.Collections;
using UnityEngine;

public class AreaLimit
{
	public static float _screen_left;
	public static float _screen_right;
	public static Vector2 _screen_center;
}
