using System.Collections;
using UnityEngine;

public partial class LittlePig : Pig
{
	public enum eFEED_STATE
	{
		NONE,
		GOTO_BOOBS,
		START_FEED,
		FEEDING,
		PUSHED,
	}

	public enum eFEED_GO_BOOBS_STATE
	{
		NONE = 0,
		NORMAL = NONE,
		DIVE = 1,
		TAG_GETON = 0x1000,
		GETON,
		CREEPING,
		GETOFF,
	}

	public enum eROLLING_STATE
	{
		NONE,
		ROLLING,
		CLOUCHY_START,
		CLOUCHY_END,
		ROLLING_LONGER_START,
		ROLLING_LONGER,
		ROLLING_LONGER_END,
	}

	public enum eENTER_STATE
	{
		NONE,
		ENTER,
		EXIT,
	}

	public enum eMASTER
	{
		SIT_SCRATCH = 15,
	}

	public enum eNUM
	{
		MAX = 10,
	}

	protected static bool Tag(LittlePig.eFEED_GO_BOOBS_STATE tag, LittlePig.eFEED_GO_BOOBS_STATE val) { return default; }
	protected static bool Tag(Pig.eSUB_STATE tag, Pig.eSUB_STATE val) { return default; }
	protected ParentPig _parent_pig;
	public LittlePig.eFEED_STATE _feed_state;
	public LittlePig.eFEED_GO_BOOBS_STATE _feed_go_boobs_state;
	protected Boobs.ePOS _feed_pos;
	protected Boobs.eFEED_TYPE _feed_type;
	protected LittlePig.eROLLING_STATE _rolling_state;
	protected ExObject.eSIDE _rolling_to;
	protected ExObject.eDIR[] _rolling_dir;
	protected float _rolling_speed;
	protected float _rolling_long_turn_speed;
	protected int _rolling_longer_type;
	protected bool _rolling_creep_side;
	public bool _climb;
	protected bool _climb_get_off;
	protected Vector2 _climb_target;
	protected Table _climb_button;
	protected PresentBox _enter_box;
	protected LittlePig.eENTER_STATE _enter_state;
	public int _sleep_countdown;
	public int _collider_count;
	public bool[] _collider_list;
	protected bool _flat_collision;
	protected bool _turn_animation;
	protected bool _specific_feeding;
	protected bool _adjust_feed_pose;
	protected int _pushed_count;
	protected int _pushed_frame;
	protected int _chase_pig;
	protected ExObject.eSIDE _chk_collision_side;
	protected Utils.sMigration _enable_migration;
	protected Utils.sMigration _force_migration;
	protected int _OnStay_creep_count;
	protected int _cleeping_count;
	protected Vector2 _cleeping_start_pos;
	protected bool _on_walk_scratch;
	protected bool _avoid_parent;
	protected bool _geton_start;
	protected int _oink_counter;
	protected int _layerMask;
	protected int _other_layerMask;
	protected int _debug_chk_log_no;
	protected Collider2D _collider_obstacle;
	protected Collider2D _hindrance_obstacle;
	protected LittlePig _collision_little_pig;
	protected Food _collision_food;
	protected ArrayList _collision_box_list;
	protected ArrayList _collision_hole_list;
	protected ArrayList _collision_status_list;
	protected void Log2(string msg) { }
	protected void AnimationStop() { }
	protected void SetWalkAnimation(ExObject.eDIR dir, eFACE_DIR face_dir, int initial_frame) { }
	private void _log_4(string msg) { }
	protected void MoveTowards(float delta) { }
	protected void DoMoveTowardsForParts(Vector2 parts_pos, Vector2 target, float delta) { }
	protected void SetPartsHideFeed() { }
	protected void SetPartsHideForeBody() { }
	protected void SetPartsVisibleAll() { }
	protected bool IsMove() { return default; }
	protected float TargetWorldDistance(float distance) { return default; }
	protected bool ChkEnableMigration(ExObject.eDIR dir, ExObject.eSIDE side, float distance) { return default; }
	protected bool ChkCollisionParent(Vector3 start_pos, float dis, float angle, Color ray_color) { return default; }
	protected bool ChkInstructCollision(Vector3 start_pos, float dis, float angle, Color ray_color, int layer_mask) { return default; }
	protected ExObject.eSIDE ChkShortestPath() { return default; }
	protected Vector2 GetPosObstracle(Vector2 pos) { return default; }
	protected ExObject.eSIDE GetPushedTo(float angle) { return default; }
	protected bool IsRollingForward(float angle) { return default; }
	protected bool IsPossibleToRolling(ExObject.eSIDE rolling_to, out ExObject.eDIR[] dirs, out bool rolling_side) { dirs = default; rolling_side = default; return default; }
	protected bool IsPossibleToScratch(eFACE_DIR face_dir) { return default; }
	protected void BetweenDoScratch() { }
	protected void DoPlayfulTurn() { }
	protected bool IsPlaymate(StateObject obj) { return default; }
	protected void InitGetonObj() { }
	protected void SetGetonObj(StateObject obj) { }
	protected void InitPlayfulObj() { }
	protected void SetPlayfulObj(StateObject obj) { }
	protected void SetPrevState() { }
	protected void SetFeelingHeart(int a, int b) { }
	protected bool SetFeelingMilk() { return default; }
	protected void StartDash() { }
	protected void StartClimb() { }
	protected void StartCreep() { }
	protected void StartCreepOtherFeed() { }
	public void StartGetOff() { }
	protected void StartGetOffOtherFeed() { }
	protected void StartGetOn(StateObject target) { }
	protected void StartGetOnOtherFeed(LittlePig other) { }
	protected void StartGrab(StateObject target, eFACE_DIR face_dir, int play_count) { }
	protected void StartGrabItem(StateObject item) { }
	protected bool StartPlayfulGrab(StateObject target) { return default; }
	protected void StartPlayfulEachOther(LittlePig other) { }
	public virtual void Callover(GenericTarget gt, Utils.ePURPOSE purpose) { }
	protected virtual void Chase() { }
	protected virtual Vector2 GetFixPosition() { return default; }
	protected virtual bool IsValidMove() { return default; }
	protected virtual void SetPartsHideLookin() { }
	protected virtual void AvoidParent() { }
	protected virtual void AvoidFriends() { }
	protected virtual bool IsNeedForceTurn() { return default; }
	protected virtual bool ChkCollisionForSearchPath(Vector3 start_pos, float dis, float angle, Color ray_color) { return default; }
	protected virtual bool ChkCoreCollision() { return default; }
}
