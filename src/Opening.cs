using System.Collections;
using UnityEngine;

public class Opening : MonoBehaviour
{
	public Title _title;
	public void PigRestarted() { }
}
