/*
 * Face directions come in rows of three: centre, then _L, then _R. MAX ends them.
 */
namespace PigAnimation
{
	public enum eFACE_DIR
	{
		FRONT,
		FRONT_L,
		FRONT_R,
		UP,
		UP_L,
		UP_R,
		DOWN,
		DOWN_L,
		DOWN_R,
		MAX,
	}

	public enum eSLEEP_POSE
	{
		IGNORE,
		NORMAL_1,
		NORMAL_2,
		NORMAL_3,
	}
}
