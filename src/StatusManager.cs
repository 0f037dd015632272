using System.Collections;
using UnityEngine;

/// <summary>
/// The status tab: the heights of its buttons, in the view's coordinates, and whether the pigs may
/// be taken out.
/// </summary>
public class StatusManager
{
	public bool _unlock;

	// オリから出してもよい
	public void UnlockCallback()
	{
		_unlock = true;
	}

	float ButtonY(string path)
	{
		return Utils._view_obj.InverseTransformPoint(GameObject.Find(path).transform.position).y;
	}

	public float GetCharacterButtonY()
	{
		return ButtonY("Status/CharacterArea/CharacterButton");
	}

	public float GetLevelButtonY()
	{
		return ButtonY("Status/LevelArea/Level");
	}

	public float GetNodeButtonY()
	{
		return ButtonY("Status/NodeArea/Node");
	}
}
