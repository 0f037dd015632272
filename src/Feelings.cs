/*
 * The current bubble is held in plain fields. Every public Feelings* method goes through Show,
 * which overwrites whatever was showing and restarts the timer. Update counts that timer down each
 * frame, then clears _visible and resets _kind to NONE.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The speech bubble over a pig's head: each Feelings* call shows its kind for SHOW_TIME seconds,
/// _visible is true meanwhile. target is who it is about (the eFEELING_TARGET value, or the plain
/// number the piglets pass), scale the bubble size.
/// </summary>
public class Feelings : MonoBehaviour
{
	public enum eKIND
	{
		NONE,
		SLEEPY,
		HUNGRY,
		BAD,
		GOOD,
		BUBBLE,
		NO_MILK,
		SWIPE,
		UNPLEASANT,
		SILENT,
	}

	const float SHOW_TIME = 2f;

	public bool _visible;
	public eKIND _kind;
	public ExObject.eDIR _dir;
	public int _target;
	public float _scale;
	/// <summary>
	/// _food only matters for HUNGRY. Show resets it to NONE, so FeelingsHungry sets it after
	/// calling Show.
	/// </summary>
	public Data.eFOOD_TYPE _food = Data.eFOOD_TYPE.NONE;
	GameObject _parts;
	float _time;

	public void Init(GameObject parts)
	{
		_parts = parts;
	}

	void Update()
	{
		if (_visible) {
			_time -= Time.deltaTime;
			// With SHOW_TIME 2 and a 0.02 s frame, the bubble hides at about the 100th Update
			// after Show.
			if (_time <= 0) {
				_visible = false;
				_kind = eKIND.NONE;
			}
		}
	}

	void Show(eKIND kind, ExObject.eDIR dir, int target, float scale)
	{
		_kind = kind;
		_dir = dir;
		_target = target;
		_scale = scale;
		_food = Data.eFOOD_TYPE.NONE;
		_time = SHOW_TIME;
		_visible = true;
	}

	public void FeelingsSleepy(ExObject.eDIR dir, eFEELING_TARGET target, float scale) { Show(eKIND.SLEEPY, dir, (int)target, scale); }
	public void FeelingsHungry(ExObject.eDIR dir, eFEELING_TARGET target, float scale, Data.eFOOD_TYPE food)
	{
		Show(eKIND.HUNGRY, dir, (int)target, scale);
		_food = food;
	}
	public void FeelingsBad(ExObject.eDIR dir, eFEELING_TARGET target, float scale) { Show(eKIND.BAD, dir, (int)target, scale); }
	public void FeelingsGood(ExObject.eDIR dir, eFEELING_TARGET target, float scale) { Show(eKIND.GOOD, dir, (int)target, scale); }
	public void FeelingsBubble(ExObject.eDIR dir, eFEELING_TARGET target, float scale) { Show(eKIND.BUBBLE, dir, (int)target, scale); }
	/// <summary>
	/// The overloads that take a plain int pass it straight through as _target; those without a
	/// scale use 1.
	/// </summary>
	public void FeelingsBubble(ExObject.eDIR dir, int a) { Show(eKIND.BUBBLE, dir, a, 1f); }
	/// <summary>
	/// A no-milk bubble carries no direction, so _dir becomes IGNORE.
	/// </summary>
	public void FeelingsNoMilk(eFEELING_TARGET target, float scale) { Show(eKIND.NO_MILK, ExObject.eDIR.IGNORE, (int)target, scale); }
	public void FeelingsSwipe(ExObject.eDIR dir, eFEELING_TARGET target, float scale) { Show(eKIND.SWIPE, dir, (int)target, scale); }
	public void FeelingsUnpleasant(ExObject.eDIR dir, int a) { Show(eKIND.UNPLEASANT, dir, a, 1f); }
	public void FeelingsSilent(ExObject.eDIR dir, int a, float scale) { Show(eKIND.SILENT, dir, a, scale); }
}
