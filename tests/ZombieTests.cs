/*
 * Checks zombie behaviour in a play scene: head shots, tolerated and ignored hits, kill names from
 * costumes, walking and exploding, out-of-step stand-ups, and the blood decal pools. Each test
 * builds the scene with Build, wakes zombies or starts play, hits body parts with Touch, and
 * advances the host clock with RunSeconds or a bounded RunUntil. It then asserts on the zombie
 * state, the Play hit counters (heads, bodies, arms, legs, in that order) and the S.V totals
 * (Obituary, Coin, Score). Every test ends by checking that the host logged no exceptions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ZombieTests : PlayScene
{
	[Fact]
	public void AHeadShotCountsTheHeadKillsTheZombiePaysACoinAndReportsTheScore()
	{
		Build(2, -200, -2);
		zbController z = WakeUp()[0];
		Touch(Part(z, "Head"));
		Assert.Equal(ZombieState.HIT, z.GetState());
		Assert.Equal(new[] { 1, 0, 0, 0 }, new[] { Play.m_numHeads, Play.m_numBodys, Play.m_numArms, Play.m_numLegs });
		Assert.Equal(new[] { z.name }, S.V.Obituary);
		Assert.Equal(0, S.V.Coin);
		// The coin is paid only when the zombie reaches DEAD, not at the HIT before it.
		Assert.True(Host.RunUntil(() => z.GetState() == ZombieState.DEAD, 100));
		Assert.Equal(1, S.V.Coin);
		Host.RunSeconds(2);
		// A single head kill is worth 100, and two seconds are enough for the score to drain it
		// in.
		Assert.Equal(100, S.V.Score);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ToleratedBodyHitsAndImmuneLimbsOnlyStagger()
	{
		Build(2, -200, -2);
		zbController z = WakeUp()[0];
		// With one body hit tolerated and limb hits ignored, the arm, leg and hip hits only
		// stagger, yet each is still counted.
		z.m_numHitInBodyForTorarable = 1;
		z.m_IgnoranceOfHittingLimb = true;
		foreach (string part in new[] { "LeftArm", "RightLeg", "Hips" })
		{
			Touch(Part(z, part));
			Host.RunSeconds(0.6f);
			Assert.Equal(ZombieState.ALIVE, z.GetState());
		}
		Assert.Equal(new[] { 0, 1, 1, 1 }, new[] { Play.m_numHeads, Play.m_numBodys, Play.m_numArms, Play.m_numLegs });
		Assert.Empty(S.V.Obituary);
		// The stand-up it was in goes on after the stagger.
		Assert.True(z.animation["standup_walk"].enabled);
		// Enabled again, as a zombie from the pool is, it tolerates its body hit anew.
		z.gameObject.SetActive(false);
		z.gameObject.SetActive(true);
		z.WakeUp();
		Touch(Part(z, "Hips"));
		Host.RunSeconds(0.6f);
		Assert.Equal(ZombieState.ALIVE, z.GetState());
		Touch(Part(z, "Hips"));
		Assert.Equal(ZombieState.HIT, z.GetState());
		// The body count is three: one Hips hit from the loop and two here.
		Assert.Equal(3, Play.m_numBodys);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void KillsAreNamedWithTheCostumeAndTheLanceRollSoaksThemUp()
	{
		Build(3, -200, -2);
		zbController[] zs = WakeUp();
		zbCostume costume = zs[0].GetComponent<zbCostume>();
		costume.m_blackTexture = new Texture();
		costume.ChengeToBlack();
		costume.m_fullmoon = true;
		zs[1].GetComponent<zbCostume>().m_fullmoon = true;
		S.V.ArmChangeManager.Request(5);
		Touch(Part(zs[0], "LeftArm"), false);
		Host.RunSeconds(0.2f);
		Touch(Part(zs[1], "RightLeg"), false);
		// Names gain _BLACK after ChengeToBlack, then _FULLMOON when m_fullmoon is set, in that
		// order.
		Assert.Equal(new[] { zs[0].name + "_BLACK_FULLMOON", zs[1].name + "_FULLMOON" }, S.V.Obituary);
		Assert.True(Host.RunUntil(() => zs[0].GetState() == ZombieState.SOAKUPBODYSTART, 100));
		Assert.True(Host.RunUntil(() => zs[1].GetState() == ZombieState.EXPLOADED, 200));
		// An exploded zombie here shrinks to nearly zero scale but stays active, unlike the
		// walking test's zombie.
		Assert.InRange(zs[1].transform.localScale.x, 0, 0.02f);
		Assert.True(zs[1].gameObject.activeSelf);
		Assert.Equal(2, S.V.Coin);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AZombieWalksToTheFocusThenAtThePlayerAndExplodesWithFloorBlood()
	{
		Build(3, -8, -12);
		zbController[] zs = WakeUp();
		Vector3 focus = S.V.PlayerPositionManager.m_zombieFocusPoint.transform.position;
		// The zombie nearest the focus point is the one followed.
		zbController z = zs.OrderBy(x => Vector3.Distance(x.transform.position, focus)).First();
		float start = Time.time;
		Vector3 from = z.transform.position;
		Assert.True(Host.RunUntil(() => z.transform.position.z <= focus.z, 1000));
		Assert.InRange(z.transform.position.x, -0.03f, 0.03f);
		// The time taken matches the distance walked, so the walk runs at about one unit per
		// second.
		Assert.InRange(Time.time - start - Vector3.Distance(from, focus), 0, 0.1f);
		start = Time.time;
		Assert.True(Host.RunUntil(() => z.GetState() == ZombieState.EXPLOADED, 1000));
		// Once past the focus, it explodes about four seconds later.
		Assert.InRange(Time.time - start, 4, 4.1f);
		Assert.False(z.gameObject.activeSelf);
		Vector3 hip = z.GetHip().transform.position;
		Transform room = S.V.BilldingManager.GetCurRoom().transform;
		// A floor decal lies in the current room at the hip's x and z.
		Assert.Contains(room.Cast<Transform>(), t => new Vector2(t.position.x, t.position.z) == new Vector2(hip.x, hip.z) && t.gameObject.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ZombiesStandUpOutOfStepAndOnlyAForcedWakeUpAttacksAfterStopAttack()
	{
		Build(3, -200, -2);
		StartPlay();
		Assert.True(Host.RunUntil(() => S.V.Zombies != null, 1000));
		zbController[] zs = S.V.Zombies.m_list;
		Host.RunSeconds(1.6f);
		Assert.All(zs, z => Assert.True(z.animation["standup_walk"].enabled));
		// Speeds between 1 and 5 that are not all equal make the zombies stand up out of step.
		Assert.All(zs, z => Assert.InRange(z.animation["standup_walk"].speed, 1, 5));
		Assert.True(zs.Select(z => z.animation["standup_walk"].speed).Distinct().Count() > 1);
		Vector3 at = zs[0].transform.position;
		// A direct WakeUp leaves zs[0] ALIVE but still in place after half a second.
		zs[0].WakeUp();
		Host.RunSeconds(0.5f);
		Assert.Equal(ZombieState.ALIVE, zs[0].GetState());
		Assert.True(zs[0].transform.position == at);
		Assert.True(Host.RunUntil(() => zs[1].GetState() == ZombieState.ALIVE, 1000));
		Host.RunSeconds(0.5f);
		Assert.All(zs, z => Assert.True(z.transform.position.z < z.m_zbAIData.position.z));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void BloodDecalsComeFromThePoolsUntilUsedUpAndGoBackOnWithdraw()
	{
		Build(2, -200, -2);
		zbController[] zs = WakeUp();
		BloodManager bm = S.V.BloodManager;
		Transform room = S.V.BilldingManager.GetCurRoom().transform;
		GameObject wall = GameObject.Find("WallBack");
		// The floor collider places no wall decal; only zombie arms do.
		wall.SendMessage("OnTriggerEnter", room.Find("Floor").collider);
		foreach (zbController z in new[] { zs[0], zs[0], zs[1], zs[2] })
		{
			wall.SendMessage("OnTriggerEnter", z.transform.Find("LeftArm").collider);
		}
		// Four arm hits give two decals: the repeated zs[0] hit is skipped, and zs[2] finds the
		// pool used up.
		Transform[] placed = room.Cast<Transform>().Where(t => t.name[0] == 'b').ToArray();
		Assert.Equal(2, placed.Length);
		Assert.True(placed[0].position == new Vector3(zs[0].GetHip().transform.position.x, 1, 8));
		// The second decal sits 0.01 nearer than the first's depth of 8.
		Assert.Equal(7.99f, placed[1].position.z, 4);
		Assert.True(zs[1].IsMarkedWallBlood());
		Assert.False(zs[2].IsMarkedWallBlood());
		bm.SetFloorBlood(new Vector3(1, 5, 2));
		bm.SetFloorBlood(new Vector3(3, 5, 4));
		bm.SetFloorBlood(new Vector3(5, 5, 6));
		// Three floor requests give two decals at heights 0.01 and 0.011, so the pool held two.
		Vector3[] floor = room.Cast<Transform>().Where(t => t.name[0] == 'b').Skip(2).Select(t => t.position).OrderBy(p => p.y).ToArray();
		Assert.Equal(2, floor.Length);
		Assert.Equal(0.01f, floor[0].y, 5);
		Assert.Equal(0.011f, floor[1].y, 5);
		bm.Withdraw();
		// Withdraw takes every decal out of the room and leaves it inactive under BloodManager,
		// ready to be used again.
		Assert.DoesNotContain(room.Cast<Transform>(), t => t.name[0] == 'b');
		Assert.All(GameObject.Find("BloodManager").GetComponentsInChildren<Transform>(true).Where(t => t.name[0] == 'b'), t => Assert.False(t.gameObject.activeSelf));
		bm.SetFloorBlood(Vector3.zero);
		Assert.Single(room.Cast<Transform>(), t => t.name[0] == 'b');
		Assert.Empty(Host.Exceptions);
	}
}
