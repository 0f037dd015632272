using System.Collections;
using UnityEngine;

public class Pig : StateObject
{
	public enum ePARTS
	{
		BODY,
		FACE,
		NOSE,
		NOSE_TOP,
		SHOULDER,
		BACK_SHOULDER,
		HIP,
		TAIL,
		FOREFOOT_R,
		BACKFOOT_R,
		BACKFOOT_R_TOP,
	}

	public enum eSLEEP
	{
		SLEEP_TO,
		SLEEPING,
		WAKEUP,
	}

	public enum eSUB_STATE
	{
		NORMAL = 0,
		EXCITING = 1,
		AVOID = 2,
		TAG_TRAKING = 0x1000,
		TRACKING_FORCE,
	}

	public const int NO_IGNORE = 9999;
	protected static Data d;
	public static bool Tag(ExObject.eSTAY tag, ExObject.eSTAY val) { return default; }
	protected int DATA_ID;
	protected int DIR_LV;
	protected int WALK_FR;
	protected int STUP_DW;
	protected int WALK_DW;
	protected int STUP_UP;
	protected int WALK_UP;
	protected int RUN_FR;
	protected int SITTING_FR;
	protected int SITTING_UP;
	protected int FOOD;
	protected void SetDataID(int a0, int a1, int a2, int a3, int a4, int a5, int a6, int a7, int a8, int a9, int a10, int a11, int a12, int a13) { }
	protected PigManager _pm;
	protected StatusManager _sm;
	protected PlayArea _play_area;
	protected Feelings _feelings;
	protected Bgm _bgm;
	protected AudioClip _clip_oink;
	protected AudioClip _clip_walk;
	protected AudioClip _clip_run;
	protected AudioSource _audio_action;
	protected AudioSource _audio_oink;
	protected GameObject _AREA_LIMIT_L_TOP;
	protected GameObject _AREA_LIMIT_R_BOTTOM;
	protected GameObject _lower;
	protected Script_SpriteStudio_Root _sprite;
	protected Script_SpriteStudio_Root _upper_sprite;
	protected Script_SpriteStudio_Root _shadow;
	protected Script_SpriteStudio_Root _upper_shadow;
	protected Library_SpriteStudio.Control.ColorBlendOverwrite _cb_body;
	protected Library_SpriteStudio.Control.ColorBlendOverwrite _cb_shadow;
	protected Library_SpriteStudio.Control.ColorBlendOverwrite _cb_upper_shadow;
	protected GameObject[] _parts;
	protected GameObject[] _upper_parts;
	protected int _start_frame;
	protected int _end_frame;
	protected bool _disappear_run;
	public ExObject.eDIR _direction;
	public ExObject.eSIDE _side;
	protected ExObject.eDIR _prev_direction;
	protected ExObject.eSIDE _prev_side;
	protected ExObject.eSTATE _prev_state;
	protected ExObject.eSTATE _reserved_state;
	protected Pig.eSUB_STATE _sub_state;
	public Pig.eSLEEP _sleep_state;
	public eSLEEP_POSE _sleep_pose;
	protected eFACE_DIR _face_dir;
	protected eFACE_DIR _to_face_dir;
	protected eFACE_DIR _adjust_walk_face_dir;
	protected eFACE_DIR _adjust_run_face_dir;
	protected eFACE_DIR _adjust_sitting_face_dir;
	protected Utils.sMigration _adjust_turn_migration;
	public float _angle;
	protected Vector2 _target;
	protected bool _target_over;
	protected bool _backward;
	protected float _walk_speed;
	protected float _tracking_walk_speed;
	public int _play_count;
	protected ForceTarget _force_target;
	protected ExObject.eSIDE _impossible_to_turn;
	protected bool _hiber_to_stand;
	protected bool _is_first_sitting;
	protected Data.eFOOD_TYPE _expect_food;
	protected Vector2 _default_pos;
	protected Vector2 _prev_position;
	protected bool _init;
	protected bool _debug;
	protected Vector2 _debug_target;
	protected ExObject.eDIR _debug_migration_dir;
	protected ExObject.eSIDE _debug_migration_side;
	protected Boobs.ePOS _debug_migration_boobs;
	protected Utils.ePURPOSE _debug_purpose;
	protected void Log(object msg) { }
	protected void PlayOink(int a, int b, int c) { }
	protected void StopOink() { }
	protected GameObject[] GetSpriteStudioParts(string path) { return default; }
	protected void SetPartsHideDefault() { }
	protected void CreateStayFacePattern() { }
	protected void CreateWalkFacePattern() { }
	protected void CreateRunFacePattern() { }
	protected void CreateSittingFacePattern() { }
	protected void SetNextBehavior() { }
	public Vector3 PartsPos(Pig.ePARTS parts) { return default; }
	protected Vector3 PartsWorldPos(Pig.ePARTS parts) { return default; }
	protected void MoveTowardsForParts(Pig.ePARTS parts, float speed) { }
	protected void StartWalk() { }
	protected void StartRun() { }
	protected void StartMoving() { }
	protected void SetDirection(ExObject.eDIR dir, ExObject.eSIDE side) { }
	protected float TargetDistance(float distance) { return default; }
	protected eFACE_DIR SetSittingNextFaceDir(eFACE_DIR now) { return default; }
	protected eFACE_DIR SetWalkNextFaceDir(eFACE_DIR next) { return default; }
	protected eFACE_DIR SetRunNextFaceDir() { return default; }
	protected void OnTurnSetFaceDir() { }
	protected eFACE_DIR GetTurnFaceDir(ExObject.eDIR prev_dir, ExObject.eDIR dir, ExObject.eSIDE side) { return default; }
	protected bool TurnAdjustFaceDir(ExObject.eSTATE prev) { return default; }
	protected void SetShadowColor(PigManager.eTAB tab) { }
	protected int GetFrameNow(Script_SpriteStudio_Root sprite) { return default; }
	protected void SetPartsActive(Script_SpriteStudio_Root sprite, Pig.ePARTS parts, bool a, bool b) { }
	protected void SetTransparent(Script_SpriteStudio_Root sprite) { }
	protected void SetAppear(Script_SpriteStudio_Root sprite) { }
	protected void SetHibernation(Script_SpriteStudio_Root sprite) { }
	protected void SetStay(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, int pose, float speed, int times) { }
	protected void SetStayChg(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR from, eFACE_DIR to, float speed, int times) { }
	protected void SetWalk(Script_SpriteStudio_Root s, int initial_frame, int end_minus_frame, ExObject.eDIR dir, eFACE_DIR face_dir, float speed, int times) { }
	protected void SetWalkChg(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR from, eFACE_DIR to, float speed, int times) { }
	protected int GetWalkChgFrame(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR from, eFACE_DIR to) { return default; }
	protected void SetRun(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed, int times) { }
	protected void SetRunChg(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR from, eFACE_DIR to, float speed, int times) { }
	protected void SetTurn(Script_SpriteStudio_Root s, ExObject.eDIR prev_dir, ExObject.eDIR dir, ExObject.eSIDE side, eFACE_DIR face_dir, float speed) { }
	protected void SetRunTurn(Script_SpriteStudio_Root s, ExObject.eDIR prev_dir, ExObject.eDIR dir, ExObject.eSIDE side, eFACE_DIR face_dir, float speed) { }
	protected void SetParentSleep(Script_SpriteStudio_Root s, ExObject.eDIR dir, eSLEEP_POSE pose, float speed, int times) { }
	protected void SetParentSleepTo(Script_SpriteStudio_Root s, ExObject.eDIR dir, eSLEEP_POSE from, eSLEEP_POSE to, float speed) { }
	protected void SetParentWakeup(Script_SpriteStudio_Root s, ExObject.eDIR dir, eSLEEP_POSE pose, float speed) { }
	protected void SetParentFeed(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed, int times) { }
	protected void SetParentFeedTroubleStart(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed) { }
	protected void SetParentFeedTrouble(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed) { }
	protected void SetParentFeedTroubleEnd(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed) { }
	protected void SetSittingParentStart(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed) { }
	protected void SetSittingParentEnd(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed) { }
	protected void SetSitting(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed, int pose) { }
	protected void SetSittingChg(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR from, eFACE_DIR to, float speed) { }
	protected void SetSittingStart(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed) { }
	protected void SetSittingEnd(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed) { }
	protected void SetScratch(Script_SpriteStudio_Root s, ExObject.eDIR dir, ExObject.eSIDE legs, float speed) { }
	protected void SetLookinStart(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed) { }
	protected void SetLookin(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed) { }
	protected void SetLookinChg(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR from, eFACE_DIR to, float speed) { }
	protected void SetLookinEnd(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed) { }
	protected void SetLittlePigTurn(Script_SpriteStudio_Root s, ExObject.eDIR prev_dir, ExObject.eDIR dir, ExObject.eSIDE side, eFACE_DIR face_dir, float speed) { }
	protected void SetDash(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed, int times) { }
	protected void SetDashChg(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR from, eFACE_DIR to, float speed, int times) { }
	protected void SetDashTurn(Script_SpriteStudio_Root s, ExObject.eDIR prev_dir, eFACE_DIR face_dir, float speed) { }
	protected void SetLittlePigSleep(Script_SpriteStudio_Root s, ExObject.eDIR dir, eSLEEP_POSE pose, float speed, int times) { }
	protected void SetLittlePigSleepTo(Script_SpriteStudio_Root s, ExObject.eDIR dir, eSLEEP_POSE pose, float speed) { }
	protected void SetLittlePigWakeup(Script_SpriteStudio_Root s, ExObject.eDIR dir, eSLEEP_POSE pose, float speed) { }
	protected void SetStartFeed(Script_SpriteStudio_Root s, ExObject.eDIR dir, Boobs.ePOS pos, float speed) { }
	protected void SetFeed(Script_SpriteStudio_Root s, ExObject.eDIR dir, Boobs.ePOS pos, float speed, int times) { }
	protected void SetFeedTurn(Script_SpriteStudio_Root s, ExObject.eDIR prev_dir, ExObject.eSIDE prev_side, ExObject.eDIR dir, ExObject.eSIDE side, Boobs.ePOS pos, float speed) { }
	protected void SetStartFeedType(Script_SpriteStudio_Root s, ExObject.eDIR parent_dir, ExObject.eSIDE parent_side, Boobs.ePOS pos, float speed) { }
	protected void SetFeedType(Script_SpriteStudio_Root s, ExObject.eDIR parent_dir, Boobs.ePOS pos, Boobs.eFEED_TYPE type, float speed, int times) { }
	protected void SetFeedSpecific(Script_SpriteStudio_Root s, ExObject.eDIR parent_dir, Boobs.ePOS pos, float speed) { }
	protected void SetFeedChg(Script_SpriteStudio_Root s, ExObject.eDIR dir, Boobs.ePOS pos, Boobs.eFEED_TYPE from, float speed) { }
	protected void SetFeedPushed(Script_SpriteStudio_Root s, int frame, Script_SpriteStudio_Root.PlayStyle style, ExObject.eDIR dir, Boobs.ePOS pos, ExObject.eSIDE pushed_to, float speed) { }
	protected void SetRolling(Script_SpriteStudio_Root s, ExObject.eDIR dir, ExObject.eSIDE rolling_to, float speed) { }
	protected void SetRollingLongerStart(Script_SpriteStudio_Root s, ExObject.eDIR dir, ExObject.eSIDE rolling_to, bool creep_side, float speed) { }
	protected void SetRollingLonger(Script_SpriteStudio_Root s, ExObject.eDIR dir, bool creep_side, float speed, int times) { }
	protected void SetRollingLongerEnd(Script_SpriteStudio_Root s, ExObject.eDIR dir, ExObject.eSIDE rolling_to, bool creep_side, float speed) { }
	protected void SetRollingTurn(Script_SpriteStudio_Root s, ExObject.eDIR anim_dir, ExObject.eDIR dir_1, ExObject.eDIR dir_2, float speed) { }
	protected void SetRollingTurnLongerStart(Script_SpriteStudio_Root s, ExObject.eDIR anim_dir, ExObject.eDIR dir_1, ExObject.eDIR dir_2, float speed) { }
	protected void SetRollingTurnLonger(Script_SpriteStudio_Root s, ExObject.eDIR anim_dir, ExObject.eDIR dir_1, ExObject.eDIR dir_2, float speed, int times) { }
	protected void SetRollingTurnLongerEnd(Script_SpriteStudio_Root s, ExObject.eDIR anim_dir, ExObject.eDIR dir_1, ExObject.eDIR dir_2, float speed) { }
	protected void SetRollingSlide1(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed) { }
	protected void SetRollingSlide2(Script_SpriteStudio_Root s, ExObject.eDIR dir, ExObject.eSIDE rolling_to, float speed) { }
	protected void SetRollingForward(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed) { }
	protected void SetClouchyStart(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed) { }
	protected void SetClouchy(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed) { }
	protected void SetClouchyEnd(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed, bool unique_random_flag) { }
	protected void SetPlayful(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed, int times) { }
	protected void SetPlayfulTurn(Script_SpriteStudio_Root s, ExObject.eDIR dir, ExObject.eDIR prev_dir, ExObject.eSIDE side, float speed) { }
	protected void SetPlayful2(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed, int times) { }
	protected void SetPlayfulType1(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed, int times) { }
	protected void SetPlayfulType2(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed, int times) { }
	protected void SetJump(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed, int times) { }
	protected void SetJumpTurn(Script_SpriteStudio_Root s, ExObject.eDIR prev_dir, ExObject.eDIR dir, ExObject.eSIDE side, float speed) { }
	protected void SetGrabStart(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed) { }
	protected void SetGrab(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed) { }
	protected void SetGrabWalk(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed) { }
	protected void SetGrabEnd(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed) { }
	protected void SetGetOn(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed) { }
	protected void SetGetOnTurn(Script_SpriteStudio_Root s, ExObject.eDIR prev_dir, ExObject.eDIR dir, ExObject.eSIDE side, float speed) { }
	protected void SetGetOffHaste(Script_SpriteStudio_Root s, int frame, ExObject.eDIR dir, float speed) { }
	protected void SetCreep(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed, int times) { }
	protected void SetCreep2(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed, int times) { }
	protected void SetCreepTurn(Script_SpriteStudio_Root s, ExObject.eDIR prev_dir, ExObject.eDIR dir, ExObject.eSIDE side, float speed) { }
	protected void SetGetOff(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed) { }
	protected virtual void Init() { }
	protected virtual void InitSpriteStudio() { }
	protected virtual void OnStay() { }
	protected virtual void OnWalk() { }
	protected virtual void OnRun() { }
	protected virtual void OnTurn() { }
	protected virtual void OnSleep() { }
	protected virtual bool IsPossibleToSitting(eFACE_DIR now) { return default; }
	protected virtual bool IsPossibleToTurn(ExObject.eDIR dir, ExObject.eSIDE side, Utils.sMigration m) { return default; }
	protected virtual bool IsPossibleToSleep() { return default; }
	protected virtual void ContinueGotoScreen() { }
	protected virtual void SetUpperShadowDefault() { }
	protected virtual void SetUpperShadowSleep() { }
	protected virtual void Sleeping() { }
	protected virtual void FinishedSleep() { }
	protected virtual float SetWalkSpeed() { return default; }
	protected virtual float SetRunSpeed() { return default; }
	protected virtual bool IsValidRun() { return default; }
	protected virtual ExObject.eSTATE GetNextState() { return default; }
	protected virtual int GetStayPlayCount() { return default; }
	protected virtual void StartStay(eFACE_DIR from) { }
	protected virtual void StartTurn(Utils.sMigration m) { }
	protected virtual void StartSitting() { }
	protected virtual void StartSleep() { }
	protected virtual void StartFeed() { }
	protected virtual eFACE_DIR SetStayNextFaceDir(eFACE_DIR now) { return default; }
	protected virtual bool IsNeedStop() { return default; }
	protected virtual void SetStayAnimation(ExObject.eDIR dir, eFACE_DIR face_dir) { }
	protected virtual void SetStayChgAnimation(ExObject.eDIR dir, eFACE_DIR from, eFACE_DIR to) { }
	protected virtual void SetWalkAnimation(ExObject.eDIR dir, eFACE_DIR face_dir, int initial_frame, int end_minus_frame) { }
	protected virtual void SetWalkChgAnimation(ExObject.eDIR dir, eFACE_DIR from, eFACE_DIR to) { }
	protected virtual int GetWalkChgFrame(ExObject.eDIR dir, eFACE_DIR from, eFACE_DIR to) { return default; }
	protected virtual void SetRunAnimation(ExObject.eDIR dir, eFACE_DIR face_dir) { }
	protected virtual void SetRunChgAnimation(ExObject.eDIR dir, eFACE_DIR from, eFACE_DIR to) { }
	protected virtual void SetTurnAnimation() { }
	protected virtual void SetRunTurnAnimation() { }
	protected virtual void SetDashAnimation(ExObject.eDIR dir, eFACE_DIR face_dir) { }
	protected virtual void SetDashChgAnimation(ExObject.eDIR dir, eFACE_DIR from, eFACE_DIR to) { }
	protected virtual void SetDashTurnAnimation() { }
	protected virtual void SetSleepAnimation() { }
	protected virtual void SetSleepToAnimation(eSLEEP_POSE from) { }
	protected virtual void SetWakeupAnimation() { }
	protected virtual void SetSittingStartAnimation() { }
	protected virtual void SetSittingAnimation() { }
	protected virtual void SetSittingChgAnimation(eFACE_DIR from, eFACE_DIR to) { }
	protected virtual void SetSittingEndAnimation() { }
	protected virtual void SetScratchAnimation(ExObject.eSIDE legs) { }
	protected virtual void SetPartsHideSleep() { }
	protected virtual void SetTurnCollider() { }
	protected virtual void SetWalkCollider() { }
	protected virtual void SetRunCollider() { }
	protected virtual void SetStayCollider() { }
	protected virtual void SetSittingCollider() { }
	protected virtual void SetSleepToCollider() { }
	protected virtual void SetSleepCollider() { }
	protected virtual void PlayActionSound(AudioClip clip, float pitch) { }
	protected virtual Color DisappearLoop() { return default; }
	protected virtual bool ChkCollision(float dis, float parent_dis, Utils.sMigration m, Color ray_color) { return default; }
	protected virtual Vector2 GetFitScreenTarget() { return default; }
	public virtual bool IsFitScreen() { return default; }
	public virtual void AppearFood(Data.eFOOD_TYPE current_food, Vector2 pos) { }
	public virtual void ExitFood() { }
	public virtual void StopActionSound() { }
	public virtual bool IsMasterJump() { return default; }
	public virtual bool IsMasterGrab() { return default; }
	public virtual bool IsMasterGeton() { return default; }
	public virtual bool IsMasterRolling() { return default; }
}
