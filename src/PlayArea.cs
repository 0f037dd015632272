using System.Collections;
using UnityEngine;

/// <summary>
/// The area the pigs roam for the current tab: SetPlayArea moves the view's AREA_LIMIT_L_TOP /
/// AREA_LIMIT_R_BOTTOM to the tab's corners and lays _pos_sub, four points 30 inside them (left top,
/// right top, right bottom, left bottom), which the piglets chase round. Missing objects are made
/// under the view. GetPlayPos gives each piglet its slot for the current event.
/// </summary>
public class PlayArea
{
	/// <summary>Where the mother parks in the status view.</summary>
	public static Vector2 _gSTATUS_PARENT_POS = new Vector2(-80, 120);

	// Left top and right bottom of the area, by tab (NONE, MODE_1 .. MODE_5). The food, status and
	// collection tabs cover the lower screen with their panels.
	static readonly Vector2[,] _gAREA = {
		{ new Vector2(-150, 200), new Vector2(150, -150) },
		{ new Vector2(-150, 200), new Vector2(150, -150) },
		{ new Vector2(-150, 200), new Vector2(150, 0) },
		{ new Vector2(-150, 200), new Vector2(150, -60) },
		{ new Vector2(-150, 200), new Vector2(150, 20) },
		{ new Vector2(-150, 200), new Vector2(150, 0) },
	};

	static PigManager.eTAB _tab;
	Pig _pig;
	readonly Vector2[] _slot = new Vector2[10];
	readonly bool[] _slot_set = new bool[10];

	public GameObject[] _pos_sub
	{
		get { return Layout(); }
	}

	public void Init(Pig pig)
	{
		_pig = pig;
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
			pos = _gSTATUS_PARENT_POS + new Vector2(40 + (no % 5) * 18, -20 - (no / 5) * 18);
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
		Vector2 lt = _gAREA[(int)_tab, 0];
		Vector2 rb = _gAREA[(int)_tab, 1];
		Place("AREA_LIMIT_L_TOP", lt);
		Place("AREA_LIMIT_R_BOTTOM", rb);
		return new GameObject[] {
			Place("PLAY_AREA_SUB_1", lt + new Vector2(30, -30)),
			Place("PLAY_AREA_SUB_2", new Vector2(rb.x - 30, lt.y - 30)),
			Place("PLAY_AREA_SUB_3", rb + new Vector2(-30, 30)),
			Place("PLAY_AREA_SUB_4", new Vector2(lt.x + 30, rb.y + 30)),
		};
	}

	static GameObject Place(string name, Vector2 pos)
	{
		GameObject obj = GameObject.Find("Character/Camera/View/" + name);
		if (obj == null) {
			obj = new GameObject(name);
			obj.transform.SetParent(Utils._view_obj, false);
		}
		obj.transform.localPosition = pos;
		return obj;
	}
}
