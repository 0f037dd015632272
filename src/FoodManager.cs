using System.Collections;
using UnityEngine;

/// <summary>
/// The food tab; _new_food is the food it shows as newly unlocked.
/// </summary>
public class FoodManager
{
	public Data.eFOOD_TYPE _new_food = Data.eFOOD_TYPE.NONE;

	public void FoodUnlock(Data.eFOOD_TYPE food)
	{
		_new_food = food;
	}
}
