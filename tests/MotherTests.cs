/*
 * Runs the mother's behaviours through the built scene and the engine loop. Start loads either the
 * sample save or the fully mastered one and lets the test edit it. It saves, builds the scene,
 * seeds Random so random choices repeat, runs one frame and caches the mother and the PigManager.
 * Tests then adjust the live data in Pig.d, the tab or button positions, and use RunUntil to wait
 * for a state within a step budget. The last tests check the feed Tag grouping and which buttons
 * push her on which tab.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The mother's jobs, each run through the scene and the engine loop, then the rules under them.</summary>
[Collection("Scene")]
public class MotherTests
{
	static ParentPig _mom;
	static PigManager _pm;

	static void Start(Action<Data> save, bool master = false, int seed = 12345)
	{
		Data._save_path = master ? TestSave.Master() : TestSave.Copy();
		var d = Data.Load();
		// The edits are made before Save and Build so the scene starts from them.
		save(d);
		d.Save();
		Scene.Build();
		// Seeding happens after Build and before the first Step, so every frame's random choices
		// repeat from run to run.
		UnityEngine.Random.InitState(seed);
		Engine.Step();
		_mom = GameObject.Find("Character/Camera/View/ParentPig").GetComponent<ParentPig>();
		_pm = GameObject.Find("PigManager").GetComponent<PigManager>();
	}

	static bool RunUntil(Func<bool> done, int steps)
	{
		for (int i = 0; i < steps && !done(); i++) {
			Engine.Step();
		}
		return done();
	}

	static Vector2 Pos => _mom.transform.localPosition;

	/// <summary>
	/// This stops at the first piglet that fails, so a predicate with side effects runs only up to
	/// that piglet.
	/// </summary>
	static bool Piglets(Func<LittlePig, bool> all)
	{
		for (int i = 1; i <= 10; i++) {
			if (!all(GameObject.Find("Character/Camera/View/LittlePig_" + i).GetComponent<LittlePig>())) return false;
		}
		return true;
	}

	// Puts a button right under her core; its first frame there is the trigger's Enter.
	static void UnderCore(string button)
	{
		GameObject.Find(button).transform.position = _mom._core_collider.transform.position;
		// One step lets the trigger see the button arrive.
		Engine.Step();
	}

	// The sample save, and one with every skill mastered and hungry piglets.
	[Theory]
	[InlineData(false, 12345)]
	[InlineData(true, 1)]
	public void NursingDrainsMilkToTheTroubleLoop(bool master, int seed)
	{
		Start(d => {
			d.stomach[0] = 5;
			if (master) {
				for (int i = 1; i < d.stomach.Length; i++) d.stomach[i] = 20;
			}
		}, master, seed);
		// Wait until she is feeding with all ten piglets at the teats.
		Assert.True(RunUntil(() => _mom._feed_state == ParentPig.eFEED.FEEDING && _mom._boobs._pigs_count == 10, 3000));
		// Pig.d is the data the running scene reads. From 2 the milk must drain to 0 within 200
		// steps and switch her into a trouble state.
		Pig.d.milk = 2;
		Assert.True(RunUntil(() => ParentPig.Tag(ParentPig.eFEED.TAG_TROUBLE, _mom._feed_state), 200));
		Assert.Equal(0, Pig.d.milk);
		// The piglets let go and she stands up.
		Assert.True(RunUntil(() => _mom._state != ExObject.eSTATE.FEED && Piglets(p => p._state != ExObject.eSTATE.FEED), 3000));
	}

	[Fact]
	public void DroppedFoodIsEatenAndMilkRises()
	{
		Start(d => d.milk = 50);
		Vector2 nose = _mom.PartsPos(Pig.ePARTS.NOSE);
		// The food is dropped 40 units past her nose, along the line from her body through the
		// nose.
		_mom.AppearFood(Data.eFOOD_TYPE.GRASS, nose + (nose - Pos).normalized * 40);
		Assert.Equal(Food.eFOOD_STATE.APPEAR, _mom._food._food_state);
		Assert.True(RunUntil(() => Pig.d.milk > 50, 3000));
		Assert.True(RunUntil(() => _mom._food._food_state == Food.eFOOD_STATE.NONE, 300));
	}

	[Fact]
	public void SleepySaveSleepsAndWakes()
	{
		// Every skill mastered: the piglets sleep by her, and leave her core once awake.
		Start(d => { d.sleepiness = 0; d.born[0] = 0; }, true);
		Assert.True(RunUntil(() => _mom._sleep_state == Pig.eSLEEP.SLEEPING, 3000));
		// Each sleep loop calls the nearest awake piglet again.
		Vector2 gt = GameObject.Find("Character/Camera/View/GenericTarget").transform.localPosition;
		var called = new System.Collections.Generic.HashSet<LittlePig>();
		int calls = 0;
		Assert.True(RunUntil(() => {
			Piglets(p => {
				// A call is counted each time a piglet's force target newly becomes the
				// GenericTarget position. Leaving that target drops the piglet from the set, so a
				// later call counts again.
				if (Members.Get<ForceTarget>(p, "_force_target").pos != gt) called.Remove(p);
				else if (called.Add(p)) calls++;
				return true;
			});
			return _mom._state == ExObject.eSTATE.STAY;
		}, 3000));
		Assert.True(calls > 1, "calls " + calls);
		// Waking resets sleepiness to 10.
		Assert.Equal(10, Pig.d.sleepiness);
		Assert.True(Piglets(p => p._state != ExObject.eSTATE.SLEEP));
	}

	// Growing sleepy; or sleepy and hungry with every skill mastered: she calls the piglets, who dash to her.
	[Theory]
	[InlineData(4, 150, false, 12345)]
	[InlineData(0, 5, true, 1)]
	public void SleepyAwayFromHerSpotSheGoesThereAndSleeps(int sleepiness, int stomach, bool master, int seed)
	{
		Start(d => { d.sleepiness = sleepiness; d.stomach[0] = stomach; }, master, seed);
		_mom.transform.localPosition = new Vector2(100, -60);
		Assert.True(RunUntil(() => _mom._sleep_state == Pig.eSLEEP.SLEEPING, 4000), "mother " + Pos + " " + _mom._state);
	}

	[Fact]
	public void HibernatingSaveStandsWhenHibernationEnds()
	{
		Start(d => { d.season = Data.eSEASON.WINTER; d.food_enable[(int)Data.eFOOD_TYPE.APPLE] = 1; });
		// While she hibernates the core collider has zero size, and it must be restored once she
		// stands.
		var core = (BoxCollider2D)_mom._core_collider;
		Assert.Equal(ExObject.eSTATE.HIBER, _mom._state);
		Assert.True(Vector2.Distance(Pos, _mom.GetHibernationPos()) < 0.01f);
		Assert.Equal(Vector2.zero, core.size);
		Engine.Run(100);
		Assert.Equal(ExObject.eSTATE.HIBER, _mom._state);
		Assert.True(Piglets(p => p._state == ExObject.eSTATE.HIBER));
		// Changing the season on the live data ends hibernation.
		Pig.d.season = Data.eSEASON.SPRING;
		Assert.True(RunUntil(() => _mom._state == ExObject.eSTATE.STAY, 200));
		Assert.NotEqual(Vector2.zero, core.size);
		Assert.True(_pm._status._unlock);
		// The piglets stand up after her.
		Assert.True(RunUntil(() => Piglets(p => p._state != ExObject.eSTATE.HIBER), 100));
	}

	[Fact]
	public void OpeningRestartBringsHerBackAndNotifiesTheOpening()
	{
		Start(d => d.opening = Data.eOPENING.START);
		var op = _pm.GetComponent<Opening>();
		_mom.OpeningRestart();
		Assert.Equal(ExObject.eSTATE.HIBER, _mom._state);
		Assert.True(RunUntil(() => op._pig_restarted, 1000));
		Assert.True(op._title._energy_sounds);
		// new Color() is all zeros, so this checks that a background colour was set.
		Assert.NotEqual(new Color(), _pm._bg_color);
		Assert.True(RunUntil(() => _mom._state == ExObject.eSTATE.STAY, 200));
	}

	[Fact]
	public void ChangeTabMovesHerToTheTabsFixedSpot()
	{
		Start(d => { });
		_pm._tab = PigManager.eTAB.MODE_4;
		_mom.ChangeTab(PigManager.eTAB.MODE_4);
		// Her fixed spot for MODE_4 is 80 above screen centre.
		var spot = new Vector2(AreaLimit._screen_center.x, AreaLimit._screen_center.y + 80);
		Assert.True(RunUntil(() => Vector2.Distance(Pos, spot) < 0.1f, 3000));
	}

	[Fact]
	public void ConvexButtonUnderHerCorePushesHer()
	{
		Start(d => { });
		_pm._tab = PigManager.eTAB.MODE_3;
		UnderCore("Meal");
		float y = Pos.y;
		Engine.Run(3);
		// On MODE_3, the Meal button under her core pushes her up by at least 3 over three frames.
		Assert.True(Pos.y >= y + 3);
	}

	[Theory]
	[InlineData(Data.eSEASON.SPRING, 0, 14, Data.eFOOD_TYPE.STRAWBERRY)]
	[InlineData(Data.eSEASON.SUMMER, 6, 6, Data.eFOOD_TYPE.ORANGE)]
	[InlineData(Data.eSEASON.AUTUMN, 9, 7, Data.eFOOD_TYPE.GRAPE)]
	[InlineData(Data.eSEASON.WINTER, 8, 7, Data.eFOOD_TYPE.APPLE)]
	[InlineData(Data.eSEASON.WINTER, -1, 7, Data.eFOOD_TYPE.NONE)]
	public void EatingUnlocksTheSeasonsFood(Data.eSEASON season, int master, int item, Data.eFOOD_TYPE unlock)
	{
		Start(d => {
			d.milk = 50;
			d.season = season;
			// Entry 0 of node `item` is mastered only on character `master` among 0, 3, 6, 8 and
			// 9; -1 clears all of them and nothing unlocks.
			foreach (int c in new[] { 0, 3, 6, 8, 9 }) {
				d.character[c].node[item].data[0].master = (c == master);
			}
		});
		_pm._tab = PigManager.eTAB.MODE_3;
		_mom.AppearFood(Data.eFOOD_TYPE.GRASS, _mom.PartsPos(Pig.ePARTS.NOSE));
		// The food starts at her nose, so she eats it within 10 frames.
		Assert.True(RunUntil(() => Pig.d.milk > 50, 10));
		Assert.Equal(unlock, _pm._food._new_food);
		for (int f = (int)Data.eFOOD_TYPE.STRAWBERRY; f < (int)Data.eFOOD_TYPE.NONE; f++) {
			// Afterwards only the unlocked food and foods 2 and 3 may be enabled.
			Assert.Equal(f == (int)unlock || f == 2 || f == 3, Pig.d.food_enable[f] != 0);
		}
	}

	[Fact]
	public void TagMatchesOnlyTheTroubleStates()
	{
		Assert.True(ParentPig.Tag(ParentPig.eFEED.TAG_TROUBLE, ParentPig.eFEED.TROUBLE_START));
		Assert.True(ParentPig.Tag(ParentPig.eFEED.TAG_TROUBLE, ParentPig.eFEED.TROUBLE_FEEDING));
		Assert.False(ParentPig.Tag(ParentPig.eFEED.TAG_TROUBLE, ParentPig.eFEED.FEEDING));
		// MAX is not one of the trouble states.
		Assert.False(ParentPig.Tag(ParentPig.eFEED.TAG_TROUBLE, ParentPig.eFEED.MAX));
	}

	[Theory]
	[InlineData(PigManager.eTAB.MODE_2, "Status/NodeArea/Node", 0, -1)]
	[InlineData(PigManager.eTAB.MODE_3, "Meal", 0, 1)]
	[InlineData(PigManager.eTAB.MODE_4, "Collection/Pedestal_1", 0, 1)]
	[InlineData(PigManager.eTAB.MODE_5, "Setting/Review", 1, 0)]
	[InlineData(PigManager.eTAB.MODE_5, "Setting/LangEn", 1, 1)]
	[InlineData(PigManager.eTAB.MODE_3, "Collection/Pedestal_1", 0, 0)]
	[InlineData(PigManager.eTAB.MODE_1, "Meal", 0, 0)]
	public void AvoidButtonPushesByTabAndButton(PigManager.eTAB tab, string button, int dx, int dy)
	{
		Start(d => { });
		_pm._tab = tab;
		UnderCore(button);
		Vector2 p = Pos;
		Engine.Step();
		// Only the signs are compared. (0,0) means no push: Pedestal_1 on MODE_3 and Meal on
		// MODE_1 do not push, while Review on MODE_5 pushes right only.
		Assert.Equal(new Vector2(dx, dy), new Vector2(Math.Sign(Pos.x - p.x), Math.Sign(Pos.y - p.y)));
	}
}
