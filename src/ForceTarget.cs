using System.Collections;
using UnityEngine;

/// <summary>
/// A pig's goal: a position with its purpose, or a teat slot. pos zero (with purpose NONE and boobs
/// IGNORE) means no goal, as the callers test `pos != Vector2.zero`.
/// </summary>
public class ForceTarget
{
	public Vector2 pos;
	public Boobs.ePOS boobs = Boobs.ePOS.IGNORE;
	public Utils.ePURPOSE purpose;
	public int debug_no;
	Pig _owner;

	public void Owner(Pig owner)
	{
		_owner = owner;
	}

	public void Ignore()
	{
		pos = Vector2.zero;
		boobs = Boobs.ePOS.IGNORE;
		purpose = Utils.ePURPOSE.NONE;
	}

	public void Set(Vector2 pos, Utils.ePURPOSE purpose)
	{
		this.pos = pos;
		this.purpose = purpose;
		boobs = Boobs.ePOS.IGNORE;
	}

	public void Set(Vector2 pos, Boobs.ePOS boobs)
	{
		this.pos = pos;
		this.boobs = boobs;
		purpose = Utils.ePURPOSE.NONE;
	}

	public float Distance(Vector2 from)
	{
		return Vector2.Distance(from, pos);
	}

	/// <summary>The direction and side that head from `from` toward the goal.</summary>
	public Utils.sMigration GetMigration(Vector2 from)
	{
		return Utils.GetMigration(Utils.GetAngle(from, pos));
	}
}
