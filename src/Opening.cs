/*
 * Holds a Title instance and a flag that PigRestarted sets to true.
 */
using System.Collections;
using UnityEngine;

public class Opening : MonoBehaviour
{
	public Title _title = new Title();
	public bool _pig_restarted;

	public void PigRestarted()
	{
		_pig_restarted = true;
	}
}
