using System.Collections;
using UnityEngine;

public class PresentBox : StateObject
{
	public eBOX_STATE _box_state;
	public Table _pedestal;
	public bool IsPossibleToEnter(LittlePig pig) { return default; }
	public Vector2 EnterBox(LittlePig pig) { return default; }
	public void ExitBox(LittlePig pig) { }
	public Vector2 EnterTarget(LittlePig pig) { return default; }
}
