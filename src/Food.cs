using System.Collections;
using UnityEngine;

public class Food : StateObject
{
	public enum eFOOD_STATE
	{
		NONE,
		APPEAR,
		NORMAL,
	}


	public Food.eFOOD_STATE _food_state;
	public Data.eFOOD_TYPE _type;
	public bool _food_mini;
	public void Appear(Data.eFOOD_TYPE type, Vector2 pos) { }
	public void End() { }
	public void Eating(GameObject mouth, int a) { }
}
