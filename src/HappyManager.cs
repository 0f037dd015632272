using System.Collections;
using UnityEngine;

public class HappyManager
{
	public void TimesOccurHappy(int point, string message) { }
}
