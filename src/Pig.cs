/*
 * Drives a pig character: choosing its next behaviour, moving it inside the play area, turning,
 * sitting and sleeping, and playing SpriteStudio animations whose names are built from state keys.
 * SetNextBehavior takes a state from GetNextState, which gives a reserved state or STAY, and calls
 * the matching Start method. Each Start method sets _state, _target and _play_count, then calls
 * virtual animation and collider hooks that subclasses fill in. The faces each motion may show
 * come from items mastered in the shared save data d. When the current face does not fit a motion,
 * AdjustFace has the pig stand and turn its head first. A forced target bends moves and turns
 * toward it, and the play area limits shorten move distances.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Library_SpriteStudio;

public class Pig : StateObject
{
	/// <summary>
	/// Each name, in lower case, is a part name looked up on the sprite by PartsID and Part; for
	/// example NOSE_TOP becomes "nose_top".
	/// </summary>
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

	/// <summary>
	/// The phases OnSleep moves through, in this order.
	/// </summary>
	public enum eSLEEP
	{
		SLEEP_TO,
		SLEEPING,
		WAKEUP,
	}

	/// <summary>
	/// TRACKING_FORCE follows on as 0x1001, so both tracking values share the 0x1000 group, apart
	/// from the low values.
	/// </summary>
	public enum eSUB_STATE
	{
		NORMAL = 0,
		EXCITING = 1,
		AVOID = 2,
		TAG_TRAKING = 0x1000,
		TRACKING_FORCE,
	}

	public const int NO_IGNORE = 9999;
	/// <summary>
	/// Static, so every pig shares one loaded copy of the save data.
	/// </summary>
	public static Data d;
	/// <summary>
	/// The save path that d was loaded from; Awake reloads d when Data._save_path no longer matches
	/// it.
	/// </summary>
	static string _d_path;

	/// <summary>
	/// Compares the high 4 bits of val with tag, as ParentPig.Tag does for eFEED.
	/// </summary>
	public static bool Tag(ExObject.eSTAY tag, ExObject.eSTAY val)
	{
		// Example: a val of 0x1234 masks to 0x1000, so it matches a tag of 0x1000 but not a tag of
		// 0x1234.
		return (int)tag == (0xF000 & (int)val);
	}

	// Master item numbers in the save data (d.IsMaster(DATA_ID, item, face id)). The _UP/_FR/_DW
	// suffix names the face group: looking up, front or down.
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
	/// <summary>
	/// These three are private, so subclasses can set them only through SetDataID.
	/// </summary>
	int STUP_FR;
	int RUN_UP;
	int SLEEP;

	/// <summary>
	/// Order: data id, direction level, stand up/front/down, walk up/front/down, run up/front,
	/// sitting front/up, sleep, food.
	/// </summary>
	protected void SetDataID(int data_id, int dir_lv, int stup_up, int stup_fr, int stup_dw, int walk_up, int walk_fr, int walk_dw, int run_up, int run_fr, int sitting_fr, int sitting_up, int sleep, int food)
	{
		// Passing -1 for an item turns that face group off, because FacePattern skips negative
		// items.
		DATA_ID = data_id;
		DIR_LV = dir_lv;
		STUP_UP = stup_up;
		STUP_FR = stup_fr;
		STUP_DW = stup_dw;
		WALK_UP = walk_up;
		WALK_FR = walk_fr;
		WALK_DW = walk_dw;
		RUN_UP = run_up;
		RUN_FR = run_fr;
		SITTING_FR = sitting_fr;
		SITTING_UP = sitting_up;
		SLEEP = sleep;
		FOOD = food;
	}

	protected PigManager _pm;
	protected StatusManager _sm;
	protected PlayArea _play_area = new PlayArea();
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
	/// <summary>
	/// Set by PlayFrom only for animation names containing "turn": the first frame and the last
	/// frame of the turn being played.
	/// </summary>
	protected int _start_frame;
	protected int _end_frame;
	/// <summary>
	/// True while DisappearLoop is fading the sprites in _fade_sprites back in.
	/// </summary>
	protected bool _disappear_run;
	public ExObject.eDIR _direction;
	public ExObject.eSIDE _side;
	/// <summary>
	/// Written by SetDirection; TurnAdjustFaceDir puts these values back into _direction and _side.
	/// </summary>
	protected ExObject.eDIR _prev_direction;
	protected ExObject.eSIDE _prev_side;
	/// <summary>
	/// The state before the current move or turn; Move and StartTurn leave it alone while the pig
	/// is turning, so it still names the state before the turn.
	/// </summary>
	protected ExObject.eSTATE _prev_state;
	/// <summary>
	/// GetNextState returns this state once, then resets it to NONE.
	/// </summary>
	protected ExObject.eSTATE _reserved_state;
	protected Pig.eSUB_STATE _sub_state;
	public Pig.eSLEEP _sleep_state;
	public eSLEEP_POSE _sleep_pose;
	protected eFACE_DIR _face_dir;
	/// <summary>
	/// The face that a head turn in progress ends on; OnTurnSetFaceDir copies it into _face_dir.
	/// MAX means no head turn is pending.
	/// </summary>
	protected eFACE_DIR _to_face_dir = eFACE_DIR.MAX;
	/// <summary>
	/// FRONT marks a walk, run or sitting that first had to turn the head to the front; MAX means
	/// nothing is waiting.
	/// </summary>
	protected eFACE_DIR _adjust_walk_face_dir = eFACE_DIR.MAX;
	protected eFACE_DIR _adjust_run_face_dir = eFACE_DIR.MAX;
	protected eFACE_DIR _adjust_sitting_face_dir = eFACE_DIR.MAX;
	/// <summary>
	/// A turn held back until a head turn ends. A dir of IGNORE means none; StartTurn clears it and
	/// TurnAdjustFaceDir fills it.
	/// </summary>
	protected Utils.sMigration _adjust_turn_migration = new Utils.sMigration { dir = ExObject.eDIR.IGNORE, side = ExObject.eSIDE.LEFT };
	public float _angle;
	/// <summary>
	/// Where the current move ends; stays and sittings set it to the current position so the pig
	/// does not move.
	/// </summary>
	protected Vector2 _target;
	protected bool _target_over;
	protected bool _backward;
	protected float _walk_speed;
	protected float _tracking_walk_speed = 1;
	/// <summary>
	/// Loops left in the current stay, sitting or sleep.
	/// </summary>
	public int _play_count;
	/// <summary>
	/// A pos of Vector2.zero means there is no forced target; every method here tests it that way.
	/// </summary>
	protected ForceTarget _force_target = new ForceTarget();
	protected ExObject.eSIDE _impossible_to_turn = ExObject.eSIDE.IGNORE;
	protected bool _hiber_to_stand;
	protected bool _is_first_sitting;
	protected Data.eFOOD_TYPE _expect_food = Data.eFOOD_TYPE.NONE;
	/// <summary>
	/// The local position at Awake.
	/// </summary>
	protected Vector2 _default_pos;
	protected Vector2 _prev_position;
	protected bool _init;
	/// <summary>
	/// Log writes only while this is set.
	/// </summary>
	protected bool _debug;
	protected Vector2 _debug_target;
	protected ExObject.eDIR _debug_migration_dir;
	protected ExObject.eSIDE _debug_migration_side;
	protected Boobs.ePOS _debug_migration_boobs;
	protected Utils.ePURPOSE _debug_purpose;

	// Faces each motion may show, from the mastered items (Create*FacePattern).
	List<eFACE_DIR> _stay_face = new List<eFACE_DIR> { eFACE_DIR.FRONT };
	List<eFACE_DIR> _walk_face = new List<eFACE_DIR> { eFACE_DIR.FRONT };
	List<eFACE_DIR> _run_face = new List<eFACE_DIR> { eFACE_DIR.FRONT };
	List<eFACE_DIR> _sitting_face = new List<eFACE_DIR> { eFACE_DIR.FRONT };
	// The state GetNextState chose; StartMoving runs for a RUN or DASH choice.
	ExObject.eSTATE _next_state;
	// Sprites made transparent, faded in again by DisappearLoop after SetAppear.
	List<Script_SpriteStudio_Root> _fade_sprites = new List<Script_SpriteStudio_Root>();
	/// <summary>
	/// Current fade alpha, from 0 up to 1.
	/// </summary>
	float _fade_alpha;

	/// <summary>
	/// Engine message: finds the view, the manager and the save data, then the pig's own parts.
	/// </summary>
	void Awake()
	{
		Utils._view_obj = GameObject.Find("Character/Camera/View").transform;
		_pm = GameObject.Find("PigManager").GetComponent<PigManager>();
		// The first pig loads the data, and later pigs reuse it unless the save path has changed
		// since the last load.
		if (d == null || Data._save_path != _d_path) {
			d = Data.Load();
			_d_path = Data._save_path;
		}
		_sm = _pm._status;
		// The object needs at least two AudioSources, in component order: the first plays actions
		// and the second plays oinks.
		AudioSource[] audio = gameObject.GetComponents<AudioSource>();
		_audio_action = audio[0];
		_audio_oink = audio[1];
		_lower = transform.Find("lower").gameObject;
		_AREA_LIMIT_L_TOP = GameObject.Find("Character/Camera/View/AREA_LIMIT_L_TOP");
		_AREA_LIMIT_R_BOTTOM = GameObject.Find("Character/Camera/View/AREA_LIMIT_R_BOTTOM");
		_default_pos = transform.localPosition;
		// Uses the virtual speed (50 in this class) before Init, so subclass setup already sees
		// the walk speed.
		_walk_speed = SetWalkSpeed();
		// Runs last, so overrides can rely on everything set above.
		Init();
	}

	protected void Log(object msg)
	{
		if (_debug) {
			Debug.Log(gameObject.name + ": " + msg);
		}
	}

	/// <summary>
	/// Oinks with clip number Random.Range(a, b): 0 is _clip_oink, others "se/oink_n". c = 1 resets
	/// the pitch. Silent unless volume is 1.
	/// </summary>
	protected void PlayOink(int a, int b, int c)
	{
		if (d.volume == 1) {
			// The int Random.Range leaves out b: with (0, 3), n is 0, 1 or 2, and only 0 uses
			// _clip_oink.
			int n = Random.Range(a, b);
			_audio_oink.clip = n == 0 ? _clip_oink : (AudioClip)Resources.Load("se/oink_" + n);
			// Any other c keeps whatever pitch was set before.
			if (c == 1) {
				_audio_oink.pitch = 1;
			}
			_audio_oink.Play();
		}
	}

	protected void StopOink()
	{
		_audio_oink.Stop();
	}

	protected virtual void PlayActionSound(AudioClip clip, float pitch)
	{
		if (d.volume == 1) {
			// Stopping first makes the new clip start from its beginning with the new pitch, even
			// if it is the same clip.
			_audio_action.Stop();
			_audio_action.pitch = pitch;
			_audio_action.clip = clip;
			_audio_action.Play();
		}
	}

	public virtual void StopActionSound()
	{
		_audio_action.Stop();
	}

	/// <summary>
	/// The part objects under the sprite root at path (from the pig's parent), in child order.
	/// </summary>
	protected GameObject[] GetSpriteStudioParts(string path)
	{
		// The root is searched from the pig's parent, not from the pig, and the path must exist
		// there.
		Transform root = transform.parent.Find(path);
		GameObject[] parts = new GameObject[root.childCount];
		for (int i = 0; i < parts.Length; i++) {
			parts[i] = root.GetChild(i).gameObject;
		}
		return parts;
	}

	static int PartsID(Script_SpriteStudio_Root sprite, Pig.ePARTS parts)
	{
		return sprite.IDGetParts(parts.ToString().ToLower());
	}

	protected void SetPartsActive(Script_SpriteStudio_Root sprite, Pig.ePARTS parts, bool a, bool b)
	{
		// HideSetForce takes a hide flag, so a is negated: passing true for a shows the part.
		sprite.HideSetForce(PartsID(sprite, parts), !a, b);
	}

	/// <summary>
	/// Every part of the body layers shown again.
	/// </summary>
	protected void SetPartsHideDefault()
	{
		foreach (Script_SpriteStudio_Root s in new[] { _sprite, _upper_sprite }) {
			// Each of the 11 ePARTS values is shown on both the body layer and the upper layer.
			foreach (Pig.ePARTS p in System.Enum.GetValues(typeof(Pig.ePARTS))) {
				SetPartsActive(s, p, true, true);
			}
		}
	}

	Transform Part(Pig.ePARTS parts)
	{
		// Transform.Find with a plain name searches only the direct children of the sprite's
		// transform.
		return _sprite.transform.Find(parts.ToString().ToLower());
	}

	/// <summary>
	/// A part's position in the view's local space, the space of transform.localPosition.
	/// </summary>
	public Vector3 PartsPos(Pig.ePARTS parts)
	{
		return Utils.InverseToLocalPosition(Part(parts).position);
	}

	protected Vector3 PartsWorldPos(Pig.ePARTS parts)
	{
		return Part(parts).position;
	}

	/// <summary>
	/// Moves the pig so that the part, not its origin, goes toward the forced target.
	/// </summary>
	protected void MoveTowardsForParts(Pig.ePARTS parts, float speed)
	{
		Vector2 p = PartsPos(parts);
		// Example: part at (0,0), target at (10,0), speed 3 gives a move of (3,0). The whole pig
		// shifts by that amount, so the part arrives at (3,0) and keeps its offset from the
		// origin.
		Vector2 move = Vector2.MoveTowards(p, _force_target.pos, speed) - p;
		// Adding the move as a Vector2 sets z to 0.
		transform.localPosition = (Vector2)transform.localPosition + move;
	}

	List<eFACE_DIR> FacePattern(int item_up, int item_fr, int item_dw)
	{
		// FRONT is always in the list whatever was mastered, so RandomFace never receives an empty
		// list.
		var list = new List<eFACE_DIR> { eFACE_DIR.FRONT };
		for (eFACE_DIR f = eFACE_DIR.FRONT_L; f < eFACE_DIR.MAX; f++) {
			// The face order is relied on here: faces before UP use the front item, faces from UP
			// up to DOWN use the up item, and faces from DOWN onward use the down item.
			int item = f < eFACE_DIR.UP ? item_fr : (f < eFACE_DIR.DOWN ? item_up : item_dw);
			// For run and sitting, the down item is -1, so down faces are never added.
			if (item >= 0 && d.IsMaster(DATA_ID, item, d.FaceToID(f))) {
				list.Add(f);
			}
		}
		return list;
	}

	protected void CreateStayFacePattern()
	{
		_stay_face = FacePattern(STUP_UP, STUP_FR, STUP_DW);
	}

	protected void CreateWalkFacePattern()
	{
		_walk_face = FacePattern(WALK_UP, WALK_FR, WALK_DW);
	}

	protected void CreateRunFacePattern()
	{
		_run_face = FacePattern(RUN_UP, RUN_FR, -1);
	}

	protected void CreateSittingFacePattern()
	{
		_sitting_face = FacePattern(SITTING_UP, SITTING_FR, -1);
	}

	static eFACE_DIR RandomFace(List<eFACE_DIR> faces)
	{
		// The upper bound is left out, so every index from 0 to Count - 1 can be picked.
		return faces[Random.Range(0, faces.Count)];
	}

	/// <summary>
	/// While standing, one loop in three picks another face from the stay pattern. MAX keeps the
	/// face.
	/// </summary>
	protected virtual eFACE_DIR SetStayNextFaceDir(eFACE_DIR now)
	{
		// Random.Range(0, 3) is 0 one time in three. Picking the current face also gives MAX, so
		// with three faces the face changes 1/3 x 2/3 = 2/9 of the time.
		eFACE_DIR next = Random.Range(0, 3) == 0 ? RandomFace(_stay_face) : eFACE_DIR.MAX;
		return next == now ? eFACE_DIR.MAX : next;
	}

	protected eFACE_DIR SetSittingNextFaceDir(eFACE_DIR now)
	{
		// Unlike the stay, keeping the face returns now itself rather than MAX.
		return Random.Range(0, 3) == 0 ? RandomFace(_sitting_face) : now;
	}

	/// <summary>
	/// A face change just played keeps this cycle; otherwise one cycle in four turns the head.
	/// </summary>
	protected eFACE_DIR SetWalkNextFaceDir(eFACE_DIR next)
	{
		if (next != eFACE_DIR.MAX || Random.Range(0, 4) != 0) {
			return eFACE_DIR.MAX;
		}
		// The pick may be the current face.
		return RandomFace(_walk_face);
	}

	protected eFACE_DIR SetRunNextFaceDir()
	{
		// One time in four a face is picked; it may be the current one.
		return Random.Range(0, 4) == 0 ? RandomFace(_run_face) : eFACE_DIR.MAX;
	}

	/// <summary>
	/// Turns are played with the head to the front.
	/// </summary>
	protected eFACE_DIR GetTurnFaceDir(ExObject.eDIR prev_dir, ExObject.eDIR dir, ExObject.eSIDE side)
	{
		return eFACE_DIR.FRONT;
	}

	/// <summary>
	/// A head not in the turn's face first turns there while standing: the direction goes back to
	/// the one before the turn, and the turn waits in _adjust_turn_migration for the stay to end.
	/// </summary>
	protected bool TurnAdjustFaceDir(ExObject.eSTATE prev)
	{
		// GetTurnFaceDir gives FRONT, so any head not already at the front is adjusted before the
		// turn.
		eFACE_DIR to = GetTurnFaceDir(_prev_direction, _direction, _side);
		// The head already matches, so the caller goes on with the turn animation.
		if (_face_dir == to) {
			return false;
		}
		// SetDirection has already replaced _direction and _side with the new heading, so that
		// heading is saved before it is rolled back.
		Utils.sMigration m = new Utils.sMigration { dir = _direction, side = _side };
		// The stay plays in the old heading, because the body has not turned yet.
		_direction = _prev_direction;
		_side = _prev_side;
		AdjustFace(to);
		_adjust_turn_migration = m;
		return true;
	}

	protected void OnTurnSetFaceDir()
	{
		// Commits a head turn at its end; with MAX the face stays as it is.
		if (_to_face_dir != eFACE_DIR.MAX) {
			_face_dir = _to_face_dir;
			_to_face_dir = eFACE_DIR.MAX;
		}
	}

	// Stands and turns the head to face; the stay's last loop then starts the pending action.
	void AdjustFace(eFACE_DIR face)
	{
		_state = ExObject.eSTATE.STAY;
		_stay_state = ExObject.eSTAY.NORMAL;
		// The target is the current position, so the pig does not move while it turns its head.
		_target = transform.localPosition;
		// Zero loops are counted here, unlike the 2..5 that StartStay sets.
		_play_count = 0;
		_to_face_dir = face;
		// Plays from the current face to the new one; _face_dir changes only later, through
		// OnTurnSetFaceDir.
		SetStayChgAnimation(_direction, _face_dir, face);
		SetStayCollider();
	}

	protected void SetDirection(ExObject.eDIR dir, ExObject.eSIDE side)
	{
		// Keeps the old heading so TurnAdjustFaceDir can roll back to it and turn animations know
		// both ends.
		_prev_direction = _direction;
		_prev_side = _side;
		_direction = dir;
		_side = side;
	}

	/// <summary>
	/// The distance, no farther than the forced target, halved until a target along _angle stays
	/// inside the play area (when the pig is inside it).
	/// </summary>
	protected float TargetDistance(float distance)
	{
		Vector2 pos = transform.localPosition;
		if (_force_target.pos != Vector2.zero) {
			// The step is never longer than the remaining distance to the forced target.
			distance = Mathf.Min(distance, _force_target.Distance(pos));
		}
		// Example: 40 whose end lands outside the area but 20 inside gives 20. A pig already
		// outside keeps the full distance. The loop stops once the distance is 1 or less, so 1.5
		// becomes 0.75 even if that end is still outside.
		while (distance > 1 && InArea(pos, 0) && !InArea(Utils.GetPosFromDistanceAndAngle(pos, distance, _angle), 0)) {
			distance *= 0.5f;
		}
		return distance;
	}

	bool InArea(Vector2 p, float margin)
	{
		Vector2 lt = _AREA_LIMIT_L_TOP.transform.localPosition;
		Vector2 rb = _AREA_LIMIT_R_BOTTOM.transform.localPosition;
		// Top has the larger y, so y must lie between rb.y and lt.y. A positive margin shrinks the
		// box: lt (-100,80), rb (100,-80) and margin 10 allow x from -90 to 90 and y from -70 to
		// 70.
		return p.x >= lt.x + margin && p.x <= rb.x - margin && p.y <= lt.y - margin && p.y >= rb.y + margin;
	}

	public virtual bool IsFitScreen()
	{
		return InArea(transform.localPosition, 0);
	}

	/// <summary>
	/// The middle of the play area.
	/// </summary>
	protected virtual Vector2 GetFitScreenTarget()
	{
		// Example: lt (-100,100) and rb (60,-20) give (-20,40).
		return ((Vector2)_AREA_LIMIT_L_TOP.transform.localPosition + (Vector2)_AREA_LIMIT_R_BOTTOM.transform.localPosition) * 0.5f;
	}

	/// <summary>
	/// Heads for the forced target: moves straight when facing it or within 20, otherwise turns a
	/// step toward it.
	/// </summary>
	protected virtual void ContinueGotoScreen()
	{
		// m is the heading that points toward the target.
		Utils.sMigration m = _force_target.GetMigration(transform.localPosition);
		if ((_direction == m.dir && _side == m.side) || 20 > _force_target.Distance(transform.localPosition)) {
			_angle = Utils.GetAngle(transform.localPosition, _force_target.pos);
			// The int Random.Range gives 10..24, which TargetDistance may then shorten.
			float distance = TargetDistance(Random.Range(10, 25));
			_target = Utils.GetPosFromDistanceAndAngle(transform.localPosition, distance, _angle);
			// StartMoving chooses walking or running from _next_state.
			StartMoving();
		}
		else {
			// Turns one step closer to m; a later call moves once the heading matches.
			StartTurn(Utils.GetNextToTarget(_direction, _side, m));
		}
	}

	/// <summary>
	/// Picks the next state (GetNextState) and starts it. Outside the play area any choice, and with
	/// a forced target a move, heads for the target instead (ContinueGotoScreen), if walking is
	/// mastered; a stay may become sitting.
	/// </summary>
	protected void SetNextBehavior()
	{
		ExObject.eSTATE next = GetNextState();
		// Stored so that StartMoving, which ContinueGotoScreen may reach, can tell whether a run
		// was chosen.
		_next_state = next;
		_target_over = false;
		if (next == ExObject.eSTATE.SLEEP) {
			StartSleep();
		}
		else if (next == ExObject.eSTATE.FEED) {
			StartFeed();
		}
		else if (d.IsMaster(DATA_ID, WALK_FR, 0) && (next != ExObject.eSTATE.STAY && _force_target.pos != Vector2.zero || !IsFitScreen())) {
			if (_force_target.pos == Vector2.zero) {
				// With no target yet, the area's middle becomes the target, with purpose NONE.
				_force_target.Set(GetFitScreenTarget(), Utils.ePURPOSE.NONE);
			}
			ContinueGotoScreen();
		}
		else if (next == ExObject.eSTATE.WALK) {
			StartWalk();
		}
		else if (next == ExObject.eSTATE.RUN) {
			StartRun();
		}
		else if (next == ExObject.eSTATE.DASH) {
			StartDash();
		}
		else if (next == ExObject.eSTATE.TURN) {
			StartTurn(Utils.GetNextTo(this, _direction, _side, _prev_direction));
		}
		else if (IsPossibleToSitting(_face_dir)) {
			StartSitting();
		}
		else {
			StartStay(_face_dir);
		}
	}

	protected virtual ExObject.eSTATE GetNextState()
	{
		ExObject.eSTATE next = ExObject.eSTATE.STAY;
		// A reserved state is used once and then cleared.
		if (_reserved_state != ExObject.eSTATE.NONE) {
			next = _reserved_state;
			_reserved_state = ExObject.eSTATE.NONE;
		}
		return next;
	}

	protected virtual int GetStayPlayCount()
	{
		// Two to five loops, since the upper bound 6 is left out.
		return Random.Range(2, 6);
	}

	protected virtual void StartStay(eFACE_DIR from)
	{
		_state = ExObject.eSTATE.STAY;
		_stay_state = ExObject.eSTAY.NORMAL;
		// The target is the current position, so nothing moves during the stay.
		_target = transform.localPosition;
		_target_over = false;
		// Restores the base walk speed at each stay.
		_walk_speed = SetWalkSpeed();
		_play_count = GetStayPlayCount();
		// A face different from the current one plays the change animation from it to the current
		// face.
		if (from != _face_dir) {
			SetStayChgAnimation(_direction, from, _face_dir);
		}
		else {
			SetStayAnimation(_direction, _face_dir);
		}
		// Flips the transform to the current side.
		Utils.TurnTo(_side, transform);
		SetStayCollider();
	}

	/// <summary>
	/// Walks 20..59 along the heading, or up to 10 toward the forced target.
	/// </summary>
	protected void StartWalk()
	{
		if (!_walk_face.Contains(_face_dir)) {
			// A face the walk does not have makes the pig stand and turn its head to the front
			// first.
			_adjust_walk_face_dir = eFACE_DIR.FRONT;
			AdjustFace(eFACE_DIR.FRONT);
			return;
		}
		SetMoveTarget(Random.Range(20, 60));
		Move(ExObject.eSTATE.WALK);
	}

	protected void StartRun()
	{
		if (!_run_face.Contains(_face_dir)) {
			_adjust_run_face_dir = eFACE_DIR.FRONT;
			AdjustFace(eFACE_DIR.FRONT);
			return;
		}
		// 40..79, since the upper bound is left out.
		SetMoveTarget(Random.Range(40, 80));
		Move(ExObject.eSTATE.RUN);
	}

	/// <summary>
	/// A pig without a dash of its own runs (LittlePig overrides it).
	/// </summary>
	protected virtual void StartDash()
	{
		StartRun();
	}

	/// <summary>
	/// Starts walking, or running after a RUN or DASH choice, to the _target already set.
	/// </summary>
	protected void StartMoving()
	{
		// A run needs all four conditions: a RUN or DASH choice, no FOOD purpose, the run
		// mastered, and the current face in the run pattern.
		bool run = (_next_state == ExObject.eSTATE.RUN || _next_state == ExObject.eSTATE.DASH) &&
			_force_target.purpose != Utils.ePURPOSE.FOOD && IsValidRun() && _run_face.Contains(_face_dir);
		// A walk needs a walk face, so the head is set straight to FRONT, which every pattern
		// holds, with no change animation.
		if (!run && !_walk_face.Contains(_face_dir)) {
			_face_dir = eFACE_DIR.FRONT;
		}
		Move(run ? ExObject.eSTATE.RUN : ExObject.eSTATE.WALK);
	}

	void SetMoveTarget(float distance)
	{
		// Starts from the standard angle of the heading; _backward reverses it.
		_angle = Utils.GetStandardAngle(_direction, _side);
		if (_backward) {
			_angle = Utils.GetTurnAngle(_angle);
		}
		// Within 10 of the forced target, the target is used as the exact end point.
		if (_force_target.pos != Vector2.zero && 10 > _force_target.Distance(transform.localPosition)) {
			_target = _force_target.pos;
		}
		else {
			// With a forced target the step is 10, otherwise the given distance; TargetDistance
			// may shorten either. Example: 45 with a target 30 away gives min(10, 30) = 10.
			_target = Utils.GetPosFromDistanceAndAngle(transform.localPosition, TargetDistance(_force_target.pos != Vector2.zero ? 10 : distance), _angle);
		}
	}

	void Move(ExObject.eSTATE state)
	{
		// A turn does not overwrite _prev_state, so after a turn it still names the state before
		// it.
		if (_state != ExObject.eSTATE.TURN) {
			_prev_state = _state;
		}
		_state = state;
		_target_over = false;
		// Drops any pending head turn; the move keeps the current face.
		_to_face_dir = eFACE_DIR.MAX;
		Utils.TurnTo(_side, transform);
		if (state == ExObject.eSTATE.RUN) {
			SetRunAnimation(_direction, _face_dir);
			SetRunCollider();
			PlayActionSound(_clip_run, 1);
		}
		else {
			SetWalkAnimation(_direction, _face_dir, 0, 0);
			int cut = WalkEndMinusFrame();
			// When a cut applies, the walk is started again with it, replacing the uncut start
			// just above.
			if (cut > 0) {
				SetWalkAnimation(_direction, _face_dir, 0, cut);
			}
			SetWalkCollider();
			PlayActionSound(_clip_walk, 1);
		}
	}

	// A walk onto the forced target has its first cycle cut so that its last cycle ends in the step
	// before the one that reaches the target (the walk moves 0.8 x _walk_speed a second and each
	// later cycle plays whole): it then stops there instead of overshooting.
	int WalkEndMinusFrame()
	{
		// Zero unless there is a forced target and _target lies within 2 of it.
		if (_force_target.pos == Vector2.zero || 2 <= Vector2.Distance(_force_target.pos, _target)) {
			return 0;
		}
		int all = Script_SpriteStudio_Root.FRAME_COUNT;
		float rate = _sprite.RateSpeed * Script_SpriteStudio_Root.FPS * Time.deltaTime;
		// Example: distance 10, _walk_speed 50 and deltaTime 0.02 give 0.8 per step, so steps =
		// floor(9.99 / 0.8) + 1 = 13. Max makes the count at least 1.
		int steps = Mathf.Max(1, Mathf.FloorToInt((Vector2.Distance(transform.localPosition, _target) - 0.01f) / (_walk_speed * 0.8f * Time.deltaTime)) + 1);
		// With FRAME_COUNT 30 and a rate of 1 frame per update, a cycle lasts 30 updates, so first
		// = (13 - 1) % 30 + 1 = 13, and the next line cuts 30 - 13 = 17 frames.
		int first = (steps - 1) % Mathf.CeilToInt(all / rate) + 1;
		return all - Mathf.Min(all, Mathf.FloorToInt(rate * first));
	}

	/// <summary>
	/// Turns toward m, drifting 10 along the new heading (see OnTurn in the pigs).
	/// </summary>
	protected virtual void StartTurn(Utils.sMigration m)
	{
		if (_state != ExObject.eSTATE.TURN) {
			_prev_state = _state;
		}
		// A new turn replaces any turn that was waiting.
		_adjust_turn_migration.dir = ExObject.eDIR.IGNORE;
		SetDirection(m.dir, m.side);
		_angle = Utils.GetStandardAngle(_direction, _side);
		// The drift of up to 10 along the new heading is shortened by the play area and the forced
		// target.
		_target = Utils.GetPosFromDistanceAndAngle(transform.localPosition, TargetDistance(10), _angle);
		// When the head must turn first, the turn animation does not start now.
		if (TurnAdjustFaceDir(_prev_state)) {
			return;
		}
		SetTurnAnimation();
		_state = ExObject.eSTATE.TURN;
		// The sprite keeps the old side, because the turn animation plays from the old heading to
		// the new one.
		Utils.TurnTo(_prev_side, transform);
	}

	protected virtual void StartSitting()
	{
		if (!_sitting_face.Contains(_face_dir)) {
			// As with walking: stand and turn the head to the front before sitting.
			_adjust_sitting_face_dir = eFACE_DIR.FRONT;
			AdjustFace(eFACE_DIR.FRONT);
			return;
		}
		_state = ExObject.eSTATE.STAY;
		_stay_state = ExObject.eSTAY.SITTING_START;
		_target = transform.localPosition;
		_play_count = GetStayPlayCount();
		SetSittingStartAnimation();
		SetSittingCollider();
	}

	protected virtual void StartSleep()
	{
		// Unlike Move and StartTurn, _prev_state is set even when the pig is turning.
		_prev_state = _state;
		_state = ExObject.eSTATE.SLEEP;
		_sleep_state = eSLEEP.SLEEP_TO;
		// IGNORE is given as the starting pose.
		SetSleepToAnimation(eSLEEP_POSE.IGNORE);
		SetSleepToCollider();
	}

	protected virtual void StartFeed()
	{
	}

	/// <summary>
	/// Sitting or sleeping ends once its loops are used up.
	/// </summary>
	protected virtual bool IsNeedStop()
	{
		return _play_count <= 0;
	}

	/// <summary>
	/// One stay in eight sits, with a face the sitting motion has, but not on the way to an EVENT
	/// target.
	/// </summary>
	protected virtual bool IsPossibleToSitting(eFACE_DIR now)
	{
		return _sitting_face.Contains(now) && _force_target.purpose != Utils.ePURPOSE.EVENT && Random.Range(0, 8) == 0;
	}

	protected virtual bool IsPossibleToTurn(ExObject.eDIR dir, ExObject.eSIDE side, Utils.sMigration m)
	{
		return true;
	}

	protected virtual bool IsPossibleToSleep()
	{
		return true;
	}

	/// <summary>
	/// Runs at each end of a sleep animation: lying down becomes sleeping; each sleep loop uses
	/// one of _play_count (Sleeping may change the pose) until IsNeedStop, then she wakes; the
	/// wake-up ends the sleep (FinishedSleep) and the next behaviour starts.
	/// </summary>
	protected virtual void OnSleep()
	{
		// Acts only while no animation is playing, so each step runs once, after the animation
		// ends.
		if (_sprite.AnimationCheckPlay()) {
			return;
		}
		if (_sleep_state == eSLEEP.SLEEP_TO) {
			_sleep_state = eSLEEP.SLEEPING;
			SetSleepAnimation();
			SetSleepCollider();
		}
		else if (_sleep_state == eSLEEP.SLEEPING) {
			if (!IsNeedStop()) {
				// Each finished sleep loop uses one count.
				_play_count--;
				Sleeping();
				// Sleeping may move _sleep_state on, so the sleep loop is replayed only while it
				// is still SLEEPING.
				if (_sleep_state == eSLEEP.SLEEPING) {
					SetSleepAnimation();
				}
			}
			else if (IsPossibleToSleep()) {
				_sleep_state = eSLEEP.WAKEUP;
				SetWakeupAnimation();
			}
			else {
				// No loops are left, but waking is not allowed yet: another loop plays without
				// using a count, and the check runs again at its end.
				SetSleepAnimation();
			}
		}
		else {
			FinishedSleep();
			// Face, parts and shadow go back to their defaults before the next behaviour picks its
			// animation.
			_face_dir = eFACE_DIR.FRONT;
			SetPartsHideDefault();
			SetUpperShadowDefault();
			SetNextBehavior();
		}
	}

	protected virtual void Sleeping()
	{
	}

	protected virtual void FinishedSleep()
	{
	}

	protected virtual float SetWalkSpeed()
	{
		return 50;
	}

	protected virtual float SetRunSpeed()
	{
		return 70;
	}

	protected virtual bool IsValidRun()
	{
		// Checks the run front item with face id 0, as SetNextBehavior does for walking.
		return d.IsMaster(DATA_ID, RUN_FR, 0);
	}

	protected int GetFrameNow(Script_SpriteStudio_Root sprite)
	{
		return sprite.FrameNow;
	}

	protected void SetTransparent(Script_SpriteStudio_Root sprite)
	{
		// Alpha 0 with MIX hides the sprite, and the list marks it for SetAppear to fade in.
		Color c = new Color(1, 1, 1, 0);
		sprite.DataGetColorBlendOverwrite().SetOverall(KindColorOperation.MIX, ref c);
		_fade_sprites.Add(sprite);
	}

	/// <summary>
	/// Plays the appear animation once; a transparent sprite fades in through DisappearLoop.
	/// </summary>
	protected void SetAppear(Script_SpriteStudio_Root sprite)
	{
		sprite.AnimationPlay("appear", 1, 1);
		// Only sprites made transparent start the fade, and it always restarts from alpha 0.
		if (_fade_sprites.Contains(sprite)) {
			_disappear_run = true;
			_fade_alpha = 0;
		}
	}

	/// <summary>
	/// Each call raises the fade by one step (1 second in all) and returns the colour applied.
	/// </summary>
	protected virtual Color DisappearLoop()
	{
		Color c = new Color(1, 1, 1, _fade_alpha);
		if (_disappear_run) {
			// Alpha rises by deltaTime, so at deltaTime 0.02 it reaches 1 after 50 calls.
			_fade_alpha = Mathf.Min(1, _fade_alpha + Time.deltaTime);
			c.a = _fade_alpha;
			foreach (Script_SpriteStudio_Root s in _fade_sprites) {
				// At alpha 1 the operation switches to NON, which removes the blend override.
				s.DataGetColorBlendOverwrite().SetOverall(_fade_alpha < 1 ? KindColorOperation.MIX : KindColorOperation.NON, ref c);
			}
			if (_fade_alpha >= 1) {
				// Clearing the list means a later SetAppear on these sprites does not fade again.
				_fade_sprites.Clear();
				_disappear_run = false;
			}
		}
		return c;
	}

	/// <summary>
	/// The hibernation look: the sleeping loop, greyed.
	/// </summary>
	protected void SetHibernation(Script_SpriteStudio_Root sprite)
	{
		Color c = Utils.Color(128, 128, 128, 0.6f);
		sprite.DataGetColorBlendOverwrite().SetOverall(KindColorOperation.MIX, ref c);
		// Plays "hibernation_" plus the direction at half speed.
		Play(sprite, 0.5f, 0, "hibernation", _direction);
	}

	/// <summary>
	/// The upper shadow is brown on the field (MODE_1) and grey on the other tabs.
	/// </summary>
	protected void SetShadowColor(PigManager.eTAB tab)
	{
		Color c = tab == PigManager.eTAB.MODE_1 ? Utils.Color(121, 73, 45, 0.7f) : Utils.Color(90, 90, 90, 0.5f);
		_cb_upper_shadow.SetOverall(KindColorOperation.MIX, ref c);
	}

	// Plays name_key1_key2... (keys in lower case) on one sprite layer.
	void Play(Script_SpriteStudio_Root s, float speed, int times, string name, params object[] keys)
	{
		// Starts at frame 0, with no end cut and the normal style.
		PlayFrom(s, 0, 0, Script_SpriteStudio_Root.PlayStyle.NORMAL, speed, times, name, keys);
	}

	void PlayFrom(Script_SpriteStudio_Root s, int initial, int end_minus, Script_SpriteStudio_Root.PlayStyle style, float speed, int times, string name, params object[] keys)
	{
		foreach (object k in keys) {
			// Example: "stay" with keys (dir, face, 2) becomes "stay_<dir>_<face>_2", all in lower
			// case; bool keys add "_true" or "_false".
			name += "_" + k.ToString().ToLower();
		}
		// Any name containing "turn" matches, such as run_turn, feed_turn or rolling_turn_longer.
		// Example: end_minus 0 gives FRAME_COUNT - 1 as _end_frame.
		if (name.Contains("turn")) {
			_start_frame = initial;
			_end_frame = Script_SpriteStudio_Root.FRAME_COUNT - 1 - end_minus;
		}
		s.AnimationPlay(name, times, speed, initial, end_minus, style);
	}

	/// <summary>
	/// Each helper here only builds a name and passes its keys in the order they are listed.
	/// </summary>
	protected void SetStay(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, int pose, float speed, int times) { Play(s, speed, times, "stay", dir, face_dir, pose); }
	protected void SetStayChg(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR from, eFACE_DIR to, float speed, int times) { Play(s, speed, times, "stay_chg", dir, from, to); }
	protected void SetWalk(Script_SpriteStudio_Root s, int initial_frame, int end_minus_frame, ExObject.eDIR dir, eFACE_DIR face_dir, float speed, int times) { PlayFrom(s, initial_frame, end_minus_frame, Script_SpriteStudio_Root.PlayStyle.NORMAL, speed, times, "walk", dir, face_dir); }
	protected void SetWalkChg(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR from, eFACE_DIR to, float speed, int times) { Play(s, speed, times, "walk_chg", dir, from, to); }
	protected int GetWalkChgFrame(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR from, eFACE_DIR to)
	{
		// No change gives 0; otherwise the next frame, wrapping around, so with FRAME_COUNT 30,
		// frame 29 gives 0.
		return (to == eFACE_DIR.MAX || from == to) ? 0 : (GetFrameNow(s) + 1) % Script_SpriteStudio_Root.FRAME_COUNT;
	}
	protected void SetRun(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed, int times) { Play(s, speed, times, "run", dir, face_dir); }
	protected void SetRunChg(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR from, eFACE_DIR to, float speed, int times) { Play(s, speed, times, "run_chg", dir, from, to); }
	protected void SetTurn(Script_SpriteStudio_Root s, ExObject.eDIR prev_dir, ExObject.eDIR dir, ExObject.eSIDE side, eFACE_DIR face_dir, float speed) { Play(s, speed, 1, "turn", prev_dir, dir, side, face_dir); }
	protected void SetRunTurn(Script_SpriteStudio_Root s, ExObject.eDIR prev_dir, ExObject.eDIR dir, ExObject.eSIDE side, eFACE_DIR face_dir, float speed) { Play(s, speed, 1, "run_turn", prev_dir, dir, side, face_dir); }
	protected void SetParentSleep(Script_SpriteStudio_Root s, ExObject.eDIR dir, eSLEEP_POSE pose, float speed, int times) { Play(s, speed, times, "parent_sleep", dir, pose); }
	protected void SetParentSleepTo(Script_SpriteStudio_Root s, ExObject.eDIR dir, eSLEEP_POSE from, eSLEEP_POSE to, float speed) { Play(s, speed, 1, "parent_sleep_to", dir, from, to); }
	protected void SetParentWakeup(Script_SpriteStudio_Root s, ExObject.eDIR dir, eSLEEP_POSE pose, float speed) { Play(s, speed, 1, "parent_wakeup", dir, pose); }
	protected void SetParentFeed(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed, int times) { Play(s, speed, times, "parent_feed", dir); }
	protected void SetParentFeedTroubleStart(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed) { Play(s, speed, 1, "parent_feed_trouble_start", dir); }
	protected void SetParentFeedTrouble(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed) { Play(s, speed, 1, "parent_feed_trouble", dir); }
	protected void SetParentFeedTroubleEnd(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed) { Play(s, speed, 1, "parent_feed_trouble_end", dir); }
	protected void SetSittingParentStart(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed) { Play(s, speed, 1, "sitting_parent_start", dir, face_dir); }
	protected void SetSittingParentEnd(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed) { Play(s, speed, 1, "sitting_parent_end", dir, face_dir); }
	protected void SetSitting(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed, int pose) { Play(s, speed, 1, "sitting", dir, face_dir, pose); }
	protected void SetSittingChg(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR from, eFACE_DIR to, float speed) { Play(s, speed, 1, "sitting_chg", dir, from, to); }
	protected void SetSittingStart(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed) { Play(s, speed, 1, "sitting_start", dir, face_dir); }
	protected void SetSittingEnd(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed) { Play(s, speed, 1, "sitting_end", dir, face_dir); }
	protected void SetScratch(Script_SpriteStudio_Root s, ExObject.eDIR dir, ExObject.eSIDE legs, float speed) { Play(s, speed, 1, "scratch", dir, legs); }
	protected void SetLookinStart(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed) { Play(s, speed, 1, "lookin_start", dir); }
	protected void SetLookin(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed) { Play(s, speed, 1, "lookin", dir, face_dir); }
	protected void SetLookinChg(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR from, eFACE_DIR to, float speed) { Play(s, speed, 1, "lookin_chg", dir, from, to); }
	protected void SetLookinEnd(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed) { Play(s, speed, 1, "lookin_end", dir); }
	protected void SetLittlePigTurn(Script_SpriteStudio_Root s, ExObject.eDIR prev_dir, ExObject.eDIR dir, ExObject.eSIDE side, eFACE_DIR face_dir, float speed) { Play(s, speed, 1, "little_pig_turn", prev_dir, dir, side, face_dir); }
	protected void SetDash(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed, int times) { Play(s, speed, times, "dash", dir, face_dir); }
	protected void SetDashChg(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR from, eFACE_DIR to, float speed, int times) { Play(s, speed, times, "dash_chg", dir, from, to); }
	protected void SetDashTurn(Script_SpriteStudio_Root s, ExObject.eDIR prev_dir, eFACE_DIR face_dir, float speed) { Play(s, speed, 1, "dash_turn", prev_dir, face_dir); }
	protected void SetLittlePigSleep(Script_SpriteStudio_Root s, ExObject.eDIR dir, eSLEEP_POSE pose, float speed, int times) { Play(s, speed, times, "little_pig_sleep", dir, pose); }
	protected void SetLittlePigSleepTo(Script_SpriteStudio_Root s, ExObject.eDIR dir, eSLEEP_POSE pose, float speed) { Play(s, speed, 1, "little_pig_sleep_to", dir, pose); }
	protected void SetLittlePigWakeup(Script_SpriteStudio_Root s, ExObject.eDIR dir, eSLEEP_POSE pose, float speed) { Play(s, speed, 1, "little_pig_wakeup", dir, pose); }
	protected void SetStartFeed(Script_SpriteStudio_Root s, ExObject.eDIR dir, Boobs.ePOS pos, float speed) { Play(s, speed, 1, "start_feed", dir, pos); }
	protected void SetFeed(Script_SpriteStudio_Root s, ExObject.eDIR dir, Boobs.ePOS pos, float speed, int times) { Play(s, speed, times, "feed", dir, pos); }
	protected void SetFeedTurn(Script_SpriteStudio_Root s, ExObject.eDIR prev_dir, ExObject.eSIDE prev_side, ExObject.eDIR dir, ExObject.eSIDE side, Boobs.ePOS pos, float speed) { Play(s, speed, 1, "feed_turn", prev_dir, prev_side, dir, side, pos); }
	protected void SetStartFeedType(Script_SpriteStudio_Root s, ExObject.eDIR parent_dir, ExObject.eSIDE parent_side, Boobs.ePOS pos, float speed) { Play(s, speed, 1, "start_feed_type", parent_dir, parent_side, pos); }
	protected void SetFeedType(Script_SpriteStudio_Root s, ExObject.eDIR parent_dir, Boobs.ePOS pos, Boobs.eFEED_TYPE type, float speed, int times) { Play(s, speed, times, "feed_type", parent_dir, pos, type); }
	protected void SetFeedSpecific(Script_SpriteStudio_Root s, ExObject.eDIR parent_dir, Boobs.ePOS pos, float speed) { Play(s, speed, 1, "feed_specific", parent_dir, pos); }
	protected void SetFeedChg(Script_SpriteStudio_Root s, ExObject.eDIR dir, Boobs.ePOS pos, Boobs.eFEED_TYPE from, float speed) { Play(s, speed, 1, "feed_chg", dir, pos, from); }
	/// <summary>
	/// Starts at the given frame with the given play style instead of frame 0.
	/// </summary>
	protected void SetFeedPushed(Script_SpriteStudio_Root s, int frame, Script_SpriteStudio_Root.PlayStyle style, ExObject.eDIR dir, Boobs.ePOS pos, ExObject.eSIDE pushed_to, float speed) { PlayFrom(s, frame, 0, style, speed, 1, "feed_pushed", dir, pos, pushed_to); }
	protected void SetRolling(Script_SpriteStudio_Root s, ExObject.eDIR dir, ExObject.eSIDE rolling_to, float speed) { Play(s, speed, 1, "rolling", dir, rolling_to); }
	protected void SetRollingLongerStart(Script_SpriteStudio_Root s, ExObject.eDIR dir, ExObject.eSIDE rolling_to, bool creep_side, float speed) { Play(s, speed, 1, "rolling_longer_start", dir, rolling_to, creep_side); }
	protected void SetRollingLonger(Script_SpriteStudio_Root s, ExObject.eDIR dir, bool creep_side, float speed, int times) { Play(s, speed, times, "rolling_longer", dir, creep_side); }
	protected void SetRollingLongerEnd(Script_SpriteStudio_Root s, ExObject.eDIR dir, ExObject.eSIDE rolling_to, bool creep_side, float speed) { Play(s, speed, 1, "rolling_longer_end", dir, rolling_to, creep_side); }
	protected void SetRollingTurn(Script_SpriteStudio_Root s, ExObject.eDIR anim_dir, ExObject.eDIR dir_1, ExObject.eDIR dir_2, float speed) { Play(s, speed, 1, "rolling_turn", anim_dir, dir_1, dir_2); }
	protected void SetRollingTurnLongerStart(Script_SpriteStudio_Root s, ExObject.eDIR anim_dir, ExObject.eDIR dir_1, ExObject.eDIR dir_2, float speed) { Play(s, speed, 1, "rolling_turn_longer_start", anim_dir, dir_1, dir_2); }
	protected void SetRollingTurnLonger(Script_SpriteStudio_Root s, ExObject.eDIR anim_dir, ExObject.eDIR dir_1, ExObject.eDIR dir_2, float speed, int times) { Play(s, speed, times, "rolling_turn_longer", anim_dir, dir_1, dir_2); }
	protected void SetRollingTurnLongerEnd(Script_SpriteStudio_Root s, ExObject.eDIR anim_dir, ExObject.eDIR dir_1, ExObject.eDIR dir_2, float speed) { Play(s, speed, 1, "rolling_turn_longer_end", anim_dir, dir_1, dir_2); }
	protected void SetRollingSlide1(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed) { Play(s, speed, 1, "rolling_slide_1", dir); }
	protected void SetRollingSlide2(Script_SpriteStudio_Root s, ExObject.eDIR dir, ExObject.eSIDE rolling_to, float speed) { Play(s, speed, 1, "rolling_slide_2", dir, rolling_to); }
	protected void SetRollingForward(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed) { Play(s, speed, 1, "rolling_forward", dir); }
	protected void SetClouchyStart(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed) { Play(s, speed, 1, "clouchy_start", dir); }
	protected void SetClouchy(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed) { Play(s, speed, 1, "clouchy", dir); }
	protected void SetClouchyEnd(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed, bool unique_random_flag) { Play(s, speed, 1, "clouchy_end", dir, unique_random_flag); }
	protected void SetPlayful(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed, int times) { Play(s, speed, times, "playful", dir, face_dir); }
	protected void SetPlayfulTurn(Script_SpriteStudio_Root s, ExObject.eDIR dir, ExObject.eDIR prev_dir, ExObject.eSIDE side, float speed) { Play(s, speed, 1, "playful_turn", dir, prev_dir, side); }
	protected void SetPlayful2(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed, int times) { Play(s, speed, times, "playful_2", dir); }
	protected void SetPlayfulType1(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed, int times) { Play(s, speed, times, "playful_type_1", dir); }
	protected void SetPlayfulType2(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed, int times) { Play(s, speed, times, "playful_type_2", dir); }
	protected void SetJump(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed, int times) { Play(s, speed, times, "jump", dir, face_dir); }
	protected void SetJumpTurn(Script_SpriteStudio_Root s, ExObject.eDIR prev_dir, ExObject.eDIR dir, ExObject.eSIDE side, float speed) { Play(s, speed, 1, "jump_turn", prev_dir, dir, side); }
	protected void SetGrabStart(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed) { Play(s, speed, 1, "grab_start", dir, face_dir); }
	protected void SetGrab(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed) { Play(s, speed, 1, "grab", dir, face_dir); }
	protected void SetGrabWalk(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed) { Play(s, speed, 1, "grab_walk", dir, face_dir); }
	protected void SetGrabEnd(Script_SpriteStudio_Root s, ExObject.eDIR dir, eFACE_DIR face_dir, float speed) { Play(s, speed, 1, "grab_end", dir, face_dir); }
	protected void SetGetOn(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed) { Play(s, speed, 1, "get_on", dir); }
	protected void SetGetOnTurn(Script_SpriteStudio_Root s, ExObject.eDIR prev_dir, ExObject.eDIR dir, ExObject.eSIDE side, float speed) { Play(s, speed, 1, "get_on_turn", prev_dir, dir, side); }
	/// <summary>
	/// Starts at the given frame.
	/// </summary>
	protected void SetGetOffHaste(Script_SpriteStudio_Root s, int frame, ExObject.eDIR dir, float speed) { PlayFrom(s, frame, 0, Script_SpriteStudio_Root.PlayStyle.NORMAL, speed, 1, "get_off_haste", dir); }
	protected void SetCreep(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed, int times) { Play(s, speed, times, "creep", dir); }
	protected void SetCreep2(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed, int times) { Play(s, speed, times, "creep_2", dir); }
	protected void SetCreepTurn(Script_SpriteStudio_Root s, ExObject.eDIR prev_dir, ExObject.eDIR dir, ExObject.eSIDE side, float speed) { Play(s, speed, 1, "creep_turn", prev_dir, dir, side); }
	protected void SetGetOff(Script_SpriteStudio_Root s, ExObject.eDIR dir, float speed) { Play(s, speed, 1, "get_off", dir); }
	/// <summary>
	/// Awake calls Init last.
	/// </summary>
	protected virtual void Init() { }
	protected virtual void InitSpriteStudio() { }
	protected virtual void OnStay() { }
	protected virtual void OnWalk() { }
	protected virtual void OnRun() { }
	protected virtual void OnTurn() { }
	protected virtual void SetUpperShadowDefault() { }
	protected virtual void SetUpperShadowSleep() { }
	protected virtual void SetStayAnimation(ExObject.eDIR dir, eFACE_DIR face_dir) { }
	protected virtual void SetStayChgAnimation(ExObject.eDIR dir, eFACE_DIR from, eFACE_DIR to) { }
	protected virtual void SetWalkAnimation(ExObject.eDIR dir, eFACE_DIR face_dir, int initial_frame, int end_minus_frame) { }
	protected virtual void SetWalkChgAnimation(ExObject.eDIR dir, eFACE_DIR from, eFACE_DIR to) { }
	/// <summary>
	/// This three-argument virtual is separate from the sprite overload above and gives 0 unless a
	/// subclass overrides it.
	/// </summary>
	protected virtual int GetWalkChgFrame(ExObject.eDIR dir, eFACE_DIR from, eFACE_DIR to) { return 0; }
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
	protected virtual bool ChkCollision(float dis, float parent_dis, Utils.sMigration m, Color ray_color) { return false; }
	public virtual void AppearFood(Data.eFOOD_TYPE current_food, Vector2 pos) { }
	public virtual void ExitFood() { }
	/// <summary>
	/// The base pig reports none of these skills as mastered.
	/// </summary>
	public virtual bool IsMasterJump() { return false; }
	public virtual bool IsMasterGrab() { return false; }
	public virtual bool IsMasterGeton() { return false; }
	public virtual bool IsMasterRolling() { return false; }
}
