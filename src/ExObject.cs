using System.Collections;
using UnityEngine;

public class ExObject : MonoBehaviour
{
	public enum eSTATE
	{
		NONE,
		STAY,
		WALK,
		TURN,
		RUN,
		DASH,
		SLEEP,
		FEED,
		HIBER,
		ROLLING,
	}

	public enum eSTAY
	{
		NONE = 0,
		NORMAL = NONE,
		STRUGGLE = 1,
		TAG_PLAYFUL = 0x1000,
		PLAYFUL,
		PLAYFUL_TURN,
		TAG_GRAB = 0x2000,
		GRAB_START,
		GRAB,
		GRAB_WALK,
		GRAB_END,
		TAG_SITTING = 0x3000,
		SITTING_START,
		SITTING,
		SITTING_END,
		TAG_LOOKIN = 0x4000,
		LOOKIN_START,
		LOOKIN,
		LOOKIN_END,
		TAG_GETON = 0x5000,
		GET_ON,
		CREEPING,
		GET_OFF,
	}

	public enum eDIR
	{
		DIAGONAL_UPWARD = 0,
		UPWARD = 1,
		HORIZONTAL_UPWARD = 2,
		DOWNWARD = 3,
		HORIZONTAL = 4,
		DIAGONAL_DOWNWARD = 5,
		DOWNWARD_SIDE = 6,
		UPWARD_SIDE = DIAGONAL_UPWARD,
		BODY_FRONT = DOWNWARD,
		IGNORE = 7,
	}

	public enum eSIDE
	{
		LEFT = 0,
		RIGHT = 1,
		IGNORE = 2,
	}

	/// <summary>Which of the mother's side colliders (collider_L / collider_R, the front band of her body) the object touches.</summary>
	public enum eCOLLISION
	{
		NULL,
		L,
		R,
	}

	public int no;
	/// <summary>True while the object is on screen.</summary>
	public bool running = true;
	public ExObject.eSTATE _state;
	public ExObject.eSTAY _stay_state;
	public ExObject.eCOLLISION _collision_pos;
	public bool _parent_collision;
	public bool _core_collision;
	public bool _from_back;
	public bool _from_front;
	public bool IsButton() { return this is Table; }
	public bool IsLittlePig() { return this is LittlePig; }
	public bool IsFlower() { return name.StartsWith("Flower_"); }

	ZOrderManager _zm;
	ParentPig _mother;
	BoxCollider2D _box;
	bool _ordered;

	/// <summary>
	/// Each frame: the contact with the mother that ZOrderManager sorts by, then the z it wrote for
	/// this object's no. A subclass that needs Update overrides it and calls base.Update().
	/// </summary>
	protected virtual void Update()
	{
		if (_zm == null) {
			_zm = GameObject.Find("PigManager").GetComponent<ZOrderManager>();
			_mother = GameObject.Find("Character/Camera/View/ParentPig").GetComponent<ParentPig>();
			BoxCollider2D[] boxes = GetComponentsInChildren<BoxCollider2D>();
			_box = boxes.Length > 0 ? boxes[0] : null;
		}
		if (_mother != null && _mother != this && _mother._flat_collider != null) {
			SetCollision();
		}
		if (!_ordered && _zm._exobj_list.Count > 0) {
			_ordered = _zm._exobj_list.Contains(this);
		}
		if (_ordered) {
			Vector3 p = transform.localPosition;
			transform.localPosition = new Vector3(p.x, p.y, _zm._z_pos[no]);
		}
	}

	// Piglets keep the other flags from their own triggers (_from_front: her head half, collider_L;
	// _from_back: her tail half, collider_R), and she clears those two when she wakes.
	void SetCollision()
	{
		bool l = Touch(_mother._L_collider.GetComponent<Collider2D>());
		bool r = Touch(_mother._R_collider.GetComponent<Collider2D>());
		_collision_pos = l ? eCOLLISION.L : r ? eCOLLISION.R : eCOLLISION.NULL;
		if (!(this is Pig)) {
			_parent_collision = Touch(_mother._flat_collider);
			_core_collision = Touch(_mother._core_collider);
			_from_front = l;
			_from_back = r;
		}
	}

	bool Touch(Collider2D c)
	{
		return _box != null ? _box.IsTouching(c) : c.OverlapPoint(transform.position);
	}
}
