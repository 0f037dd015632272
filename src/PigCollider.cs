using System.Collections;
using UnityEngine;

/// <summary>
/// Shapes the pig's collider boxes for a pose and direction. A pose is {a, b, c, x, y} in body
/// lengths (mother 40, piglet 14): a the length seen side-on, b the depth, c the length seen end-on
/// (foreshortened), (x, y) the shift of the box's centre (x toward the tail: the pig's transform
/// mirrors x by side). A heading blends them: width a|cos|+b|sin|, height b|cos|+c|sin|. A body pose
/// shapes "collider/core" and, 0.2 longer and 0.1 deeper, the body box on "collider" itself. Offsets
/// are from each box's own transform, as the scene places them. Placeholder geometry (no art exists).
/// </summary>
public static class PigCollider
{
	const float PARENT = 40;
	const float LITTLE = 14;

	static readonly float[] STAY = { 1.4f, 0.5f, 0.9f, 0, 0 };
	static readonly float[] SITTING = { 0.9f, 0.6f, 0.7f, 0.2f, 0.1f };
	static readonly float[] SLEEP_TO = { 1.2f, 0.6f, 0.9f, 0.1f, 0 };
	static readonly float[] SLEEP = { 1.6f, 0.7f, 1.1f, 0, -0.05f };
	static readonly float[] SLEEP_TIGHT = { 1.2f, 0.8f, 1.0f, 0, 0 };
	static readonly float[] FLAT = { 1.8f, 0.7f, 1.2f, 0, 0 };
	static readonly float[] FLAT_SLEEP = { 2.0f, 0.9f, 1.4f, 0, 0 };
	static readonly float[] FLAT_SLEEP_TIGHT = { 1.6f, 1.0f, 1.2f, 0, 0 };
	static readonly float[] FEED = { 1.2f, 0.5f, 0.8f, 0, 0 };
	static readonly float[] FEED_A = { 1.0f, 0.5f, 0.7f, 0.1f, 0 };
	static readonly float[] FEED_B = { 0.8f, 0.5f, 0.6f, 0.2f, 0 };

	// Centre and size of a pose's box for a heading, in units.
	static void Shape(float[] pose, float angle, float len, out Vector2 center, out Vector2 size)
	{
		float cos = Mathf.Abs(Mathf.Cos(angle * Mathf.Deg2Rad));
		float sin = Mathf.Abs(Mathf.Sin(angle * Mathf.Deg2Rad));
		size = new Vector2(pose[0] * cos + pose[1] * sin, pose[1] * cos + pose[2] * sin) * len;
		center = new Vector2(pose[3] * cos, pose[4]) * len;
	}

	static void Set(Transform t, Vector2 center, Vector2 size)
	{
		BoxCollider2D box = t.GetComponent<BoxCollider2D>();
		box.offset = center;
		box.size = size;
	}

	static void Set(Transform t, ExObject.eDIR dir, float[] pose, float len)
	{
		Vector2 center, size;
		Shape(pose, Utils.GetStandardAngle(dir, ExObject.eSIDE.LEFT), len, out center, out size);
		Set(t, center, size);
	}

	static void Body(Transform collider, Vector2 center, Vector2 size, float len)
	{
		Transform core = collider.Find("core");
		Set(core, center, size);
		Set(collider, center + (Vector2)core.localPosition, size + new Vector2(0.2f, 0.1f) * len);
	}

	static void Body(Transform collider, ExObject.eDIR dir, float[] pose, float len)
	{
		Vector2 center, size;
		Shape(pose, Utils.GetStandardAngle(dir, ExObject.eSIDE.LEFT), len, out center, out size);
		Body(collider, center, size, len);
	}

	// Part way through a turn: the shapes of both headings blended by frame / length.
	static void Turn(ExObject.eDIR prev_dir, ExObject.eSIDE prev_side, ExObject.eDIR dir, ExObject.eSIDE side, Transform t, int frame, int length, float len)
	{
		Vector2 c0, s0, c1, s1;
		Shape(STAY, Utils.GetStandardAngle(prev_dir, prev_side), len, out c0, out s0);
		Shape(STAY, Utils.GetStandardAngle(dir, side), len, out c1, out s1);
		float k = length > 0 ? Mathf.Clamp01(frame / (float)length) : 1;
		Body(t, Vector2.Lerp(c0, c1, k), Vector2.Lerp(s0, s1, k), len);
	}

	// The body box split in its -x (L) and +x (R) halves, each 10 wider outward: the sides a turn
	// swings into. IGNORE empties both.
	static void LR(ExObject.eDIR dir, float[] pose, Transform l, Transform r)
	{
		Vector2 center = Vector2.zero, size = Vector2.zero;
		if (dir != ExObject.eDIR.IGNORE) {
			Shape(pose, Utils.GetStandardAngle(dir, ExObject.eSIDE.LEFT), PARENT, out center, out size);
			size = new Vector2(size.x / 2 + 10, size.y);
		}
		center += (Vector2)l.parent.Find("collider/core").localPosition;
		Set(l, center - new Vector2(size.x / 2, 0) - (Vector2)l.localPosition, size);
		Set(r, center + new Vector2(size.x / 2, 0) - (Vector2)r.localPosition, size);
	}

