using System.Collections;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

public class Data
{
	/// <summary>The save file that the game loads at the start and Save writes.</summary>
	public static string _save_path = "save.json";
	/// <summary>The file the last Load read; Pig reloads when _save_path names another.</summary>
	public static string _loaded_path;

	static readonly JsonSerializerOptions _json = new JsonSerializerOptions { IncludeFields = true };

	public enum eOPENING
	{
		NONE,
		START,
		// The opening has fully ended: normal play, the same as never in it (ParentPig plays
		// normally only on NONE, LittlePig's hungry oink needs END_ALL).
		END_ALL = NONE,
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
		public bool master;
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
	[JsonInclude] int happy;

	public static Data Load()
	{
		_loaded_path = _save_path;
		return JsonSerializer.Deserialize<Data>(File.ReadAllText(_save_path), _json);
	}

	public void Save()
	{
		File.WriteAllText(_save_path, JsonSerializer.Serialize(this, _json));
	}

	/// <summary>Whether entry sub of skill node item of character data_id (0 = mother) is mastered.</summary>
	public bool IsMaster(int data_id, int item, int sub = 0)
	{
		return character[data_id].node[item].data[sub].master;
	}

	/// <summary>The node entry of a face: 0 for FRONT/UP/DOWN, 1 for the _L faces, 2 for the _R faces.</summary>
	public int FaceToID(eFACE_DIR face)
	{
		return (int)face % 3;
	}

	/// <summary>She hibernates in winter once winter's food (apple) is unlocked.</summary>
	public bool IsHibernation()
	{
		return season == eSEASON.WINTER && food_enable[(int)eFOOD_TYPE.APPLE] != 0;
	}

	// sleepiness: 10 = wide awake, 0 = must sleep. StartSleepy starts the count down from 10,
	// Sleepy lowers it one step, NotSleepy (on falling asleep) brings it back to 10.
	public void Sleepy()
	{
		sleepiness = Mathf.Max(sleepiness - 1, 0);
	}

	public void StartSleepy()
	{
		sleepiness = Mathf.Min(sleepiness, 9);
	}

	public void NotSleepy()
	{
		sleepiness = 10;
	}

	/// <summary>One nursing loop refills stomach[index] by 2, up to 200 (full).</summary>
	public void StomachRecover(Data.eSON son, int index)
	{
		stomach[index] = Mathf.Min(stomach[index] + 2, 200);
	}

	/// <summary>One bite of food brings milk 20 nearer to 100.</summary>
	public void MilkRecoverDose()
	{
		milk = Mathf.Min(milk + 20, 100);
	}

	/// <summary>The caller has taken one milk (d.milk--); it goes to every piglet's stomach.</summary>
	public void DecreaseMilk()
	{
		for (int i = 1; i < stomach.Length; i++) {
			StomachRecover(eSON.PIG, i);
		}
	}

	public void EnableFood(Data.eFOOD_TYPE food)
	{
		food_enable[(int)food] = 1;
	}

	public void AddHappyPoint(int point)
	{
		happy += point;
	}
}
