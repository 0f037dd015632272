/*
 * Drives the parent pig character one physics tick at a time. On its first FixedUpdate it builds
 * the four sprite roots (lower body, upper body, shadow, upper shadow), colliders and starting
 * pose. After that it runs one handler per tick according to _state: stay, walk, turn, run, sleep,
 * feed or hibernation. Most handlers act only when the current animation loop ends, then hand
 * control back through SetNextBehavior, with GetNextState choosing the next state. Every animation
 * call is repeated on all four sprite roots so they stay in step, and PigCollider reshapes the
 * colliders to match. Milk, stomach and sleepiness values read through d steer feeding, sleeping
 * and hunger. The little pig list is shared with GenericTarget and with the side collider lists
 * that can block turns, and food, tab changes, the opening restart and hibernation come in through
 * the public methods.
 */
using System.Collections;
using UnityEngine;
using Library_SpriteStudio;

public class ParentPig : Pig
{
	/// <summary>
	/// Besides giving the low end of the sleep length in StartSleep, this value is reused as the
	/// stomach threshold in FixedUpdate, the 1-in-60 odds in FeelingHungry, the play-count
	/// threshold in Sleeping and the vertical margin in IsFitScreen. Changing it shifts all of
	/// these together.
	/// </summary>
	public const int _gSLEEP_TIME_MIN = 60;
	/// <summary>
	/// Exclusive upper bound for Random.Range in StartSleep, so a sleep lasts 60 to 79 play counts.
	/// It is also the 1-in-80 odds of a sleepy bubble in OperSleepiness.
	/// </summary>
	public const int _gSLEEP_TIME_MAX = 80;

	/// <summary>
	/// Core and flat colliders are children of the "collider" object found in Init. Their
	/// BoxCollider2D sizes are saved so that hibernation can shrink them to zero and later restore
	/// them.
	/// </summary>
	public Collider2D _core_collider;
	public Collider2D _flat_collider;
	public GameObject _L_collider;
	public GameObject _R_collider;
	/// <summary>
	/// The four foot colliders are reparented under sprite parts in InitSpriteStudio, so they
	/// follow the animated feet rather than the body transform.
	/// </summary>
	public BoxCollider2D _collider_forefoot_L;
	public BoxCollider2D _collider_forefoot_R;
	public BoxCollider2D _collider_backfoot_L;
	public BoxCollider2D _collider_backfoot_R;
	/// <summary>
	/// Captured once in Init. SetColliderEndHibernation copies these back, so Init must run before
	/// any hibernation ends, or the colliders are restored to zero size.
	/// </summary>
	Vector2 _default_core_collider_size;
	Vector2 _default_flat_collider_size;
	Vector2 _default_L_collider_size;
	Vector2 _default_R_collider_size;
	public Boobs _boobs;
	public eFEED _feed_state;
	public bool _lonely;
	GenericTarget _generic_target;
	public Food _food;
	/// <summary>
	/// Tick counter that makes FixedUpdate call _play_area.SetPlayArea every fifth tick after the
	/// first.
	/// </summary>
	int _set_playarea_count;
	/// <summary>
	/// When true, OnRun logs position, target and branch decisions every tick.
	/// </summary>
	public bool _run_log;
	/// <summary>
	/// Counts refused turns in a row. IsPossibleToTurn lets the turn through on the third refusal,
	/// and StartTurn resets it to 0.
	/// </summary>
	int _turn_wait_count;
	/// <summary>
	/// Records whether the boobs are currently shown. This ensures Visible and Invisible are called
	/// only once per lie-down or rise, even though the frame check repeats every tick.
	/// </summary>
	bool _OnSleep_enable_boobs;
	/// <summary>
	/// Set on the first sleeping tick and cleared when the parent oinks because most little pigs
	/// are awake. This keeps NotSleepy and the oink from repeating.
	/// </summary>
	public bool _start_sleep;
	/// <summary>
	/// Two rest positions set by StartSleep and StartFeed. _sleeping_on_status_tab slides the lying
	/// pig toward one or the other depending on the current tab or event.
	/// </summary>
	Vector2 _sleeping_pos;
	Vector2 _status_sleep_target;
	/// <summary>
	/// Pan target for the view object, written by PresetViewPosition and consumed by
	/// AdjustViewPosition while _view_moved is true.
	/// </summary>
	Vector3 _view_target_pos;
	bool _view_moved;
	/// <summary>
	/// Only InitDirection sets this. GetNextState returns it once ahead of anything else and then
	/// clears it to NONE.
	/// </summary>
	eSTATE _first_state;
	/// <summary>
	/// Timer for RestartLoop, in whole seconds for the limit and accumulated deltaTime for the
	/// elapsed part.
	/// </summary>
	int _restart_limit_time;
	float _restart_elaspe_time;
	/// <summary>
	/// Little pigs reported on the left or right side through AddColliderList and
	/// RemoveColliderList. IsPossibleToTurn refuses a turn toward a side whose list is not empty.
	/// </summary>
	public ArrayList _L_collider_list = new ArrayList();
	public ArrayList _R_collider_list = new ArrayList();
	/// <summary>
	/// Filled in Init from LittlePig_1 to LittlePig_10 under the view. If it is ever empty,
	/// FixedUpdate refills it through Utils.SetLittlePig and passes it to the GenericTarget again.
	/// </summary>
	public ArrayList _little_pig = new ArrayList();
	/// <summary>
	/// Four obstacle transforms found as obstacle_1 to obstacle_4 under the core collider.
	/// PigCollider repositions them per pose.
	/// </summary>
	Transform[] _obstacle_collider = new Transform[4];
	/// <summary>
	/// Five butterflies. IsButterflyOnBack scans them.
	/// </summary>
	Butterfly[] _butterfly = new Butterfly[5];
	/// <summary>
	/// Copied into _force_target.debug_no every tick.
	/// </summary>
	public int _debug_force_target_no = -1;
	/// <summary>
	/// Stays NONE until OpeningRestart starts the fade-in sequence that RestartLoop advances.
	/// OnHiber also waits for it to return to NONE.
	/// </summary>
	eRESTART_STATE _restart_state = eRESTART_STATE.NONE;

	/// <summary>
	/// Sub-state while _state is FEED. OnFeed moves it from START to FEEDING. When milk runs out it
	/// goes through the cycle TROUBLE_START, TROUBLE, TROUBLE_END, TROUBLE_FEEDING, which may
	/// repeat. From there it goes to PRE_FINISH, then FINISH, and back to NONE. The trouble values
	/// all carry the 0x1000 bit, so Tag(TAG_TROUBLE, x) picks them out.
	/// </summary>
	public enum eFEED {
		TAG_TROUBLE = 0x1000,
		NONE = 0,
		START = 1,
		FEEDING = 2,
		PRE_FINISH = 3,
		FINISH = 4,
		TROUBLE_START = 0x1001,
		TROUBLE = 0x1002,
		TROUBLE_END = 0x1004,
		TROUBLE_FEEDING = 0x1008,
		MAX = 5
	}

	/// <summary>
	/// Standing positions indexed [(int)_direction, (int)_side], with seven rows and two columns.
	/// Used for the start position, GetFixedPos, the status-tab sleeping position and the view pan.
	/// Any direction outside 0..6 or side outside 0..1 throws IndexOutOfRangeException.
	/// </summary>
	static readonly Vector2[,] _gCENTER_POS =
	{
		{
			new Vector2(2, 56),
			new Vector2(-2, 56)
		},
		{
			new Vector2(2, 50),
			new Vector2(0, 0)
		},
		{
			new Vector2(26.4f, 99),
			new Vector2(-16, 72)
		},
		{
			new Vector2(12, 59),
			new Vector2(0, 0)
		},
		{
			new Vector2(0.5f, 61.5f),
			new Vector2(-1.7f, 61.5f)
		},
		{
			new Vector2(2, 76),
			new Vector2(-2, 76)
		},
		{
			new Vector2(5, 65),
			new Vector2(-5, 65)
		},
	};

	/// <summary>
	/// Same shape as _gCENTER_POS. GetFixedPos reads it only during the STONE_CIRCLE event.
	/// </summary>
	static readonly Vector2[,] _gCENTER_POS_2 =
	{
		{
			new Vector2(2, 86),
			new Vector2(-2, 86)
		},
		{
			new Vector2(2, 80),
			new Vector2(0, 0)
		},
		{
			new Vector2(2.4f, 92),
			new Vector2(-2, 92)
		},
		{
			new Vector2(2, 89),
			new Vector2(0, 0)
		},
		{
			new Vector2(2.5f, 91.5f),
			new Vector2(-1.7f, 91.5f)
		},
		{
			new Vector2(2, 96),
			new Vector2(-2, 96)
		},
		{
			new Vector2(2, 95),
			new Vector2(-2, 95)
		},
	};

	/// <summary>
	/// Caches components and scene objects by path and registers this pig with the manager through
	/// _pm._parent_pig. FindChild and GameObject.Find return null for a missing name, so a missing
	/// child, GenericTarget, Food or butterfly makes the following GetComponent call throw. Only
	/// little pigs are null-checked.
	/// </summary>
	protected override void Init()
	{
		no = 10;

		SetDataID(
		 0,  2,  6,  0,  4,
		 7,  3,  5,  9,  8,
		10, 11, 12, 14);

		_bgm = GameObject.Find("BGM").GetComponent<Bgm>();

		_clip_oink = (AudioClip)Resources.Load("se/parent_oink");
		_clip_walk = (AudioClip)Resources.Load("se/walk");
		_clip_run = (AudioClip)Resources.Load("se/parent_run");
		PlayOink(0, 1, 1);

		_feelings = GetComponent<Feelings>();

		_pm._parent_pig = this;

		_boobs = transform.FindChild("boobs").GetComponent<Boobs>();

		// The "collider" object's own BoxCollider2D is what IsOverlapCollision and IsTouching
		// test, separately from its core child.
		_collider = transform.FindChild("collider").gameObject;
		_core_collider = _collider.transform.FindChild("core").GetComponent<Collider2D>();
		_default_core_collider_size = _core_collider.GetComponent<BoxCollider2D>().size;
		_flat_collider = _collider.transform.FindChild("flat").GetComponent<Collider2D>();
		_default_flat_collider_size = _flat_collider.GetComponent<BoxCollider2D>().size;
		_L_collider = transform.FindChild("collider_L").gameObject;
		_default_L_collider_size = _L_collider.GetComponent<BoxCollider2D>().size;
		_R_collider = transform.FindChild("collider_R").gameObject;
		_default_R_collider_size = _R_collider.GetComponent<BoxCollider2D>().size;
		// Names are 1-based, so index 0 looks up "obstacle_1".
		for (int i = 0; i < _obstacle_collider.Length; i++) {
			_obstacle_collider[i] = _core_collider.transform.FindChild("obstacle_" + (i + 1));
		}

		// Missing little pigs are skipped. With gaps, a pig's index in _little_pig no longer
		// matches the number in its object name.
		for (int i = 0; i < 10; i++) {
			var tmp_little_pig_obj = GameObject.Find("Character/Camera/View/LittlePig_" + (i + 1));
			if (tmp_little_pig_obj != null) {
				_little_pig.Add(tmp_little_pig_obj.GetComponent<LittlePig>());
			}
		}

		var objBase = GameObject.Find("Character/Camera/View/GenericTarget");
		_generic_target = objBase.GetComponent<GenericTarget>();
		_generic_target.Init(LayerMask.NameToLayer("TARGET"), 25, _little_pig, 10, 3);

		objBase = GameObject.Find("Character/Camera/View/Food");
		_food = objBase.GetComponent<Food>();

		// Unlike the little pig loop, every butterfly object must exist here.
		for (int i = 0; i < _butterfly.Length; i++) {
			objBase = GameObject.Find("Character/Camera/View/Butterfly_" + (i + 1));
			_butterfly[i] = objBase.GetComponent<Butterfly>();
		}
	}

	/// <summary>
	/// Restores the default forced visibility of the shadow parts. StartHibernation and the end of
	/// RestartLoop call it to undo the hiding that OpeningRestart forces on shadow_L.
	/// </summary>
	protected void SetShadowHideSetForceDefault()
	{
		_shadow.HideSetForce(_upper_shadow.IDGetParts("shadow_L"), false, true);
		_upper_shadow.HideSetForce(_upper_shadow.IDGetParts("shadow_L"), false, true);
		_upper_shadow.HideSetForce(_upper_shadow.IDGetParts("shadow_L"), true, false);
		_upper_shadow.HideSetForce(_upper_shadow.IDGetParts("shadow_M"), true, false);
		_upper_shadow.HideSetForce(_upper_shadow.IDGetParts("shadow_S"), true, false);
	}

	/// <summary>
	/// FixedUpdate calls this once on the first tick, while _sprite is still null. Every state
	/// handler dereferences _sprite and the other roots, so nothing else may run before it. It sets
	/// colour blends, parts, foot colliders, face patterns, the start direction, position and
	/// state, and the first food or sleepiness setup.
	/// </summary>
	protected override void InitSpriteStudio()
	{
		_sprite = Utils.GetChildSpriteStudioRoot(gameObject, "lower/parent");
		_upper_sprite = Utils.GetChildSpriteStudioRoot(gameObject, "upper/parent");
		_shadow = Utils.GetChildSpriteStudioRoot(gameObject, "shadow/shadow_parent");
		_upper_shadow = Utils.GetChildSpriteStudioRoot(gameObject, "upper/shadow/shadow_parent");

		SetShadowHideSetForceDefault();

		// The upper shadow gets a brown tint at 0.7 alpha, mixed in. The shadow and body blends
		// use NON. OpeningRestart reapplies exactly these values after the opening fade.
		_cb_upper_shadow = _upper_shadow.DataGetColorBlendOverwrite();
		Color shadow_color = Utils.Color(121, 73, 45, 0.7f);
		_cb_upper_shadow.SetOverall(
			KindColorOperation.MIX,
			ref shadow_color);

		_cb_shadow = _shadow.DataGetColorBlendOverwrite();
		_cb_shadow.SetOverall(
			KindColorOperation.NON,
			ref shadow_color);

		_cb_body = _sprite.DataGetColorBlendOverwrite();
		Color body_color = Color.white;
		_cb_body.SetOverall(
			KindColorOperation.NON,
			ref body_color);

		// Indices into _parts are used below for the feet (12, 10, 15, 17) and for feelings (3).
		// _upper_parts[7] is where EatingFood attaches the food.
		_parts = GetSpriteStudioParts(gameObject.name + "/lower/parent");
		_upper_parts = GetSpriteStudioParts(gameObject.name + "/upper/parent");
		SetPartsHideDefault();

		var tmpObj = GameObject.Find("collider_forefoot_L").gameObject;
		_collider_forefoot_L = Utils.SetParent(_parts[12], "collider_forefoot_L").GetComponent<BoxCollider2D>();
		_collider_forefoot_R = Utils.SetParent(_parts[10], "collider_forefoot_R").GetComponent<BoxCollider2D>();
		_collider_backfoot_L = Utils.SetParent(_parts[15], "collider_backfoot_L").GetComponent<BoxCollider2D>();
		_collider_backfoot_R = Utils.SetParent(_parts[17], "collider_backfoot_R").GetComponent<BoxCollider2D>();

		// With _debug forced to false, the setup block below always runs.
		_debug = false;
		if (!_debug) {
			CreateStayFacePattern();
			CreateWalkFacePattern();
			CreateRunFacePattern();
			CreateSittingFacePattern();
			_is_first_sitting = false;

			InitDirection();
			// A MAX result means no face could be chosen, so the pig falls back to facing FRONT.
			_face_dir = SetStayNextFaceDir(PigAnimation.eFACE_DIR.FRONT);
			if (_face_dir == PigAnimation.eFACE_DIR.MAX) {
				_face_dir = PigAnimation.eFACE_DIR.FRONT;
			}
			// The start position comes from the table and then gets a vertical nudge. UPWARD and
			// DOWNWARD add 30, other non-horizontal directions add 20, and HORIZONTAL adds
			// nothing. For example, an UPWARD entry at (x, y) ends at (x, y + 30).
			transform.localPosition = _gCENTER_POS[(int)_direction, (int)_side];
			Utils.TurnTo(_side, transform);
			_prev_direction = _direction;
			_prev_side = _side;
			_angle = Utils.GetStandardAngle(_direction, _side);

			_state = eSTATE.STAY;
			_prev_state = _state;
			_sub_state = eSUB_STATE.EXCITING;
			_walk_speed = SetWalkSpeed();

			if (_direction == eDIR.UPWARD || _direction == eDIR.DOWNWARD) {
				transform.localPosition = new Vector2(transform.localPosition.x, transform.localPosition.y + 30);
			}
			else if (_direction != eDIR.HORIZONTAL) {
				transform.localPosition = new Vector2(transform.localPosition.x, transform.localPosition.y + 20);
			}

			_feelings.Init(_parts[3]);
			_play_area.Init(this);
			_play_area.SetPlayArea();

			// The else branch runs whenever this compound test fails, not only when sleepiness
			// differs from 10. In that case an expected food is chosen if milk is below 100. When
			// the test passes but sleepiness is not 10, neither action happens.
			if (d.IsMaster(DATA_ID, 12, 0) &&
				!d.IsMaster(1, 16, 0)) {
				if (d.sleepiness == 10) {
					d.StartSleepy();
					d.Save();
				}
			}
			else {
				// 初期ごはんセット
				if (d.milk != 100) {
					SetExpectFood();
				}
			}
		}
	}