	// Obstacles 0..3 sit just off the body box's head, tail, back and belly ends; a hidden one has no size.
	static void Obstacles(Transform[] obstacles, ExObject.eDIR dir, float[] pose, bool belly)
	{
		Vector2 center, size;
		Shape(pose, Utils.GetStandardAngle(dir, ExObject.eSIDE.LEFT), PARENT, out center, out size);
		Vector2 half = size / 2 + new Vector2(5, 5);
		Vector2[] at = { new Vector2(-half.x, 0), new Vector2(half.x, 0), new Vector2(0, half.y), new Vector2(0, -half.y) };
		for (int i = 0; i < obstacles.Length; i++) {
			Set(obstacles[i], center + at[i], i == 3 && !belly ? Vector2.zero : new Vector2(10, 10));
		}
	}

	public static void SetParnetPigStay(ExObject.eDIR dir, Transform collider) { Body(collider, dir, STAY, PARENT); }
	public static void SetParnetPigWalk(ExObject.eDIR dir, Transform collider) { Body(collider, dir, STAY, PARENT); }
	public static void SetParnetPigSitting(ExObject.eDIR dir, Transform collider) { Body(collider, dir, SITTING, PARENT); }
	public static void SetParnetPigSleepTo(ExObject.eDIR dir, Transform collider) { Body(collider, dir, SLEEP_TO, PARENT); }
	public static void SetParnetPigSleep(ExObject.eDIR dir, Transform collider) { Body(collider, dir, SLEEP, PARENT); }
	public static void SetParnetPigSleepTight(ExObject.eDIR dir, Transform collider) { Body(collider, dir, SLEEP_TIGHT, PARENT); }
	public static void SetParnetPigSleepLRCollider(ExObject.eDIR dir, Transform l, Transform r) { LR(dir, SLEEP, l, r); }
	public static void SetParnetPigSleepTightLRCollider(ExObject.eDIR dir, Transform l, Transform r) { LR(dir, SLEEP_TIGHT, l, r); }
	public static void SetParentPigTurn(ExObject.eDIR prev_dir, ExObject.eSIDE prev_side, ExObject.eDIR dir, ExObject.eSIDE side, Transform collider, int frame, int length)
	{
		Turn(prev_dir, prev_side, dir, side, collider, frame, length, PARENT);
	}
	/// <summary>Standing L/R halves; a head turned to one side (face _L/_R) reaches 10 further that way.</summary>
	public static void SetParentPigLRTurn(ExObject.eDIR dir, ExObject.eSIDE side, eFACE_DIR face_dir, Transform l, Transform r)
	{
		LR(dir, STAY, l, r);
		int f = (int)face_dir % 3;
		if (face_dir != eFACE_DIR.MAX && f != 0) {
			Transform t = (f == 1) == (side == ExObject.eSIDE.LEFT) ? l : r;
			BoxCollider2D box = t.GetComponent<BoxCollider2D>();
			box.offset += new Vector2(t == l ? -5 : 5, 0);
			box.size += new Vector2(10, 0);
		}
	}
	public static void SetObstacleNormal(Transform[] obstacles, ExObject.eDIR dir) { Obstacles(obstacles, dir, STAY, true); }
	public static void SetObstacleSitting(Transform[] obstacles, ExObject.eDIR dir) { Obstacles(obstacles, dir, SITTING, true); }
	public static void SetObstacleSleep(Transform[] obstacles, ExObject.eDIR dir, ExObject.eSIDE side) { Obstacles(obstacles, dir, SLEEP, true); }
	/// <summary>Nursing: the belly obstacle goes, so the piglets reach the teats.</summary>
	public static void SetObstacleFeed(Transform[] obstacles, ExObject.eDIR dir, ExObject.eSIDE side) { Obstacles(obstacles, dir, SLEEP_TIGHT, false); }
	public static void SetFlatCollider(ExObject.eDIR dir, Transform flat) { Set(flat, dir, FLAT, PARENT); }
	public static void SetFlatColliderSleep(ExObject.eDIR dir, Transform flat) { Set(flat, dir, FLAT_SLEEP, PARENT); }
	public static void SetFlatColliderSleepTight(ExObject.eDIR dir, Transform flat) { Set(flat, dir, FLAT_SLEEP_TIGHT, PARENT); }
	public static void SetLittlePigStay(ExObject.eDIR dir, Transform collider) { Body(collider, dir, STAY, LITTLE); }
	public static void SetLittlePigWalk(ExObject.eDIR dir, Transform collider) { Body(collider, dir, STAY, LITTLE); }
	public static void SetLittlePigTurn(ExObject.eDIR prev_dir, ExObject.eSIDE prev_side, ExObject.eDIR dir, ExObject.eSIDE side, Transform collider, int frame, int length)
	{
		Turn(prev_dir, prev_side, dir, side, collider, frame, length, LITTLE);
	}
	public static void SetLittlePigFeedNormal(ExObject.eDIR dir, Transform collider, Boobs.ePOS pos) { Body(collider, dir, FEED, LITTLE); }
	/// <summary>Sucking type A/B: a shorter box pressed in under the mother, laid along her direction.</summary>
	public static void SetLittlePigFeedType(ExObject.eDIR parent_dir, ExObject.eDIR dir, Transform collider, Boobs.eFEED_TYPE type, Boobs.ePOS pos)
	{
		Body(collider, parent_dir, type == Boobs.eFEED_TYPE.B ? FEED_B : type == Boobs.eFEED_TYPE.A ? FEED_A : FEED, LITTLE);
	}
}
