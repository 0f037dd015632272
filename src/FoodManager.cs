using System.Collections;
using UnityEngine;

public class FoodManager
{
	public void FoodUnlock(Data.eFOOD_TYPE food) { }
}
