using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the open tab, the running event and the managers the pigs report to.
/// </summary>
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

	/// <summary>
	/// Background colour per season: spring, summer, autumn, winter.
	/// </summary>
	static readonly Color[] _gSEASON_COLOR = {
		new Color(0.85f, 0.95f, 0.75f),
		new Color(0.6f, 0.85f, 0.5f),
		new Color(0.95f, 0.8f, 0.55f),
		new Color(0.9f, 0.93f, 1f),
	};

	public ParentPig _parent_pig;
	public PigManager.eEVENT _event;
	public PigManager.eTAB _tab = PigManager.eTAB.MODE_1;
	public HappyManager _hm;
	public StatusManager _status;
	public FoodManager _food;
	public Color _bg_color;

	void Awake()
	{
		_hm = new HappyManager();
		_status = new StatusManager();
		_food = new FoodManager();
	}

	public void SetBgSeasonColor(Data.eSEASON season)
	{
		_bg_color = _gSEASON_COLOR[(int)season];
	}
}
