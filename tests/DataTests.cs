/*
 * Exercises the save data and the depth order of the pigs. Sample points the static
 * Data._save_path at a fixture save from TestSave and loads it. The data tests then change fields
 * and check clamping, unlocking and mastery lookups, or check that Save followed by Load gives the
 * same values back. The depth tests edit and save the data, build the scene from it and run some
 * frames. They then read the z values that ZOrderManager gives the mother, the piglets and its top
 * list. The xUnit "Scene" collection keeps these tests from running in parallel with the other
 * scene tests.
 */
using System.Collections;
using PigAnimation;
using UnityEngine;
using Xunit;

[Collection("Scene")]
public class DataTests
{
	static Data Sample()
	{
		// Load reads from the static path, so the path must be set first; it then stays set for
		// every later Save and Load in the same test.
		Data._save_path = TestSave.Copy();
		return Data.Load();
	}

	[Fact]
	public void SaveLoadsBack()
	{
		Data d = Sample();
		Assert.Equal(Data._save_path, Data._loaded_path);
		d.milk = 42;
		d.sleepiness = 3;
		d.season = Data.eSEASON.AUTUMN;
		d.stomach[0] = 7;
		// The indices run character, node, data entry; the reload below reads this same flag back
		// through IsMaster(4, 14, 3).
		d.character[4].node[14].data[3].master = true;
		d.Save();
		Data e = Data.Load();
		Assert.Equal(42, e.milk);
		Assert.Equal(3, e.sleepiness);
		Assert.Equal(Data.eSEASON.AUTUMN, e.season);
		Assert.Equal(7, e.stomach[0]);
		Assert.True(e.IsMaster(4, 14, 3));
		// The neighbouring entry data[2] is never touched, so it must come back with the same
		// point after the round trip.
		Assert.Equal(d.character[4].node[14].data[2].point, e.character[4].node[14].data[2].point);
	}

	[Fact]
	public void MilkStaysInRange()
	{
		Data d = Sample();
		// From 95, one dose reaches the cap of 100, and a second dose keeps it at 100 rather than
		// going past it.
		d.milk = 95;
		d.MilkRecoverDose();
		Assert.Equal(100, d.milk);
		d.MilkRecoverDose();
		Assert.Equal(100, d.milk);
		// ParentPig.OnFeed takes the milk itself (d.milk--); DecreaseMilk must not take more.
		d.milk = 1;
		// This stands in for the caller's own decrement: 1 becomes 0 here, and DecreaseMilk must
		// then leave it at 0, not -1.
		d.milk--;
		d.DecreaseMilk();
		Assert.Equal(0, d.milk);
		// From 0, a single dose must land strictly inside the range, at 1 to 99.
		d.MilkRecoverDose();
		Assert.InRange(d.milk, 1, 99);
	}

	[Fact]
	public void StomachFillsUpTo200()
	{
		Data d = Sample();
		// Both slots start one short of the cap, and after both calls each must be exactly 200,
		// not past it.
		d.stomach[0] = 199;
		d.stomach[3] = 199;
		d.StomachRecover(Data.eSON.PIG, 0);
		d.DecreaseMilk();
		Assert.Equal(200, d.stomach[0]);
		Assert.Equal(200, d.stomach[3]);
	}

	[Fact]
	public void SleepinessStaysInRange()
	{
		Data d = Sample();
		// The fixture starts at 10. StartSleepy takes one, twenty Sleepy calls bottom out at 0,
		// StartSleepy at 0 stays at 0, and NotSleepy resets the value to 10.
		Assert.Equal(10, d.sleepiness);
		d.StartSleepy();
		Assert.Equal(9, d.sleepiness);
		for (int i = 0; i < 20; i++) {
			d.Sleepy();
		}
		Assert.Equal(0, d.sleepiness);
		d.StartSleepy();
		Assert.Equal(0, d.sleepiness);
		d.NotSleepy();
		Assert.Equal(10, d.sleepiness);
	}

	[Fact]
	public void EnableFoodUnlocksOnlyThatFood()
	{
		Data d = Sample();
		// The array is cloned so the comparison is against the old values and not the same array.
		int[] before = (int[])d.food_enable.Clone();
		d.EnableFood(Data.eFOOD_TYPE.GRAPE);
		for (int i = 0; i < before.Length; i++) {
			if (i == (int)Data.eFOOD_TYPE.GRAPE) {
				Assert.Equal(0, before[i]);
				Assert.NotEqual(0, d.food_enable[i]);
			} else {
				Assert.Equal(before[i], d.food_enable[i]);
			}
		}
	}

