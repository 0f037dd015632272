using System.Collections;
using UnityEngine;

/// <summary>
/// A box piglets climb into and look out of, up to _gCAPACITY at a time, each on its own spot.
/// While it is anything but NORMAL, the piglets inside are let out.
/// </summary>
public class PresentBox : StateObject
{
	const int _gCAPACITY = 3;

	public eBOX_STATE _box_state = eBOX_STATE.NORMAL;
	public Table _pedestal;
	ArrayList _pigs = new ArrayList();
	ArrayList _leaving = new ArrayList();

	public bool IsPossibleToEnter(LittlePig pig)
	{
		return _box_state == eBOX_STATE.NORMAL && pig._feed_state == LittlePig.eFEED_STATE.NONE && !_pigs.Contains(pig) && !_leaving.Contains(pig) && _pigs.Count < _gCAPACITY;
	}

	/// <summary>
	/// Takes the piglet in and returns its spot inside the box.
	/// </summary>
	public Vector2 EnterBox(LittlePig pig)
	{
		if (!_pigs.Contains(pig)) {
			_pigs.Add(pig);
		}
		return EnterTarget(pig);
	}

	public void ExitBox(LittlePig pig)
	{
		_pigs.Remove(pig);
		_leaving.Add(pig);
	}

	/// <summary>
	/// The piglet's spot inside: spread 8 apart along x, 2 above the box's origin.
	/// </summary>
	public Vector2 EnterTarget(LittlePig pig)
	{
		int i = _pigs.IndexOf(pig);
		Vector2 pos = LocalPosition();
		return new Vector2(pos.x + (i - 1) * 8, pos.y + 2);
	}

	void FixedUpdate()
	{
		if (_collider == null) {
			_collider = transform.Find("collider").gameObject;
		}
		// A piglet that has climbed out may come in again once it is clear of the box.
		Collider2D area = _collider.GetComponent<Collider2D>();
		for (int i = _leaving.Count - 1; i >= 0; i--) {
			if (!area.IsTouching(((LittlePig)_leaving[i])._collider.GetComponent<Collider2D>())) {
				_leaving.RemoveAt(i);
			}
		}
		if (_box_state != eBOX_STATE.NORMAL && _pigs.Count > 0) {
			ArrayList pigs = new ArrayList(_pigs);
			_pigs.Clear();
			foreach (LittlePig pig in pigs) {
				pig.ExitBox(this);
			}
		}
	}
}
