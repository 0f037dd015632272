using System.Collections;
using UnityEngine;

/// <summary>
/// A chick of the tracking event. While PigManager._event is TRACKING the chicks walk in a line
/// round the play area's _pos_sub corners (0, 1, 2, 3, 0, ...), the route piglet 0 chases in
/// ChaseByChick: Chick_1 leads, each next one starts 15 units further back and never comes nearer
/// than that to the one ahead. A chick potters at 10 units/s and runs off at 120 (faster than a
/// dashing piglet) while piglet 0 is within 40, so the piglet follows the line. Otherwise the
/// chicks are off screen (not running, collider off) and keep still.
/// </summary>
public class Chick : ExObject
{
	const float _gSPEED = 10;
	const float _gRUN_SPEED = 120;
	const float _gGAP = 15;

	PigManager _pm;
	PlayArea _play_area = new PlayArea();
	Collider2D _collider;
	Transform _piglet;
	Transform _ahead;
	int _index;
	bool _tracking;
	int _conner;
	Vector2 _from;

	void Start()
	{
		_pm = GameObject.Find("PigManager").GetComponent<PigManager>();
		_collider = GetComponent<Collider2D>();
		_piglet = GameObject.Find("Character/Camera/View/LittlePig_1").transform;
		_index = int.Parse(name.Substring(name.LastIndexOf('_') + 1)) - 1;
		if (_index > 0) {
			_ahead = GameObject.Find("Character/Camera/View/Chick_" + _index).transform;
		}
	}

	void FixedUpdate()
	{
		if (_pm._event == PigManager.eEVENT.TRACKING && !_tracking) {
			StartTracking();
		}
		_tracking = _pm._event == PigManager.eEVENT.TRACKING;
		running = _tracking;
		if (_collider != null) {
			_collider.enabled = running;
		}
		if (!running) {
			return;
		}

		if (_ahead != null && Vector2.Distance(transform.localPosition, _ahead.localPosition) <= _gGAP) {
			return;
		}
		Vector2 to = Corner(_conner);
		float speed = Vector2.Distance(transform.localPosition, _piglet.localPosition) < 40 ? _gRUN_SPEED : _gSPEED;
		transform.localPosition = Vector2.MoveTowards(transform.localPosition, to, speed * Time.deltaTime);
		if (Vector2.Distance(transform.localPosition, to) < 0.01f) {
			_from = to;
			_conner = (_conner + 1) % 4;
		}
	}

	// Lines the chicks up on the last leg (corner 3 to corner 0), Chick_1 at corner 0, all heading
	// for corner 1.
	void StartTracking()
	{
		_from = Corner(3);
		Vector2 c0 = Corner(0);
		transform.localPosition = Vector2.MoveTowards(c0, _from, _index * _gGAP);
		_conner = _index == 0 ? 1 : 0;
		if (_index == 0) {
			_from = c0;
		}
	}

	Vector2 Corner(int i)
	{
		return Utils.InverseToLocalPosition(_play_area._pos_sub[i].transform.position);
	}

	/// <summary>
	/// True while the chick walks its route in the tracking event (within 1 unit of the leg from the
	/// corner it left to the one it heads for): piglets' rays pass through it then (LittlePig.3.cs).
	/// </summary>
	public bool IsEventAdequatePosition()
	{
		if (!running || _pm._event != PigManager.eEVENT.TRACKING) {
			return false;
		}
		Vector2 to = Corner(_conner);
		Vector2 p = transform.localPosition;
		Vector2 leg = to - _from;
		float t = leg.sqrMagnitude > 0 ? Mathf.Clamp01(Vector2.Dot(p - _from, leg) / leg.sqrMagnitude) : 0;
		return Vector2.Distance(p, _from + leg * t) < 1;
	}
}
