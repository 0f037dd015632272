using System.Collections;
using UnityEngine;

public class ForceTarget
{
	public Vector2 pos;
	public Boobs.ePOS boobs;
	public Utils.ePURPOSE purpose;
	public int debug_no;
	public void Owner(Pig owner) { }
	public void Ignore() { }
	public void Set(Vector2 pos, Utils.ePURPOSE purpose) { }
	public void Set(Vector2 pos, Boobs.ePOS boobs) { }
	public float Distance(Vector2 from) { return default; }
	public Utils.sMigration GetMigration(Vector2 from) { return default; }
}
