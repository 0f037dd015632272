using System.Collections;
using UnityEngine;

public class ExObject : MonoBehaviour
{
	public enum eSTATE
	{
		NONE,
		STAY,
		WALK,
		TURN,
		RUN,
		DASH,
		SLEEP,
		FEED,
		HIBER,
		ROLLING,
	}

	public enum eSTAY
	{
		NONE = 0,
		NORMAL = NONE,
		STRUGGLE = 1,
		TAG_PLAYFUL = 0x1000,
		PLAYFUL,
		PLAYFUL_TURN,
		TAG_GRAB = 0x2000,
		GRAB_START,
		GRAB,
		GRAB_WALK,
		GRAB_END,
		TAG_SITTING = 0x3000,
		SITTING_START,
		SITTING,
		SITTING_END,
		TAG_LOOKIN = 0x4000,
		LOOKIN_START,
		LOOKIN,
		LOOKIN_END,
		TAG_GETON = 0x5000,
		GET_ON,
		CREEPING,
		GET_OFF,
	}

	public enum eDIR
	{
		DIAGONAL_UPWARD = 0,
		UPWARD = 1,
		HORIZONTAL_UPWARD = 2,
		DOWNWARD = 3,
		HORIZONTAL = 4,
		DIAGONAL_DOWNWARD = 5,
		DOWNWARD_SIDE = 6,
		UPWARD_SIDE = DIAGONAL_UPWARD,
		BODY_FRONT = DOWNWARD,
		IGNORE = 7,
	}

	public enum eSIDE
	{
		LEFT = 0,
		RIGHT = 1,
		IGNORE = 2,
	}

	public enum eCOLLISION
	{
		NULL,
	}

	public int no;
	public bool running;
	public ExObject.eSTATE _state;
	public ExObject.eSTAY _stay_state;
	public ExObject.eCOLLISION _collision_pos;
	public bool _parent_collision;
	public bool _core_collision;
	public bool _from_back;
	public bool _from_front;
	public bool IsButton() { return default; }
	public bool IsLittlePig() { return default; }
	public bool IsFlower() { return default; }
}
