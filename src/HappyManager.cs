using System.Collections;
using UnityEngine;

/// <summary>
/// Happy points the pigs earn go into the save data.
/// </summary>
public class HappyManager
{
	public void TimesOccurHappy(int point, string message)
	{
		PigData.Get().AddHappyPoint(point);
	}

	// Pig.d, the save data every pig shares, is reachable only from a Pig.
	class PigData : Pig
	{
		public static Data Get()
		{
			return d;
		}
	}
}
