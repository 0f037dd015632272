using System.Collections;
using UnityEngine;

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

	public int _pigs_count;
	public void Visible(float alpha) { }
	public void Invisible() { }
	public void SetBoobsAll(ExObject.eDIR dir, ExObject.eSIDE side) { }
	public void SetBoobsOverall(Library_SpriteStudio.KindColorOperation operation, Color color) { }
	public Vector2 GetBoobsCorrectPosition(Boobs.ePOS pos) { return default; }
	public Vector2 GetBoobsPosition(Boobs.ePOS pos, LittlePig pig) { return default; }
	public Boobs.sFeedMotion GetFeedMotion(ExObject.eDIR dir, ExObject.eSIDE side, Boobs.ePOS pos) { return default; }
	public Boobs.ePOS GetNearBoobs(int no, Vector3 nose_world_pos, Boobs.ePOS current) { return default; }
	public bool IsValidCurrectPosition(LittlePig pig, Boobs.ePOS pos) { return default; }
	public bool ReservedBoobs(Boobs.ePOS pos, LittlePig pig) { return default; }
	public void ReleaseBoobs(Boobs.ePOS pos) { }
	public void EnableCorrectBoobs(int no) { }
	public void DisableCorrectBoobs(int no) { }
	public void StartSwayBoobs(Boobs.ePOS pos, int a) { }
	public void StopSwayBoobs(Boobs.ePOS pos) { }
}
