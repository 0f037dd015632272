/*
 * Extends ExObject with a collider object, two linked StateObjects and its local position.
 */
using System.Collections;
using UnityEngine;

public class StateObject : ExObject
{
	public GameObject _collider;
	public StateObject _geton_obj;
	public StateObject _playful_obj;
	public Vector2 LocalPosition()
	{
		return transform.localPosition;
	}
}
