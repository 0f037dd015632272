using System.Collections;
using UnityEngine;

public static class PigCollider
{
	public static void SetParnetPigStay(ExObject.eDIR dir, Transform collider) { }
	public static void SetParnetPigWalk(ExObject.eDIR dir, Transform collider) { }
	public static void SetParnetPigSitting(ExObject.eDIR dir, Transform collider) { }
	public static void SetParnetPigSleepTo(ExObject.eDIR dir, Transform collider) { }
	public static void SetParnetPigSleep(ExObject.eDIR dir, Transform collider) { }
	public static void SetParnetPigSleepTight(ExObject.eDIR dir, Transform collider) { }
	public static void SetParnetPigSleepLRCollider(ExObject.eDIR dir, Transform l, Transform r) { }
	public static void SetParnetPigSleepTightLRCollider(ExObject.eDIR dir, Transform l, Transform r) { }
	public static void SetParentPigTurn(ExObject.eDIR prev_dir, ExObject.eSIDE prev_side, ExObject.eDIR dir, ExObject.eSIDE side, Transform collider, int frame, int length) { }
	public static void SetParentPigLRTurn(ExObject.eDIR dir, ExObject.eSIDE side, eFACE_DIR face_dir, Transform l, Transform r) { }
	public static void SetObstacleNormal(Transform[] obstacles, ExObject.eDIR dir) { }
	public static void SetObstacleSitting(Transform[] obstacles, ExObject.eDIR dir) { }
	public static void SetObstacleSleep(Transform[] obstacles, ExObject.eDIR dir, ExObject.eSIDE side) { }
	public static void SetObstacleFeed(Transform[] obstacles, ExObject.eDIR dir, ExObject.eSIDE side) { }
	public static void SetFlatCollider(ExObject.eDIR dir, Transform flat) { }
	public static void SetFlatColliderSleep(ExObject.eDIR dir, Transform flat) { }
	public static void SetFlatColliderSleepTight(ExObject.eDIR dir, Transform flat) { }
	public static void SetLittlePigStay(ExObject.eDIR dir, Transform collider) { }
	public static void SetLittlePigWalk(ExObject.eDIR dir, Transform collider) { }
	public static void SetLittlePigTurn(ExObject.eDIR prev_dir, ExObject.eSIDE prev_side, ExObject.eDIR dir, ExObject.eSIDE side, Transform collider, int frame, int length) { }
	public static void SetLittlePigFeedNormal(ExObject.eDIR dir, Transform collider, Boobs.ePOS pos) { }
	public static void SetLittlePigFeedType(ExObject.eDIR parent_dir, ExObject.eDIR dir, Transform collider, Boobs.eFEED_TYPE type, Boobs.ePOS pos) { }
}
