/*
 * Runs the PigManager events through the built scene. Start sets the save path and builds the
 * scene. It lets an optional callback change the scene before any frame, runs three frames, caches
 * the manager, the mother and the ten piglets, and then sets _event. RunUntil steps the engine
 * until a condition holds or the step budget is spent. The helpers read private fields through
 * Members so each piglet can be compared with its play-area slot and with the mother's position.
 * The tests then check arrival, facing, stay states, sub-states and path side.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Members;

/// <summary>The events PigManager runs (STATUS, STONE_CIRCLE, TRACKING), set on the scene's PigManager as the event screens do.</summary>
[Collection("Scene")]
public class EventTests
{
	static PigManager _pm;
	static EventParentPig _mother;
	static EventLittlePig[] _pigs;

	static void Start(PigManager.eEVENT ev, string save = null, Action built = null)
	{
		// Piglets are named LittlePig_1 to LittlePig_10, so _pigs[i] holds LittlePig_(i+1).
		const int n = 10;
		Data._save_path = save ?? TestSave.Copy();
		Scene.Build();
		// The callback runs after Build and before the first step, so a seed or a moved object is
		// in place before any pig decides anything.
		built?.Invoke();
		Engine.Run(3);
		_pm = GameObject.Find("PigManager").GetComponent<PigManager>();
		_mother = GameObject.Find("Character/Camera/View/ParentPig").GetComponent<EventParentPig>();
		_pigs = new EventLittlePig[n];
		for (int i = 0; i < n; i++)
			_pigs[i] = GameObject.Find("Character/Camera/View/LittlePig_" + (i + 1)).GetComponent<EventLittlePig>();
		// The event is set only after the three warm-up frames.
		_pm._event = ev;
	}

	/// <summary>
	/// The slot comes from the piglet's own private _play_area, keyed by its no.
	/// </summary>
	static Vector2 Slot(EventLittlePig p) => Get<PlayArea>(p, "_play_area").GetPlayPos(p.no, true);
	static float ToSlot(EventLittlePig p) => Vector2.Distance(p.transform.localPosition, Slot(p));
	/// <summary>
	/// IsFixedPos is non-public, so it is found by reflection with Instance and NonPublic and
	/// invoked on the cached mother.
	/// </summary>
	static bool MotherFixed() => (bool)typeof(ParentPig).GetMethod("IsFixedPos", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_mother, null);

	static bool RunUntil(Func<bool> done, int steps)
	{
		// The condition is tested before each step and once more at the end, so a condition met on
		// the last step still counts.
		for (int i = 0; i < steps && !done(); i++)
			Engine.Step();
		return done();
	}

	[Fact]
	public void StatusPutsEveryPigletOnItsSlotAndTheMotherOnHerSpot()
	{
		Start(PigManager.eEVENT.STATUS);
		// "On its slot" means within 3 units, the same threshold IsAdequatePosition is shown to
		// use below.
		Assert.True(RunUntil(() => MotherFixed() && Array.TrueForAll(_pigs, p => ToSlot(p) < 3), 9000),
			"mother " + _mother.transform.localPosition + " piglets off slot: " + Piglets());
	}

	static bool FacesMother(EventLittlePig p)
	{
		// Facing is judged from the slot, not the current position, and both dir and side must
		// match the migration toward her.
		Utils.sMigration m = Utils.GetMigration(Utils.GetAngle(Slot(p), _mother.transform.localPosition));
		return p._direction == m.dir && p._side == m.side;
	}

	/// <summary>
	/// This only builds the failure message: number, distance to slot, states and facing for each
	/// piglet.
	/// </summary>
	static string Piglets() => string.Join(", ", Array.ConvertAll(_pigs, p => p.no + ":" + ToSlot(p).ToString("0") + " " + p._state + "/" + p._stay_state + " " + p._direction + "/" + p._side));

	[Fact]
	public void StoneCircleSeatsTheMotherAtHerSpotAndThePigletsFacingHer()
	{
		Start(PigManager.eEVENT.STONE_CIRCLE, TestSave.Master());
		// She is moved off her spot so she has to walk back; the next line confirms she is not yet
		// fixed.
		_mother.transform.localPosition = new Vector2(90, -60);
		Assert.False(MotherFixed());
		Assert.True(RunUntil(() => _mother._stay_state == ExObject.eSTAY.SITTING && MotherFixed(), 9000), "mother " + _mother.transform.localPosition);
		// Each piglet takes its slot, turns to face her, then sits.
		Assert.True(RunUntil(() => Array.TrueForAll(_pigs, p => ToSlot(p) < 3 && p._stay_state == ExObject.eSTAY.SITTING), 9000), Piglets());
		Assert.True(Array.TrueForAll(_pigs, FacesMother), Piglets());
		// After 200 more frames she must still be sitting, so the event does not let her get up.
		Engine.Run(200);
		Assert.Equal(ExObject.eSTAY.SITTING, _mother._stay_state);
	}

	[Fact]
	public void LookinKeepsTheMotherAsleepWhileThePigletsLookInAtTheirSlots()
	{
		// With no sleepiness left she goes to her spot and sleeps; lookin runs while she is still awake.
		Data._save_path = TestSave.Master();
		var d = Data.Load();
		d.sleepiness = 0;
		d.Save();
		// The present box out of reach: a piglet inside would look out of it all through lookin.
		Start(PigManager.eEVENT.LOOKIN, Data._save_path, () => {
			// A fixed seed makes the piglets' random choices repeat from run to run.
			UnityEngine.Random.InitState(3);
			GameObject.Find("Character/Camera/View/PresentBox").transform.localPosition = new Vector2(0, -1000);
		});
		Assert.True(RunUntil(() => _mother._sleep_state == Pig.eSLEEP.SLEEPING, 1000));
		// A piglet that sat down before she slept gets up, takes its slot and looks in.
		Assert.True(RunUntil(() => _mother._sleep_state != Pig.eSLEEP.SLEEPING || Array.TrueForAll(_pigs, p => ToSlot(p) < 3 && p._stay_state == ExObject.eSTAY.LOOKIN), 6000), Piglets());
		// The wait above can also end because she woke; this check rules that out.
		Assert.Equal(Pig.eSLEEP.SLEEPING, _mother._sleep_state);
	}

	[Fact]
	public void TrackingPigletZeroFollowsTheChick()
	{
		Start(PigManager.eEVENT.TRACKING);
		var chick = GameObject.Find("Character/Camera/View/Chick_1").GetComponent<Chick>();
		Engine.Run(10);
		Vector2 start = chick.transform.localPosition;
		// The piglet first has to come within 50 of the chick within 600 steps.
		Assert.True(RunUntil(() => Vector2.Distance(_pigs[0].transform.localPosition, chick.transform.localPosition) < 50, 600));
		// The chick runs on round the route with the piglet close behind; a piglet that stops on the
		// way (climbing a sibling) catches up again.
		Assert.True(RunUntil(() => Vector2.Distance(start, chick.transform.localPosition) > 100 &&
			Vector2.Distance(_pigs[0].transform.localPosition, chick.transform.localPosition) < 60, 1000));
		// Its force target must still be marked as an event target.
		Assert.Equal(Utils.ePURPOSE.EVENT, Get<ForceTarget>(_pigs[0], "_force_target").purpose);
	}

	[Fact]
	public void ClearEventReturnsThePigletToNormalLife()
	{
		Start(PigManager.eEVENT.STATUS);
		var p = _pigs[0];
		// The sub-state is read as object and compared by name, so the test needs no enum type.
		Assert.True(RunUntil(() => Get<object>(p, "_sub_state").ToString() == "TRACKING_FORCE", 500));
		// Both the event and the piglet are cleared; for the next 600 steps the piglet must not
		// re-enter TRACKING_FORCE.
		_pm._event = PigManager.eEVENT.NONE;
		p.ClearEvent();
		for (int i = 0; i < 600; i++) {
			Assert.NotEqual("TRACKING_FORCE", Get<object>(p, "_sub_state").ToString());
			Engine.Step();
		}
		// A direction of IGNORE means no forced migration is left.
		Assert.Equal(ExObject.eDIR.IGNORE, Get<Utils.sMigration>(p, "_force_migration").dir);
	}

	[Fact]
	public void IsAdequatePositionMeansWithinThreeOfTheSlot()
	{
		Start(PigManager.eEVENT.STATUS);
		var p = _pigs[0];
		Vector2 slot = Get<PlayArea>(p, "_play_area").GetPlayPos(0, false);
		// 2.9 off counts as in position and 3.1 does not, which puts the threshold at 3.
		p.transform.localPosition = slot + new Vector2(2.9f, 0);
		Assert.True(p.IsAdequatePosition());
		p.transform.localPosition = slot + new Vector2(0, 3.1f);
		Assert.False(p.IsAdequatePosition());
	}

	[Theory]
	[InlineData(-50f, ExObject.eSIDE.LEFT)]
	[InlineData(50f, ExObject.eSIDE.RIGHT)]
	public void SearchPathWithoutAShortestPathGoesRoundTheMothersSide(float mother_x, ExObject.eSIDE side)
	{
		Start(PigManager.eEVENT.STATUS);
		var p = _pigs[0];
		// No force target: ChkShortestPath has no result.
		Get<ForceTarget>(p, "_force_target").Ignore();
		p.transform.localPosition = Get<PlayArea>(p, "_play_area").GetPlayPos(0, false) + new Vector2(0, -60);
		// The mother is 50 left or right of screen centre and the piglet 60 below its slot: -50
		// must give LEFT and +50 must give RIGHT.
		_mother.transform.localPosition = new Vector2(AreaLimit._screen_center.x + mother_x, 60);
		p.RequestSearchPath();
		Assert.Equal(side, Get<ExObject.eSIDE>(p, "_chk_collision_side"));
	}
}