	/// <summary>
	/// When d.IsMaster(DATA_ID, WALK_FR, 0) holds, the direction is random. Otherwise it is fixed
	/// at DOWNWARD facing LEFT.
	/// </summary>
	void InitDirection()
	{
		if (d.IsMaster(DATA_ID, WALK_FR, 0)) {
			// The int overload of Random.Range excludes the maximum, so this draws a direction
			// cast from 0 to 6.
			_direction = (eDIR)Random.Range(0, 7);
			if (_direction == eDIR.UPWARD || _direction == eDIR.DIAGONAL_UPWARD) {
				// An upward roll is redrawn from 0..7. A 1 becomes DOWNWARD, 0, 2 or 3 becomes
				// HORIZONTAL_UPWARD, 4 to 6 becomes HORIZONTAL, and 7 keeps the upward direction.
				// An upward start therefore survives only 1 time in 8.
				int result = Random.Range(0, 8);
				if (result == 1) {
					_direction = eDIR.DOWNWARD;
				}
				else if (result <= 3) {
					_direction = eDIR.HORIZONTAL_UPWARD;
				}
				else if (result <= 6) {
					_direction = eDIR.HORIZONTAL;
				}
			}
			_first_state = eSTATE.STAY;
			_side = (eSIDE)Random.Range(0, 2);
			// Vertical directions always face LEFT. Every other direction picks a side at random.
			_side = (_direction == eDIR.UPWARD || _direction == eDIR.DOWNWARD) ? eSIDE.LEFT : (eSIDE)Random.Range(0, 2);
		}
		else {
			_direction = eDIR.DOWNWARD;
			_side = eSIDE.LEFT;
		}
	}

	/// <summary>
	/// The first tick only initialises, then either enters hibernation or starts behaving if no
	/// opening is running. Later ticks run the state handler, then update shared moods, call the
	/// little pigs and recompute the play area.
	/// </summary>
	void FixedUpdate()
	{
		if (_sprite == null) {
			InitSpriteStudio();

			if (d.IsHibernation()) {
				StartHibernation();
			}
			else if (d.opening == Data.eOPENING.NONE) {
				SetNextBehavior();
			}
			_init = true;
		}
		else {
			// The disappear and restart effects run only while an opening is in progress.
			if (d.opening != Data.eOPENING.NONE) {
				DisappearLoop();
				RestartLoop();
			}

			// Ownership and the debug index are reassigned every tick, before any handler reads
			// _force_target.
			_force_target.Owner(this);
			_force_target.debug_no = _debug_force_target_no;
			// Recorded before the handler moves the pig, so it holds last tick's position.
			_prev_position = transform.localPosition;
			if (_state == eSTATE.STAY) {
				OnStay();
			}
			else if (_state == eSTATE.WALK) {
				OnWalk();
			}
			else if (_state == eSTATE.TURN) {
				OnTurn();
			}
			else if (_state == eSTATE.RUN) {
				OnRun();
			}
			else if (_state == eSTATE.SLEEP) {
				OnSleep();
			}
			else if (_state == eSTATE.FEED) {
				OnFeed();
			}
			else if (_state == eSTATE.HIBER) {
				OnHiber();
			}

			// EXCITING requires all three values. For example, sleepiness 5, stomach 30 and milk
			// 100 gives EXCITING, while milk 99 gives NORMAL. Only EXCITING lets GetNextState pick
			// RUN.
			int stomach = d.stomach[0];
			if (d.sleepiness >= 5 &&
				stomach >= 30 &&
				d.milk == 100) {
				_sub_state = eSUB_STATE.EXCITING;
			}
			else {
				_sub_state = eSUB_STATE.NORMAL;
			}

			// Recovers if the list was emptied after Init. The GenericTarget is re-pointed at the
			// refilled list.
			if (_little_pig.Count == 0) {
				Utils.SetLittlePig(_little_pig);
				_generic_target.SetList(_little_pig);
				Log(gameObject.name + " RESET LittlePig<LIST> : " + _little_pig.Count);
			}
			OperSleepiness();
			FeelingHungry();

			//100%になっててsleep,feedが即時開始されなかったパターン
			if (_state != eSTATE.SLEEP &&
				_state != eSTATE.FEED &&
				_reserved_state != eSTATE.FEED &&
				stomach <= _gSLEEP_TIME_MIN) {
				// This block runs only when not sleeping or feeding, no feed is reserved and
				// stomach is 60 or less. It acts only at 10 or less. If the GenericTarget is idle,
				// it is given a LV3 target at the parent's position. Otherwise the little pigs are
				// called over. Between 11 and 60 nothing happens.
				if (stomach <= 10) {
					if (_generic_target._gt_enabled == false) {
						_generic_target.ChgPriority(GenericTarget.ePRIORITY.LV3);
						_generic_target.SetTarget(transform.localPosition, 10, false);
					}
					else {
						// 子豚に食べろ
						_generic_target.Callover();
					}
				}
			}

			// The counter reaches 5 and resets to 0, then is incremented to 1. After the first
			// pass, SetPlayArea therefore runs every fifth tick.
			if (_set_playarea_count == 5) {
				_play_area.SetPlayArea();
				_set_playarea_count = 0;
			}
			_set_playarea_count++;

			// These fields only mirror the force target for inspection. Nothing in this class
			// reads them.
			_debug_target = _force_target.pos;
			Utils.sMigration m = _force_target.GetMigration(transform.localPosition);
			_debug_migration_dir = m.dir;
			_debug_migration_side = m.side;
			_debug_migration_boobs = _force_target.boobs;
			_debug_purpose = _force_target.purpose;
		}
	}

	/// <summary>
	/// Shows a sleepy bubble only while staying with no feeling visible, sleepiness below 5 and
	/// stomach exactly 200. At sleepiness 1 or 2 the chance is 1 in 80 per tick (a draw of 50 from
	/// 0..79). At 0 it is 1 in 30. At 3 or 4 nothing is shown.
	/// </summary>
	void OperSleepiness()
	{
		if ((_state != eSTATE.SLEEP) &&
		   (_state != eSTATE.FEED) &&
		   (!_feelings._visible) &&
		   (_state == eSTATE.STAY) &&
		   (d.sleepiness < 5) &&
		   (d.stomach[0] == 200)) {
			PigAnimation.eFACE_DIR now = Utils.GetFaceCenter(_face_dir);

			if (d.sleepiness < 3) {
				if (d.sleepiness >= 1) {
					if ((!_feelings._visible) &&
					   (Random.Range(0, _gSLEEP_TIME_MAX) == 50)) {
						_feelings.FeelingsSleepy(_direction, eFEELING_TARGET.THE_PARENT, 1.5f);
					}
				}
				else if (d.sleepiness == 0) {
					if ((!_feelings._visible) &&
					   (Random.Range(0, 30) == 10)) {
						_feelings.FeelingsSleepy(_direction, eFEELING_TARGET.THE_PARENT, 1.5f);
					}
				}
			}
		}
	}

	/// <summary>
	/// While milk is below 100 and the pig is neither sleeping nor feeding, a hungry bubble naming
	/// _expect_food appears with a 1-in-60 chance per tick, and only when no feeling is already
	/// visible.
	/// </summary>
	void FeelingHungry()
	{
		// milkが0になったら１匹がごはんを探している状態
		if ((d.milk < 100) &&
		   (_state != eSTATE.SLEEP) &&
		   (_state != eSTATE.FEED) &&
		   (!_feelings._visible) &&
		   (!_feelings._visible) &&
		   (Random.Range(0, _gSLEEP_TIME_MIN) == 50)) {
			_feelings.FeelingsHungry(_direction, eFEELING_TARGET.THE_PARENT, 1.3f, _expect_food);
		}
	}

	/// <summary>
	/// Each tick first pulls the pig toward the hibernation or tab position when d.IsMaster(0, 3,
	/// 0) is false. It then advances whichever stay sub-state is active: normal idling, or the
	/// start, loop and end of sitting.
	/// </summary>
	protected override void OnStay()
	{
		if (d.IsMaster(0, 3, 0) == false) {
			MoveHibePos();
		}
		if (_stay_state == ExObject.eSTAY.NORMAL) {
			// The food test runs every tick, not only at loop ends. Setting _play_count to 0 makes
			// the next loop end pick a new behaviour at once.
			if (_force_target.purpose == Utils.ePURPOSE.FOOD &&
				_food._collider.GetComponent<Collider2D>().OverlapPoint(PartsWorldPos(ePARTS.NOSE))) {
				EatingFood();
				_play_count = 0;
			}

			// At the end of each idle loop with no play count left, pending adjustments are served
			// in priority order: turn, walk, run, sitting. If none is pending, SetNextBehavior
			// chooses.
			if (!_sprite.AnimationCheckPlay()) {
				if (_play_count == 0) {
					// 進む方向へ顔を向ける
					if (_to_face_dir != PigAnimation.eFACE_DIR.MAX) {
						_face_dir = _to_face_dir;
					}

					if (_adjust_turn_migration.dir != Pig.eDIR.IGNORE) {
						// If the turn is refused, the adjustment is kept and one more idle loop
						// plays. IsPossibleToTurn counts refusals and grants the third attempt, so
						// the turn cannot stall forever.
						if (IsPossibleToTurn(_direction, _side, _adjust_turn_migration)) {
							StartTurn(_adjust_turn_migration);
						}
						else {
							_play_count = 1;
							// 別の待機に切り替える
							SetStayAnimation(_direction, _face_dir);
						}
					}
					else if (_adjust_walk_face_dir != PigAnimation.eFACE_DIR.MAX) {
						if (_reserved_state == eSTATE.SLEEP ||
							_reserved_state == eSTATE.FEED) {
							Log("WALK ADJUST");
						}
						// Each adjustment is cleared before its Start call, so it fires only once.
						_adjust_walk_face_dir = PigAnimation.eFACE_DIR.MAX;
						StartWalk();
					}
					else if (_adjust_run_face_dir != PigAnimation.eFACE_DIR.MAX) {
						if (_reserved_state == eSTATE.SLEEP ||
							_reserved_state == eSTATE.FEED) {
							Log("RUN ADJUST");
						}
						_adjust_run_face_dir = PigAnimation.eFACE_DIR.MAX;
						StartRun();
					}
					else if (_adjust_sitting_face_dir != PigAnimation.eFACE_DIR.MAX) {
						if (_reserved_state == eSTATE.SLEEP ||
							_reserved_state == eSTATE.FEED) {
							Log("SITTING ADJUST");
						}
						_adjust_sitting_face_dir = PigAnimation.eFACE_DIR.MAX;
						StartSitting();
					}
					else {
						_to_face_dir = PigAnimation.eFACE_DIR.MAX;
						SetNextBehavior();
					}
				}
				else {
					// 食べ物がある時は呼ぶ頻度を上げる
					if (_force_target.purpose == Utils.ePURPOSE.FOOD &&
					   _play_count > 2) {
						// When food is waiting, any count above 2 is cut to 2 without
						// decrementing. For example, 4 becomes 2, then 1, then 0, so at most two
						// more idle loops play before moving.
						_play_count = 2;
					}
					else {
						_play_count--;
					}

					// While a state is reserved, the face is not changed here. It is committed
					// after the animation call below.
					if (_reserved_state != ExObject.eSTATE.NONE) {
					}
					else if (_to_face_dir != PigAnimation.eFACE_DIR.MAX) {
						_face_dir = _to_face_dir;
						_to_face_dir = PigAnimation.eFACE_DIR.MAX;
					}
					else if (IsButterflyOnBack()) {
						_to_face_dir = PigAnimation.eFACE_DIR.MAX;
					}
					else {
						// A butterfly in STAY leaves _to_face_dir at MAX, so the head stays still
						// for this loop.
						_to_face_dir = SetStayNextFaceDir(_face_dir);
					}

					// With no new face, or the same face, a plain idle plays. Otherwise the
					// head-turn idle animates from the current face to the new one.
					if (_to_face_dir == PigAnimation.eFACE_DIR.MAX ||
						_to_face_dir == _face_dir) {
						// 別の待機に切り替える
						SetStayAnimation(_direction, _face_dir);
					}
					else {
						SetStayChgAnimation(_direction, _face_dir, _to_face_dir);
					}

					// For a reserved sleep or feed, the new face (typically DOWN, set by
					// StartSleep or StartFeed) is committed as soon as its turn animation starts.
					// The next check then sees the face already in place.
					if ((_reserved_state != ExObject.eSTATE.NONE) &&
				       (_to_face_dir != PigAnimation.eFACE_DIR.MAX)) {
						_face_dir = _to_face_dir;
						_to_face_dir = PigAnimation.eFACE_DIR.MAX;
					}
				}
			}
		}
		else if (_stay_state == ExObject.eSTAY.SITTING_START) {
			if (!_sprite.AnimationCheckPlay()) {
				// 座りを開始する
				SetSittingAnimation();
				_stay_state = ExObject.eSTAY.SITTING;
			}
		}
		else if (_stay_state == ExObject.eSTAY.SITTING) {
			// Each sitting loop either ends sitting when IsNeedStop says so, or picks another
			// sitting face and spends one play count.
			if (!_sprite.AnimationCheckPlay()) {
				if (IsNeedStop()) {
					// The end animation is not used while facing UP. The pig first turns its head
					// away and adds back one play count, so another loop plays before the next
					// stop check.
					if (_face_dir != PigAnimation.eFACE_DIR.UP) {
						// 座りを終了う
						SetSittingEndAnimation();
						_stay_state = ExObject.eSTAY.SITTING_END;
						// While the stand-up animation plays, the body collider uses the sleep-to
						// shape. SITTING_END restores the stay shape once the animation finishes.
						PigCollider.SetParnetPigSleepTo(_direction, _collider.transform);
					}
					else {
						// 上には居ずにやめる
						_play_count++;
						// UP_L is taken on a coin flip when available. Otherwise UP_R is taken if
						// available, else FRONT. This includes the case where UP_L is available,
						// the flip fails and UP_R is not available.
						PigAnimation.eFACE_DIR next_face = PigAnimation.eFACE_DIR.FRONT;
						if (d.IsMaster(DATA_ID, SITTING_UP, d.FaceToID(PigAnimation.eFACE_DIR.UP_L)) &&
						   Random.Range(0, 2) == 0) {
							next_face = PigAnimation.eFACE_DIR.UP_L;
						}
						else if (d.IsMaster(DATA_ID, SITTING_UP, d.FaceToID(PigAnimation.eFACE_DIR.UP_R))) {
							next_face = PigAnimation.eFACE_DIR.UP_R;
						}
						SetSittingChgAnimation(_face_dir, next_face);
						_face_dir = next_face;
					}
				}
				else {
					PigAnimation.eFACE_DIR next_face = SetSittingNextFaceDir(_face_dir);
					if (next_face == _face_dir) {
						SetSittingAnimation();
					}
					else {
						SetSittingChgAnimation(_face_dir, next_face);
						_face_dir = next_face;
					}
					_play_count--;

					// On the MODE_1 tab, every sitting loop resets the GenericTarget timer and
					// calls the little pigs over.
					if (_pm._tab == PigManager.eTAB.MODE_1) {
						_generic_target.InitElapsedTime();
						_generic_target.Callover();
					}
				}
			}
		}
		else if (_stay_state == ExObject.eSTAY.SITTING_END) {
			if (!_sprite.AnimationCheckPlay()) {
				// The turn adjustment is cleared here so that a turn queued before sitting does
				// not fire right after standing up.
				_adjust_turn_migration.dir = eDIR.IGNORE;
				_stay_state = ExObject.eSTAY.NORMAL;
				SetStayAnimation(_direction, _face_dir);
				SetStayCollider();
			}
		}
	}

