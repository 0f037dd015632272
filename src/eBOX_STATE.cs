using System.Collections;
using UnityEngine;

/// <summary>
/// NONE: the box is not out; NORMAL: out and open to piglets; EXIT: leaving; PAUSE: held still.
/// Piglets leave a box in any state but NORMAL.
/// </summary>
public enum eBOX_STATE
{
	NONE,
	NORMAL,
	EXIT,
	PAUSE,
}
