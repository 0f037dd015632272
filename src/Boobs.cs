using System.Collections;
using UnityEngine;
using Library_SpriteStudio;

/// <summary>
/// The mother's teats: ten slots along her belly, placed by her direction and side, each held by
/// at most one piglet.
/// </summary>
public class Boobs : MonoBehaviour
{
	public enum eFEED_TYPE
	{
		NORMAL,
		A,
		B,
	}

	public enum ePOS
	{
		POS_1,
		POS_2,
		POS_3,
		POS_4,
		POS_5,
		POS_6,
		POS_7,
		POS_8,
		POS_9,
		POS_10,
		MAX,
		IGNORE,
	}

	public struct sFeedMotion
	{
		public ExObject.eDIR dir;
		public ExObject.eSIDE side;
		public Boobs.eFEED_TYPE type;
	}

	/// <summary>
	/// Heading of a pig facing left, per eDIR, in degrees (0 = right, counter-clockwise).
	/// </summary>
	static readonly float[] _gHEAD_ANGLE = { 135, 90, 160, 270, 180, 225, 250 };
	// The piglet's nose stops this far out from the teat before it takes the exact spot.
	const float _gAPPROACH = 6;

	public int _pigs_count;
	public float _alpha;
	public KindColorOperation _operation;
	public Color _color;
	ExObject.eDIR _dir;
	ExObject.eSIDE _side;
	ParentPig _pig;
	LittlePig[] _slot = new LittlePig[(int)ePOS.MAX];
	int[] _sway = new int[(int)ePOS.MAX];
	bool[] _correct = new bool[(int)LittlePig.eNUM.MAX];

	void Awake()
	{
		_pig = transform.parent.GetComponent<ParentPig>();
	}

	public void Visible(float alpha)
	{
		_alpha = alpha;
	}

	/// <summary>
	/// Hidden teats hold no piglet.
	/// </summary>
	public void Invisible()
	{
		_alpha = 0;
		for (int i = 0; i < _slot.Length; i++) {
			_slot[i] = null;
			_sway[i] = 0;
		}
		_pigs_count = 0;
	}

	public void SetBoobsAll(ExObject.eDIR dir, ExObject.eSIDE side)
	{
		_dir = dir;
		_side = side;
	}

	public void SetBoobsOverall(KindColorOperation operation, Color color)
	{
		_operation = operation;
		_color = color;
	}

	Vector2 Mirror(Vector2 v)
	{
		return (_side == ExObject.eSIDE.RIGHT) ? new Vector2(-v.x, v.y) : v;
	}

	// Hidden teats lie where they will show: by her direction and side now.
	Vector2 Head()
	{
		if (_alpha == 0) {
			SetBoobsAll(_pig._direction, _pig._side);
		}
		float a = _gHEAD_ANGLE[(int)_dir] * Mathf.Deg2Rad;
		return new Vector2(Mathf.Cos(a), Mathf.Sin(a));
	}

	// Outward from the belly: the heading turned a quarter to the belly side.
	Vector2 Out()
	{
		Vector2 h = Head();
		return Mirror(new Vector2(-h.y, h.x));
	}

	/// <summary>
	/// The spot a latched piglet's nose touches: slot 1 near her chest, slot 10 near her hip, every
	/// other slot 3 further out.
	/// </summary>
	public Vector2 GetBoobsCorrectPosition(Boobs.ePOS pos)
	{
		int i = (int)pos;
		Vector2 h = Head();
		Vector2 v = new Vector2(0, 6) + new Vector2(-h.y, h.x) * (4 + (i % 2) * 3) - h * (i * 6 - 27);
		return (Vector2)transform.parent.localPosition + Mirror(v);
	}

	/// <summary>
	/// Where a piglet heads for first, a little out from the teat, unless it was already sent to the
	/// exact spot.
	/// </summary>
	public Vector2 GetBoobsPosition(Boobs.ePOS pos, LittlePig pig)
	{
		if (IsValidCurrectPosition(pig, pos)) {
			return GetBoobsCorrectPosition(pos);
		}
		return GetBoobsCorrectPosition(pos) + Out() * _gAPPROACH;
	}

	/// <summary>
	/// Piglets face the belly. The end pairs are sucked from the side: A at her chest, B at her hip.
	/// </summary>
	public Boobs.sFeedMotion GetFeedMotion(ExObject.eDIR dir, ExObject.eSIDE side, Boobs.ePOS pos)
	{
		Vector2 teat = GetBoobsCorrectPosition(pos);
		Utils.sMigration m = Utils.GetMigration(Utils.GetAngle(teat + Out(), teat));
		sFeedMotion fm;
		fm.dir = m.dir;
		fm.side = m.side;
		fm.type = (pos <= ePOS.POS_2) ? eFEED_TYPE.A : (pos >= ePOS.POS_9 && pos < ePOS.MAX) ? eFEED_TYPE.B : eFEED_TYPE.NORMAL;
		return fm;
	}

	bool IsFree(int i, int no)
	{
		return _slot[i] == null || _slot[i].no == no;
	}

	/// <summary>
	/// The slot nearest the nose that no other piglet holds; IGNORE when all are held.
	/// </summary>
	public Boobs.ePOS GetNearBoobs(int no, Vector3 nose_world_pos, Boobs.ePOS current)
	{
		Vector2 nose = transform.parent.parent.InverseTransformPoint(nose_world_pos);
		ePOS near = ePOS.IGNORE;
		float min = float.MaxValue;
		for (int i = 0; i < _slot.Length; i++) {
			float dis = Vector2.Distance(nose, GetBoobsCorrectPosition((ePOS)i));
			if (IsFree(i, no) && dis < min) {
				min = dis;
				near = (ePOS)i;
			}
		}
		return near;
	}

	public bool IsValidCurrectPosition(LittlePig pig, Boobs.ePOS pos)
	{
		return pos < ePOS.MAX && _correct[pig.no];
	}

	/// <summary>
	/// Gives the slot to the piglet unless another holds it. A piglet holds one slot, so any other
	/// it held is freed.
	/// </summary>
	public bool ReservedBoobs(Boobs.ePOS pos, LittlePig pig)
	{
		if (pos >= ePOS.MAX || !IsFree((int)pos, pig.no)) {
			return false;
		}
		for (int i = 0; i < _slot.Length; i++) {
			if (_slot[i] == pig) {
				_slot[i] = null;
			}
		}
		_slot[(int)pos] = pig;
		CountPigs();
		return true;
	}

	public void ReleaseBoobs(Boobs.ePOS pos)
	{
		if (pos < ePOS.MAX) {
			_slot[(int)pos] = null;
			_sway[(int)pos] = 0;
			CountPigs();
		}
	}

	void CountPigs()
	{
		_pigs_count = 0;
		for (int i = 0; i < _slot.Length; i++) {
			if (_slot[i] != null) {
				_pigs_count++;
			}
		}
	}

	public void EnableCorrectBoobs(int no)
	{
		_correct[no] = true;
	}

	public void DisableCorrectBoobs(int no)
	{
		_correct[no] = false;
	}

	public void StartSwayBoobs(Boobs.ePOS pos, int a)
	{
		if (pos < ePOS.MAX) {
			_sway[(int)pos] = a;
		}
	}

	public void StopSwayBoobs(Boobs.ePOS pos)
	{
		if (pos < ePOS.MAX) {
			_sway[(int)pos] = 0;
		}
	}
}