	protected override void OnWalk()
	{
		// With the walk speed of 25 from SetWalkSpeed, the pig walks 25 × 0.8 = 20 units per
		// second.
		float speed = _walk_speed * 0.8f * Time.deltaTime;

		if (_force_target.purpose == Utils.ePURPOSE.FOOD) {
			// While heading for food, the nose is moved toward the target instead of the body
			// origin, so the nose reaches the food.
			MoveTowardsForParts(ePARTS.NOSE, speed);
		}
		else {
			transform.localPosition = Vector2.MoveTowards(transform.localPosition, _target, speed);
		}

		// Touching the food with the nose eats it and ends the walk immediately, even mid-loop.
		if (_force_target.purpose == Utils.ePURPOSE.FOOD &&
		   _food._collider.GetComponent<Collider2D>().OverlapPoint(PartsWorldPos(ePARTS.NOSE))) {
			EatingFood();
			StartStay(_face_dir);
		}
		else if (0.01f > Vector2.Distance(transform.localPosition, _target)) {
			// Arriving while the walk loop is still playing sets one extra target 10 units further
			// along _angle. The feet keep moving until the loop ends instead of sliding in place.
			if (_sprite.AnimationCheckPlay()) {
				if (_target_over == false) {
					_target = Utils.GetPosFromDistanceAndAngle(transform.localPosition, 10, _angle);
					_target_over = true;
				}
			}
			else {
				transform.localPosition = _target;

				// A stop within 2 units of the force target counts as having reached it, so the
				// target is dropped and backward mode cleared.
				if (2 > Vector2.Distance(_force_target.pos, _target)) {
					_backward = false;
					_force_target.Ignore();
				}

				if (_to_face_dir != PigAnimation.eFACE_DIR.MAX) {
					_face_dir = _to_face_dir;
				}
				_to_face_dir = PigAnimation.eFACE_DIR.MAX;

				SetNextBehavior();
			}
		}
		else {
			if (!_sprite.AnimationCheckPlay()) {
				// The loop ended while still heading for an overshoot point. The target is reset
				// to the current position, so next tick's arrival branch runs SetNextBehavior. A
				// force target within 1 unit is replaced by a plain NONE target at this spot.
				if (_target_over) {
					_target_over = false;
					_target = transform.localPosition;
					// 強制移動先があって認識範囲外のとき判定をやり直す
					if (_force_target.pos != new Vector2(0, 0) &&
						1 > Vector2.Distance(_force_target.pos, _target)) {
						_force_target.Set(_target, Utils.ePURPOSE.NONE);
					}
					return;
				}

				PigAnimation.eFACE_DIR prev_face = _face_dir;
				PigAnimation.eFACE_DIR next_face = _to_face_dir;

				// 進行方向に顔を向ける
				if (next_face != PigAnimation.eFACE_DIR.MAX) {
					_face_dir = _to_face_dir;
				}

				// The next face is chosen from the pending one. If it equals the current face, it
				// is cleared to MAX so that no head-turn walk plays.
				_to_face_dir = SetWalkNextFaceDir(next_face);
				if (_to_face_dir == _face_dir) {
					_to_face_dir = PigAnimation.eFACE_DIR.MAX;
				}

				if (_to_face_dir == PigAnimation.eFACE_DIR.MAX) {
					// 切り替えはしないが顔を進行方向に向けるモーション途中は現在の顔で行う
					int chg_frame = GetWalkChgFrame(_direction, prev_face, next_face);
					// The walk loop starts at the frame returned by GetWalkChgFrame, so a head
					// still turning toward the walk direction continues from there with the
					// current face.
					SetWalkAnimation(_direction, _face_dir, chg_frame, 0);
				}
				else {
					SetWalkChgAnimation(_direction, _face_dir, _to_face_dir);
	    		}
			}
		}
	}

	protected override void OnRun()
	{
		// Running covers 25 × 1.4 = 35 units per second before the tracking multiplier, and half
		// that while overshooting.
		float speed = _walk_speed * 1.4f * Time.deltaTime;
		speed = _target_over ? (speed * 0.5f) : speed;

		transform.localPosition = Vector2.MoveTowards(transform.localPosition, _target, speed * _tracking_walk_speed);

		if (_run_log) {
			Log("pos=" + transform.localPosition + " target=" + _target + " distance=" + Vector2.Distance(transform.localPosition, _target));
		}

		if (0.01f > Vector2.Distance(transform.localPosition, _target)) {
			if (_run_log) {
				Log(_sprite.AnimationCheckPlay() + " " + _target_over);
			}

			if (_sprite.AnimationCheckPlay()) {
				if (_target_over == false) {
					// The run overshoot is only 1 unit, compared with 10 units for walking, so a
					// finishing run loop barely drifts past the target.
					_target = Utils.GetPosFromDistanceAndAngle(transform.localPosition, 1, _angle);
					_target_over = true;
				}
				if (_run_log) {
					Log("target_over=" + _target_over);
				}
			}
			else {
				transform.localPosition = _target;

				_to_face_dir = PigAnimation.eFACE_DIR.MAX;

				if (_run_log) {
					Log("force_target=" + _force_target.pos + " target=" + _target + " distance=" + Vector2.Distance(_force_target.pos, _target));
				}

				// As in OnWalk, a stop within 2 units of the force target clears it.
				if (2 > Vector2.Distance(_force_target.pos, _target)) {
					_force_target.Ignore();
					_backward = false;
				}

				if (_run_log) {
					Log("SetNextBehavior");
				}
				SetNextBehavior();

				if (_run_log) {
					Log("SetNextBehavior, new_state=" + _state);
				}
			}
		}
		else {
			if (!_sprite.AnimationCheckPlay()) {
				if (_run_log) {
					Log("Animation end, " + _sprite.AnimationCheckPlay());
				}
				if (_run_log) {
					Log("target_over=" + _target_over);
				}

				if (_target_over) {
					// The run loop is stopped outright at the overshoot end, rather than waiting
					// as walking does.
					_sprite.AnimationStop();	// 強制停止
					_target_over = false;
					_target = transform.localPosition;
					// 強制移動先があって認識範囲外のとき判定をやり直す
					if (_force_target.pos != new Vector2(0, 0) &&
						1 > Vector2.Distance(_force_target.pos, _target)) {
						_force_target.Set(_target, Utils.ePURPOSE.NONE);
					}
				}
				else {
					// A new face gets the head-turn run loop. MAX or the same face keeps the plain
					// run loop.
					PigAnimation.eFACE_DIR next_face = SetRunNextFaceDir();
					if (_run_log) {
						Log("continue run, next_face=" + next_face);
					}
					if ((next_face != PigAnimation.eFACE_DIR.MAX) && (_face_dir != next_face)) {
						SetRunChgAnimation(_direction, _face_dir, next_face);
						_face_dir = next_face;
					}
					else {
						SetRunAnimation(_direction, _face_dir);
					}
				}
			}
		}
	}

