using System.Collections;
using UnityEngine;

/// <summary>
/// The food the player drops for the mother: it appears, lies there, and is eaten from her mouth.
/// </summary>
public class Food : StateObject
{
	public enum eFOOD_STATE
	{
		NONE,
		APPEAR,
		NORMAL,
	}

	const float _gAPPEAR_TIME = 0.5f;

	public Food.eFOOD_STATE _food_state;
	public Data.eFOOD_TYPE _type;
	public bool _food_mini;
	float _appear_time;
	float _left;
	int _eat_time;
	GameObject _mouth;

	void Awake()
	{
		running = false;
	}

	public void Appear(Data.eFOOD_TYPE type, Vector2 pos)
	{
		_type = type;
		transform.localPosition = pos;
		transform.localScale = Vector3.one;
		_food_state = eFOOD_STATE.APPEAR;
		_food_mini = false;
		_appear_time = 0;
		_left = 1;
		_mouth = null;
	}

	public void End()
	{
		_food_state = eFOOD_STATE.NONE;
		_mouth = null;
	}

	/// <summary>
	/// The food sticks to the mouth part and is gone after a frames.
	/// </summary>
	public void Eating(GameObject mouth, int a)
	{
		_mouth = mouth;
		_eat_time = a;
	}

	void FixedUpdate()
	{
		_collider.GetComponent<Collider2D>().enabled = (_food_state != eFOOD_STATE.NONE);
		if (_food_state == eFOOD_STATE.APPEAR) {
			_appear_time += Time.deltaTime;
			if (_appear_time >= _gAPPEAR_TIME) {
				_food_state = eFOOD_STATE.NORMAL;
			}
		}
		if (_food_state != eFOOD_STATE.NONE && _mouth != null) {
			// Each bite shrinks what is left; half eaten, it is the mini food.
			transform.position = _mouth.transform.position;
			_left -= 1f / _eat_time;
			transform.localScale = new Vector3(_left, _left, 1);
			_food_mini = _left < 0.5f;
			if (_left <= 0) {
				End();
			}
		}
	}
}
