/*
 * Checks heading and geometry helpers against worked values: standard angles, mapping angles back
 * to headings, one-step turns toward a target, crossing checks, a force target's heading and
 * distance, and the ordered list of enabled foods. Angles are compared to three decimals; headings
 * are compared through a helper that looks only at direction and side.
 */
using UnityEngine;
using Xunit;
using D = ExObject.eDIR;
using S = ExObject.eSIDE;

public class UtilsTests
{
	static void Is(D dir, S side, Utils.sMigration m)
	{
		Assert.Equal(dir, m.dir);
		Assert.Equal(side, m.side);
	}

	[Fact]
	public void StandardAngleAndMigrationFollowTheRing()
	{
		// Angles run counterclockwise in degrees from the right: facing right is 0, up 90, left
		// 180, down 270.
		Assert.Equal(180, Utils.GetStandardAngle(D.HORIZONTAL, S.LEFT), 3);
		Assert.Equal(0, Utils.GetStandardAngle(D.HORIZONTAL, S.RIGHT), 3);
		Assert.Equal(90, Utils.GetStandardAngle(D.UPWARD, S.LEFT), 3);
		Assert.Equal(270, Utils.GetStandardAngle(D.DOWNWARD, S.LEFT), 3);
		Assert.Equal(60, Utils.GetStandardAngle(D.DIAGONAL_UPWARD, S.RIGHT), 3);
		Assert.Equal(240, Utils.GetStandardAngle(D.DOWNWARD_SIDE, S.LEFT), 3);
		// Every heading maps back to itself; UPWARD/DOWNWARD always carry LEFT.
		for (int d = 0; d < 7; d++) {
			foreach (S s in new[] { S.LEFT, S.RIGHT }) {
				var m = Utils.GetMigration(Utils.GetStandardAngle((D)d, s));
				bool vertical = (D)d == D.UPWARD || (D)d == D.DOWNWARD;
				Is((D)d, vertical ? S.LEFT : s, m);
			}
		}
		// Angles between headings snap to a nearby one: 100 gives UPWARD, -10 wraps to the right
		// horizontal, and 200 and 320 both give DIAGONAL_DOWNWARD on their own sides.
		Is(D.UPWARD, S.LEFT, Utils.GetMigration(100));
		Is(D.HORIZONTAL, S.RIGHT, Utils.GetMigration(-10));
		Is(D.DIAGONAL_DOWNWARD, S.LEFT, Utils.GetMigration(200));
		Is(D.DIAGONAL_DOWNWARD, S.RIGHT, Utils.GetMigration(320));
	}

	[Fact]
	public void AnglesAndPositions()
	{
		Assert.Equal(270, Utils.GetAngle(new Vector2(3, 3), new Vector2(3, -2)), 3);
		Assert.Equal(135, Utils.GetAngle(Vector2.zero, new Vector2(-1, 1)), 3);
		Assert.Equal(120, Utils.GetTurnAngle(300), 3);
		Vector2 p = Utils.GetPosFromDistanceAndAngle(new Vector2(1, 1), 10, 90);
		Assert.Equal(1, p.x, 3);
		Assert.Equal(11, p.y, 3);
		// The push here is (2-5, 0) divided by its length 3, pointing from the first point toward
		// the second.
		Vector2 push = Utils.GetAvoidPosFromTarget(new Vector2(5, 0), new Vector2(2, 0));
		Assert.Equal(-1, push.x, 3);
		Assert.Equal(0, push.y, 3);
	}

