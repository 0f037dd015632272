/*
 * Sets up the piglets' behaviours directly and runs them through the engine loop. Start builds the
 * scene from the fully mastered save, runs three frames and keeps the first n piglets,
 * deactivating the rest so they take no part. Place, Nurse and Sleep write private fields and call
 * private start methods through Members to put a piglet or the mother into a chosen state.
 * RunUntil then waits for the outcome. The nested Probe subclass exposes the protected Tag and
 * GetPushedTo so their rules can be checked directly.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Members;
using PigAnimation;

/// <summary>The piglets' jobs, each run through the scene and the engine loop, then the rules under them.</summary>
[Collection("Scene")]
public class PigletTests
{
	static ParentPig _mother;
	static LittlePig[] _pigs;

	// The scene with a save where every motion is mastered, a few frames run, and only n piglets left in it.
	static void Start(int n)
	{
		Data._save_path = TestSave.Master();
		Scene.Build();
		Engine.Run(3);
		_mother = GameObject.Find("Character/Camera/View/ParentPig").GetComponent<ParentPig>();
		_pigs = new LittlePig[n];
		for (int i = 0; i < 10; i++) {
			var pig = GameObject.Find("Character/Camera/View/LittlePig_" + (i + 1));
			if (i < n) _pigs[i] = pig.GetComponent<LittlePig>();
			else pig.SetActive(false);
		}
	}

	static bool RunUntil(Func<bool> done, int steps)
	{
		// The condition is tested before each step, so a state already reached returns at once.
		for (int i = 0; i < steps; i++) {
			if (done()) return true;
			Engine.Step();
		}
		return done();
	}

	static void Place(LittlePig pig, Vector2 pos, ExObject.eDIR dir, ExObject.eSIDE side)
	{
		pig.transform.localPosition = pos;
		pig._direction = dir;
		pig._side = side;
		// The transform is turned to the side and _target set to the spot itself, so the piglet
		// stays where it is placed; StartStay then uses its current facing.
		Utils.TurnTo(side, pig.transform);
		Set(pig, "_target", pos);
		Call(pig, "StartStay", Get<eFACE_DIR>(pig, "_face_dir"));
	}

	static void Nurse()
	{
		// Her facing is set to DOWN before she starts to feed.
		Set(_mother, "_face_dir", eFACE_DIR.DOWN);
		Call(_mother, "StartFeed");
		Assert.Equal(ExObject.eSTATE.FEED, _mother._state);
	}

	static void Sleep()
	{
		Set(_mother, "_face_dir", eFACE_DIR.DOWN);
		Call(_mother, "StartSleep");
		Assert.True(RunUntil(() => _mother._sleep_state == Pig.eSLEEP.SLEEPING, 200));
		_mother._play_count = 1000;
	}

	[Fact]
	public void PigletFeedsWhileMotherNursesAndLetsGoWhenSheGetsUp()
	{
		Start(1);
		var pig = _pigs[0];
		Nurse();
		Assert.True(RunUntil(() => pig._state == ExObject.eSTATE.FEED && pig._feed_state == LittlePig.eFEED_STATE.FEEDING, 2000));
		Vector2 teat = _mother._boobs.GetBoobsCorrectPosition(Get<Boobs.ePOS>(pig, "_feed_pos"));
		// The piglet's nose top must be within 10 of the teat recorded in its _feed_pos.
		Assert.True(Vector2.Distance(pig.PartsPos(Pig.ePARTS.NOSE_TOP), teat) < 10);

		// She gets up.
		_mother._feed_state = ParentPig.eFEED.FINISH;
		// With feeding marked FINISH and the wake-up animation started, the piglet must let go
		// within 10 frames and clear its teat to IGNORE.
		Call(_mother, "SetWakeupAnimation");
		Assert.True(RunUntil(() => pig._state != ExObject.eSTATE.FEED, 10));
		Assert.Equal(LittlePig.eFEED_STATE.NONE, pig._feed_state);
		Assert.Equal(Boobs.ePOS.IGNORE, Get<Boobs.ePOS>(pig, "_feed_pos"));
	}

	[Fact]
	public void PigletTouchingTheSleepingMotherClimbsOnAndGetsOff()
	{
		Start(1);
		var pig = _pigs[0];
		Sleep();
		Vector2 m = _mother.transform.localPosition;
		bool on = false;
		// This tries up to 20 angles, 250 to 345 degrees in steps of 5, at 22 from her body,
		// facing her each time, and allows each angle 300 frames to climb.
		for (int t = 0; t < 20 && !on; t++) {
			// In front of her, facing her.
			float angle = 250 + t * 5;
			Vector2 pos = Utils.GetPosFromDistanceAndAngle(_mother.PartsPos(Pig.ePARTS.BODY), 22, angle);
			Utils.sMigration mig = Utils.GetMigration(Utils.GetAngle(pos, m));
			Place(pig, pos, mig.dir, mig.side);
			on = RunUntil(() => pig._climb, 300);
		}
		Assert.True(on);
		// Once on, it must get off again within 3000 frames.
		Assert.True(RunUntil(() => !pig._climb, 3000));
	}

	[Fact]
	public void RollingPigletRollsAndStands()
	{
		Start(1);
		var pig = _pigs[0];
		Vector2 from = pig.transform.localPosition;
		// The roll heads 90 degrees off its heading; when it ends the rolling state must be NONE
		// and the piglet at least 10 from where it began.
		Call(pig, "StartRollingHard", ExObject.eSIDE.LEFT, Utils.GetStandardAngle(pig._direction, pig._side) + 90f, LittlePig.eROLLING_STATE.ROLLING);
		Assert.Equal(ExObject.eSTATE.ROLLING, pig._state);
		Assert.True(RunUntil(() => pig._state != ExObject.eSTATE.ROLLING, 500));
		Assert.Equal(LittlePig.eROLLING_STATE.NONE, Get<LittlePig.eROLLING_STATE>(pig, "_rolling_state"));
		Assert.True(Vector2.Distance(from, pig.transform.localPosition) > 10);
	}

	[Fact]
	public void PigletEntersThePresentBoxAndComesOut()
	{
		Start(1);
		var pig = _pigs[0];
		var box = GameObject.Find("Character/Camera/View/PresentBox").GetComponent<PresentBox>();
		box.transform.localPosition = new Vector2(-150, -60);
		bool inside = false;
		for (int t = 0; t < 20 && !inside; t++) {
			// Attempts cycle x from -150 to -154, 12 below the box, facing up and left.
			Place(pig, new Vector2(-150 + t % 5, -72), ExObject.eDIR.UPWARD, ExObject.eSIDE.LEFT);
			inside = RunUntil(() => pig._stay_state == ExObject.eSTAY.LOOKIN, 400);
		}
		Assert.True(inside);
		Assert.True(Vector2.Distance(pig.transform.localPosition, box.EnterTarget(pig)) < 0.1f);
		// While it is inside, the box refuses that piglet; once it is out and off, the box accepts
		// it again.
		Assert.False(box.IsPossibleToEnter(pig));
		Assert.True(RunUntil(() => Get<PresentBox>(pig, "_enter_box") == null && !Pig.Tag(ExObject.eSTAY.TAG_GETON, pig._stay_state), 3000));
		Assert.True(box.IsPossibleToEnter(pig));
	}

	[Fact]
	public void PigletsSleepWhenTheMotherSleeps()
	{
		Start(3);
		Sleep();
		// Beside her, with her countdown run out.
		for (int i = 0; i < _pigs.Length; i++) {
			// The three piglets sit 30 from her at 200, 270 and 340 degrees, each facing her.
			Vector2 pos = Utils.GetPosFromDistanceAndAngle(_mother.transform.localPosition, 30, 200 + i * 70);
			Utils.sMigration mig = Utils.GetMigration(Utils.GetAngle(pos, _mother.transform.localPosition));
			Place(_pigs[i], pos, mig.dir, mig.side);
			_pigs[i]._sleep_countdown = 0;
		}
		Assert.True(RunUntil(() => Array.TrueForAll(_pigs, p => p._state == ExObject.eSTATE.SLEEP), 3000));
	}

	[Fact]
	public void NoTeatIsEverHeldByTwoPiglets()
	{
		Start(6);
		Nurse();
		int feeding = 0;
		for (int i = 0; i < 300; i++) {
			Engine.Step();
			var held = new System.Collections.Generic.HashSet<Boobs.ePOS>();
			foreach (var pig in _pigs)
				if (pig._state == ExObject.eSTATE.FEED) {
					// HashSet.Add returns false on a duplicate, so two feeding piglets on one teat
					// fail the test.
					Assert.True(held.Add(Get<Boobs.ePOS>(pig, "_feed_pos")));
					feeding = Math.Max(feeding, held.Count);
				}
		}
		// At least two piglets must have fed at the same time.
		Assert.True(feeding >= 2);
	}

	class Probe : LittlePig
	{
		public static bool T(eFEED_GO_BOOBS_STATE tag, eFEED_GO_BOOBS_STATE v) => Tag(tag, v);
		public ExObject.eSIDE Pushed(float angle) => GetPushedTo(angle);
	}

	[Fact]
	public void TagGroupsTheGetOnPhases()
	{
		foreach (var v in new[] { LittlePig.eFEED_GO_BOOBS_STATE.GETON, LittlePig.eFEED_GO_BOOBS_STATE.CREEPING, LittlePig.eFEED_GO_BOOBS_STATE.GETOFF })
			Assert.True(Probe.T(LittlePig.eFEED_GO_BOOBS_STATE.TAG_GETON, v));
		Assert.False(Probe.T(LittlePig.eFEED_GO_BOOBS_STATE.TAG_GETON, LittlePig.eFEED_GO_BOOBS_STATE.DIVE));
		Assert.False(Probe.T(LittlePig.eFEED_GO_BOOBS_STATE.TAG_GETON, LittlePig.eFEED_GO_BOOBS_STATE.NONE));
	}

	[Fact]
	public void GetPushedToBySideOfTheHeading()
	{
		// The scene is cleared so the probe stands alone.
		GameObject.DestroyAll();
		var p = new GameObject("probe").AddComponent<Probe>();
		p._direction = ExObject.eDIR.HORIZONTAL;
		p._side = ExObject.eSIDE.LEFT;
		float std = Utils.GetStandardAngle(p._direction, p._side);
		Assert.Equal(ExObject.eSIDE.LEFT, p.Pushed(std + 90));
		Assert.Equal(ExObject.eSIDE.RIGHT, p.Pushed(std - 90));
		// 20 degrees off the heading and straight behind both give IGNORE; ±90 degrees give LEFT
		// or RIGHT.
		Assert.Equal(ExObject.eSIDE.IGNORE, p.Pushed(std + 20));
		Assert.Equal(ExObject.eSIDE.IGNORE, p.Pushed(std + 180));
	}
}