	/// <summary>
	/// With 5-in-6 odds, reports true when any butterfly is in STAY. On the remaining 1 in 6 it
	/// returns false without looking.
	/// </summary>
	bool IsButterflyOnBack()
	{
		if (Random.Range(0, 6) != 1) {
			for (int i = 0; i < _butterfly.Length; i++) {
				if (_butterfly[i]._state == eSTATE.STAY) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Food is placed only when none is present and milk is below 100. The force target then aims
	/// at it with purpose FOOD. Otherwise the call only logs.
	/// </summary>
	public override void AppearFood(Data.eFOOD_TYPE current_food, Vector2 pos)
	{
		Log(_food._food_state +" "+ d.milk +" "+ current_food +" "+ pos +" "+ _expect_food);

		if (_food._food_state == Food.eFOOD_STATE.NONE &&
		   d.milk < 100) {
			_food.Appear(current_food, pos);
			_force_target.Set(_food.transform.localPosition, Utils.ePURPOSE.FOOD);
		}
	}

	/// <summary>
	/// Removes any food present and drops the force target only if it was aiming at food, so other
	/// targets survive.
	/// </summary>
	public override void ExitFood()
	{
		if (_food._food_state != Food.eFOOD_STATE.NONE) {
			_food.End();
		}
		if (_force_target.purpose == Utils.ePURPOSE.FOOD) {
			_force_target.Ignore();
		}
	}

	/// <summary>
	/// Called when the nose overlaps the food, from OnStay, OnWalk and OnTurn. It restores milk
	/// through d.MilkRecoverDose, scores the meal, then either ends feeding with sleepiness or
	/// unlocks and requests another food. Finally it attaches the food's eating animation to upper
	/// part 7 and drops the force target.
	/// </summary>
	void EatingFood()
	{
		d.MilkRecoverDose();
		// A food other than the expected one scores only the base happy points, with a bad
		// feeling. The expected one scores 1.2 times the base, truncated to int, plus
		// AddHappyPoint(100). For example, base 50 gives 60.
		if (_food._type != _expect_food) {
			_pm._hm.TimesOccurHappy(d.character[DATA_ID].node[FOOD].data[0].point, "It's OK..\n");
			_feelings.FeelingsBad(_direction, eFEELING_TARGET.THE_PARENT_EATING, 1.3f);
		}
		else {
			float happy = (d.character[DATA_ID].node[FOOD].data[0].point * 1.2f);
			_pm._hm.TimesOccurHappy((int)happy, "Yummy!\n");
			_feelings.FeelingsGood(_direction, eFEELING_TARGET.THE_PARENT_EATING, 1.3f);
			d.AddHappyPoint(100);
			d.Save();
		}

		// Only a full 100 milk ends the meal chain. Any lower value keeps the pig asking for
		// another food.
		if (d.milk == 100) {
			// 食べきった
			_expect_food = Data.eFOOD_TYPE.NONE;
			d.StartSleepy();
		}
		else {
			EnableFood();
			SetExpectFood();
		}
		d.Save();

		_food.Eating(_upper_parts[7].gameObject, 200);
		_force_target.Ignore();
	}

	/// <summary>
	/// Utils.SetEnableFood fills disable_food from the priority list and returns a count. The
	/// expected food is then drawn uniformly from the first size entries. For example, size 3 picks
	/// index 0, 1 or 2.
	/// </summary>
	void SetExpectFood()
	{
		_expect_food = Data.eFOOD_TYPE.GRASS;
		Data.eFOOD_TYPE[] PIG_PRIORITY = {
			Data.eFOOD_TYPE.GRASS,
			Data.eFOOD_TYPE.STRAWBERRY,
			Data.eFOOD_TYPE.BAIT,
			Data.eFOOD_TYPE.FISH,
			Data.eFOOD_TYPE.ORANGE,
			Data.eFOOD_TYPE.GRAPE,
			Data.eFOOD_TYPE.APPLE
		};
		Data.eFOOD_TYPE[] disable_food;
		int size = Utils.SetEnableFood(d, PIG_PRIORITY, out disable_food);
		_expect_food = disable_food[Random.Range(0, size)];
		return;
	}

	/// <summary>
	/// At most one food is unlocked per call. The one considered depends on the season: strawberry
	/// in spring, orange in summer, grape in autumn, apple in winter. It is unlocked only if its
	/// food_enable slot (1, 4, 5 or 6) is still 0 and that season's d.IsMaster test passes.
	/// </summary>
	void EnableFood()
	{
		// 食べると解禁される食べ物
		Data.eFOOD_TYPE unlock = Data.eFOOD_TYPE.NONE;
		if (d.season == Data.eSEASON.SPRING) {
			if (d.food_enable[1] == 0 &&
				d.IsMaster(DATA_ID, 14, 0)) {
				unlock = Data.eFOOD_TYPE.STRAWBERRY;
			}
		}
		else if (d.season == Data.eSEASON.SUMMER) {
			if (d.food_enable[4] == 0) {
				if (d.IsMaster(3, 6, 0) || d.IsMaster(6, 6, 0)) {
					unlock = Data.eFOOD_TYPE.ORANGE;
				}
			}
		}
		else if (d.season == Data.eSEASON.AUTUMN) {
			if (d.food_enable[5] == 0 &&
				d.IsMaster(9, 7, 0)) {
				unlock = Data.eFOOD_TYPE.GRAPE;
			}
		}
		else if (d.season == Data.eSEASON.WINTER) {
			if (d.food_enable[6] == 0 &&
			   d.IsMaster(8, 7, 0)) {
				unlock = Data.eFOOD_TYPE.APPLE;
			}
		}

		// The unlock is saved at once. The food panel is told only when the pig is on the MODE_3
		// tab.
		if (unlock != Data.eFOOD_TYPE.NONE) {
			d.EnableFood(unlock);
			d.Save();
			if (_pm._tab == PigManager.eTAB.MODE_3) {
				_pm._food.FoodUnlock(unlock);
			}
		}
	}

	/// <summary>
	/// Sitting needs d.IsMaster(0, 10, 0) and stomach above 30. The first request after
	/// _is_first_sitting is set always succeeds and clears the flag. Later ones succeed 1 time in
	/// 8.
	/// </summary>
	protected override bool IsPossibleToSitting(PigAnimation.eFACE_DIR now)
	{
		if (d.IsMaster(0, 10, 0)) {
			if (d.stomach[0] > 30) {
				if (_is_first_sitting ||
					Random.Range(0, 4 * 2) == 0) {
					_is_first_sitting = false;
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// A turn is always allowed inside the turn area, which lies 50 units beyond the area limit in
	/// the direction faced. Elsewhere, a turn toward a side whose collider list holds a little pig
	/// is refused, and that side is stored in _impossible_to_turn.
	/// </summary>
	protected override bool IsPossibleToTurn(eDIR dir, eSIDE side, Utils.sMigration m)
	{
		bool result = true;
		bool isTurnArea = false;

		// ターンエリアの範囲内にいるかチェック
		if (_direction == eDIR.UPWARD || _direction == eDIR.DIAGONAL_UPWARD) {
			// Upward directions count as in the turn area above the top limit plus 50. Downward
			// ones count below the bottom limit minus 50. Sideways ones count past the left or
			// right limit by 50 on the side faced.
			if (transform.localPosition.y > _AREA_LIMIT_L_TOP.transform.localPosition.y + 50) {
				isTurnArea = true;
			}
		}
		else if (_direction == eDIR.DOWNWARD ||
				 _direction == eDIR.DOWNWARD_SIDE) {
			if (transform.localPosition.y < _AREA_LIMIT_R_BOTTOM.transform.localPosition.y - 50) {
				isTurnArea = true;
			}
		}
		else {
			if (_side == eSIDE.LEFT) {
				if (transform.localPosition.x < _AREA_LIMIT_L_TOP.transform.localPosition.x - 50) {
					isTurnArea = true;
				}
			}
			else if (_side == eSIDE.RIGHT) {
				if (transform.localPosition.x > _AREA_LIMIT_R_BOTTOM.transform.localPosition.x + 50) {
					isTurnArea = true;
				}
			}
		}

		// For UPWARD and DOWNWARD the turn is judged by the requested side. For each slanted or
		// horizontal direction, each of its two neighbouring directions maps to one list. The
		// neighbour listed first checks the right list, and the other checks the left.
		if (isTurnArea == false) {
			if (_direction == eDIR.UPWARD || _direction == eDIR.DOWNWARD) {
				if (m.side == eSIDE.LEFT) {
					if (_R_collider_list.Count > 0) {
						_impossible_to_turn = eSIDE.RIGHT;
						result = false;
					}
				}
				else {
					if (_L_collider_list.Count > 0) {
						_impossible_to_turn = eSIDE.LEFT;
						result = false;
					}
				}
			}

			else if (_direction == eDIR.DIAGONAL_UPWARD) {
				if (m.dir == eDIR.UPWARD) {
					if (_R_collider_list.Count > 0) {
						_impossible_to_turn = eSIDE.RIGHT;
						result = false;
					}
				}
				else if (m.dir == eDIR.HORIZONTAL_UPWARD) {
					if (_L_collider_list.Count > 0) {
						_impossible_to_turn = eSIDE.LEFT;
						result = false;
					}
				}
			}

			else if (_direction == eDIR.HORIZONTAL_UPWARD) {
				if (m.dir == eDIR.DIAGONAL_UPWARD) {
					if (_R_collider_list.Count > 0) {
						_impossible_to_turn = eSIDE.RIGHT;
						result = false;
					}
				}
				else if (m.dir == eDIR.HORIZONTAL) {
					if (_L_collider_list.Count > 0) {
						_impossible_to_turn = eSIDE.LEFT;
						result = false;
					}
				}
			}

			else if (_direction == eDIR.HORIZONTAL) {
				if (m.dir == eDIR.HORIZONTAL_UPWARD) {
					if (_R_collider_list.Count > 0) {
						_impossible_to_turn = eSIDE.RIGHT;
						result = false;
					}
				}
				else if (m.dir == eDIR.DIAGONAL_DOWNWARD) {
					if (_L_collider_list.Count > 0) {
						_impossible_to_turn = eSIDE.LEFT;
						result = false;
					}
				}
			}

			else if (_direction == eDIR.DIAGONAL_DOWNWARD) {
				if (m.dir == eDIR.HORIZONTAL) {
					if (_R_collider_list.Count > 0) {
						_impossible_to_turn = eSIDE.RIGHT;
						result = false;
					}
				}
				else if (m.dir == eDIR.DOWNWARD_SIDE) {
					if (_L_collider_list.Count > 0) {
						_impossible_to_turn = eSIDE.LEFT;
						result = false;
					}
				}
			}

			else if (_direction == eDIR.DOWNWARD_SIDE) {
				if (m.dir == eDIR.DIAGONAL_DOWNWARD) {
					if (_R_collider_list.Count > 0) {
						_impossible_to_turn = eSIDE.RIGHT;
						result = false;
					}
				}
				else if (m.dir == eDIR.DOWNWARD) {
					if (_L_collider_list.Count > 0) {
						_impossible_to_turn = eSIDE.LEFT;
						result = false;
					}
				}
			}
		}

		// Refusals in a row are counted, and the third is turned into a grant. For example:
		// refused (count 1), refused (2), then count 3 exceeds 2, so the count resets to 0 and
		// true is returned.
		if (result == false) {
			_turn_wait_count++;
			if (_turn_wait_count > 2) {
				_turn_wait_count = 0;
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Keeps sliding toward the target at 0.6 times the walk speed during the turn, or toward the
	/// hibernation position when d.IsMaster(0, 3, 0) is false. Food touched mid-turn is eaten.
	/// Colliders follow the turn frame by frame until the animation ends.
	/// </summary>
	protected override void OnTurn()
	{
		if (d.IsMaster(0, 3, 0) == false) {
			MoveHibePos();
		}
		else if (_prev_state == eSTATE.RUN) {
			transform.localPosition = Vector2.MoveTowards(transform.localPosition, _target, _walk_speed * 0.6f * Time.deltaTime);
		}
		else {
			transform.localPosition = Vector2.MoveTowards(transform.localPosition, _target, _walk_speed * 0.6f * Time.deltaTime);
		}

		if (_force_target.purpose == Utils.ePURPOSE.FOOD &&
			_food._collider.GetComponent<Collider2D>().OverlapPoint(PartsWorldPos(ePARTS.NOSE))) {
			EatingFood();
		}
		// Runs every tick because the turn collider depends on the current animation frame.
		SetTurnCollider();

		if (!_sprite.AnimationCheckPlay()) {
			// StartTurn flipped the transform to the previous side. The new side is applied only
			// now, when the turn animation has finished.
			Utils.TurnTo(_side, transform);
			OnTurnSetFaceDir();
			_target = transform.localPosition;
			SetNextBehavior();
		}
	}

	/// <summary>
	/// While lying down with no opening running, slides at 100 units per second toward the
	/// status-tab spot on the STATUS event or the MODE_4 and MODE_5 tabs, and toward the plain
	/// sleeping spot otherwise. Switching tabs mid-sleep moves the pig between the two, for example
	/// from (10, 20) to (10, 80) when asleep.
	/// </summary>
	void _sleeping_on_status_tab()
	{
		if (d.opening == Data.eOPENING.NONE) {
			if (_pm._event == PigManager.eEVENT.STATUS ||
				_pm._tab == PigManager.eTAB.MODE_4 ||
				_pm._tab == PigManager.eTAB.MODE_5) {
				transform.localPosition = Vector2.MoveTowards(transform.localPosition, _status_sleep_target, 100 * Time.deltaTime);
			}
			else {
				transform.localPosition = Vector2.MoveTowards(transform.localPosition, _sleeping_pos, 100 * Time.deltaTime);
			}
		}
	}

	protected override void OnSleep()
	{
		// While an animation plays, this branch handles the mid-animation effects. When a loop
		// ends, control passes to base.OnSleep and the wake-up call below.
		if (_sprite.AnimationCheckPlay()) {      // 寝る（起きる）途中モーション
			if (_sleep_state == eSLEEP.SLEEP_TO) {
				// 寝る途中
				int frameNow = GetFrameNow(_sprite);
				// The boobs appear once the lie-down animation reaches frame 9, and are hidden
				// again once the wake-up animation is at frame 9 or earlier.
				if (!_OnSleep_enable_boobs &&
					frameNow >= 9) {
					_boobs.SetBoobsAll(_direction, _side);
					_boobs.Visible(0.8f);
					_OnSleep_enable_boobs = true;
				}
			}
			else if (_sleep_state == eSLEEP.SLEEPING) {
				_sleeping_on_status_tab();
				// The first sleeping tick stops the oink and calls d.NotSleepy once, guarded by
				// _start_sleep.
				if (!_start_sleep) {
					_start_sleep = true;
					StopOink();
					d.NotSleepy();
					d.Save();
				}
			}
			else if (_sleep_state == eSLEEP.WAKEUP) {
				// 起きる途中
				int frameNow = GetFrameNow(_sprite);
				if (_OnSleep_enable_boobs &&
					frameNow <= 9) {
					_boobs.Invisible();
					_OnSleep_enable_boobs = false;
				}
			}
		}
		else {      // 固定モーション（寝るも起きるも使ってない）を読み込み中の場合もあり
			base.OnSleep();
			// After base.OnSleep, each sleeping loop end calls the little pigs over and shows a
			// bubble on a coin flip when no feeling is visible.
			if (_sleep_state == eSLEEP.SLEEPING) {
				_generic_target.InitElapsedTime();
				_generic_target.Callover();
				if (!_feelings._visible &&
					Random.Range(0, 2) == 0) {
					_feelings.FeelingsBubble(_direction, eFEELING_TARGET.THE_PARENT, 1.3f);
				}

				if (_start_sleep) {
					// If more than half of the little pigs are awake, the parent oinks once.
					// Integer division applies here, so with 5 little pigs, 5 / 2 = 2, and 3 awake
					// is enough.
					int count = 0;
					for (int i = 0; i < _little_pig.Count; i++) {
						LittlePig target = (LittlePig)_little_pig[i];
						if (target._state != eSTATE.SLEEP) {
							count++;
						}
					}

					// 子豚達より先に起きていたら哭いて起こす
					if (count > (_little_pig.Count / 2)) {
						PlayOink(0, 1, 1);
						_start_sleep = false;
					}
				}

			}
		}
	}

	/// <summary>
	/// Runs the feeding sub-state machine held in _feed_state. Mid-animation it shows or hides the
	/// boobs, slides to the rest spot and waits for the pigs to leave. At loop ends it drains milk
	/// and cycles through the trouble animations.
	/// </summary>
	void OnFeed()
	{
		if (_sprite.AnimationCheckPlay()) {      // 寝る（起きる）途中モーション
			if (_feed_state == eFEED.START) {
				// 寝る途中
				int frameNow = GetFrameNow(_sprite);
				if (!_OnSleep_enable_boobs &&
					frameNow >= 9) {
					_boobs.SetBoobsAll(_direction, _side);
					_boobs.Visible(0.8f);
					_OnSleep_enable_boobs = true;
				}
			}
			else if (_feed_state == eFEED.FEEDING) {
				_sleeping_on_status_tab();
			}
			else if (_feed_state == eFEED.TROUBLE_FEEDING) {
				_sleeping_on_status_tab();
				// Draws 0..19, so the no-milk feeling and the swipe feeling each have a 1-in-20
				// chance per tick, and only when no feeling is visible. Once no pig is at the
				// boobs, feeding moves to PRE_FINISH instead.
				int feel = Random.Range(0, 2 * 10);
				if (_boobs._pigs_count == 0) {
					_feed_state = eFEED.PRE_FINISH;
					PigCollider.SetParnetPigSleepTo(_direction, _collider.transform);
				}
				else if (!_feelings._visible &&
						feel == 1) {
					_feelings.FeelingsNoMilk(eFEELING_TARGET.THE_PARENT, 1.2f);
				}
				else if (!_feelings._visible &&
						feel == 2) {
					_feelings.FeelingsSwipe(_direction, eFEELING_TARGET.THE_PARENT, 1.2f);
				}
			}
			else if (_feed_state == eFEED.PRE_FINISH) {
				// PRE_FINISH waits until no running little pig touches the core collider, then
				// plays the wake-up animation.
				if (IsPossibleToSleep()) {
					_feed_state = eFEED.FINISH;
					SetWakeupAnimation();
				}
			}
			else if (_feed_state == eFEED.FINISH) {
				// 起きる途中
				int frameNow = GetFrameNow(_sprite);
				// FinishedSleep runs only when the boobs were shown, at the point where the rise
				// animation hides them.
				if (_OnSleep_enable_boobs == true &&
					frameNow <= 9) {
					_boobs.Invisible();
					_OnSleep_enable_boobs = false;
					FinishedSleep();
				}
			}
		}
		else {      // 固定モーション（寝るも起きるも使ってない）を読み込み中の場合もあり
			// The first loop end after lying down switches to the feeding pose, parts, shadow,
			// collider and rest target.
			if (_feed_state == eFEED.START) {
				_feed_state = eFEED.FEEDING;
				SetPartsHideSleep();
				SetUpperShadowSleep();
				SetFeedAnimation();
				SetSleepCollider();
				_target = GetFitScreenTarget();
			}
			else if (_feed_state == eFEED.FEEDING) {
				if (d.opening == Data.eOPENING.NONE) {
					// Milk drains only with no opening and with every little pig attached. If one
					// pig is away, nothing happens. Each loop end with all attached lowers milk by
					// 1 and tops up stomach below 200. Starting from 100, it takes 100 loop ends
					// to run dry.
					if (_boobs._pigs_count == _little_pig.Count) {
						if (d.stomach[0] < 200) {
							d.StomachRecover(Data.eSON.PIG, 0);
							d.Save();
						}
						if (d.milk > 0) {
							d.milk--;
							d.DecreaseMilk();
							d.Save();
						}
						// Empty milk starts the trouble cycle and at once unlocks and requests a
						// food for the pig to eat.
						if (d.milk == 0) {
							_feed_state = eFEED.TROUBLE_START;
							SetFeedTrableStartAnimation();
							EnableFood();
							SetExpectFood();
							Log("MILK empty");
						}
					}
				}
				SetFeedAnimation();
			}
			else if (_feed_state == eFEED.TROUBLE_START) {
				_feed_state = eFEED.TROUBLE;
				SetFeedTrableAnimation();
			}
			else if (_feed_state == eFEED.TROUBLE) {
				_feed_state = eFEED.TROUBLE_END;
				SetFeedTrableEndAnimation();
			}
			else if (_feed_state == eFEED.TROUBLE_END) {
				_feed_state = eFEED.TROUBLE_FEEDING;
				SetFeedAnimation();
			}
			else if (_feed_state == eFEED.TROUBLE_FEEDING) {
				// After each trouble feeding loop there is a 1-in-4 chance the trouble animations
				// repeat.
				if (Random.Range(0, 4) == 1) {
					_feed_state = eFEED.TROUBLE_START;
					SetFeedTrableStartAnimation();
				}
				else {
					SetFeedAnimation();
				}
			}
			else if (_feed_state == eFEED.PRE_FINISH) {
				SetFeedAnimation();
			}
			else if (_feed_state == eFEED.FINISH) {
				// The finished feed restores the standing parts and shadow, then picks the next
				// behaviour, which GetNextState makes STAY.
				_feed_state = eFEED.NONE;
				SetPartsHideDefault();
				SetUpperShadowDefault();
				SetNextBehavior();
			}
		}
	}

	protected void OnHiber()
	{
		// When standing up from hibernation, the pig waits for the upper sprite animation to end.
		// It then returns to STAY facing FRONT, restores the collider sizes and unlocks the status
		// callback.
		if (_hiber_to_stand) {
			if (!_upper_sprite.AnimationCheckPlay()) {
				_state = eSTATE.STAY;
				_face_dir = PigAnimation.eFACE_DIR.FRONT;
				SetColliderEndHibernation();
				SetNextBehavior();
				_hiber_to_stand = false;

				_pm._status.UnlockCallback();
			}
		}
		else {
			// While hibernating, the pig is held at the hibernation position every tick.
			MoveHibePos();
			// Hibernation is over (and no opening restart is fading her in): she stands up.
			if (!d.IsHibernation() && _restart_state == eRESTART_STATE.NONE) {
				SetWakeupAnimation();
				_hiber_to_stand = true;
			}
		}
	}

	/// <summary>
	/// Moves at 200 units per second toward a position that depends on the tab. On MODE_2 it is the
	/// status parent position lowered by 40. On MODE_5 it is the hibernation position shifted by
	/// (+30, +10). Otherwise it is the hibernation position itself.
	/// </summary>
	void MoveHibePos()
	{
		if (_pm._tab == PigManager.eTAB.MODE_2) {
			Vector2 tmp = PlayArea._gSTATUS_PARENT_POS;
			tmp = new Vector2(tmp.x, tmp.y - 40);
			transform.localPosition = Vector2.MoveTowards(transform.localPosition, tmp, 200 * Time.deltaTime);
		}
		else if (_pm._tab == PigManager.eTAB.MODE_5) {
			Vector2 tmp = GetHibernationPos();
			tmp = new Vector2(tmp.x + 30, tmp.y + 10);
			transform.localPosition = Vector2.MoveTowards(transform.localPosition, tmp, 200 * Time.deltaTime);
		}
		else {
			transform.localPosition = Vector2.MoveTowards(transform.localPosition, GetHibernationPos(), 200 * Time.deltaTime);
		}
	}

	/// <summary>
	/// Chooses a spot clear of the status buttons. Above the character button row, the pig uses the
	/// status parent position. If it is already more than 45 units past a screen edge, it stays on
	/// that side, 80 units beyond the edge and 20 below the status parent y. Otherwise the side is
	/// decided by which half of the screen the status parent position is in, 50 below the node
	/// buttons.
	/// </summary>
	Vector2 StatusTabPos()
	{
		Vector2 tmp;
		if (transform.localPosition.y > _sm.GetCharacterButtonY()) {
			tmp = PlayArea._gSTATUS_PARENT_POS;
		}
		else if (transform.localPosition.x < AreaLimit._screen_left - 45) {
			tmp = new Vector2(AreaLimit._screen_left - 80, PlayArea._gSTATUS_PARENT_POS.y - 20);
		}
		else if (transform.localPosition.x > AreaLimit._screen_right + 45) {
			tmp = new Vector2(AreaLimit._screen_right + 80, PlayArea._gSTATUS_PARENT_POS.y - 20);
		}
		else if (PlayArea._gSTATUS_PARENT_POS.x < AreaLimit._screen_center.x) {
			tmp = new Vector2(AreaLimit._screen_left - 80, _sm.GetNodeButtonY() - 50);
		}
		else {
			tmp = new Vector2(AreaLimit._screen_right + 80, _sm.GetNodeButtonY() - 50);
		}
		return tmp;
	}

	public Vector2 GetHibernationPos()
	{
		// Horizontally centred, 30 units above the default position.
		return new Vector2(AreaLimit._screen_center.x, _default_pos.y + 30);
	}

	Vector2 GetCollectionTabPos()
	{
		return new Vector2(AreaLimit._screen_center.x, AreaLimit._screen_center.y + 80);
	}

	/// <summary>
	/// Priority order: STATUS event or MODE_5, then MODE_4, then hibernation, then the STONE_CIRCLE
	/// event. Everything else uses the ordinary centre table for the current direction and side.
	/// </summary>
	Vector2 GetFixedPos()
	{
		if (_pm._event == PigManager.eEVENT.STATUS ||
			_pm._tab == PigManager.eTAB.MODE_5) {
			return StatusTabPos();
		}
		else if (_pm._tab == PigManager.eTAB.MODE_4) {
			return GetCollectionTabPos();
		}
		else if (d.IsHibernation()) {
			return GetHibernationPos();
		}
		else if (_pm._event == PigManager.eEVENT.STONE_CIRCLE) {
			return _gCENTER_POS_2[(int)_direction, (int)_side];
		}
		else {
			return _gCENTER_POS[(int)_direction, (int)_side];
		}
	}

	void PresetViewPosition()
	{
		// Takes the world offset from the pig to its table centre and aims the view that far from
		// its current position. AdjustViewPosition then carries out the pan.
		Vector3 world_pos = transform.position;
		Vector2 dir = Utils.InverseToWorldPosition(_gCENTER_POS[(int)_direction, (int)_side]) - world_pos;
		_view_target_pos = new Vector3(Utils._view_obj.position.x + dir.x, Utils._view_obj.position.y + dir.y, Utils._view_obj.position.z);
		_view_moved = true;
	}

	void AdjustViewPosition()
	{
		// Pans at 0.1 world units per second. Within 0.02 of the target, it resets the view's
		// local origin while keeping its children where they are.
		if (_view_moved) {
			Utils._view_obj.position = Vector2.MoveTowards(
				(Vector2)Utils._view_obj.position,
				_view_target_pos,
				0.1f * Time.deltaTime);

			if (Vector2.Distance(_view_target_pos, Utils._view_obj.position) < 0.02f) {
				// 移動終了
				_view_target_pos = Vector3.zero;
				_view_moved = false;
				// Children are first copied to a list because reparenting while enumerating the
				// transform would alter the enumeration.
				ArrayList tmp_list = new ArrayList();
				foreach (Transform child in Utils._view_obj) {
					tmp_list.Add(child);
				}
				Log("[START] " + tmp_list.Count);
				for (int i = 0; i < tmp_list.Count; i++) {
					var tmp_child = (Transform)tmp_list[i];
					// Unparenting and later reparenting keep each child's world position. Only the
					// view object itself jumps back to local (0, 0).
					tmp_child.parent = null;
				}
				Utils._view_obj.localPosition = new Vector2(0, 0);
				for (int i = 0; i < tmp_list.Count; i++) {
					var tmp_child = (Transform)tmp_list[i];
					tmp_child.parent = Utils._view_obj;
					var tmp_little_pig = tmp_child.GetComponent<LittlePig>();
				}
				Log("[END]");
			}
		}
	}

	/// <summary>
	/// Status and collection positions need a near-exact match within 0.1. Other fixed positions
	/// accept a distance under 40, or a box of under 20 horizontally and 50 vertically.
	/// </summary>
	protected bool IsFixedPos()
	{
		if (_pm._event == PigManager.eEVENT.STATUS ||
			_pm._tab == PigManager.eTAB.MODE_5) {
			if (Vector2.Distance(transform.localPosition, PlayArea._gSTATUS_PARENT_POS) < 0.1f) {
				return true;
			}
		}
		else if (_pm._tab == PigManager.eTAB.MODE_4) {
			if (Vector2.Distance(transform.localPosition, GetCollectionTabPos()) < 0.1f) {
				return true;
			}
		}
		else {
			// 起きたままにならないように(と言いつつ起きっぱなしになることも)
			Vector2 fixed_pos = GetFixedPos();
			if (Vector2.Distance(transform.localPosition, fixed_pos) < 40) {
				return true;
			}
			else {
				// The box catches vertical offsets the circle misses. For example, an offset of
				// (15, 45) has distance of about 47.4, which fails the circle, but passes the box.
				float distance_x = Mathf.Abs(transform.localPosition.x - fixed_pos.x);
				float distance_y = Mathf.Abs(transform.localPosition.y - fixed_pos.y);
				if (distance_x < 20 && distance_y < 50) {
					return true;
				}
			}
		}
		return false;
	}

	protected override void ContinueGotoScreen()
	{
		// 次にターン無しで進行可能か否か
		Utils.sMigration m = _force_target.GetMigration(transform.localPosition);
		// If the pig already faces the way to the target, or is within 20 units of it, it walks or
		// runs straight on. Otherwise it either backs away, steps toward a very close target, or
		// turns.
		if ((_direction == m.dir &&
			_side == m.side) ||
			20 > _force_target.Distance(transform.localPosition)) {

			if (_force_target.purpose == Utils.ePURPOSE.FOOD) {
				Vector2 add = new Vector2(
						PartsPos(ePARTS.NOSE).x - transform.localPosition.x,
						PartsPos(ePARTS.NOSE).y - transform.localPosition.y
					);
				// For food, the nose's offset from the body is subtracted so that the nose lands
				// on the food. For example, with the nose at offset (0, -12) and food at (50, 30),
				// the body aims at (50, 42).
				_angle = Utils.GetAngle(transform.localPosition, _force_target.pos);
				_target = _force_target.pos - add;
			}
			else {
				// Other targets are approached in short steps. Random.Range(10, 25) draws 10 to
				// 24, scaled through TargetDistance.
				float distance = TargetDistance(Random.Range(10, 25));
				_angle = Utils.GetAngle(transform.localPosition, _force_target.pos);
				_target = Utils.GetPosFromDistanceAndAngle(transform.localPosition, distance, _angle);
			}

			StartMoving();
			if (_force_target.purpose == Utils.ePURPOSE.FOOD) {
				_to_face_dir = PigAnimation.eFACE_DIR.DOWN;
			}
		}
		else {
			// 最初に後退して大きく回ってゴポへ
			float distance = Vector2.Distance(transform.localPosition, _force_target.pos);
			// Backing away is possible only when the target is more than 30 units off and within
			// ±30 degrees of the current heading. Mathf.DeltaAngle gives the signed difference in
			// −180..180. Even then it happens 1 time in 3.
			bool backward = false;
			if (distance > 30) {
				float dir_angle = Utils.GetStandardAngle(_direction, _side);
				float tar_angle = Utils.GetAngle(transform.localPosition, _force_target.pos);
				float angle = Mathf.DeltaAngle(dir_angle, tar_angle);
				if (angle < 30 && angle > -30) {
					// 狭い範囲に入れれば後退する可能性あり
					if (Random.Range(0, 3) == 0) {
						backward = true;
						_angle = dir_angle;
					}
				}
			}
			else if (distance < 5) {
				// A target under 5 units away is stepped toward directly.
				float tar_distance = TargetDistance(Random.Range(10, 25));
				_angle = Utils.GetAngle(transform.localPosition, _force_target.pos);
				_target = Utils.GetPosFromDistanceAndAngle(transform.localPosition, tar_distance, _angle);
				StartMoving();
			}

			if (backward) {
				// 後退して回り込んでゴポへ
				float add = TargetDistance(Random.Range(10, 20));
				// Backing moves 10 to 19 units along the current heading. The facing is then reset
				// from the direction of that new point.
				_target = Utils.GetPosFromDistanceAndAngle(transform.localPosition, add, _angle);
				_angle = Utils.GetAngle(transform.localPosition, _target);
				m = Utils.GetMigration(_angle);
				SetDirection(m.dir, m.side);
				StartMoving();
			}
			else {
				// ターンしてゴポへ
				Utils.sMigration move = Utils.GetNextToTarget(_direction, _side, m);
				if (IsPossibleToTurn(_direction, _side, move)) {
					StartTurn(move);
				}
				else {
					// 別の待機に切り替える
					StartStay(_face_dir);
				}
			}
		}
	}

	/// <summary>
	/// Restores the upper shadow parent's z to 10. SetUpperShadowSleep sets it to 1010 while lying
	/// down.
	/// </summary>
	protected override void SetUpperShadowDefault()
	{
		_upper_shadow.transform.parent.transform.localPosition = new Vector3(0, 0, 10);
	}

	protected override void SetUpperShadowSleep()
	{
		_upper_shadow.transform.parent.transform.localPosition = new Vector3(0, 0, 1010);
	}

	/// <summary>
	/// In pose NORMAL_1, after at least 60 play counts outside the LOOKIN event and with
	/// d.IsMaster(0, 13, 0), each call has a 1-in-30 chance to roll into NORMAL_2. Sleeping little
	/// pigs that had climbed on get off with a countdown of 5.
	/// </summary>
	protected override void Sleeping()
	{
		if (_sleep_pose == PigAnimation.eSLEEP_POSE.NORMAL_1) {
			if (_pm._event != PigManager.eEVENT.LOOKIN &&
				_play_count >= _gSLEEP_TIME_MIN &&
				d.IsMaster(0, 13, 0) &&
				Random.Range(0, 30) == 10) {
				_sleep_pose = PigAnimation.eSLEEP_POSE.NORMAL_2;
				_sleep_state = eSLEEP.SLEEP_TO;
				SetSleepToCollider();
				SetSleepToAnimation(PigAnimation.eSLEEP_POSE.NORMAL_1);
				SetObstacleSleepCollider();

				for (int i = 0; i < _little_pig.Count; i++) {
					LittlePig littlepig = (LittlePig)_little_pig[i];
					if (littlepig != null) {
						if (littlepig._climb &&
							littlepig._state == eSTATE.SLEEP) {
							littlepig.StartGetOff();
							littlepig._play_count = 0;
							littlepig._sleep_countdown = 5;
						}
					}
				}
			}
		}

		// Every call lowers each little pig's sleep countdown by 1, stopping at 0 and leaving
		// NO_IGNORE values alone.
		for (int i = 0; i < _little_pig.Count; i++) {
			LittlePig life = (LittlePig)_little_pig[i];
			if (life != null) {
				if (life._sleep_countdown != NO_IGNORE &&
					life._sleep_countdown > 0) {
					life._sleep_countdown--;
				}
			}
		}
	}

	/// <summary>
	/// Clears the feeding and approach flags of every running little pig and sets its countdown to
	/// NO_IGNORE. It also restarts the play count of those still asleep. Sleepiness restarts unless
	/// d.IsMaster(1, 16, 0) holds.
	/// </summary>
	protected override void FinishedSleep()
	{
		for (int i = 0; i < _little_pig.Count; i++) {
			LittlePig littlepig = (LittlePig)_little_pig[i];
			if (littlepig != null) {
				if (littlepig.running == true) {
					littlepig._from_back = false;
					littlepig._from_front = false;
					littlepig._sleep_countdown = NO_IGNORE;
					if (littlepig._state == eSTATE.SLEEP) {
						littlepig._play_count = 0;
					}
					littlepig._feed_go_boobs_state = LittlePig.eFEED_GO_BOOBS_STATE.NONE;
					littlepig._feed_state = LittlePig.eFEED_STATE.NONE;
				}
			}
		}

		if (!d.IsMaster(1, 16, 0)) {
			d.StartSleepy();
			d.Save();
		}
	}

	/// <summary>
	/// Fixed at 25. The animation speed formulas below also derive their rates from this value.
	/// </summary>
	protected override float SetWalkSpeed()
	{
		return 25;
	}

	/// <summary>
	/// With int arguments, Random.Range returns 30 or 31.
	/// </summary>
	protected override float SetRunSpeed()
	{
		return Random.Range(30, 32);
	}

	/// <summary>
	/// Sleeping or rising is blocked while any running little pig touches the core collider, except
	/// during the STATUS event.
	/// </summary>
	protected override bool IsPossibleToSleep()
	{
		for (int i = 0; i < _little_pig.Count; i++) {
			LittlePig littlepig = (LittlePig)_little_pig[i];
			if (littlepig != null) {
				if (littlepig.running &&
					littlepig._core_collision &&
					_pm._event != PigManager.eEVENT.STATUS) {
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Without d.IsMaster(0, 3, 0) any spot fits. When a fixed position is needed, only that spot
	/// fits. Otherwise the pig must sit inside the area limits with a margin.
	/// </summary>
	public override bool IsFitScreen()
	{
		if (d.IsMaster(0, 3, 0) == false) {
			return true;
		}
		else if (IsNeedFixedPos()) {
			if (IsFixedPos() == false) {
				return false;
			}
			return true;
		}
		else {
			bool result = true;
			int screenXFooter = 20;
			int screenYFooter = 40;
			// The margins are 20 horizontally and at the top, and 40 at the bottom. They widen to
			// 50 and 60 while born[0] is below 2. For example, with limits at x −100 and 100, x
			// must stay within (−80, 80).
			if (d.born[0] < 2) {
				screenXFooter = 50;
				screenYFooter = _gSLEEP_TIME_MIN;
			}

			if (transform.localPosition.x < _AREA_LIMIT_L_TOP.transform.localPosition.x + screenXFooter) {
				result = false;
			}
			if (transform.localPosition.x > _AREA_LIMIT_R_BOTTOM.transform.localPosition.x - screenXFooter) {
				result = false;
			}

			if (transform.localPosition.y > _AREA_LIMIT_L_TOP.transform.localPosition.y - screenXFooter) {
				result = false;
			}

			if (transform.localPosition.y < _AREA_LIMIT_R_BOTTOM.transform.localPosition.y + screenYFooter) {
				result = false;
			}

			return result;
		}
	}

	protected override Vector2 GetFitScreenTarget()
	{
		if (IsNeedFixedPos()) {
			return GetFixedPos();
		}
		else {
			// Midpoint of the area limits, raised by 50 on the MODE_3 tab.
			float x = _AREA_LIMIT_L_TOP.transform.localPosition.x + (_AREA_LIMIT_R_BOTTOM.transform.localPosition.x - _AREA_LIMIT_L_TOP.transform.localPosition.x) * 0.5f;
			float y = _AREA_LIMIT_R_BOTTOM.transform.localPosition.y + (_AREA_LIMIT_L_TOP.transform.localPosition.y - _AREA_LIMIT_R_BOTTOM.transform.localPosition.y) * 0.5f;
			if (_pm._tab == PigManager.eTAB.MODE_3) {
				return new Vector2(x, y + 50);
			}
			else {
				return new Vector2(x, y);
			}
		}
	}

	/// <summary>
	/// A fixed position is needed when stomach is below 10 or sleepiness is 0.
	/// </summary>
	protected virtual bool IsNeedFixedPos()
	{
		if (d.stomach[0] < 10 ||
			d.sleepiness == 0) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Running needs d.IsMaster(0, 8, 0), sleepiness above 1 and stomach of at least 10.
	/// </summary>
	protected override bool IsValidRun()
	{
		if (d.IsMaster(0, 8, 0) &&
			d.sleepiness > 1 &&
			d.stomach[0] >= 10) {
			return true;
		}
		return false;
	}

	protected override eSTATE GetNextState()
	{
		// _first_state and then _reserved_state each win once and are cleared. After that, the
		// choice depends on the current state.
		eSTATE new_state = eSTATE.STAY;

		// 強制
		if (_first_state != eSTATE.NONE) {
			new_state = _first_state;
			_first_state = eSTATE.NONE;
			return new_state;
		}
		else if (_reserved_state != eSTATE.NONE) {
			new_state = _reserved_state;
			_reserved_state = eSTATE.NONE;
			return new_state;
		}

		if (_state == eSTATE.STAY) {
			if (d.IsMaster(1, 16, 0) &&
				d.sleepiness == 10 &&
				d.milk == 100 &&
				d.stomach[0] < 10 &&
				IsFixedPos()) {
				// FEED is chosen only with d.IsMaster(1, 16, 0), sleepiness 10, full milk, stomach
				// below 10 and the pig already at its fixed position.
				return eSTATE.FEED;
			}

			// The draw is 0..6. Values 0 to 2, or any value while sleepiness is below 5, mean
			// staying or sleeping. Values 3 to 5 mean a turn, and 6 means moving. With sleepiness
			// at 5 or more this gives 3/7, 3/7 and 1/7.
			int next = (int)Random.Range(0, 4 + 1 + 1 + 1);
			if (next <= 2 || d.sleepiness < 5) {
				if (d.IsMaster(0, 12, 0) &&
					d.sleepiness == 0 &&
					IsFixedPos()) {
					// Sleep needs d.IsMaster(0, 12, 0), sleepiness 0 and the pig at its fixed
					// position. Otherwise it keeps staying.
					new_state = eSTATE.SLEEP;
				}
				else {
					new_state = eSTATE.STAY;
				}
			}
			else if (next <= 5) {
				new_state = eSTATE.TURN;
			}
			else if (next <= 6) {
				// Moving runs only when EXCITING and IsValidRun. Otherwise it walks if
				// d.IsMaster(0, 3, 0), or stays.
				if (_sub_state == eSUB_STATE.EXCITING &&
					IsValidRun()) {
					new_state = eSTATE.RUN;
				}
				else if (d.IsMaster(0, 3, 0)) {
					new_state = eSTATE.WALK;
				}
				else {
					new_state = eSTATE.STAY;
				}
			}
			else if (d.IsMaster(DATA_ID, WALK_FR, 0) &&
					!d.IsMaster(DATA_ID, STUP_DW, 0)) {
				new_state = eSTATE.WALK;
			}
			else if (d.IsMaster(DATA_ID, STUP_DW, 0) &&
					!d.IsMaster(DATA_ID, WALK_DW, 0)) {
				new_state = eSTATE.STAY;
			}
			else if (d.IsMaster(DATA_ID, WALK_DW, 0) &&
					!d.IsMaster(DATA_ID, STUP_UP, 0)) {
				new_state = eSTATE.WALK;
			}
			else if (d.IsMaster(DATA_ID, STUP_UP, 0) &&
					!d.IsMaster(DATA_ID, WALK_UP, 0)) {
				new_state = eSTATE.STAY;
			}
			else if (d.IsMaster(DATA_ID, WALK_UP, 0) &&
					!d.IsMaster(DATA_ID, RUN_FR, 0)) {
				new_state = eSTATE.WALK;
			}
			else if (d.IsMaster(DATA_ID, RUN_FR, 0) &&
					!d.IsMaster(DATA_ID, SITTING_FR, 0)) {
				new_state = eSTATE.RUN;
			}
			else if (d.IsMaster(DATA_ID, SITTING_FR, 0) &&
					!d.IsMaster(DATA_ID, 12, 0)) {
				new_state = eSTATE.STAY;
			}
		}
		else if (_state == eSTATE.WALK) {
			// After walking, the draw is 0..11: 3/12 walk on (or run when allowed), 2/12 turn,
			// 7/12 stay.
			int next = (int)Random.Range(0, 12);
			if (next <= 2) {
				// 待機が長めだったので歩行や走行の優先度下げ
				if (_sub_state == eSUB_STATE.EXCITING &&
					IsValidRun()) {
					new_state = eSTATE.RUN;
				}
				else {
					new_state = eSTATE.WALK;
				}
			}
			else if (next <= 4) {
				new_state = eSTATE.TURN;
			}
			else if (next <= 11) {
				new_state = eSTATE.STAY;
			}
		}
		else if (_state == eSTATE.RUN) {
			// After running, the draw is 0..7: 0 to 4 run on (or walk), 5 and 6 turn, 7 walk.
			int next = (int)Random.Range(0, 8);
			if (next <= 4) {
				if (_sub_state == eSUB_STATE.EXCITING &&
					IsValidRun()) {
					new_state = eSTATE.RUN;
				}
				else {
					new_state = eSTATE.WALK;
				}
			}
			else if (next <= 6) {
				new_state = eSTATE.TURN;
			}
			else {
				new_state = eSTATE.WALK;
			}
		}
		else if (_state == eSTATE.TURN) {
			// After a turn, 3 times in 4 the state before the turn resumes, with RUN dropped to
			// WALK if running is no longer valid. Otherwise another turn follows.
			int next = (int)Random.Range(0, 4);
			// この子達はターンに慣れている前後への移動
			if (next <= 2) {
				if (_prev_state == eSTATE.RUN &&
					!IsValidRun()) {
					new_state = eSTATE.WALK;
				}
				else {
					new_state = _prev_state;
				}
			}
			else {
				new_state = eSTATE.TURN;
			}
		}
		else if (_state == eSTATE.SLEEP) {
			// 起きて正面向いて待機に戻る
			new_state = eSTATE.STAY;
		}
		else if (_state == eSTATE.FEED) {
			// 食べ物を強制的に立ち上がるので待機に戻る
			new_state = eSTATE.STAY;
		}
		else if (_force_target.purpose == Utils.ePURPOSE.FOOD) {
			if (new_state == eSTATE.RUN) {
				Log("Force WALKING");
				new_state = eSTATE.WALK;
			}
		}
		return new_state;
	}

	protected override int GetStayPlayCount()
	{
		if (d.IsMaster(0, 4, 0) == false) {
			// Without d.IsMaster(0, 4, 0), idles last 1 to 3 loops.
			return Random.Range(1, 4);
		}
		else if (d.stomach[0] < 10 ||
				d.sleepiness == 0) {
			// A hungry or sleepy pig that has a force target but is not yet at its fixed position
			// idles for only 1 loop.
			if (_force_target.pos != new Vector2(0, 0) &&
				!IsFixedPos()) {
				return 1;
			}
		}

		// With food waiting, the pig idles 2 to 4 loops.
		if (_force_target.purpose == Utils.ePURPOSE.FOOD) {
			return Random.Range(2, 5);
		}
		else {
			return base.GetStayPlayCount();
		}
	}

	protected override void StartStay(PigAnimation.eFACE_DIR from)
	{
		base.StartStay(from);

		// A single idle loop keeps a hungry or sleepy pig moving toward its fixed position.
		if (IsNeedFixedPos()) {
			_play_count = 1;
		}

		// Each stay can raise sleepiness through d.Sleepy: always with no event, and 1 time in 8
		// during STATUS.
		if (d.IsMaster(0, 12, 0) &&
			d.sleepiness < 10) {
			if (_pm._event == PigManager.eEVENT.NONE ||
				(_pm._event == PigManager.eEVENT.STATUS && Random.Range(0, 8) == 1)) {
				d.Sleepy();
				d.Save();
			}
		}
	}

	/// <summary>
	/// Saves the state being left, unless already turning, so chained turns return to the original
	/// state. It also chooses the turn's slide target and starts the walk or run turn animation. A
	/// face adjustment can still defer the turn before _state becomes TURN.
	/// </summary>
	protected override void StartTurn(Utils.sMigration m)
	{
		if (_state != eSTATE.TURN) {
			_prev_state = _state;
		}
		_adjust_turn_migration.dir = eDIR.IGNORE;

		SetDirection(m.dir, m.side);
		_angle = Utils.GetStandardAngle(_direction, _side);
		if (_backward) {
			_angle = Utils.GetTurnAngle(_angle);
		}

		if (d.IsMaster(0, 3, 0) == false) {
			// 歩行自体出来ない
		}
		else if (_force_target.purpose == Utils.ePURPOSE.FOOD &&
				 100 > Vector2.Distance(transform.localPosition, _food.transform.localPosition)) {
			// Near food (under 100 units), the speed drops to 15. The GetAngle arguments are
			// reversed compared with the other calls, so the pig backs 100 units away from the
			// target to line up again.
			_walk_speed = 15;
			float tmp_angle = Utils.GetAngle(_force_target.pos, transform.localPosition);
			_target = Utils.GetPosFromDistanceAndAngle(transform.localPosition, 100, tmp_angle);
		}
		else if (IsNeedFixedPos()) {
			// A hungry or sleepy pig's force target is moved to its fixed position and the turn
			// slides toward it.
			_force_target.pos = GetFixedPos();
			_target = _force_target.pos;
		}
		else {
			if (_force_target.pos != new Vector2(0, 0) &&
				(d.stomach[0] < 10 ||
				d.sleepiness == 0)) {
				_force_target.pos = GetFixedPos();
				_target = _force_target.pos;
			}
			else {
				// A force target under 10 units away is the slide target. Farther ones are
				// approached 10 units at a time. With no force target, the pig slides 100 units
				// along the new heading.
				if (_force_target.pos != new Vector2(0, 0)) {
					if (10 > _force_target.Distance(transform.localPosition)) {
						_target = _force_target.pos;
					}
					else {
						_target = Utils.GetPosFromDistanceAndAngle(transform.localPosition, 10, _angle);
					}
				}
				else {
					_target = Utils.GetPosFromDistanceAndAngle(transform.localPosition, 100, _angle);
				}
			}
		}

		// When turning out of a run, a sideways head is first centred unless it already matches
		// the turn's face. The run turn animation and run sound then play.
		if (_prev_state == eSTATE.RUN) {
			if (_face_dir != PigAnimation.eFACE_DIR.FRONT &&
				_face_dir != PigAnimation.eFACE_DIR.DOWN &&
				_face_dir != PigAnimation.eFACE_DIR.UP) {
				PigAnimation.eFACE_DIR to = GetTurnFaceDir(_prev_direction, _direction, _side);
				if (_face_dir != to) {
					_face_dir = Utils.GetFaceCenter(_face_dir);
				}
			}
			SetRunTurnAnimation();
			PlayActionSound(_clip_run, 1);
		}
		else {
			// For a walk turn, the walk state or any reserved state is passed to
			// TurnAdjustFaceDir. A true result defers the turn, leaving _state unchanged.
			eSTATE prev = _prev_state == eSTATE.WALK ? _prev_state : eSTATE.NONE;
			if (_reserved_state != eSTATE.NONE) {
				prev = _reserved_state;
			}
			if (TurnAdjustFaceDir(prev)) {
				return;
			}
			else {
				SetTurnAnimation();
				PlayActionSound(_clip_walk, 1);
			}
		}
		_impossible_to_turn = eSIDE.IGNORE;
		_turn_wait_count = 0;
		_state = eSTATE.TURN;
		// The transform keeps the old side during the animation. OnTurn applies _side when it
		// ends.
		Utils.TurnTo(_prev_side, transform);
	}

	/// <summary>
	/// On MODE_1, sitting places a LV3 GenericTarget at the pig. With no event it also has a 1-in-4
	/// chance to raise sleepiness.
	/// </summary>
	protected override void StartSitting()
	{
		if (_pm._tab == PigManager.eTAB.MODE_1) {
			_generic_target.ChgPriority(GenericTarget.ePRIORITY.LV3);
			_generic_target.SetTarget(transform.localPosition, 1, false);
		}
		if (d.IsMaster(0, 12, 0) &&
			_pm._event == PigManager.eEVENT.NONE &&
			d.sleepiness < 10 &&
			Random.Range(0, 4) == 2) {
			d.Sleepy();
			d.Save();
		}
		base.StartSitting();
	}

	protected override void StartSleep()
	{
		// If not facing DOWN, or a little pig is in the way, the pig only turns its face DOWN,
		// idles 3 loops and reserves SLEEP. GetNextState then re-enters sleep later.
		if (_face_dir != PigAnimation.eFACE_DIR.DOWN ||
			!IsPossibleToSleep()) {
			if (_face_dir != PigAnimation.eFACE_DIR.DOWN) {
				_to_face_dir = PigAnimation.eFACE_DIR.DOWN;
			}
			_play_count = 3;
			_reserved_state = eSTATE.SLEEP;
			SetSleepToCollider();
		}
		else {
			_prev_state = _state;
			_state = eSTATE.SLEEP;
			_sleep_state = eSLEEP.SLEEP_TO;
			// 起きられない時間
			int born_num = d.born[0];
			// The length of the sleep in play counts is 20 when born[0] is 0, and 30 without
			// d.IsMaster(DATA_ID, 14, 0). Otherwise it is 60 to 79.
			if (born_num == 0) {
				_play_count = 20;
			}
			else if (!d.IsMaster(DATA_ID, 14, 0)) {
				// 起きられない時間
				_play_count = 30;
			}
			else {
				// 起きられない時間
				_play_count = Random.Range(_gSLEEP_TIME_MIN, _gSLEEP_TIME_MAX);
			}

			_generic_target.ChgPriority(GenericTarget.ePRIORITY.LV0);
			_generic_target.SetTarget(transform.localPosition, 1, false);

			_face_dir = PigAnimation.eFACE_DIR.DOWN;

			float pose_r = 1;
			// pose_r starts at 1, which means NORMAL_1. With d.IsMaster(0, 13, 0), a draw of 0
			// from 0..5 (1 in 6) picks NORMAL_2 and applies its lying parts and colliders right
			// away.
			if (d.IsMaster(0, 13, 0)) {
				pose_r = Random.Range(0, 6);
			}

			if (pose_r != 0) {
				_sleep_pose = PigAnimation.eSLEEP_POSE.NORMAL_1;
			}
			else {
				_sleep_pose = PigAnimation.eSLEEP_POSE.NORMAL_2;
				SetPartsHideSleep();
				SetUpperShadowSleep();
				SetObstacleSleepCollider();
			}

			// On status-like tabs the pig rests at its table centre, and the status target is the
			// current spot. Elsewhere it rests where it stands, and the status target is 60 units
			// higher.
			if (_pm._event == PigManager.eEVENT.STATUS ||
				_pm._tab == PigManager.eTAB.MODE_4 ||
				_pm._tab == PigManager.eTAB.MODE_5) {
				_sleeping_pos = _gCENTER_POS[(int)_direction, (int)_side];
				_status_sleep_target = transform.localPosition;
			}
			else {
				_sleeping_pos = transform.localPosition;
				_status_sleep_target = new Vector2(_sleeping_pos.x, _sleeping_pos.y + 60);
			}

			// Little pig countdowns scale with born[0]: 5 when it is 0, 10 when it is below 3,
			// otherwise 20 to 29.
			if (d.IsMaster(1, 12, 0)) {
				for (int i = 0; i < _little_pig.Count; i++) {
					LittlePig littlepig = (LittlePig)_little_pig[i];
					if (littlepig != null) {
						if (littlepig.running == true) {
							if (born_num == 0) {
								littlepig._sleep_countdown = 5;
							}
							else if (born_num < 3) {
								littlepig._sleep_countdown = 10;
							}
							else {
								littlepig._sleep_countdown = Random.Range(20, 30);
							}
						}
					}
				}
			}
			SetSleepToAnimation(PigAnimation.eSLEEP_POSE.IGNORE);
			SetSleepToCollider();

			StopActionSound();
		}
	}

	/// <summary>
	/// Clears every pending turn, walk, run and sitting adjustment first, so OnStay's adjustment
	/// chain cannot pre-empt the feed. During an opening the feed starts at once, whatever the
	/// face.
	/// </summary>
	protected override void StartFeed()
	{
		_adjust_turn_migration = new Utils.sMigration(eDIR.IGNORE, eSIDE.LEFT);
		_adjust_walk_face_dir = PigAnimation.eFACE_DIR.MAX;
		_adjust_run_face_dir = PigAnimation.eFACE_DIR.MAX;
		_adjust_sitting_face_dir = PigAnimation.eFACE_DIR.MAX;

		if (d.opening == Data.eOPENING.NONE &&
			(_face_dir != PigAnimation.eFACE_DIR.DOWN ||
			!IsPossibleToSleep())) {
			if (_face_dir != PigAnimation.eFACE_DIR.DOWN) {
				_to_face_dir = PigAnimation.eFACE_DIR.DOWN;
			}
			_play_count = 3;
			_reserved_state = eSTATE.FEED;
			SetSleepToCollider();
		}
		else {
			_prev_state = _state;
			_state = eSTATE.FEED;
			_feed_state = eFEED.START;
			_face_dir = PigAnimation.eFACE_DIR.DOWN;
			SetPartsHideSleep();
			SetUpperShadowSleep();
			SetSleepToAnimation(PigAnimation.eSLEEP_POSE.IGNORE);
			SetSleepToCollider();
			SetObstacleFeedCollider();
			StopActionSound();

			if (_pm._event == PigManager.eEVENT.STATUS ||
				_pm._tab == PigManager.eTAB.MODE_4 ||
				_pm._tab == PigManager.eTAB.MODE_5) {
				_sleeping_pos = _gCENTER_POS[(int)_direction, (int)_side];
				_status_sleep_target = transform.localPosition;
			}
			else {
				_sleeping_pos = transform.localPosition;
				// The feeding status target sits 85 units up, compared with 60 for sleep.
				_status_sleep_target = new Vector2(_sleeping_pos.x, _sleeping_pos.y + 85);
			}
		}
	}

	/// <summary>
	/// A tab change cuts any non-sleep loop short, stops the pig where it is, drops the force
	/// target and recolours the shadow.
	/// </summary>
	public void ChangeTab(PigManager.eTAB tab)
	{
		if (_state != eSTATE.SLEEP) {
			_play_count = 1;
		}
		_target = transform.localPosition;
		_force_target.Ignore();
		SetShadowColor(tab);
		_play_area.ChangeTab(tab);
	}

	protected override void SetStayAnimation(eDIR dir, PigAnimation.eFACE_DIR face_dir)
	{
		// 眠り中は大人しくする
		float speed = Random.Range(0.9f, 1.2f);
		// Each idle plays 1 or 2 times at speed 0.9 to 1.2. A reserved sleep forces pose 0 at 0.8
		// times the speed. Otherwise pose 1 has a 1-in-5 chance (a draw of 4) and also slows to
		// 0.8 times. For example, 1.0 becomes 0.8.
		int times = Random.Range(1, 3);
		int pose_idle = Random.Range(0, 5);

		if (_reserved_state == eSTATE.SLEEP) {
			pose_idle = 0;
			speed *= 0.8f;
		}
		else {
			pose_idle = (pose_idle == 4) ? 1 : 0;
			speed = (pose_idle == 1) ? speed * 0.8f : speed;
			speed *= 1.0f;
		}

		SetStay(_sprite, dir, face_dir, pose_idle, speed, times);
		SetStay(_upper_sprite, dir, face_dir, pose_idle, speed, times);
		SetStay(_shadow, dir, face_dir, pose_idle, speed, times);
		SetStay(_upper_shadow, dir, face_dir, pose_idle, speed, times);

		SetLRCollider();
	}

	protected override void SetStayChgAnimation(eDIR dir, PigAnimation.eFACE_DIR from, PigAnimation.eFACE_DIR to)
	{
		// 切り替え
		float speed = 0.8f;

		// The head-turn idle plays once at a fixed 0.8.
		speed *= 1.0f;

		SetStayChg(_sprite, dir, from, to, speed, 1);
		SetStayChg(_upper_sprite, dir, from, to, speed, 1);
		SetStayChg(_shadow, dir, from, to, speed, 1);
		SetStayChg(_upper_shadow, dir, from, to, speed, 1);

		SetLRCollider();
	}

	protected override void SetWalkAnimation(eDIR dir, PigAnimation.eFACE_DIR face_dir,
				int initial_frame, int end_minus_frame)
	{
		// With a walk speed of 25: 25 × 0.009 + 0.8 = 1.025, times 1.1 ≈ 1.13.
		float speed = ((float)_walk_speed) * 0.009f + 0.8f;
		speed *= 1.1f;

		SetWalk(_sprite, initial_frame, end_minus_frame, dir, face_dir, speed, 1);
		SetWalk(_upper_sprite, initial_frame, end_minus_frame, dir, face_dir, speed, 1);
		SetWalk(_shadow, initial_frame, end_minus_frame, dir, face_dir, speed, 1);
		SetWalk(_upper_shadow, initial_frame, end_minus_frame, dir, face_dir, speed, 1);

		SetLRCollider();
	}

	protected override void SetWalkChgAnimation(eDIR dir, PigAnimation.eFACE_DIR from, PigAnimation.eFACE_DIR to)
	{
		// With a walk speed of 25: 25 × 0.005 + 0.8 = 0.925, times 1.1 ≈ 1.02.
		float speed = ((float)_walk_speed) * 0.005f + 0.8f;

		speed *= 1.1f;

		SetWalkChg(_sprite, dir, from, to, speed, 1);
		SetWalkChg(_upper_sprite, dir, from, to, speed, 1);
		SetWalkChg(_shadow, dir, from, to, speed, 1);
		SetWalkChg(_upper_shadow, dir, from, to, speed, 1);

		SetLRCollider();
	}

	protected override int GetWalkChgFrame(eDIR dir, PigAnimation.eFACE_DIR from, PigAnimation.eFACE_DIR to)
	{
		return GetWalkChgFrame(_sprite, _direction, from, to);
	}

	protected override void SetRunAnimation(eDIR dir, PigAnimation.eFACE_DIR face_dir)
	{
		// The run loop is also derived from _walk_speed: 25 × 0.02 + 0.6 = 1.1, times 1.1 = 1.21.
		float speed = ((float)_walk_speed) * 0.02f + 0.6f;

		speed *= 1.1f;

		SetRun(_sprite, dir, face_dir, speed, 1);
		SetRun(_upper_sprite, dir, face_dir, speed, 1);
		SetRun(_shadow, dir, face_dir, speed, 1);
		SetRun(_upper_shadow, dir, face_dir, speed, 1);

		SetLRCollider();
	}

	protected override void SetRunChgAnimation(eDIR dir, PigAnimation.eFACE_DIR from, PigAnimation.eFACE_DIR to)
	{
		float speed = ((float)_walk_speed) * 0.02f + 0.6f;

		speed *= 1.1f;

		SetRunChg(_sprite, dir, from, to, speed, 1);
		SetRunChg(_upper_sprite, dir, from, to, speed, 1);
		SetRunChg(_shadow, dir, from, to, speed, 1);
		SetRunChg(_upper_shadow, dir, from, to, speed, 1);

		SetLRCollider();
	}

	protected override void SetTurnAnimation()
	{
		// The walk turn plays at 1.1 × 0.9 = 0.99. The run turn below plays at 1.0 × 0.9 = 0.9.
		float speed = ((float)_walk_speed) * 0.02f + 0.6f;

		speed *= 0.9f;

		SetTurn(_sprite, _prev_direction , _direction, _side, _face_dir, speed);
		SetTurn(_upper_sprite, _prev_direction, _direction, _side, _face_dir, speed);
		SetTurn(_shadow, _prev_direction, _direction, _side, _face_dir, speed);
		SetTurn(_upper_shadow, _prev_direction, _direction, _side, _face_dir, speed);

		SetLRCollider();
	}

	protected override void SetRunTurnAnimation()
	{
		float speed = ((float)_walk_speed) * 0.02f + 0.5f;

		speed *= 0.9f;

		SetRunTurn(_sprite, _prev_direction , _direction, _side, _face_dir, speed);
		SetRunTurn(_upper_sprite, _prev_direction, _direction, _side, _face_dir, speed);
		SetRunTurn(_shadow, _prev_direction, _direction, _side, _face_dir, speed);
		SetRunTurn(_upper_shadow, _prev_direction, _direction, _side, _face_dir, speed);

		SetLRCollider();
	}

	protected override void SetSleepAnimation()
	{
		float speed = 0.5f;

		SetParentSleep(_sprite, _direction, _sleep_pose, speed, 1);
		SetParentSleep(_upper_sprite, _direction, _sleep_pose, speed, 1);
		SetParentSleep(_shadow, _direction, _sleep_pose, speed, 1);
		SetParentSleep(_upper_shadow, _direction, _sleep_pose, speed, 1);
	}

	protected override void SetSleepToAnimation(PigAnimation.eSLEEP_POSE from)
	{
		float speed = 0.8f;

		SetParentSleepTo(_sprite, _direction, from, _sleep_pose, speed);
		SetParentSleepTo(_upper_sprite, _direction, from, _sleep_pose, speed);
		SetParentSleepTo(_shadow, _direction, from, _sleep_pose, speed);
		SetParentSleepTo(_upper_shadow, _direction, from, _sleep_pose, speed);
	}

	protected override void SetWakeupAnimation()
	{
		float speed = 0.8f;

		SetParentWakeup(_sprite, _direction, _sleep_pose, speed);
		SetParentWakeup(_upper_sprite, _direction, _sleep_pose, speed);
		SetParentWakeup(_shadow, _direction, _sleep_pose, speed);
		SetParentWakeup(_upper_shadow, _direction, _sleep_pose, speed);
	}

	void SetFeedAnimation()
	{
		// The busy feeding animation plays only with at least 6 pigs at the boobs, or at the
		// opening's START. Fewer pigs get the NORMAL_2 sleeping loop at half speed.
		if (_boobs._pigs_count >= 6 ||
			d.opening == Data.eOPENING.START) {
			float speed = 1.2f;

			SetParentFeed(_sprite, _direction, speed, 1);
			SetParentFeed(_upper_sprite, _direction, speed, 1);
			SetParentFeed(_shadow, _direction, speed, 1);
			SetParentFeed(_upper_shadow, _direction, speed, 1);
		}
		else {
			float speed = 0.5f;

			SetParentSleep(_sprite, _direction, PigAnimation.eSLEEP_POSE.NORMAL_2, speed, 1);
			SetParentSleep(_upper_sprite, _direction, PigAnimation.eSLEEP_POSE.NORMAL_2, speed, 1);
			SetParentSleep(_shadow, _direction, PigAnimation.eSLEEP_POSE.NORMAL_2, speed, 1);
			SetParentSleep(_upper_shadow, _direction, PigAnimation.eSLEEP_POSE.NORMAL_2, speed, 1);
		}
	}

	void SetFeedTrableStartAnimation()
	{
		float speed = 1;

		SetParentFeedTroubleStart(_sprite, _direction, speed);
		SetParentFeedTroubleStart(_upper_sprite, _direction, speed);
		SetParentFeedTroubleStart(_shadow, _direction, speed);
		SetParentFeedTroubleStart(_upper_shadow, _direction, speed);
	}

	void SetFeedTrableAnimation()
	{
		float speed = 1;

		SetParentFeedTrouble(_sprite, _direction, speed);
		SetParentFeedTrouble(_upper_sprite, _direction, speed);
		SetParentFeedTrouble(_shadow, _direction, speed);
		SetParentFeedTrouble(_upper_shadow, _direction, speed);
	}

	void SetFeedTrableEndAnimation()
	{
		float speed = 1;

		SetParentFeedTroubleEnd(_sprite, _direction, speed);
		SetParentFeedTroubleEnd(_upper_sprite, _direction, speed);
		SetParentFeedTroubleEnd(_shadow, _direction, speed);
		SetParentFeedTroubleEnd(_upper_shadow, _direction, speed);
	}

	protected override void SetSittingStartAnimation()
	{
		float speed = 1.0f;
		SetSittingParentStart(_sprite, _direction, _face_dir, speed);
		SetSittingParentStart(_upper_sprite, _direction, _face_dir, speed);
		SetSittingParentStart(_shadow, _direction, _face_dir, speed);
		SetSittingParentStart(_upper_shadow, _direction, _face_dir, speed);
	}

	protected override void SetSittingAnimation()
	{
		float speed = 1.0f;
		int pose = 1;

		SetSitting(_sprite, _direction, _face_dir, speed, pose);
		SetSitting(_upper_sprite, _direction, _face_dir, speed, pose);
		SetSitting(_shadow, _direction, _face_dir, speed, pose);
		SetSitting(_upper_shadow, _direction, _face_dir, speed, pose);
	}

	protected override void SetSittingChgAnimation(PigAnimation.eFACE_DIR from, PigAnimation.eFACE_DIR to)
	{
		float speed = 0.9f;
		SetSittingChg(_sprite, _direction, from, to, speed);
		SetSittingChg(_upper_sprite, _direction, from, to, speed);
		SetSittingChg(_shadow, _direction, from, to, speed);
		SetSittingChg(_upper_shadow, _direction, from, to, speed);
	}

	protected override void SetSittingEndAnimation()
	{
		float speed = 1.0f;
		SetSittingParentEnd(_sprite, _direction, _face_dir, speed);
		SetSittingParentEnd(_upper_sprite, _direction, _face_dir, speed);
		SetSittingParentEnd(_shadow, _direction, _face_dir, speed);
		SetSittingParentEnd(_upper_shadow, _direction, _face_dir, speed);
	}

	protected override void SetPartsHideSleep()
	{
		SetPartsActive(_sprite, ePARTS.BODY, true, true);
		// In pose NORMAL_1 the whole upper body is hidden. In the NORMAL_2 pose, on the two
		// downward-slanted directions, the upper body stays but its right feet are hidden. Other
		// directions hide the upper body.
		if (_sleep_pose == PigAnimation.eSLEEP_POSE.NORMAL_1) {
			SetPartsActive(_upper_sprite, ePARTS.BODY, false, true);
		}
		else if (_direction == eDIR.DOWNWARD_SIDE ||
				_direction == eDIR.DIAGONAL_DOWNWARD) {
			SetPartsActive(_upper_sprite, ePARTS.BODY, true, true);
			SetPartsActive(_upper_sprite, ePARTS.FOREFOOT_R, false, true);
			SetPartsActive(_upper_sprite, ePARTS.BACKFOOT_R, false, true);
		}
		else {
			SetPartsActive(_upper_sprite, ePARTS.BODY, false, true);
		}
		// The lower root's z is reset to 0, keeping x and y.
		_lower.transform.localPosition = new Vector3(_lower.transform.localPosition.x, _lower.transform.localPosition.y, 0);
	}

	/// <summary>
	/// Passes the current frame and the animation's length so PigCollider can set the collider for
	/// this point in the turn.
	/// </summary>
	protected override void SetTurnCollider()
	{
		int frame = GetFrameNow(_sprite);
		PigCollider.SetParentPigTurn(_prev_direction, _prev_side, _direction, _side, _collider.transform, frame, _end_frame - _start_frame);
		PigCollider.SetObstacleNormal(_obstacle_collider, _direction);
		PigCollider.SetFlatCollider(_direction, _flat_collider.transform);
	}

	protected override void SetWalkCollider()
	{
		PigCollider.SetParnetPigWalk(_direction, _collider.transform);
		PigCollider.SetObstacleNormal(_obstacle_collider, _direction);
		PigCollider.SetFlatCollider(_direction, _flat_collider.transform);
	}

	protected override void SetRunCollider()
	{
		PigCollider.SetParnetPigWalk(_direction, _collider.transform);
		PigCollider.SetObstacleNormal(_obstacle_collider, _direction);
		PigCollider.SetFlatCollider(_direction, _flat_collider.transform);
	}

	protected override void SetStayCollider()
	{
		PigCollider.SetParnetPigStay(_direction, _collider.transform);
		PigCollider.SetObstacleNormal(_obstacle_collider, _direction);
		PigCollider.SetFlatCollider(_direction, _flat_collider.transform);
	}

	protected override void SetSittingCollider()
	{
		PigCollider.SetParnetPigSitting(_direction, _collider.transform);
		PigCollider.SetObstacleSitting(_obstacle_collider, _direction);
		PigCollider.SetFlatCollider(_direction, _flat_collider.transform);
	}

	protected override void SetSleepToCollider()
	{
		PigCollider.SetParnetPigSleepTo(_direction, _collider.transform);
		PigCollider.SetParnetPigSleepLRCollider(eDIR.IGNORE, _L_collider.transform, _R_collider.transform);
	}

	protected override void SetSleepCollider()
	{
		// A feed uses the tight shapes even when _sleep_pose is NORMAL_1. The flat collider is
		// reshaped only for a real NORMAL_2 sleep.
		if (_sleep_pose == PigAnimation.eSLEEP_POSE.NORMAL_1) {
			PigCollider.SetParnetPigSleep(_direction, _collider.transform);
			PigCollider.SetParnetPigSleepLRCollider(_direction, _L_collider.transform, _R_collider.transform);
			PigCollider.SetFlatColliderSleep(_direction, _flat_collider.transform);
		}
		else if (_sleep_pose == PigAnimation.eSLEEP_POSE.NORMAL_2 ||
				 _feed_state != eFEED.NONE) {
			PigCollider.SetParnetPigSleepTight(_direction, _collider.transform);
			PigCollider.SetParnetPigSleepTightLRCollider(_direction, _L_collider.transform, _R_collider.transform);
			if (_feed_state == eFEED.NONE) {
				PigCollider.SetFlatColliderSleepTight(_direction, _flat_collider.transform);
			}
		}
	}

	void SetLRCollider()
	{
		PigCollider.SetParentPigLRTurn(_direction, _side, _face_dir, _L_collider.transform, _R_collider.transform);
	}

	void SetObstacleFeedCollider()
	{
		PigCollider.SetObstacleFeed(_obstacle_collider, _direction, _side);
	}

	void SetObstacleSleepCollider()
	{
		PigCollider.SetObstacleSleep(_obstacle_collider, _direction, _side);
	}

	public void AddColliderList(eSIDE side, LittlePig pig)
	{
		// Duplicates are ignored through Contains. Any side other than LEFT goes to the right
		// list.
		if (side == eSIDE.LEFT) {
			if (!_L_collider_list.Contains(pig)) {
				_L_collider_list.Add(pig);
			}
		}
		else {
			if (!_R_collider_list.Contains(pig)) {
				_R_collider_list.Add(pig);
			}
		}
	}

	public void RemoveColliderList(eSIDE side, LittlePig pig)
	{
		if (side == eSIDE.LEFT) {
			_L_collider_list.Remove(pig);
		}
		else {
			_R_collider_list.Remove(pig);
		}
	}

	protected override void PlayActionSound(AudioClip clip, float pitch)
	{
		// Action sounds play only when d.volume is exactly 1, each one replacing the last.
		if (d.volume == 1) {
			_audio_action.Stop();
			_audio_action.pitch = pitch;

			_audio_action.clip = clip;
			_audio_action.Play();
		}
	}

	public override void StopActionSound()
	{
		_audio_action.Stop();
	}

	public bool IsOverlapCollision(Vector2 position)
	{
		var core_collider = _collider.GetComponent<BoxCollider2D>();
		return (core_collider.OverlapPoint(position));
	}

	public bool IsTouching(Collider2D col)
	{
		var core_collider = _collider.GetComponent<BoxCollider2D>();
		return core_collider.IsTouching(col);
	}

	public void OpeningFeed()
	{
		_direction = eDIR.HORIZONTAL;
		_side = eSIDE.LEFT;
		Vector2 tar = GetFixedPos();
		// Places the pig 5 units left of and 100 units below its fixed position. After StartFeed,
		// it sets up the FEEDING pose, boobs and colliders right away, without waiting for the
		// lie-down loop.
		transform.localPosition = new Vector2(tar.x - 5, tar.y - 100);
		StartFeed();
		_boobs.SetBoobsAll(_direction, _side);
		_boobs.Visible(0.8f);
		_feed_state = eFEED.FEEDING;
		SetPartsHideSleep();
		SetUpperShadowSleep();
		SetFeedAnimation();
		SetSleepCollider();
		Utils.TurnTo(_side, transform);
		Log(transform.localScale);
	}

	protected override Color DisappearLoop()
	{
		Color ret = base.DisappearLoop();

		// While the base disappear effect runs, its colour is added onto the boobs so they fade
		// with the body.
		if (_disappear_run) {
			_boobs.SetBoobsOverall(
				KindColorOperation.ADD,
				ret);
		}
		return ret;
	}

	/// <summary>
	/// Resets every colour blend and hides the boobs. It puts the pig in HIBER facing DOWNWARD
	/// LEFT, with transparent sprites, zero-size colliders and hidden shadows. Then it arms a
	/// 10-second timer for RestartLoop, and OnHiber will not stand the pig up until that sequence
	/// finishes.
	/// </summary>
	public void OpeningRestart()
	{
		Log("");
		Color white = Color.white;
		_cb_body.SetOverall(
			KindColorOperation.NON,
			ref white);
		_cb_shadow.SetOverall(
			KindColorOperation.NON,
			ref white);
		Color shadow_color = Utils.Color(121, 73, 45, 0.7f);
		_cb_upper_shadow.SetOverall(
			KindColorOperation.MIX,
			ref shadow_color);

		_boobs.SetBoobsOverall(
			KindColorOperation.NON,
			shadow_color);
		_boobs.Invisible();

		_direction = eDIR.DOWNWARD;
		_side = eSIDE.LEFT;
		_state = eSTATE.HIBER;
		_feed_state = eFEED.NONE;
		SetPartsHideDefault();
		SetUpperShadowDefault();

		Vector2 tar = GetFixedPos();

		SetTransparent(_upper_sprite);
		SetTransparent(_sprite);
		SetColliderHibernation();
		_upper_shadow.HideSetForce(_upper_shadow.IDGetParts("shadow_L"), true, true);
		_shadow.HideSetForce(_shadow.IDGetParts("shadow_L"), true, true);

		_restart_limit_time = 10;
		_restart_elaspe_time = 0;
		_restart_state = eRESTART_STATE.START;
	}

	public enum eRESTART_STATE
	{
		NONE = -1,
		START,
		END
	}

	protected void RestartLoop()
	{
		if (_restart_state == eRESTART_STATE.START) {

			_restart_elaspe_time += Time.deltaTime;
			// After 10 seconds the body fades in and the background goes to spring. The shadows
			// wait for the appear animation plus 1 more second, so the restart takes at least 11
			// seconds before the Opening is notified.
			if (_restart_elaspe_time >= _restart_limit_time) {
				SetAppear(_upper_sprite);
				SetAppear(_sprite);
				_restart_limit_time = 0;
				_restart_elaspe_time = 0;
				_restart_state = eRESTART_STATE.END;
				_pm.SetBgSeasonColor(Data.eSEASON.SPRING);
				Log("Loop End");
			}

		}
		else if (_restart_state == eRESTART_STATE.END) {
			if (_restart_limit_time > 0) {
				_restart_elaspe_time += Time.deltaTime;
				if (_restart_elaspe_time >= _restart_limit_time) {
					Log("Loop Wait End");
					SetShadowHideSetForceDefault();
					SetAppear(_upper_shadow);
					SetAppear(_shadow);
					_restart_limit_time = 0;
					_restart_elaspe_time = 0;
					_restart_state = eRESTART_STATE.NONE;
					var op = _pm.gameObject.GetComponent<Opening>();
					op.PigRestarted();
					op._title.StartEnergySounds();
				}
			}
			else {
				// 最後のアニメーションを待つ
				if (!_upper_sprite.AnimationCheckPlay()) {
					// When the last body animation finishes, a 1-second wait is armed. The shadows
					// appear once it runs out.
					_restart_limit_time = 1;
					_restart_elaspe_time = 0;
					// 影が現れる
				}
			}
		}
	}

	/// <summary>
	/// Snaps the pig to the hibernation position facing DOWNWARD LEFT in state HIBER. It shrinks
	/// the colliders and plays the hibernation animation on all four roots.
	/// </summary>
	public void StartHibernation()
	{
		StopOink();
		transform.localPosition = GetHibernationPos();
		_direction = eDIR.DOWNWARD;
		_side = eSIDE.LEFT;
		// 前を向かせる
		_state = eSTATE.HIBER;
		SetPartsHideDefault();
		SetUpperShadowDefault();
		Vector2 tar = GetFixedPos();
		SetColliderHibernation();

		SetShadowHideSetForceDefault();

		SetHibernation(_upper_sprite);
		SetHibernation(_sprite);
		SetHibernation(_upper_shadow);
		SetHibernation(_shadow);

		SetShadowColor(PigManager.eTAB.MODE_1);
	}

	/// <summary>
	/// Zero-size boxes stop every contact while hibernating. SetColliderEndHibernation puts back
	/// the sizes saved in Init.
	/// </summary>
	void SetColliderHibernation()
	{
		PigCollider.SetParnetPigSleep(_direction, _collider.transform);
		_L_collider.GetComponent<BoxCollider2D>().size = Vector2.zero;
		_R_collider.GetComponent<BoxCollider2D>().size = Vector2.zero;
		_core_collider.GetComponent<BoxCollider2D>().size = Vector2.zero;
		_flat_collider.GetComponent<BoxCollider2D>().size = Vector2.zero;
	}

	void SetColliderEndHibernation()
	{
		_core_collider.GetComponent<BoxCollider2D>().size = _default_core_collider_size;
		_flat_collider.GetComponent<BoxCollider2D>().size = _default_flat_collider_size;
		_L_collider.GetComponent<BoxCollider2D>().size = _default_L_collider_size;
		_R_collider.GetComponent<BoxCollider2D>().size = _default_R_collider_size;
	}

	/// <summary>
	/// Compares only the 0xF000 bits. For example, Tag(TAG_TROUBLE, TROUBLE_END) gives 0x1004 &amp;
	/// 0xF000 = 0x1000, which is true. Tag(NONE, FEEDING) is also true, since 2 &amp; 0xF000 = 0.
	/// </summary>
	public static bool Tag(eFEED tag, eFEED val)
	{
		return ((int)tag == (0xF000 & (int)val)) ? true : false;
	}

	void AvoidButton(Table b)
	{
		// Nudges the pig only for a CONVEX button, only while its x is within 30 units inside
		// either screen edge, and only with d.IsMaster(DATA_ID, WALK_FR, 0). Each trigger-stay
		// tick moves it a little, and _target is reset so the movement handlers do not pull it
		// back.
		if (b._table_state == Table.eTABLE_STATE.CONVEX) {
			if (AreaLimit._screen_left - 30 < transform.localPosition.x &&
				AreaLimit._screen_right + 30 > transform.localPosition.x &&
				d.IsMaster(DATA_ID, WALK_FR, 0)) {

				// On MODE_2 the pig moves 0.5 units per tick away from the character or level
				// button row, or down from a node button. Other tabs move it 1 unit.
				float avoid_add = 0.5f;
				if (_pm._tab == PigManager.eTAB.MODE_2) {
					if (b._type == Table.eBUTTON.CHARACTER) {
						float y = _pm._status.GetCharacterButtonY();
						if (y < transform.localPosition.y) {
							transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + avoid_add, transform.localPosition.z);
						}
						else {
							transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - avoid_add, transform.localPosition.z);
						}
						_target = transform.localPosition;
					}
					else if (b._type == Table.eBUTTON.LEVEL) {
						float y = _pm._status.GetLevelButtonY();
						if (y < transform.localPosition.y) {
							transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + avoid_add, transform.localPosition.z);
						}
						else {
							transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - avoid_add, transform.localPosition.z);
						}
						_target = transform.localPosition;
					}
					else if (b._type == Table.eBUTTON.NODE) {
						transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - avoid_add, transform.localPosition.z);
						_target = transform.localPosition;
					}
				}
				else if (_pm._tab == PigManager.eTAB.MODE_3) {
					if (b._type == Table.eBUTTON.MEAL) {
						transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 1, transform.localPosition.z);
						_target = transform.localPosition;
					}
				}
				else if (_pm._tab == PigManager.eTAB.MODE_4) {
					if (b._type == Table.eBUTTON.COLLECTION) {
						transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 1, transform.localPosition.z);
						_target = transform.localPosition;
					}
				}
				else if (_pm._tab == PigManager.eTAB.MODE_5) {
					if (b._type == Table.eBUTTON.SETTING) {
						SettingButton sb = (SettingButton)b;
						if (sb._setting_type == SettingButton.eSETTING_TYPE.BACK) {
							transform.localPosition = new Vector3(transform.localPosition.x + 1, transform.localPosition.y, transform.localPosition.z);
							_target = transform.localPosition;
						}
						else if (sb._setting_type == SettingButton.eSETTING_TYPE.REVIEW) {
							transform.localPosition = new Vector3(transform.localPosition.x + 1, transform.localPosition.y, transform.localPosition.z);
							_target = transform.localPosition;
						}
						else if (sb._setting_type == SettingButton.eSETTING_TYPE.RECOMMEND) {
							transform.localPosition = new Vector3(transform.localPosition.x + 1, transform.localPosition.y + 1, transform.localPosition.z);
							_target = transform.localPosition;
						}
						else if (sb._setting_type == SettingButton.eSETTING_TYPE.LANG_EN) {
							transform.localPosition = new Vector3(transform.localPosition.x + 1, transform.localPosition.y + 1, transform.localPosition.z);
							_target = transform.localPosition;
						}
						else if (sb._setting_type == SettingButton.eSETTING_TYPE.LANG_JA) {
							transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 1, transform.localPosition.z);
							_target = transform.localPosition;
						}
						else if (sb._setting_type == SettingButton.eSETTING_TYPE.LANG_KO) {
							transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 1, transform.localPosition.z);
							_target = transform.localPosition;
						}
						else if (sb._setting_type == SettingButton.eSETTING_TYPE.LANG_CN) {
							transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 1, transform.localPosition.z);
							_target = transform.localPosition;
						}
					}
				}
			}
		}
	}

	public void OnPigCoreTriggerStay2D(Collider2D other)
	{
		// Only ITEM-layer objects with a Table component are avoided, and never on the MODE_1 tab.
		if (_pm._tab != PigManager.eTAB.MODE_1) {
			if (other.gameObject.layer == LayerMask.NameToLayer("ITEM")) {
				var tmp_table = other.gameObject.GetComponent<Table>();
				if (tmp_table != null) {
					AvoidButton(tmp_table);
				}
			}
		}
	}
}
