using System.Collections;
using UnityEngine;

public class PlayArea
{
	public static Vector2 _gSTATUS_PARENT_POS;
	public GameObject[] _pos_sub;
	public void Init(Pig pig) { }
	public void SetPlayArea() { }
	public void ChangeTab(PigManager.eTAB tab) { }
	public Vector2 GetPlayPos(int no, bool a) { return default; }
}
