using System.Collections;
using UnityEngine;

/// <summary>
/// A spot the mother calls piglets to. SetTarget enables it for a time limit; while it is enabled,
/// Callover calls the given number of piglets nearest to it, each call spending one of them;
/// InitElapsedTime, which restarts the time limit, also restores that number, so the next Callover calls again.
/// </summary>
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
	ArrayList _little_pig;
	ePRIORITY _priority;
	float _time_limit;
	float _elapsed_time;
	int _count;
	int _set_count;

	/// <summary>
	/// A target stays enabled for time_limit seconds.
	/// </summary>
	public void Init(int layer, int time_limit, ArrayList little_pigs, int b, int c)
	{
		gameObject.layer = layer;
		_time_limit = time_limit;
		_little_pig = little_pigs;
	}

	public void SetList(ArrayList little_pigs)
	{
		_little_pig = little_pigs;
	}

	public void ChgPriority(GenericTarget.ePRIORITY priority)
	{
		_priority = priority;
	}

	public void SetTarget(Vector2 pos, int count, bool b)
	{
		transform.localPosition = pos;
		_set_count = count;
		_gt_enabled = true;
		InitElapsedTime();
	}

	/// <summary>
	/// Hands the call to the piglets nearest the target, the nearest first.
	/// </summary>
	public void Callover()
	{
		if (!_gt_enabled) {
			return;
		}
		ArrayList list = new ArrayList(_little_pig);
		Vector2 pos = transform.localPosition;
		for (; _count > 0 && list.Count > 0; _count--) {
			LittlePig near = null;
			foreach (LittlePig pig in list) {
				if (near == null || Vector2.Distance(pig.transform.localPosition, pos) < Vector2.Distance(near.transform.localPosition, pos)) {
					near = pig;
				}
			}
			list.Remove(near);
			near.Callover(this, Utils.ePURPOSE.NONE);
		}
	}

	public void InitElapsedTime()
	{
		_elapsed_time = 0;
		_count = _set_count;
	}

	void FixedUpdate()
	{
		if (_gt_enabled) {
			_elapsed_time += Time.deltaTime;
			if (_elapsed_time >= _time_limit) {
				_gt_enabled = false;
			}
		}
	}
}
