using System.Collections;
using UnityEngine;

public class Chick : ExObject
{
	public bool IsEventAdequatePosition() { return default; }
}
