/*
 * Plays the scene made by Build through touches and frames and checks the arm system: aiming and
 * firing the lance, switching arms by lever or ArmManager.Change, lance roll's time, busy spell
 * and stock of lances, and the skewer arms spitting or soaking up zombies. Each test builds a
 * scene, wakes its zombies, touches parts or the lever, lets time pass with Host.Frame, RunSeconds
 * or RunUntil, and reads state back through S.V. Most end by requiring that no exception reached
 * Host.Exceptions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ArmTests : PlayScene
{
	[Fact]
	public void ATouchAimsTheLanceFiresOnThePressAndThePushedLeverChangesTheArm()
	{
		Build(2, -200, -2);
		zbController z = WakeUp()[0];
		// With false the touch only aims: the marker moves to head height 1.125 and the zombie
		// stays ALIVE until the default touch that follows.
		Touch(Part(z, "Head"), false);
		Assert.Equal(1.125f, S.V.Marker.GetHitPosition().y, 4);
		Assert.Equal(ZombieState.ALIVE, z.GetState());
		Touch(Part(z, "Head"));
		Assert.Equal(ZombieState.HIT, z.GetState());
		Assert.Equal(1, S.V.Canon.GetNumOfFires());
		// A press at (20, 0, 20) fires nothing more, so the count still reads 1.
		Touch(new Vector3(20, 0, 20));
		Assert.Equal(1, S.V.Canon.GetNumOfFires());
		// The lever does not switch at once: the arm still reads LANCE here, and only after frames
		// run does it become KUSHIZASHI, with m_hundle at 1, the lance hidden and the skewer
		// shown.
		Touch(m_lever.m_lever.transform.position);
		Assert.Equal(ArmManager.ARM.LANCE, S.V.ArmMamager.GetArm());
		Assert.True(Host.RunUntil(() => S.V.ArmMamager.GetArm() == ArmManager.ARM.KUSHIZASHI, 100));
		Assert.Equal(1, m_lever.m_hundle);
		Assert.False(S.V.Canon.gameObject.activeSelf);
		Assert.True(S.V.Kushizashi.gameObject.activeSelf);
		Assert.Equal(99, S.V.ShotEnergy);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ALeverPullChangesOnceArmsCycleAndHidingKeepsTheArm()
	{
		Build(2, -200, -2);
		ArmManager am = S.V.ArmMamager;
		Touch(m_lever.m_lever.transform.position);
		// A second touch one frame into the first pull must not start another change, so three
		// seconds later the arm is KUSHIZASHI, not the next one, and m_hundle is back at 0.
		Host.Frame();
		Touch(m_lever.m_lever.transform.position);
		Host.RunSeconds(3);
		Assert.Equal(ArmManager.ARM.KUSHIZASHI, am.GetArm());
		Assert.Equal(0, m_lever.m_hundle);
		am.SetLance();
		// From LANCE, Change steps through KUSHIZASHI and LANCEROLL back to LANCE, after which
		// only the lance object is active.
		ArmManager.ARM[] seen = Enumerable.Range(0, 3).Select(i => { am.Change(); return am.GetArm(); }).ToArray();
		Assert.Equal(new[] { ArmManager.ARM.KUSHIZASHI, ArmManager.ARM.LANCEROLL, ArmManager.ARM.LANCE }, seen);
		Assert.Equal(new[] { true, false, false, false }, new[] { am.m_Lance, am.m_SphereKushi, am.m_Kushizashi, am.m_LanceRoll }.Select(a => a.gameObject.activeSelf));
		// After SetSphereKushi, Change leads to KUSHIZASHI; SetNothing hides the skewer yet leaves
		// GetArm as it was, and NOARM stays NOARM through Change.
		am.SetSphereKushi();
		am.Change();
		Assert.Equal(ArmManager.ARM.KUSHIZASHI, am.GetArm());
		am.SetNothing();
		Assert.False(am.m_Kushizashi.gameObject.activeSelf);
		Assert.Equal(ArmManager.ARM.KUSHIZASHI, am.GetArm());
		am.SetNOARM();
		am.Change();
		Assert.Equal(ArmManager.ARM.NOARM, am.GetArm());
	}

	[Fact]
	public void TheLanceHitsARigidbodyMarksAPlainColliderAndSpendsNothingAtZero()
	{
		Build(2, -200, -2);
		zbController[] zs = WakeUp();
		Touch(Part(zs[0], "Hips"));
		Assert.Equal(ZombieState.HIT, zs[0].GetState());
		Assert.Equal(99, S.V.ShotEnergy);
		// The floor, a collider without a rigidbody, away from the zombies.
		Vector3 spot = new Vector3(5.5f, 0, 7);
		Touch(spot);
		Transform mark = S.V.Zombies.GetRoom().GetFloor().transform.Find("bullet_1");
		Assert.True(mark.gameObject.activeSelf);
		Assert.True(mark.position == spot);
		Assert.Equal(98, S.V.ShotEnergy);
		// At zero energy neither press fires: zs[1] stays ALIVE, energy stays 0 and the count
		// keeps the two earlier shots.
		S.V.ShotEnergy = 0;
		Touch(Part(zs[1], "Head"));
		Touch(spot);
		Assert.Equal(ZombieState.ALIVE, zs[1].GetState());
		Assert.Equal(0, S.V.ShotEnergy);
		Assert.Equal(2, S.V.Canon.GetNumOfFires());
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void LanceRollLastsTheRequestedSecondsAndFiresEveryFifthOfASecondWhileHeld()
	{
		Build(2, -200, -2);
		zbController[] zs = WakeUp();
		ArmChangeManager acm = S.V.ArmChangeManager;
		acm.Request(0);
		Assert.Equal(ArmManager.ARM.LANCE, S.V.ArmMamager.GetArm());
		float start = Time.realtimeSinceStartup;
		// The two one-second requests are expected to keep the roll going about 2 s in all, timed
		// from before the first.
		acm.Request(1);
		acm.Request(1);
		Assert.Equal(ArmManager.ARM.LANCEROLL, S.V.ArmMamager.GetArm());
		for (int i = 0; i < 50; i++)
		{
			Touch(Part(zs[0], "Head"), false);
		}
		// One hit at once, then a full shot each 0.2 s while held.
		Assert.Equal(ZombieState.HIT, zs[0].GetState());
		// At one unit per shot, 95 means five shots over the fifty held touches.
		Assert.Equal(95, S.V.ShotEnergy);
		Assert.True(Host.RunUntil(() => S.V.ArmMamager.GetArm() == ArmManager.ARM.LANCE, 200));
		// Precision 1 rounds both values to one decimal, so anything from about 1.95 to 2.05 s
		// passes.
		Assert.Equal(2, Time.realtimeSinceStartup - start, 1);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void LanceRollGuardsAgainstMultiHitsAndUsesUpItsLancesThenRestoresThem()
	{
		Build(2, -200, -2);
		zbController[] zs = WakeUp();
		S.V.ArmChangeManager.Request(10);
		GameObject[] lances = S.V.ArmMamager.m_LanceRoll.GetComponent<LanceRollGun>().m_LanceRolls;
		Touch(Part(zs[0], "Head"), false);
		// Busy for 0.2 s after a hit; then the same rigidbody is not hit twice.
		Touch(Part(zs[1], "Head"), false);
		Assert.Equal(ZombieState.ALIVE, zs[1].GetState());
		Host.RunSeconds(0.2f);
		// The one hit so far took one of the ten lances out of use.
		Assert.Equal(9, lances.Count(l => l.activeSelf));
		Touch(Part(zs[1], "Head"), false);
		Assert.Equal(ZombieState.HIT, zs[1].GetState());
		// A second touch on zs[1] hits nothing new, so only two shots have spent energy.
		Touch(Part(zs[1], "Head"), false);
		Assert.Equal(98, S.V.ShotEnergy);
		// Keep pressing the third zombie, up to 150 times, until every lance is used up; half a
		// second later all ten are back.
		for (int i = 0; i < 150 && lances.Any(l => l.activeSelf); i++)
		{
			Touch(Part(zs[2], "Head"), false);
		}
		Assert.Equal(0, lances.Count(l => l.activeSelf));
		Host.RunSeconds(0.5f);
		Assert.Equal(10, lances.Count(l => l.activeSelf));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheSkewerSpitsEveryLivingZombieOnceThenFadesThem()
	{
		Build(2, -200, -2);
		zbController[] zs = WakeUp();
		Transform body = S.V.SpKushizashi.m_body.transform;
		S.V.SpKushizashi.transform.position = new Vector3(3, 2, -5);
		Touch(m_lever.m_lever.transform.position);
		Assert.True(Host.RunUntil(() => S.V.ArmMamager.GetArm() == ArmManager.ARM.KUSHIZASHI, 100));
		Touch(Part(zs[0], "Head"));
		Assert.True(S.V.SpKushizashi.GetActive());
		Assert.False(S.V.Marker.gameObject.activeSelf);
		// The body first turns to face the farthest zombie's head.
		zbController far = zs.OrderBy(z => (z.transform.position - body.position).sqrMagnitude).Last();
		Vector3 to = far.GetHead().transform.position - body.position;
		Host.RunSeconds(0.22f);
		// A dot product of 1 to three decimals between the body's forward axis and the unit
		// direction means the body points at that head.
		Assert.Equal(1, Vector3.Dot(body.rotation * Vector3.forward, to.normalized), 3);
		Assert.True(Host.RunUntil(() => zs.Any(z => z.GetState() == ZombieState.SPECIALHIT), 100));
		Transform p0 = S.V.SpKushizashi.m_body.transform.Find("p0");
		Vector3 at = p0.localPosition;
		// Calling SpecialAttack again while the attack runs must leave p0 where it is.
		S.V.SpKushizashi.SpecialAttack();
		Assert.True(p0.localPosition == at);
		Assert.True(Host.RunUntil(() => !S.V.SpKushizashi.GetActive(), 1000));
		Host.RunSeconds(0.1f);
		// Every zombie ends spitted: parented to a p node whose FixedJoint holds its head's
		// rigidbody, shrunk to zero width, shadow hidden; the marker is shown again.
		Assert.All(zs, z =>
		{
			Assert.Equal(ZombieState.SPECIALHIT, z.GetState());
			Assert.StartsWith("p", z.transform.parent.name);
			Assert.Same(z.GetHead().rigidbody, z.transform.parent.GetComponent<FixedJoint>().connectedBody);
			Assert.Equal(0, z.transform.localScale.x);
			Assert.False(z.transform.Find("Shadow").renderer.enabled);
		});
		Assert.True(S.V.Marker.gameObject.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheSkewerSoaksUpTheDeadAndVanishesThem()
	{
		Build(3, -200, -2);
		zbController[] zs = WakeUp();
		Touch(Part(zs[0], "Head"));
		Touch(Part(zs[1], "Head"));
		Touch(m_lever.m_lever.transform.position);
		Assert.True(Host.RunUntil(() => S.V.ArmMamager.GetArm() == ArmManager.ARM.KUSHIZASHI && zs[1].GetState() == ZombieState.DEAD, 100));
		Transform soak = S.V.KushizashiSoakPoint.transform;
		// Only the two dead zombies are soaked: they end EXPLOADED, parented to the soak point
		// with heads on it, then deactivated, while the living third is left alone.
		S.V.Kushizashi.SoakeUpAndVanish();
		Assert.True(Host.RunUntil(() => zs.Count(z => z.GetState() == ZombieState.EXPLOADED) == 2, 100));
		Assert.All(zs.Take(2), z =>
		{
			Assert.Same(soak, z.transform.parent);
			Assert.True(z.GetHead().transform.position == soak.position);
		});
		Assert.Equal(ZombieState.ALIVE, zs[2].GetState());
		Assert.True(Host.RunUntil(() => !zs[0].gameObject.activeSelf, 500));
		Assert.True(zs[2].gameObject.activeSelf);
		Assert.Equal(1, S.V.Kushizashi.transform.localScale.x);
		Assert.Equal(0, S.V.Kushizashi.transform.localPosition.y);
		Assert.Empty(Host.Exceptions);
	}
}