	[Fact]
	public void IsMasterAnswersFromSavedEntry()
	{
		Data d = Sample();
		// The two-argument form asks about the whole node: in the fixture, character 1 node 5
		// answers true, yet entry 1 of character 1 node 14 answers false.
		Assert.True(d.IsMaster(1, 5));
		Assert.False(d.IsMaster(1, 14, 1));
		d.character[0].node[8].data[2].master = false;
		d.Save();
		d = Data.Load();
		// FaceToID turns a facing into a data index. Only entry 2 was cleared, and the test
		// expects only UP_R to answer false.
		Assert.True(d.IsMaster(0, 8, d.FaceToID(eFACE_DIR.UP_L)));
		Assert.False(d.IsMaster(0, 8, d.FaceToID(eFACE_DIR.UP_R)));
		Assert.True(d.IsMaster(0, 8, d.FaceToID(eFACE_DIR.UP)));
	}

	[Fact]
	public void HibernationIsWinterAfterItsFood()
	{
		Data d = Sample();
		// Winter alone is not hibernation; it becomes hibernation once APPLE is enabled.
		d.season = Data.eSEASON.WINTER;
		Assert.False(d.IsHibernation());
		d.EnableFood(Data.eFOOD_TYPE.APPLE);
		Assert.True(d.IsHibernation());
	}

	// --- depth order (ZOrderManager -> ExObject z) ---

	static ParentPig Start()
	{
		Data d = Sample();
		d.character[0].node[10].data[0].master = false;	// no sitting, so she keeps the plain order
		d.Save();
		// The scene is built after Save so it reads the edited data, and five frames let the
		// managers place the pigs.
		Scene.Build();
		Engine.Run(5);
		return GameObject.Find("Character/Camera/View/ParentPig").GetComponent<ParentPig>();
	}

	static LittlePig Piglet(int n)
	{
		return GameObject.Find("Character/Camera/View/LittlePig_" + n).GetComponent<LittlePig>();
	}

	[Fact]
	public void PigletInFrontOfMotherIsNearerAndBehindIsFarther()
	{
		ParentPig mother = Start();
		LittlePig front = Piglet(1), back = Piglet(2);
		Vector3 m = mother.transform.localPosition;
		// Relative to the mother, the front piglet is 4 lower in y and the back one is 40 higher.
		// After the frames, lower y must give a smaller z and higher y a larger one.
		front.transform.localPosition = new Vector3(m.x + 10, m.y - 4, 0);
		back.transform.localPosition = new Vector3(m.x - 10, m.y + 40, 0);
		Engine.Run(6);
		float mz = mother.transform.localPosition.z;
		Assert.True(front.transform.localPosition.z < mz, "front " + front.transform.localPosition.z + " mother " + mz);
		Assert.True(back.transform.localPosition.z > mz, "back " + back.transform.localPosition.z + " mother " + mz);
	}

	[Fact]
	public void YCompareSortsHighestFirst()
	{
		Start();
		var list = new ArrayList();
		// 30.005 and 30 lie within the 0.01 tolerance of each other, so only the first value is
		// checked loosely; 10 and -20 must follow in that order.
		foreach (float y in new[] { 10f, 30.005f, 30f, -20f }) {
			var e = new GameObject("E").AddComponent<ExObject>();
			e.transform.SetParent(Scene.View.transform, false);
			e.transform.localPosition = new Vector3(0, y, 0);
			list.Add(e);
		}
		list.Sort(new ZOrderManager.yCompare());
		float[] ys = new float[list.Count];
		for (int i = 0; i < ys.Length; i++) {
			ys[i] = ((ExObject)list[i]).transform.localPosition.y;
		}
		Assert.Equal(30f, ys[0], 0.01f);
		Assert.Equal(new[] { 10f, -20f }, new[] { ys[2], ys[3] });
	}

	[Fact]
	public void TopListSitsInFrontOfMothersUpperPart()
	{
		ParentPig mother = Start();
		var zm = GameObject.Find("PigManager").GetComponent<ZOrderManager>();
		Transform upper = mother.transform.Find("upper");
		// The upper part is offset 5 in local z, so the piglets on the top list must get a z below
		// the mother's z plus 5.
		upper.localPosition = new Vector3(0, 0, 5);
		LittlePig a = Piglet(3), b = Piglet(4);
		zm._top_pig_list.Add(a);
		zm._top_pig_list.Add(b);
		zm.DecideZOrder();
		float uz = mother.transform.localPosition.z + 5;
		Assert.True(zm._z_pos[a.no] < uz && zm._z_pos[b.no] < uz);
		// The two top piglets must also get different depths.
		Assert.NotEqual(zm._z_pos[a.no], zm._z_pos[b.no]);
	}
}
