using System.Collections;
using UnityEngine;

public class Title
{
	public void StartEnergySounds() { }
}
