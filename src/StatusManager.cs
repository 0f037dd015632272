using System.Collections;
using UnityEngine;

public class StatusManager
{
	public void UnlockCallback() { }
	public float GetCharacterButtonY() { return default; }
	public float GetLevelButtonY() { return default; }
	public float GetNodeButtonY() { return default; }
}
