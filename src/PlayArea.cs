using System.Collections;
using UnityEngine;

/// <summary>
/// The area the pigs roam for the current tab, between the view's AREA_LIMIT_L_TOP and
/// AREA_LIMIT_R_BOTTOM. Their scene positions are the home area; SetPlayArea raises the bottom edge
/// by the height of the current tab's panel and lays _pos_sub, four points 30 inside the corners
/// (left top, right top, right bottom, left bottom), which the piglets chase round. Missing objects
/// are made under the view. GetPlayPos gives each piglet its slot for the current event.
/// </summary>
public class PlayArea
{
	/// <summary>Where the mother parks in the status view.</summary>
	public static Vector2 _gSTATUS_PARENT_POS = new Vector2(-80, 120);

	// How far the bottom edge rises by tab (NONE, MODE_1 .. MODE_5): the status, food and collection
	// tabs cover the lower screen with their panels.
	static readonly float[] _gPANEL = { 0, 0, 130, 70, 150, 130 };

	static Transform _lt, _rb;
	static Vector2 _home_lt, _home_rb;
	static PigManager.eTAB _tab;
	readonly Vector2[] _slot = new Vector2[10];
	readonly bool[] _slot_set = new bool[10];

	public GameObject[] _pos_sub
	{
		get { return Layout(); }
	}

	public void Init(Pig pig)
	{
		_tab = Manager()._tab;
	}

	public void SetPlayArea()
	{
		Layout();
	}

	public void ChangeTab(PigManager.eTAB tab)
	{
		_tab = tab;
		Layout();
	}

	/// <summary>
	/// Piglet no's slot, in view space: in STATUS two rows of five right of the status spot; in the
	/// stone circle a ring 50 round the mother; in LOOKIN an arc 45 above her back; otherwise a ring
	/// 60 round her. a = true gives the slot as last worked out, false works it out anew.
	/// </summary>
	public Vector2 GetPlayPos(int no, bool a)
	{
		if (a && _slot_set[no]) {
			return _slot[no];
		}
		PigManager pm = Manager();
		Vector2 center = pm._parent_pig.transform.localPosition;
		Vector2 pos;
		if (pm._event == PigManager.eEVENT.STATUS) {
			pos = _gSTATUS_PARENT_POS + new Vector2(40 + (no % 5) * 28, -20 - (no / 5) * 18);
		}
		else if (pm._event == PigManager.eEVENT.STONE_CIRCLE) {
			pos = Utils.GetPosFromDistanceAndAngle(center, 50, 108 + no * 36);
		}
		else if (pm._event == PigManager.eEVENT.LOOKIN) {
			pos = Utils.GetPosFromDistanceAndAngle(center, 45, 30 + no * (120f / 9));
		}
		else {
			pos = Utils.GetPosFromDistanceAndAngle(center, 60, 108 + no * 36);
		}
		_slot[no] = pos;
		_slot_set[no] = true;
		return pos;
	}

	static PigManager Manager()
	{
		return GameObject.Find("PigManager").GetComponent<PigManager>();
	}

	static GameObject[] Layout()
	{
		Transform lt = Find("AREA_LIMIT_L_TOP", new Vector2(-150, 200));
		Transform rb = Find("AREA_LIMIT_R_BOTTOM", new Vector2(150, -150));
		if (lt != _lt || rb != _rb) {
			_lt = lt;
			_rb = rb;
			_home_lt = lt.localPosition;
			_home_rb = rb.localPosition;
		}
		Vector2 l = _home_lt;
		Vector2 r = new Vector2(_home_rb.x, _home_rb.y + _gPANEL[(int)_tab]);
		rb.localPosition = r;
		Vector2[] at = { new Vector2(l.x + 30, l.y - 30), new Vector2(r.x - 30, l.y - 30), new Vector2(r.x - 30, r.y + 30), new Vector2(l.x + 30, r.y + 30) };
		GameObject[] sub = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			sub[i] = Find("PLAY_AREA_SUB_" + (i + 1), at[i]).gameObject;
			sub[i].transform.localPosition = at[i];
		}
		return sub;
	}

	// The view's child of that name, made at pos when the scene lacks it.
	static Transform Find(string name, Vector2 pos)
	{
		GameObject obj = GameObject.Find("Character/Camera/View/" + name);
		if (obj == null) {
			obj = new GameObject(name);
			obj.transform.SetParent(Utils._view_obj, false);
			obj.transform.localPosition = pos;
		}
		return obj.transform;
	}
}
