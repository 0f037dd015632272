using System.Collections;
using UnityEngine;

public class Feelings : MonoBehaviour
{
	public bool _visible;
	public void Init(GameObject parts) { }
	public void FeelingsSleepy(ExObject.eDIR dir, eFEELING_TARGET target, float scale) { }
	public void FeelingsHungry(ExObject.eDIR dir, eFEELING_TARGET target, float scale, Data.eFOOD_TYPE food) { }
	public void FeelingsBad(ExObject.eDIR dir, eFEELING_TARGET target, float scale) { }
	public void FeelingsGood(ExObject.eDIR dir, eFEELING_TARGET target, float scale) { }
	public void FeelingsBubble(ExObject.eDIR dir, eFEELING_TARGET target, float scale) { }
	public void FeelingsBubble(ExObject.eDIR dir, int a) { }
	public void FeelingsNoMilk(eFEELING_TARGET target, float scale) { }
	public void FeelingsSwipe(ExObject.eDIR dir, eFEELING_TARGET target, float scale) { }
	public void FeelingsUnpleasant(ExObject.eDIR dir, int a) { }
	public void FeelingsSilent(ExObject.eDIR dir, int a, float scale) { }
}
