using System.Collections;
using UnityEngine;

public class PigManager : global_data.rule
{
	public enum eEVENT
	{
		NONE,
		STATUS,
		STONE_CIRCLE,
		LOOKIN,
		TRACKING,
	}

	public ParentPig _parent_pig;
	public PigManager.eEVENT _event;
	public PigManager.eTAB _tab;
	public HappyManager _hm;
	public StatusManager _status;
	public FoodManager _food;
	public void SetBgSeasonColor(Data.eSEASON season) { }
}
