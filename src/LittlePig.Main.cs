using System.Collections;
using UnityEngine;

/// <summary>
/// Piglet. Each frame FixedUpdate follows the mother (Chase), runs the handler for the current _state,
/// then the avoidances. The contacts that the engine reports for the piglet's child colliders are
/// gathered between two frames into the _collider_* / _collision_* fields.
/// </summary>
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

	/// <summary>
	/// Compares the high 4 bits of val with tag, so GETON, CREEPING and GETOFF all match TAG_GETON.
	/// </summary>
	protected static bool Tag(LittlePig.eFEED_GO_BOOBS_STATE tag, LittlePig.eFEED_GO_BOOBS_STATE val)
	{
		return (int)tag == (0xF000 & (int)val);
	}

	protected static bool Tag(Pig.eSUB_STATE tag, Pig.eSUB_STATE val)
	{
		return (int)tag == (0xF000 & (int)val);
	}

	protected ParentPig _parent_pig;
	public LittlePig.eFEED_STATE _feed_state;
	public LittlePig.eFEED_GO_BOOBS_STATE _feed_go_boobs_state;
	protected Boobs.ePOS _feed_pos = Boobs.ePOS.IGNORE;
	protected Boobs.eFEED_TYPE _feed_type;
	protected LittlePig.eROLLING_STATE _rolling_state;
	protected ExObject.eSIDE _rolling_to;
	protected ExObject.eDIR[] _rolling_dir = new ExObject.eDIR[3];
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
	public int _sleep_countdown = NO_IGNORE;
	public int _collider_count;
	public bool[] _collider_list = new bool[(int)eNUM.MAX];
	protected bool _flat_collision;
	protected bool _turn_animation;
	protected bool _specific_feeding;
	protected bool _adjust_feed_pose;
	protected int _pushed_count;
	protected int _pushed_frame;
	protected int _chase_pig;
	protected ExObject.eSIDE _chk_collision_side = ExObject.eSIDE.IGNORE;
	protected Utils.sMigration _enable_migration;
	protected Utils.sMigration _force_migration = new Utils.sMigration(ExObject.eDIR.IGNORE, ExObject.eSIDE.IGNORE);
	protected int _OnStay_creep_count;
	protected int _cleeping_count;
	protected Vector2 _cleeping_start_pos;
	protected bool _on_walk_scratch;
	protected bool _avoid_parent;
	protected bool _geton_start;
	protected int _oink_counter;
	protected int _layerMask;
	protected int _other_layerMask;
	protected int _debug_chk_log_no = -1;
	protected Collider2D _collider_obstacle;
	protected Collider2D _hindrance_obstacle;
	protected LittlePig _collision_little_pig;
	protected Food _collision_food;
	protected ArrayList _collision_box_list = new ArrayList();
	protected ArrayList _collision_hole_list = new ArrayList();
	protected ArrayList _collision_status_list = new ArrayList();
	Collider2D _core;

	//--------------------------------------------------------
	// frame life
	//--------------------------------------------------------
	protected override void Init()
	{
		SetDataID(
		 1,  2,  6,  0,  4,
		 7,  3,  5,  9,  8,
		10, 11, 12, 14);

		_clip_oink = (AudioClip)Resources.Load("se/little_oink");
		_clip_walk = (AudioClip)Resources.Load("se/walk");
		_clip_run = (AudioClip)Resources.Load("se/little_run");
		_feelings = GetComponent<Feelings>();
		_parent_pig = GameObject.Find("Character/Camera/View/ParentPig").GetComponent<ParentPig>();

		_collider = transform.FindChild("collider").gameObject;
		_core = _collider.transform.FindChild("core").GetComponent<Collider2D>();
		_layerMask = 1 << LayerMask.NameToLayer("LITTLE_PIG");
		_other_layerMask = LayerMask.GetMask("ITEM", "OBSTACLE");
	}

	/// <summary>
	/// Runs from the first FixedUpdate, after the mother has taken her spot: sprites, parts, the start
	/// pose, and a place on a ring around her, one angle per piglet.
	/// </summary>
	protected override void InitSpriteStudio()
	{
		_sprite = Utils.GetChildSpriteStudioRoot(gameObject, "lower/parent");
		_upper_sprite = Utils.GetChildSpriteStudioRoot(gameObject, "upper/parent");
		_shadow = Utils.GetChildSpriteStudioRoot(gameObject, "shadow/shadow_parent");
		_upper_shadow = Utils.GetChildSpriteStudioRoot(gameObject, "upper/shadow/shadow_parent");

		Color shadow_color = Utils.Color(121, 73, 45, 0.7f);
		_cb_upper_shadow = _upper_shadow.DataGetColorBlendOverwrite();
		_cb_upper_shadow.SetOverall(Library_SpriteStudio.KindColorOperation.MIX, ref shadow_color);
		_cb_shadow = _shadow.DataGetColorBlendOverwrite();
		_cb_shadow.SetOverall(Library_SpriteStudio.KindColorOperation.NON, ref shadow_color);
		Color body_color = Color.white;
		_cb_body = _sprite.DataGetColorBlendOverwrite();
		_cb_body.SetOverall(Library_SpriteStudio.KindColorOperation.NON, ref body_color);

		_parts = GetSpriteStudioParts(gameObject.name + "/lower/parent");
		_upper_parts = GetSpriteStudioParts(gameObject.name + "/upper/parent");
		SetPartsHideDefault();

		CreateStayFacePattern();
		CreateWalkFacePattern();
		CreateRunFacePattern();
		CreateSittingFacePattern();

		_direction = (eDIR)Random.Range(0, 7);
		_side = (_direction == eDIR.UPWARD || _direction == eDIR.DOWNWARD) ? eSIDE.LEFT : (eSIDE)Random.Range(0, 2);
		_prev_direction = _direction;
		_prev_side = _side;
		_angle = Utils.GetStandardAngle(_direction, _side);
		_face_dir = eFACE_DIR.FRONT;
		_to_face_dir = eFACE_DIR.MAX;
		_adjust_walk_face_dir = eFACE_DIR.MAX;
		_adjust_run_face_dir = eFACE_DIR.MAX;
		_adjust_sitting_face_dir = eFACE_DIR.MAX;
		_adjust_turn_migration = new Utils.sMigration(eDIR.IGNORE, eSIDE.LEFT);
		transform.localPosition = Utils.GetPosFromDistanceAndAngle(_parent_pig.transform.localPosition, Random.Range(70, 100), no * 36);
		_target = transform.localPosition;
		Utils.TurnTo(_side, transform);

		_state = eSTATE.STAY;
		_prev_state = _state;
		_sub_state = eSUB_STATE.NORMAL;
		_walk_speed = SetWalkSpeed();
		_feelings.Init(_parts[3]);
		_play_area.Init(this);
		_play_area.SetPlayArea();
	}

	void FixedUpdate()
	{
		if (_sprite == null) {
			InitSpriteStudio();
			if (d.IsHibernation()) {
				StartHibernation();
			}
			else {
				SetNextBehavior();
			}
			_init = true;
			ClearContacts();
			return;
		}

		_force_target.Owner(this);
		_prev_position = transform.localPosition;
		// A flight or a chase ends with its forced target.
		if (_force_target.pos == Vector2.zero && (_sub_state == eSUB_STATE.AVOID || _sub_state == eSUB_STATE.TRACKING_FORCE)) {
			_sub_state = eSUB_STATE.NORMAL;
		}
		if (_state == eSTATE.HIBER) {
			// The mother has stood up from hibernation: so do the piglets; OnHiber waits for the animation.
			if (!_hiber_to_stand && _parent_pig._state != eSTATE.HIBER) {
				_hiber_to_stand = true;
				SetWakeupAnimation();
			}
		}
		else {
			Chase();
		}

		if (_state == eSTATE.STAY) {
			OnStay();
		}
		else if (_state == eSTATE.WALK) {
			OnWalk();
		}
		else if (_state == eSTATE.RUN) {
			OnRun();
		}
		else if (_state == eSTATE.DASH) {
			OnDash();
		}
		else if (_state == eSTATE.TURN) {
			OnTurn();
		}
		else if (_state == eSTATE.SLEEP) {
			OnSleep();
		}
		else if (_state == eSTATE.FEED) {
			OnFeed();
		}
		else if (_state == eSTATE.ROLLING) {
			OnRolling();
		}
		else if (_state == eSTATE.HIBER) {
			OnHiber();
		}

		if (_state != eSTATE.HIBER) {
			DoOink();
			Avoid();
			AvoidParent();
			AvoidFriends();
		}
		ClearContacts();
	}

	void StartHibernation()
	{
		_state = eSTATE.HIBER;
		_direction = eDIR.DOWNWARD;
		_side = eSIDE.LEFT;
		Utils.TurnTo(_side, transform);
		SetHibernation(_upper_sprite);
		SetHibernation(_sprite);
		SetHibernation(_upper_shadow);
		SetHibernation(_shadow);
	}

	//--------------------------------------------------------
	// contacts: cleared after each FixedUpdate, filled again by the engine's trigger calls
	//--------------------------------------------------------
	void ClearContacts()
	{
		_collider_count = 0;
		for (int i = 0; i < _collider_list.Length; i++) {
			_collider_list[i] = false;
		}
		_parent_collision = false;
		_core_collision = false;
		_flat_collision = false;
		_collider_obstacle = null;
		_collision_food = null;
		_collision_box_list.Clear();
		_collision_hole_list.Clear();
		_collision_status_list.Clear();
	}

	static T OwnerOf<T>(Collider2D c) where T : Component
	{
		for (Transform t = c.transform; t != null; t = t.parent) {
			T o = t.GetComponent<T>();
			if (o != null) {
				return o;
			}
		}
		return null;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		OnTriggerStay2D(other);
	}

	void OnTriggerStay2D(Collider2D other)
	{
		if (_sprite == null) {
			return;
		}
		Pig pig = OwnerOf<Pig>(other);
		if (pig == this) {
			return;
		}
		if (pig is LittlePig) {
			// A sibling counts once, through its core.
			int i = _parent_pig._little_pig.IndexOf(pig);
			if (other.name == "core" && i >= 0 && i < _collider_list.Length && !_collider_list[i]) {
				_collider_list[i] = true;
				_collider_count++;
			}
		}
		else if (pig != null) {
			string n = other.name;
			if (n.StartsWith("obstacle")) {
				_collider_obstacle = other;
			}
			else if (n == "core") {
				_parent_collision = true;
				if (ChkCoreCollision()) {
					_core_collision = true;
				}
			}
			else if (n == "flat") {
				_parent_collision = true;
				_flat_collision = true;
			}
			else if (n == "collider") {
				_parent_collision = true;
			}
			else if (n == "collider_L") {
				_from_front = true;		// her head half; she clears both when she wakes
			}
			else if (n == "collider_R") {
				_from_back = true;
			}
		}
		else {
			Food food = OwnerOf<Food>(other);
			PresentBox box = OwnerOf<PresentBox>(other);
			Hole hole = OwnerOf<Hole>(other);
			Table table = OwnerOf<Table>(other);
			if (food != null) {
				_collision_food = food;
			}
			else if (box != null) {
				if (!_collision_box_list.Contains(box)) _collision_box_list.Add(box);
			}
			else if (hole != null) {
				if (!_collision_hole_list.Contains(hole)) _collision_hole_list.Add(hole);
			}
			else if (table != null) {
				if (!_collision_status_list.Contains(table)) _collision_status_list.Add(table);
			}
		}
	}

	//--------------------------------------------------------
	// following the mother: the teats while she nurses
	//--------------------------------------------------------
	/// <summary>
	/// Runs every frame. While the mother nurses (START or FEEDING) a free piglet heads for the nearest
	/// teat; once she leaves nursing, or runs dry and the piglet gives up, it lets go.
	/// </summary>
	protected virtual void Chase()
	{
		ParentPig.eFEED mfs = _parent_pig._feed_state;
		bool open = _parent_pig._state == eSTATE.FEED && (mfs == ParentPig.eFEED.START || mfs == ParentPig.eFEED.FEEDING);
		bool nursing = _parent_pig._state == eSTATE.FEED && (open || ParentPig.Tag(ParentPig.eFEED.TAG_TROUBLE, mfs));

		if (_state == eSTATE.FEED || _feed_state != eFEED_STATE.NONE) {
			if (!nursing || _feed_state == eFEED_STATE.NONE || (_feed_state == eFEED_STATE.GOTO_BOOBS && !open)) {
				FinishFeed();
			}
			else if (mfs == ParentPig.eFEED.TROUBLE_FEEDING && _feed_state == eFEED_STATE.FEEDING &&
					!_sprite.AnimationCheckPlay() && Random.Range(0, 3) == 0) {
				FinishFeed();		// 出ないのであきらめる
			}
		}
		else if (open) {
			if (_enter_box != null && _stay_state == eSTAY.LOOKIN) {
				_play_count = 0;		// she calls: it climbs out at the end of this look
			}
			else if ((_state == eSTATE.STAY && (_stay_state == eSTAY.NORMAL || _stay_state == eSTAY.STRUGGLE)) || IsMove() || _state == eSTATE.TURN) {
				if (!_climb && _climb_button == null && _enter_box == null && _geton_obj == null && _feed_go_boobs_state == eFEED_GO_BOOBS_STATE.NONE) {
					GoToBoobs();
				}
			}
		}
		else if ((_pm._tab == PigManager.eTAB.MODE_4 || _pm._tab == PigManager.eTAB.MODE_5) && _state != eSTATE.SLEEP) {
			Vector2 fix = GetFixPosition();
			if (_force_target.pos != fix && 3 < Vector2.Distance(transform.localPosition, fix)) {
				_force_target.Set(fix, Utils.ePURPOSE.EVENT);
				_play_count = 0;
			}
		}
		else if (IsNeedForceTurn() && _state == eSTATE.STAY && _stay_state == eSTAY.NORMAL && _reserved_state == eSTATE.NONE) {
			StartTurn(Utils.GetNextToTarget(_direction, _side, _force_migration));
		}
	}

	void GoToBoobs()
	{
		Boobs boobs = _parent_pig._boobs;
		Boobs.ePOS pos = boobs.GetNearBoobs(no, PartsWorldPos(ePARTS.NOSE), Boobs.ePOS.IGNORE);
		if (pos >= Boobs.ePOS.MAX) {
			return;
		}
		_feed_pos = pos;
		_force_target.Set(boobs.GetBoobsPosition(_feed_pos, this), _feed_pos);
		_feed_state = eFEED_STATE.GOTO_BOOBS;
		_feed_go_boobs_state = eFEED_GO_BOOBS_STATE.NONE;
		_chase_pig = 10;
		_sub_state = eSUB_STATE.TRACKING_FORCE;
		InitPlayfulObj();
		StartDash();
	}

	/// <summary>
	/// Lets go of the teat. The slot is released only while this piglet holds it: feeding, or turning
	/// into the feed pose after reserving it.
	/// </summary>
	void FinishFeed()
	{
		Boobs boobs = _parent_pig._boobs;
		if (_feed_pos != Boobs.ePOS.IGNORE && (_state == eSTATE.FEED || _adjust_feed_pose)) {
			boobs.StopSwayBoobs(_feed_pos);
			boobs.ReleaseBoobs(_feed_pos);
		}
		boobs.DisableCorrectBoobs(no);
		_feed_pos = Boobs.ePOS.IGNORE;
		_feed_state = eFEED_STATE.NONE;
		_feed_go_boobs_state = eFEED_GO_BOOBS_STATE.NONE;
		_adjust_feed_pose = false;
		_sub_state = eSUB_STATE.NORMAL;
		if (_force_target.boobs != Boobs.ePOS.IGNORE) {
			_force_target.Ignore();
		}
		if (_parent_pig._state == eSTATE.FEED) {
			// Still beside her: off 50 to 99 units, away from her.
			float angle = Utils.GetAngle(_parent_pig.transform.localPosition, transform.localPosition);
			_force_target.Set(Utils.GetPosFromDistanceAndAngle(transform.localPosition, Random.Range(50, 100), angle), Utils.ePURPOSE.NONE);
			_chase_pig = 11;
		}
		if (_state == eSTATE.FEED || _state == eSTATE.DASH) {
			InitGetonObj();
			SetPartsHideDefault();
			SetPrevState();
			_state = eSTATE.STAY;
			_stay_state = eSTAY.NORMAL;
			_target = transform.localPosition;
			SetStayCollider();
			SetNextBehavior();
		}
	}

	/// <summary>
	/// Runs toward the forced target, facing it, with the nose aimed at a teat; without one, a short
	/// dash along the heading.
	/// </summary>
	protected override void StartDash()
	{
		_on_walk_scratch = false;
		SetPrevState();
		_state = eSTATE.DASH;
		_walk_speed = SetRunSpeed();
		if (_force_target.pos != Vector2.zero) {
			_angle = Utils.GetAngle(transform.localPosition, _force_target.pos);
			Utils.sMigration m = Utils.GetMigration(_angle);
			SetDirection(m.dir, m.side);
			Utils.TurnTo(_side, transform);
			_target = _force_target.pos;
			if (_force_target.boobs != Boobs.ePOS.IGNORE) {
				_target = NoseOnForceTarget();
			}
		}
		else {
			_angle = Utils.GetStandardAngle(_direction, _side);
			_target = Utils.GetPosFromDistanceAndAngle(transform.localPosition, TargetDistance(Random.Range(30, 60)), _angle);
			Utils.TurnTo(_side, transform);
		}
		SetPartsHideDefault();
		SetDashAnimation(_direction, _face_dir);
		SetRunCollider();
	}

	/// <summary>
	/// A teat is reached with the nose, not the body: the dash aims the nose at it.
	/// </summary>
	protected override void ContinueGotoScreen()
	{
		if (_force_target.boobs != Boobs.ePOS.IGNORE) {
			StartDash();
		}
		else {
			base.ContinueGotoScreen();
		}
	}

	public virtual void Callover(GenericTarget gt, Utils.ePURPOSE purpose)
	{
		if (_state == eSTATE.SLEEP || _state == eSTATE.FEED || _state == eSTATE.HIBER || _state == eSTATE.ROLLING ||
			_feed_state != eFEED_STATE.NONE || _climb || _geton_obj != null || _enter_box != null || _reserved_state == eSTATE.SLEEP) {
			return;
		}
		_force_target.Set(gt.transform.localPosition, purpose);
		_chase_pig = 10;
		if (d.IsMaster(DATA_ID, RUN_FR, 0) && (IsMove() || (_state == eSTATE.STAY && _stay_state == eSTAY.NORMAL))) {
			StartDash();
		}
		else if (_state == eSTATE.STAY && _stay_state == eSTAY.NORMAL) {
			_play_count = 0;
		}
	}

	protected virtual Vector2 GetFixPosition()
	{
		return _play_area.GetPlayPos(no, false);
	}

	protected virtual bool IsNeedForceTurn()
	{
		return _force_migration.dir != eDIR.IGNORE && (_force_migration.dir != _direction || _force_migration.side != _side);
	}

	/// <summary>
	/// A forced migration still pending (the stone circle's slot) is turned to in place before sitting.
	/// </summary>
	protected override void StartSitting()
	{
		if (IsNeedForceTurn()) {
			StartTurn(Utils.GetNextToTarget(_direction, _side, _force_migration));
			_target = transform.localPosition;
			return;
		}
		base.StartSitting();
	}

	//--------------------------------------------------------
	// moving
	//--------------------------------------------------------
	protected void MoveTowards(float delta)
	{
		transform.localPosition = Vector2.MoveTowards(transform.localPosition, _target, delta);
	}

	/// <summary>
	/// Moves the whole body so that the part at parts_pos comes delta nearer to target.
	/// </summary>
	protected void DoMoveTowardsForParts(Vector2 parts_pos, Vector2 target, float delta)
	{
		Vector2 next = Vector2.MoveTowards(parts_pos, target, delta);
		transform.localPosition = (Vector2)transform.localPosition + (next - parts_pos);
	}

	/// <summary>
	/// A scratch stops the walk where it is; the walk goes on when it ends.
	/// </summary>
	protected virtual bool IsValidMove()
	{
		return !_on_walk_scratch;
	}

	protected bool IsMove()
	{
		return _state == eSTATE.WALK || _state == eSTATE.RUN || _state == eSTATE.DASH;
	}

	protected float TargetWorldDistance(float distance)
	{
		return Vector2.Distance(Utils.InverseToWorldPosition(Vector2.zero), Utils.InverseToWorldPosition(new Vector2(distance, 0)));
	}

	Vector2 RayDirection(float angle)
	{
		return Utils.GetPosFromDistanceAndAngle(Vector2.zero, 1, angle).normalized;
	}

	/// <summary>
	/// Looks for a free heading, starting with dir/side and widening 30 degrees a step to each side;
	/// the first free one is kept in _enable_migration. False when every heading is blocked.
	/// </summary>
	protected bool ChkEnableMigration(ExObject.eDIR dir, ExObject.eSIDE side, float distance)
	{
		float angle = Utils.GetStandardAngle(dir, side);
		for (int a = 0; a <= 180; a += 30) {
			for (int s = 1; s >= -1; s -= 2) {
				Utils.sMigration m = Utils.GetMigration(angle + a * s);
				if (!ChkCollision(distance, 0f, m, Color.white)) {
					_enable_migration = m;
					return true;
				}
				if (a == 0 || a == 180) {
					break;
				}
			}
		}
		return false;
	}

	protected bool ChkCollisionParent(Vector3 start_pos, float dis, float angle, Color ray_color)
	{
		RaycastHit2D hit = Physics2D.Raycast(start_pos, RayDirection(angle), dis, LayerMask.GetMask("PIG", "OBSTACLE"));
		if (hit.collider != null) {
			_hindrance_obstacle = hit.collider;
			return true;
		}
		return false;
	}

	protected bool ChkInstructCollision(Vector3 start_pos, float dis, float angle, Color ray_color, int layer_mask)
	{
		return Physics2D.Raycast(start_pos, RayDirection(angle), dis, layer_mask).collider != null;
	}

	protected virtual bool ChkCollisionForSearchPath(Vector3 start_pos, float dis, float angle, Color ray_color)
	{
		return ChkCollisionParent(start_pos, dis, angle, ray_color);
	}

	/// <summary>
	/// Which way round the obstacle between the piglet and its forced target is shorter: rays fan out
	/// 15 degrees a step from the straight line, and the first free one names the screen side.
	/// IGNORE when the way is clear, or when nothing is free.
	/// </summary>
	protected ExObject.eSIDE ChkShortestPath()
	{
		if (_force_target.pos == Vector2.zero) {
			return eSIDE.IGNORE;
		}
		float angle = Utils.GetAngle(transform.localPosition, _force_target.pos);
		float dis = TargetWorldDistance(_force_target.Distance(transform.localPosition));
		Color c = Color.white;
		if (!ChkCollisionForSearchPath(transform.position, dis, angle, c)) {
			return eSIDE.IGNORE;
		}
		// Turning counter-clockwise while heading up goes round on the left.
		eSIDE ccw = Mathf.Sin(angle * Mathf.Deg2Rad) >= 0 ? eSIDE.LEFT : eSIDE.RIGHT;
		eSIDE cw = ccw == eSIDE.LEFT ? eSIDE.RIGHT : eSIDE.LEFT;
		for (int a = 15; a <= 90; a += 15) {
			if (!ChkCollisionForSearchPath(transform.position, dis, angle + a, c)) {
				return ccw;
			}
			if (!ChkCollisionForSearchPath(transform.position, dis, angle - a, c)) {
				return cw;
			}
		}
		return eSIDE.IGNORE;
	}

	/// <summary>
	/// A spot just outside the obstacle the piglet touches, on pos's side of it.
	/// </summary>
	protected Vector2 GetPosObstracle(Vector2 pos)
	{
		Vector2 center = Utils.InverseToLocalPosition(_collider_obstacle.transform.position);
		BoxCollider2D box = _collider_obstacle as BoxCollider2D;
		float r = box != null ? box.size.magnitude * 0.5f : 10f;
		return Utils.GetPosFromDistanceAndAngle(center, r + 5f, Utils.GetAngle(center, pos));
	}

	protected virtual void AvoidParent()
	{
		if (!_parent_collision || _climb || _geton_obj != null || _rolling_state != eROLLING_STATE.NONE ||
			_state == eSTATE.FEED || _state == eSTATE.SLEEP || _feed_state != eFEED_STATE.NONE) {
			return;
		}
		bool sleeping = _parent_pig._state == eSTATE.SLEEP && _parent_pig._sleep_state == eSLEEP.SLEEPING;
		bool sitting = _parent_pig._state == eSTATE.STAY && _parent_pig._stay_state == eSTAY.SITTING;
		if (sleeping || sitting) {
			// 親に触れたら登ったりじゃれたり
			if (_state == eSTATE.STAY && _stay_state == eSTAY.NORMAL && _reserved_state == eSTATE.NONE &&
				_sleep_countdown != 0 && Random.Range(0, 20) == 0) {
				StartPlayfulClimb();
			}
		}
		if (_core_collision && _parent_pig._state != eSTATE.FEED) {
			Vector2 ap = Utils.GetAvoidPosFromTarget(_parent_pig.transform.localPosition, transform.localPosition);
			transform.localPosition = new Vector2(transform.localPosition.x + ap.x, transform.localPosition.y + ap.y);
		}
	}

	/// <summary>
	/// The things around the piglet: food, holes, boxes, and raised buttons it may climb.
	/// </summary>
	protected virtual void AvoidFriends()
	{
		AvoidFood();
		AvoidHole();
		AvoidBox();
		if (_climb_button == null && _geton_obj == null && !_climb && _state == eSTATE.STAY && _stay_state == eSTAY.NORMAL && IsMasterGeton()) {
			for (int i = 0; i < _collision_status_list.Count; i++) {
				Table t = (Table)_collision_status_list[i];
				if (t.running && t._table_state == Table.eTABLE_STATE.CONVEX && t._box_collider.OverlapPoint(PartsWorldPos(ePARTS.NOSE)) && Random.Range(0, 10) == 0) {
					StartGetOn(t);
					_climb_button = t;
					break;
				}
			}
		}
	}

	protected virtual bool ChkCoreCollision()
	{
		return _core.IsTouching(_parent_pig._core_collider);
	}

	//--------------------------------------------------------
	// rolling
	//--------------------------------------------------------
	/// <summary>
	/// A push within 30 degrees of the body axis (from behind or ahead) moves no side; otherwise the
	/// side it pushes to, LEFT when it comes round counter-clockwise from the heading.
	/// </summary>
	protected ExObject.eSIDE GetPushedTo(float angle)
	{
		float delta = Mathf.DeltaAngle(Utils.GetStandardAngle(_direction, _side), angle);
		if (delta > 30f && delta < 150f) {
			return eSIDE.LEFT;
		}
		if (delta < -30f && delta > -150f) {
			return eSIDE.RIGHT;
		}
		return eSIDE.IGNORE;
	}

	/// <summary>
	/// A push along the heading (within 45 degrees) tumbles the piglet forward.
	/// </summary>
	protected bool IsRollingForward(float angle)
	{
		return Mathf.Abs(Mathf.DeltaAngle(Utils.GetStandardAngle(_direction, _side), angle)) < 45f;
	}

	/// <summary>
	/// dirs: [0] the animation direction, [1] and [2] the directions the roll bends between; [0] IGNORE
	/// means a straight roll. rolling_side is set when the bend ends on the other side.
	/// </summary>
	protected bool IsPossibleToRolling(ExObject.eSIDE rolling_to, out ExObject.eDIR[] dirs, out bool rolling_side)
	{
		dirs = new ExObject.eDIR[] { eDIR.IGNORE, eDIR.IGNORE, eDIR.IGNORE };
		rolling_side = false;
		if (rolling_to == eSIDE.IGNORE) {
			return false;
		}
		float angle = Utils.GetStandardAngle(_direction, _side) + (rolling_to == eSIDE.LEFT ? 45f : -45f);
		Utils.sMigration m = Utils.GetMigration(angle);
		if (m.dir == _direction) {
			return false;
		}
		dirs[0] = _direction;
		dirs[1] = _direction;
		dirs[2] = m.dir;
		rolling_side = m.side != _side && m.dir != eDIR.UPWARD && m.dir != eDIR.DOWNWARD;
		return true;
	}

	//--------------------------------------------------------
	// scratching, play
	//--------------------------------------------------------
	protected bool IsPossibleToScratch(eFACE_DIR face_dir)
	{
		return face_dir == eFACE_DIR.FRONT && !_climb && _climb_button == null && _geton_obj == null &&
			d.IsMaster(DATA_ID, (int)eMASTER.SIT_SCRATCH, 0) && Random.Range(0, 8) == 0;
	}

	protected void BetweenDoScratch()
	{
		SetScratchAnimation(Random.Range(0, 2) == 0 ? eSIDE.LEFT : eSIDE.RIGHT);
	}

	protected void DoPlayfulTurn()
	{
		Utils.sMigration m = Utils.GetNextTo(this, _direction, _side, _prev_direction);
		SetDirection(m.dir, m.side);
		_angle = Utils.GetStandardAngle(_direction, _side);
		_target = transform.localPosition;
		SetPlayfulTurnAnimation(_direction, _prev_direction, _side);
		Utils.TurnTo(_prev_side, transform);
	}

	protected bool IsPlaymate(StateObject obj)
	{
		return obj == _geton_obj || obj == _playful_obj;
	}

	/// <summary>
	/// The ride is linked both ways: the ridden object's _geton_obj names its rider.
	/// </summary>
	protected void SetGetonObj(StateObject obj)
	{
		InitGetonObj();
		_geton_obj = obj;
		obj._geton_obj = this;
	}

	/// <summary>
	/// A rider letting go frees its mount too; a mount letting go leaves a piglet still on it
	/// its own link, and that piglet gets off by itself.
	/// </summary>
	protected void InitGetonObj()
	{
		if (_geton_obj != null && _geton_obj._geton_obj == this && !IsGettingOn(_geton_obj as LittlePig)) {
			_geton_obj._geton_obj = null;
		}
		_geton_obj = null;
	}

	static bool IsGettingOn(LittlePig lp)
	{
		return lp != null && (Tag(eSTAY.TAG_GETON, lp._stay_state) || Tag(eFEED_GO_BOOBS_STATE.TAG_GETON, lp._feed_go_boobs_state));
	}

	/// <summary>
	/// A toy or box played with names its player back; a pig keeps its own partner.
	/// </summary>
	protected void SetPlayfulObj(StateObject obj)
	{
		_playful_obj = obj;
		if (!(obj is Pig)) {
			obj._playful_obj = this;
		}
	}

	protected void InitPlayfulObj()
	{
		if (_playful_obj != null && _playful_obj._playful_obj == this) {
			_playful_obj._playful_obj = null;
		}
		_playful_obj = null;
	}

	protected void SetPrevState()
	{
		if (_state != eSTATE.TURN) {
			_prev_state = _state;
		}
	}

	protected void StartPlayfulEachOther(LittlePig other)
	{
		_on_walk_scratch = false;
		SetPrevState();
		_state = eSTATE.STAY;
		_stay_state = eSTAY.PLAYFUL;
		SetPlayfulObj(other);
		float angle = Utils.GetAngle(transform.localPosition, other.transform.localPosition);
		Utils.sMigration m = Utils.GetMigration(angle);
		SetDirection(m.dir, m.side);
		_angle = angle;
		_target = Utils.GetPosFromDistanceAndAngle(transform.localPosition, Mathf.Min(5f, Vector2.Distance(transform.localPosition, other.transform.localPosition) * 0.5f), angle);
		_face_dir = eFACE_DIR.FRONT;
		SetPlayfulAnimation();
		SetStayCollider();
		Utils.TurnTo(_side, transform);
	}

	protected bool StartPlayfulGrab(StateObject target)
	{
		if (!IsMasterGrab() || Random.Range(0, 3) != 0) {
			return false;
		}
		StartGrab(target, _face_dir, Random.Range(2, 10));
		return true;
	}

	protected void StartGrab(StateObject target, eFACE_DIR face_dir, int play_count)
	{
		_on_walk_scratch = false;
		SetPrevState();
		_state = eSTATE.STAY;
		_stay_state = eSTAY.GRAB_START;
		_face_dir = face_dir;
		_play_count = play_count;
		SetPlayfulObj(target);
		_target = transform.localPosition;
		SetGrabStartAnimation();
		SetStayCollider();
		Utils.TurnTo(_side, transform);
	}

	protected void StartGrabItem(StateObject item)
	{
		StartGrab(item, eFACE_DIR.FRONT, Random.Range(2, 10));
	}

	//--------------------------------------------------------
	// getting on
	//--------------------------------------------------------
	/// <summary>
	/// Climbs onto the sleeping mother, toward a spot on her back.
	/// </summary>
	protected void StartClimb()
	{
		_on_walk_scratch = false;
		SetPrevState();
		_climb = true;
		_climb_get_off = false;
		_OnStay_creep_count = 0;
		_state = eSTATE.STAY;
		_stay_state = eSTAY.GET_ON;
		_climb_target = Utils.GetPosFromDistanceAndAngle(_parent_pig.PartsPos(ePARTS.BODY), Random.Range(0, 8), Random.Range(0, 360));
		_angle = Utils.GetAngle(transform.localPosition, _climb_target);
		Utils.sMigration m = Utils.GetMigration(_angle);
		SetDirection(m.dir, m.side);
		SetGetOnAnimation();
		SetStayCollider();
		Utils.TurnTo(_side, transform);
	}

	protected void StartCreep()
	{
		_stay_state = eSTAY.CREEPING;
		if (Random.Range(0, 2) == 0) {
			SetCreepAnimation();
		}
		else {
			SetCreep2Animation();
		}
	}

	/// <summary>
	/// Starts getting off whatever the piglet is on; the way down is away from the mother when on her
	/// and straight ahead otherwise (callers may set it themselves).
	/// </summary>
	public void StartGetOff()
	{
		_geton_start = false;
		_state = eSTATE.STAY;
		if (_geton_obj == null && !_climb && _enter_box == null) {
			// Nothing left under it (its ride has gone): it is off at once.
			_stay_state = eSTAY.NORMAL;
			SetPartsHideDefault();
			SetNextBehavior();
			return;
		}
		_stay_state = eSTAY.GET_OFF;
		if (_climb) {
			_climb_target = Utils.GetPosFromDistanceAndAngle(transform.localPosition, 100.0f, Utils.GetParentSleepAvoidAngle(_parent_pig, transform.position));
		}
		else {
			_target = Utils.GetPosFromDistanceAndAngle(transform.localPosition, 50.0f, Utils.GetStandardAngle(_direction, _side));
		}
		SetGetOffAnimation();
		SetStayCollider();
	}

	protected void StartGetOn(StateObject target)
	{
		_on_walk_scratch = false;
		SetPrevState();
		_state = eSTATE.STAY;
		_stay_state = eSTAY.GET_ON;
		_geton_start = true;
		_OnStay_creep_count = 0;
		SetGetonObj(target);
		// Leaving a box it sits in, the piglet keeps its heading.
		if (target != _enter_box || _enter_state != eENTER_STATE.EXIT) {
			_angle = Utils.GetAngle(transform.localPosition, target.LocalPosition());
			Utils.sMigration m = Utils.GetMigration(_angle);
			SetDirection(m.dir, m.side);
		}
		SetGetOnAnimation();
		SetStayCollider();
		Utils.TurnTo(_side, transform);
	}

	/// <summary>
	/// Where the body goes so that the nose lands on the forced target (a teat).
	/// </summary>
	Vector2 NoseOnForceTarget()
	{
		return _force_target.pos - ((Vector2)PartsPos(ePARTS.NOSE) - (Vector2)transform.localPosition);
	}

	/// <summary>
	/// A feeding sibling holds the way to the teat: climb over it, the nose aimed at the teat (OnDash runs OnDashGetOn).
	/// </summary>
	protected void StartGetOnOtherFeed(LittlePig other)
	{
		SetPrevState();
		_state = eSTATE.DASH;
		_feed_go_boobs_state = eFEED_GO_BOOBS_STATE.GETON;
		SetGetonObj(other);
		_target = NoseOnForceTarget();
		SetGetOnAnimation();
		SetStayCollider();
		Utils.TurnTo(_side, transform);
	}

	protected void StartCreepOtherFeed()
	{
		_feed_go_boobs_state = eFEED_GO_BOOBS_STATE.CREEPING;
		SetCreepAnimation();
	}

	protected void StartGetOffOtherFeed()
	{
		_feed_go_boobs_state = eFEED_GO_BOOBS_STATE.GETOFF;
		SetGetOffAnimation();
	}

	//--------------------------------------------------------
	// parts and feelings
	//--------------------------------------------------------
	protected void SetPartsHideFeed()
	{
		SetPartsActive(_sprite, ePARTS.BODY, true, true);
		SetPartsActive(_upper_sprite, ePARTS.BODY, false, true);
	}

	protected void SetPartsHideForeBody()
	{
		SetPartsActive(_upper_sprite, ePARTS.SHOULDER, false, true);
	}

	protected void SetPartsVisibleAll()
	{
		SetPartsActive(_sprite, ePARTS.BODY, true, true);
		SetPartsActive(_upper_sprite, ePARTS.BODY, true, true);
	}

	protected virtual void SetPartsHideLookin()
	{
		SetPartsActive(_sprite, ePARTS.BODY, false, true);
		SetPartsActive(_upper_sprite, ePARTS.BODY, true, true);
	}

	/// <summary>
	/// A heart for target kind a, with a 1-in-b chance, while no bubble shows.
	/// </summary>
	protected void SetFeelingHeart(int a, int b)
	{
		if (!_feelings._visible && Random.Range(0, b) == 0) {
			_feelings.FeelingsGood(_direction, (eFEELING_TARGET)a, 1.0f);
		}
	}

	/// <summary>
	/// Asks for milk (1 in 5) while the mother has some; true when the bubble was shown.
	/// </summary>
	protected bool SetFeelingMilk()
	{
		if (_feelings._visible || d.milk == 0 || Random.Range(0, 5) != 0) {
			return false;
		}
		_feelings.FeelingsHungry(_direction, (eFEELING_TARGET)2, 1.0f, Data.eFOOD_TYPE.NONE);
		return true;
	}

	//--------------------------------------------------------
	// small helpers
	//--------------------------------------------------------
	protected void Log2(string msg)
	{
		Log(msg);
	}

	private void _log_4(string msg)
	{
		if (no == _debug_chk_log_no) {
			Log(msg);
		}
	}

	protected void AnimationStop()
	{
		_sprite.AnimationStop();
		_upper_sprite.AnimationStop();
		_shadow.AnimationStop();
		_upper_shadow.AnimationStop();
	}

	protected void SetWalkAnimation(ExObject.eDIR dir, eFACE_DIR face_dir, int initial_frame)
	{
		SetWalkAnimation(dir, face_dir, initial_frame, 0);
	}
}
