using System.Collections;
using UnityEngine;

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
		public sMigration(ExObject.eDIR dir, ExObject.eSIDE side) { }
	}

	public static Transform _view_obj;
	public static void TurnTo(ExObject.eSIDE side, Transform t) { }
	public static Vector2 GetPosFromDistanceAndAngle(Vector2 pos, float distance, float angle) { return default; }
	public static float GetStandardAngle(ExObject.eDIR dir, ExObject.eSIDE side) { return default; }
	public static float GetAngle(Vector2 from, Vector2 to) { return default; }
	public static float GetTurnAngle(float angle) { return default; }
	public static Vector2 GetAvoidPosFromTarget(Vector2 target, Vector2 self) { return default; }
	public static Utils.sMigration GetMigration(float angle) { return default; }
	public static Utils.sMigration GetNextToTarget(ExObject.eDIR dir, ExObject.eSIDE side, Utils.sMigration target) { return default; }
	public static Utils.sMigration GetNextToTargetFeed(ExObject.eDIR dir, ExObject.eSIDE side, Utils.sMigration target) { return default; }
	public static Utils.sMigration GetNextTo(Pig self, ExObject.eDIR dir, ExObject.eSIDE side, ExObject.eDIR prev_dir) { return default; }
	public static Vector3 InverseToWorldPosition(Vector3 local) { return default; }
	public static Vector3 InverseToLocalPosition(Vector3 world) { return default; }
	public static bool ColliderContains(Collider2D collider, Vector3 pos) { return default; }
	public static bool OverlapPoint(Collider2D collider, Vector3[] pos) { return default; }
	public static GameObject SetParent(GameObject parent, string name) { return default; }
	public static Script_SpriteStudio_Root GetChildSpriteStudioRoot(GameObject root, string path) { return default; }
	public static Color Color(float r, float g, float b, float a) { return default; }
	public static int SetEnableFood(Data d, Data.eFOOD_TYPE[] priority, out Data.eFOOD_TYPE[] disable_food) { disable_food = default; return default; }
	public static int GetParentSleepAvoidAngle(ParentPig parent, Vector3 pos) { return default; }
	public static ExObject.eSIDE GetParentSide(ParentPig parent, Vector3 pos) { return default; }
	public static ExObject.eSIDE GetParentSide2(ParentPig parent, Vector3 pos) { return default; }
	public static float GetParentBoobsFrontAngle(ParentPig parent) { return default; }
	public static bool ChkParentSittingEnableSide(ParentPig parent, Vector2 pos) { return default; }
	public static eFACE_DIR GetFaceCenter(eFACE_DIR face) { return default; }
	public static void SetLittlePig(ArrayList list) { }
	public static bool IsInterSection(ExObject.eDIR dir0, ExObject.eSIDE side0, ExObject.eDIR dir1, ExObject.eSIDE side1) { return default; }
}
