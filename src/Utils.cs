using System.Collections;
using UnityEngine;

/// <summary>
/// Angles are in degrees, 0 = +x (right), 90 = +y (up). The seven directions sit 30 degrees apart
/// on a half ring from UPWARD (90) to DOWNWARD (270) through the side; side LEFT heads toward -x and
/// RIGHT mirrors it, so a pig turns step by step around the ring of twelve headings.
/// </summary>
public static class Utils
{
	public enum ePURPOSE
	{
		NONE = 0,
		FOOD = 1,
		AVOID = 2,
		EVENT = 3,
	}

	public struct sMigration
	{
		public ExObject.eDIR dir;
		public ExObject.eSIDE side;
		public sMigration(ExObject.eDIR dir, ExObject.eSIDE side) { this.dir = dir; this.side = side; }
	}

	// Ring order from UPWARD to DOWNWARD, and each eDIR value's place in it.
	static readonly ExObject.eDIR[] _gRING = {
		ExObject.eDIR.UPWARD, ExObject.eDIR.DIAGONAL_UPWARD, ExObject.eDIR.HORIZONTAL_UPWARD, ExObject.eDIR.HORIZONTAL,
		ExObject.eDIR.DIAGONAL_DOWNWARD, ExObject.eDIR.DOWNWARD_SIDE, ExObject.eDIR.DOWNWARD };
	static readonly int[] _gRING_POS = { 1, 0, 2, 6, 3, 4, 5 };

	public static Transform _view_obj;

	/// <summary>Sprites face left at scale +1; RIGHT mirrors x.</summary>
	public static void TurnTo(ExObject.eSIDE side, Transform t)
	{
		Vector3 s = t.localScale;
		t.localScale = new Vector3(side == ExObject.eSIDE.RIGHT ? -Mathf.Abs(s.x) : Mathf.Abs(s.x), s.y, s.z);
	}

	public static Vector2 GetPosFromDistanceAndAngle(Vector2 pos, float distance, float angle)
	{
		float r = angle * Mathf.Deg2Rad;
		return new Vector2(pos.x + Mathf.Cos(r) * distance, pos.y + Mathf.Sin(r) * distance);
	}

	/// <summary>The heading of a direction and side, 0..360.</summary>
	public static float GetStandardAngle(ExObject.eDIR dir, ExObject.eSIDE side)
	{
		int r = _gRING_POS[(int)dir];
		return Mathf.Repeat(90 + (side == ExObject.eSIDE.RIGHT ? -30 : 30) * r, 360);
	}

	/// <summary>Angle from one point toward another, 0..360.</summary>
	public static float GetAngle(Vector2 from, Vector2 to)
	{
		return Mathf.Repeat(Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg, 360);
	}

	/// <summary>The opposite heading.</summary>
	public static float GetTurnAngle(float angle)
	{
		return Mathf.Repeat(angle + 180, 360);
	}

	/// <summary>One unit's push from target toward self; zero when they coincide.</summary>
	public static Vector2 GetAvoidPosFromTarget(Vector2 target, Vector2 self)
	{
		return (self - target).normalized;
	}

	/// <summary>The direction and side nearest the angle. UPWARD and DOWNWARD carry side LEFT.</summary>
	public static Utils.sMigration GetMigration(float angle)
	{
		int k = Mathf.FloorToInt(Mathf.Repeat(angle, 360) / 30 + 0.5f) % 12;
		int r = k - 3;
		ExObject.eSIDE side = ExObject.eSIDE.LEFT;
		if (r < 0 || r > 6) {
			r = (15 - k) % 12;
			side = ExObject.eSIDE.RIGHT;
		}
		return new sMigration(_gRING[r], side);
	}

	/// <summary>
	/// One step (30 degrees) around the ring from dir/side toward target, the shorter way. A target
	/// straight behind is reached through the front: LEFT turns down its side, RIGHT likewise. A
	/// used-up target (dir IGNORE) leaves the heading as it is.
	/// </summary>
	public static Utils.sMigration GetNextToTarget(ExObject.eDIR dir, ExObject.eSIDE side, Utils.sMigration target)
	{
		return NextTo(dir, side, target, false);
	}

	/// <summary>As GetNextToTarget, but a target straight behind is reached without leaving the side.</summary>
	public static Utils.sMigration GetNextToTargetFeed(ExObject.eDIR dir, ExObject.eSIDE side, Utils.sMigration target)
	{
		return NextTo(dir, side, target, true);
	}

	static sMigration NextTo(ExObject.eDIR dir, ExObject.eSIDE side, sMigration target, bool keep_side)
	{
		if (target.dir == ExObject.eDIR.IGNORE) {
			return new sMigration(dir, side);
		}
		float a = GetStandardAngle(dir, side);
		float delta = Mathf.DeltaAngle(a, GetStandardAngle(target.dir, target.side));
		if (Mathf.Abs(delta) < 15) {
			return target;
		}
		float step = Mathf.Sign(delta) * 30;
		if (Mathf.Abs(delta) > 165) {
			step = side == ExObject.eSIDE.RIGHT ? -30 : 30;
			if (keep_side && GetMigration(a + step).side != side) {
				step = -step;
			}
		}
		return GetMigration(a + step);
	}

