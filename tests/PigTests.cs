/*
 * Checks that pigs stay inside the play area and that movement depends on mastery. Over 3000
 * frames, the mother and the first piglet must stay within 30 units of the area corners and must
 * each be seen in STAY, TURN and WALK or RUN. The scene is then rebuilt from a save built with
 * nodes 3, 5, 7, 8 and 9, and no pig in the view may walk, run or dash for 1500 frames. A last
 * test checks how Pig.Tag groups the stay states.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PigTests
{
	static Pig Find(string name)
	{
		return GameObject.Find("Character/Camera/View/" + name).GetComponent<Pig>();
	}

	static Vector2 Corner(string name)
	{
		return GameObject.Find("Character/Camera/View/AREA_LIMIT_" + name).transform.localPosition;
	}

	// The sample save, in which walking and running are mastered.
	static void BuildScene()
	{
		Data._save_path = TestSave.Copy();
		Scene.Build();
	}

	static bool Inside(Pig pig, float margin)
	{
		Vector2 p = pig.transform.localPosition, lt = Corner("L_TOP"), rb = Corner("R_BOTTOM");
		// L_TOP has the larger y and R_BOTTOM the smaller, so y must lie between them, each bound
		// widened by the margin.
		return p.x >= lt.x - margin && p.x <= rb.x + margin && p.y <= lt.y + margin && p.y >= rb.y - margin;
	}

	[Fact]
	public void MotherAndPigletStayWalkAndTurnInsideThePlayArea()
	{
		BuildScene();
		var pigs = new[] { Find("ParentPig"), Find("LittlePig_1") };
		var seen = new HashSet<string>();
		for (int i = 0; i < 3000; i++) {
			Engine.Step();
			foreach (var pig in pigs) {
				// States are gathered per pig by name, so each pig must reach each state on its
				// own.
				seen.Add(pig.name + " " + pig._state);
				Assert.True(Inside(pig, 30), pig.name + " left the play area at step " + i + ": " + pig.transform.localPosition);
			}
		}
		foreach (var pig in pigs) {
			Assert.Contains(pig.name + " STAY", seen);
			Assert.Contains(pig.name + " TURN", seen);
			Assert.True(seen.Contains(pig.name + " WALK") || seen.Contains(pig.name + " RUN"), pig.name + " never moved");
		}

		// Walking and running not mastered (nodes 3, 5, 7, 8, 9): no pig walks or runs, not even to a forced target.
		Data._save_path = TestSave.Master(3, 5, 7, 8, 9);
		Scene.Build();
		for (int i = 0; i < 1500; i++) {
			Engine.Step();
			// This checks every pig in the view, not only the two above.
			foreach (var pig in Scene.View.transform.GetComponentsInChildren<Pig>())
				Assert.True(pig._state != ExObject.eSTATE.WALK && pig._state != ExObject.eSTATE.RUN && pig._state != ExObject.eSTATE.DASH, pig.name + " " + pig._state + " at step " + i);
		}
	}

	[Fact]
	public void TagMatchesTheStayGroup()
	{
		// A TAG value names a group of stay states: SITTING_END is in the sitting group and
		// CREEPING in the get-on group.
		Assert.True(Pig.Tag(ExObject.eSTAY.TAG_SITTING, ExObject.eSTAY.SITTING_END));
		Assert.True(Pig.Tag(ExObject.eSTAY.TAG_GETON, ExObject.eSTAY.CREEPING));
		Assert.False(Pig.Tag(ExObject.eSTAY.TAG_GRAB, ExObject.eSTAY.LOOKIN));
		Assert.False(Pig.Tag(ExObject.eSTAY.TAG_PLAYFUL, ExObject.eSTAY.NORMAL));
	}
}
