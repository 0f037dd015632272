using System.Collections;
using UnityEngine;

public enum eBOX_STATE
{
	NONE,
	ENTER,
	EXIT,
	PAUSE,
}
