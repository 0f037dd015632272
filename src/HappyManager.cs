using System.Collections;
using UnityEngine;

/// <summary>
/// Happy points the pigs earn go into the save data.
/// </summary>
public class HappyManager
{
	public void TimesOccurHappy(int point, string message)
	{
		Pig.d.AddHappyPoint(point);
	}
}
