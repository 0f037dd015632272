using System.Collections;
using UnityEngine;

public class GenericTarget : MonoBehaviour
{
	public enum ePRIORITY
	{
		LV0,
		LV1,
		LV2,
		LV3,
	}

	public bool _gt_enabled;
	public void Init(int layer, int a, ArrayList little_pigs, int b, int c) { }
	public void SetList(ArrayList little_pigs) { }
	public void ChgPriority(GenericTarget.ePRIORITY priority) { }
	public void SetTarget(Vector2 pos, int a, bool b) { }
	public void Callover() { }
	public void InitElapsedTime() { }
}
