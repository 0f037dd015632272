using System.Collections;
using UnityEngine;

public class Data
{
	/// <summary>The save file that the game loads at the start and Save writes.</summary>
	public static string _save_path = "save.json";

	public enum eOPENING
	{
		NONE,
		START,
		END_ALL,
	}

	public enum eFOOD_TYPE
	{
		GRASS = 0,
		STRAWBERRY = 1,
		BAIT = 2,
		FISH = 3,
		ORANGE = 4,
		GRAPE = 5,
		APPLE = 6,
		NONE = 7,
	}

	public enum eSEASON
	{
		SPRING,
		SUMMER,
		AUTUMN,
		WINTER,
	}

	public enum eSON
	{
		PIG,
	}

	public class NodeData
	{
		public int point;
	}

	public class Node
	{
		public Data.NodeData[] data;
	}

	public class Character
	{
		public Data.Node[] node;
	}

	public Data.Character[] character;
	public Data.eOPENING opening;
	public Data.eSEASON season;
	public int sleepiness;
	public int milk;
	public int volume;
	public int[] stomach;
	public int[] born;
	public int[] food_enable;
	public bool IsMaster(int data_id, int item, int sub = 0) { return default; }
	public int FaceToID(eFACE_DIR face) { return default; }
	public bool IsHibernation() { return default; }
	public void Save() { }
	public void Sleepy() { }
	public void StartSleepy() { }
	public void NotSleepy() { }
	public void StomachRecover(Data.eSON son, int index) { }
	public void MilkRecoverDose() { }
	public void DecreaseMilk() { }
	public void EnableFood(Data.eFOOD_TYPE food) { }
	public void AddHappyPoint(int point) { }
}