	/// <summary>
	/// One more step the way the pig last turned (prev_dir to dir). Without such a turn, or at
	/// UPWARD/DOWNWARD where the way is lost, it turns toward the screen centre.
	/// </summary>
	public static Utils.sMigration GetNextTo(Pig self, ExObject.eDIR dir, ExObject.eSIDE side, ExObject.eDIR prev_dir)
	{
		float a = GetStandardAngle(dir, side);
		float delta = 0;
		if (prev_dir != ExObject.eDIR.IGNORE && dir != ExObject.eDIR.UPWARD && dir != ExObject.eDIR.DOWNWARD) {
			delta = Mathf.DeltaAngle(GetStandardAngle(prev_dir, side), a);
		}
		if (Mathf.Abs(delta) < 15) {
			delta = Mathf.DeltaAngle(a, GetAngle(self.transform.localPosition, AreaLimit._screen_center));
		}
		return GetMigration(a + Mathf.Sign(delta) * 30);
	}

	/// <summary>World position of a point given in the view's local space.</summary>
	public static Vector3 InverseToWorldPosition(Vector3 local)
	{
		return _view_obj.TransformPoint(local);
	}

	/// <summary>The view's local position of a world point.</summary>
	public static Vector3 InverseToLocalPosition(Vector3 world)
	{
		return _view_obj.InverseTransformPoint(world);
	}

	public static bool ColliderContains(Collider2D collider, Vector3 pos)
	{
		return collider.OverlapPoint(pos);
	}

	/// <summary>True when any of the points lies in the collider.</summary>
	public static bool OverlapPoint(Collider2D collider, Vector3[] pos)
	{
		foreach (Vector3 p in pos) {
			if (collider.OverlapPoint(p)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>Moves the object of that name under parent, keeping its local offset, so it follows parent.</summary>
	public static GameObject SetParent(GameObject parent, string name)
	{
		GameObject obj = GameObject.Find(name);
		obj.transform.SetParent(parent.transform, false);
		return obj;
	}

	public static Script_SpriteStudio_Root GetChildSpriteStudioRoot(GameObject root, string path)
	{
		return root.transform.Find(path).GetComponent<Script_SpriteStudio_Root>();
	}

	/// <summary>Colour from 0..255 channels and 0..1 alpha.</summary>
	public static Color Color(float r, float g, float b, float a)
	{
		return new Color(r / 255f, g / 255f, b / 255f, a);
	}

	/// <summary>
	/// Puts the foods of priority that are unlocked (food_enable set) in disable_food, in priority
	/// order, and returns their count. The array is priority's length, so with none unlocked its
	/// first entry is GRASS.
	/// </summary>
	public static int SetEnableFood(Data d, Data.eFOOD_TYPE[] priority, out Data.eFOOD_TYPE[] disable_food)
	{
		disable_food = new Data.eFOOD_TYPE[priority.Length];
		int size = 0;
		foreach (Data.eFOOD_TYPE food in priority) {
			if (d.food_enable[(int)food] != 0) {
				disable_food[size++] = food;
			}
		}
		return size;
	}

	/// <summary>Out from her belly past pos, give or take 30 degrees.</summary>
	public static int GetParentSleepAvoidAngle(ParentPig parent, Vector3 pos)
	{
		float angle = GetAngle(parent.PartsPos(Pig.ePARTS.BODY), InverseToLocalPosition(pos));
		return (int)Mathf.Repeat(angle + Random.Range(-30, 31), 360);
	}

	/// <summary>The side of her centre the world point lies on.</summary>
	public static ExObject.eSIDE GetParentSide(ParentPig parent, Vector3 pos)
	{
		return pos.x < parent.transform.position.x ? ExObject.eSIDE.LEFT : ExObject.eSIDE.RIGHT;
	}

	/// <summary>The side of her hip the world point lies on.</summary>
	public static ExObject.eSIDE GetParentSide2(ParentPig parent, Vector3 pos)
	{
		return pos.x < InverseToWorldPosition(parent.PartsPos(Pig.ePARTS.HIP)).x ? ExObject.eSIDE.LEFT : ExObject.eSIDE.RIGHT;
	}

	/// <summary>The way her belly faces: her heading turned a right angle down her side.</summary>
	public static float GetParentBoobsFrontAngle(ParentPig parent)
	{
		float angle = GetStandardAngle(parent._direction, parent._side);
		return Mathf.Repeat(angle + (parent._side == ExObject.eSIDE.RIGHT ? -90 : 90), 360);
	}

	/// <summary>True when pos is behind her (more than 90 degrees off her heading).</summary>
	public static bool ChkParentSittingEnableSide(ParentPig parent, Vector2 pos)
	{
		float angle = GetAngle(parent.transform.localPosition, pos);
		return Mathf.Abs(Mathf.DeltaAngle(GetStandardAngle(parent._direction, parent._side), angle)) > 90;
	}

	/// <summary>The centre face of the same row (FRONT_L -> FRONT, UP_R -> UP, ...).</summary>
	public static eFACE_DIR GetFaceCenter(eFACE_DIR face)
	{
		return face == eFACE_DIR.MAX ? face : (eFACE_DIR)((int)face / 3 * 3);
	}

	/// <summary>Adds every piglet LittlePig_1..10 found in the view.</summary>
	public static void SetLittlePig(ArrayList list)
	{
		for (int i = 1; i <= 10; i++) {
			GameObject obj = GameObject.Find("Character/Camera/View/LittlePig_" + i);
			if (obj != null) {
				list.Add(obj.GetComponent<LittlePig>());
			}
		}
	}

	/// <summary>True when the two headings cross: neither parallel nor head-on (45..135 degrees apart).</summary>
	public static bool IsInterSection(ExObject.eDIR dir0, ExObject.eSIDE side0, ExObject.eDIR dir1, ExObject.eSIDE side1)
	{
		float delta = Mathf.Abs(Mathf.DeltaAngle(GetStandardAngle(dir0, side0), GetStandardAngle(dir1, side1)));
		return delta > 45 && delta < 135;
	}
}