	[Fact]
	public void NextToTargetTurnsOneStepTheShorterWay()
	{
		Is(D.HORIZONTAL_UPWARD, S.LEFT, Utils.GetNextToTarget(D.HORIZONTAL, S.LEFT, new Utils.sMigration(D.UPWARD, S.LEFT)));
		// From UPWARD at 90 toward the right horizontal at 0, one step lands on DIAGONAL_UPWARD at
		// 60 and the side becomes RIGHT.
		Is(D.DIAGONAL_UPWARD, S.RIGHT, Utils.GetNextToTarget(D.UPWARD, S.LEFT, new Utils.sMigration(D.HORIZONTAL, S.RIGHT)));
		Is(D.DOWNWARD_SIDE, S.RIGHT, Utils.GetNextToTarget(D.DIAGONAL_DOWNWARD, S.RIGHT, new Utils.sMigration(D.DOWNWARD_SIDE, S.LEFT)));
		Is(D.HORIZONTAL, S.RIGHT, Utils.GetNextToTarget(D.HORIZONTAL, S.RIGHT, new Utils.sMigration(D.HORIZONTAL, S.RIGHT)));
		// Straight behind: through the front; the feed turn keeps its side.
		Is(D.DIAGONAL_DOWNWARD, S.LEFT, Utils.GetNextToTarget(D.HORIZONTAL, S.LEFT, new Utils.sMigration(D.HORIZONTAL, S.RIGHT)));
		Is(D.DOWNWARD_SIDE, S.RIGHT, Utils.GetNextToTarget(D.DOWNWARD, S.LEFT, new Utils.sMigration(D.UPWARD, S.LEFT)));
		Is(D.DOWNWARD_SIDE, S.LEFT, Utils.GetNextToTargetFeed(D.DOWNWARD, S.LEFT, new Utils.sMigration(D.UPWARD, S.LEFT)));
		// GetNextTo carries on the way the pig last turned.
		Is(D.DIAGONAL_UPWARD, S.LEFT, Utils.GetNextTo(null, D.HORIZONTAL_UPWARD, S.LEFT, D.HORIZONTAL));
		Is(D.HORIZONTAL, S.RIGHT, Utils.GetNextTo(null, D.DIAGONAL_DOWNWARD, S.RIGHT, D.DOWNWARD_SIDE));
	}

	[Fact]
	public void InterSectionOnlyForCrossingHeadings()
	{
		Assert.True(Utils.IsInterSection(D.HORIZONTAL, S.LEFT, D.UPWARD, S.LEFT));
		Assert.False(Utils.IsInterSection(D.HORIZONTAL, S.LEFT, D.HORIZONTAL, S.RIGHT));
		Assert.False(Utils.IsInterSection(D.HORIZONTAL, S.LEFT, D.HORIZONTAL_UPWARD, S.LEFT));
		Assert.Equal(PigAnimation.eFACE_DIR.UP, Utils.GetFaceCenter(PigAnimation.eFACE_DIR.UP_R));
	}

	[Fact]
	public void ForceTargetHeadsTowardItsPointOnEachSide()
	{
		var t = new ForceTarget();
		Vector2 from = new Vector2(10, 10);
		t.Set(new Vector2(-40, 10), Boobs.ePOS.POS_3);
		Is(D.HORIZONTAL, S.LEFT, t.GetMigration(from));
		t.Set(new Vector2(60, 10), Utils.ePURPOSE.AVOID);
		Is(D.HORIZONTAL, S.RIGHT, t.GetMigration(from));
		Assert.Equal(Boobs.ePOS.IGNORE, t.boobs);
		t.Set(new Vector2(10, 60), Utils.ePURPOSE.FOOD);
		Is(D.UPWARD, S.LEFT, t.GetMigration(from));
		// The offset (30, -52) points near 300 degrees, giving DOWNWARD_SIDE on the right; its
		// length, the square root of 3604, is about 60.03, which rounds to the 60 checked next.
		t.Set(new Vector2(40, 10 - 52), Utils.ePURPOSE.NONE);
		Is(D.DOWNWARD_SIDE, S.RIGHT, t.GetMigration(from));
		Assert.Equal(60, t.Distance(from), 0);
		t.Ignore();
		Assert.Equal(Vector2.zero, t.pos);
		Assert.Equal(Utils.ePURPOSE.NONE, t.purpose);
	}

	[Fact]
	public void EnableFoodListsUnlockedFoodsInPriorityOrder()
	{
		var d = new Data();
		d.food_enable = new[] { 1, 0, 1, 0, 0, 0, 1 };
		Data.eFOOD_TYPE[] list;
		// STRAWBERRY is dropped as not enabled and the rest keep the given order; the slice checks
		// only the first n entries.
		int n = Utils.SetEnableFood(d, new[] { Data.eFOOD_TYPE.APPLE, Data.eFOOD_TYPE.STRAWBERRY, Data.eFOOD_TYPE.GRASS, Data.eFOOD_TYPE.BAIT }, out list);
		Assert.Equal(3, n);
		Assert.Equal(new[] { Data.eFOOD_TYPE.APPLE, Data.eFOOD_TYPE.GRASS, Data.eFOOD_TYPE.BAIT }, list[..3]);
	}
}
