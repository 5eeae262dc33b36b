using System.Linq;
using UnityEngine;
using Xunit;

/// The play scene as the host holds it: S and the managers it names, the named children the scripts look up, and the
/// zombie, room, bullet and level-map prefabs held out of the scene. The player's camera looks down on the floor.
public abstract class PlayScene : HostTest
{
	protected Play m_play;
	protected GameObject m_gameOver;
	protected Lever m_lever;
	protected Animation m_door;
	protected AudioSource m_bgm;
	Transform m_root;

	Transform Node(string name, Transform parent = null)
	{
		Transform t = new GameObject(name).transform;
		t.parent = parent ?? m_root;
		return t;
	}

	T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Node(name, parent).gameObject.AddComponent<T>();
	}

	/// The scene for the level (its row and LEVEL, life 100), the zombies' focus point at focusZ and the player at
	/// playerZ. It is built inactive, then everything but Play goes live at once, S first.
	protected void Build(int level, float focusZ, float playerZ)
	{
		G.SceneNum = level;
		PlayerPrefs.SetInt("LEVEL", level);
		PlayerPrefs.SetFloat("LifeLevel", 100);
		Random.seed = 3;
		m_root = new GameObject("Scene").transform;
		m_root.gameObject.SetActive(false);
		S s = Add<S>("S");
		SE se = Add<SE>("SE");
		se.m_shot = se.m_cry = se.m_standup = se.m_wounded = se.m_killed = se.gameObject.AddComponent<AudioSource>();
		Add<CmdProvider>("CmdProvider");

		// The zombie: parts side by side at one height, so a ray from above meets the one aimed at.
		GameObject zombie = Host.Prefab("zb");
		Host.AddClip(zombie.AddComponent<Animation>(), "standup_walk", 10);
		zombie.AddComponent<zbCostume>();
		zombie.AddComponent<zbController>();
		string[] parts = { "Head", "Hips", "LeftArm", "RightLeg" };
		for (int i = 0; i < parts.Length; i++)
		{
			Transform p = Add<Rigidbody>(parts[i], zombie.transform).transform;
			p.gameObject.AddComponent<BoxCollider>();
			p.localPosition = new Vector3(0.3f * i - 0.45f, 1, 0);
			p.localScale = 0.25f * Vector3.one;
		}
		Add<MeshRenderer>("Spine", zombie.transform.Find("Hips"));
		Add<MeshRenderer>("Shadow", zombie.transform);

		GameObject room = Host.Prefab("Room");
		room.AddComponent<Room>();
		Transform floor = Add<BoxCollider>("Floor", room.transform).transform;
		floor.gameObject.AddComponent<MeshRenderer>();
		floor.localPosition = new Vector3(0, -0.5f, 0);
		floor.localScale = new Vector3(12, 1, 16);
		zbLocater loc = Add<zbLocater>("zbLocater", room.transform);
		loc.m_prefabMeteo = zombie;
		loc.m_numOfZombies = 10;

		GameObject map = Host.Prefab("LevelMap");
		Transform doors = Node("Door", map.transform);
		string[] names = { "B0", "B1", "B2", "B3", "B4", "L3", "L4", "R3", "R4" };
		for (int i = 0; i < names.Length; i++)
		{
			Node(names[i], doors).localPosition = new Vector3(i - 4, 0, 6);
		}
		s.LevelManager = Add<LevelManager>("LevelManager");
		s.LevelManager.m_mapRead = s.LevelManager.gameObject.AddComponent<LevelMapRead>();
		s.LevelManager.m_mapRead.m_levelMapPrefab = map;
		s.BilldingDummy = Node("BilldingDummy").gameObject;
		BilldingManager bm = s.BilldingManager = Add<BilldingManager>("BilldingManager");
		bm.m_roomWoodPrefab = bm.m_roomConcretePrefab = bm.m_roomRoofPrefab = room;
		Add<WallBack>("WallBack", bm.transform).gameObject.AddComponent<MeshRenderer>();
		s.BloodManager = Add<BloodManager>("BloodManager");
		s.BloodManager.m_floorBloodY = 0.01f;
		s.BloodManager.m_floorBloodDy = 0.001f;
		s.BloodManager.m_wallBloodZ = 8;
		s.BloodManager.m_wallBloodDz = 0.01f;
		foreach (string pool in new[] { "Floor", "Wall" })
		{
			Transform t = Node(pool, s.BloodManager.transform);
			Node("b0", t);
			Node("b1", t);
		}
		s.EnemyManager = Add<EnemyManager>("EnemyManager");

		// The HUD: the children HUDCameraManager turns on.
		Camera hudCamera = Add<Camera>("HudCamera");
		Transform hud = (s.HUDCameraManager = Add<HUDCameraManager>("HUD")).transform;
		s.Marker = Add<Marker>("Marker", hud);
		s.HudLifeMater = Add<HudLifeMater>("Meter-frame", hud);
		s.HudLifeMater.gameObject.AddComponent<MeshRenderer>();
		s.HudLifeMater.m_shake_scale = 0;
		s.PlayerBlood = Add<PlayerBlood>("PlayerBlood", hud);
		s.PlayerBlood.m_blood = new[] { Add<MeshRenderer>("blood0", hud).gameObject, Add<MeshRenderer>("blood1", hud).gameObject };
		System.Array.ForEach(s.PlayerBlood.m_blood, b => b.SetActive(false));
		Node("SnapAddress", hud);
		Node("FF800x480", hud);
		s.TimerCountDown = Add<TimerCountDown>("Timer", hud);
		HudYouAreDead dead = Add<HudYouAreDead>("GO_YouAreDead", hud);
		dead.gameObject.AddComponent<MeshRenderer>().enabled = false;
		dead.m_gameOver = m_gameOver = Node("GameOver").gameObject;
		m_gameOver.SetActive(false);

		// The player: its camera 30 above the floor looking down, the arms, the steel door.
		Animation player = Add<Animation>("Player");
		player.transform.position = new Vector3(0, 0, playerZ);
		foreach (string clip in new[] { "StartMove", "StartMove_ToBot", "StartMove2" })
		{
			Host.AddClip(player, clip, 0.04f);
		}
		PlayerPositionManager ppm = s.PlayerPositionManager = player.gameObject.AddComponent<PlayerPositionManager>();
		ppm.m_zombieFocusPoint = Node("Focus").gameObject;
		ppm.m_zombieFocusPoint.transform.position = new Vector3(0, 0, focusZ);
		ArmManager am = s.ArmMamager = Add<ArmManager>("Arm", player.transform);
		s.ArmChangeManager = am.gameObject.AddComponent<ArmChangeManager>();
		am.m_Lance = Add<ArmBase>("Lance", am.transform);
		s.Canon = am.m_Lance.gameObject.AddComponent<Canon>();
		Add<MeshRenderer>("Barrel", am.m_Lance.transform);
		am.m_SphereKushi = Add<ArmBase>("SphereKushi", am.transform);
		am.m_Kushizashi = Add<ArmBase>("Kushizashi", am.transform);
		s.Kushizashi = am.m_Kushizashi.gameObject.AddComponent<Kushizashi>();
		s.Kushizashi.m_skin = Node("Skin", am.m_Kushizashi.transform).gameObject;
		s.Kushizashi.m_soakPoint = s.KushizashiSoakPoint = Node("SoakPoint").gameObject;
		s.Kushizashi.m_showUp = 1;
		s.Kushizashi.m_showUpSpeed = 10;
		am.m_LanceRoll = Add<ArmBase>("LanceRoll", am.transform);
		am.m_LanceRoll.gameObject.AddComponent<LanceRollGun>().m_LanceRolls = Enumerable.Range(0, 10).Select(i => Node("lance" + i, am.m_LanceRoll.transform).gameObject).ToArray();
		Camera camera = Add<Camera>("Camera", player.transform);
		camera.transform.localPosition = new Vector3(0, 30, 0);
		camera.transform.localEulerAngles = new Vector3(90, 0, 0);
		camera.gameObject.AddComponent<Animation>();
		s.WorldCamera = camera.gameObject.AddComponent<WorldCamera>();
		SteelDoor door = ppm.m_doorRoot = Add<SteelDoor>("SteelDoor");
		m_door = door.gameObject.AddComponent<Animation>();
		Host.AddClip(m_door, "steeldoor", 0.2f);
		door.m_PlayerPosition = ppm;
		door.m_ArmMan = am;
		s.Marker.m_camera = camera;
		s.Marker.m_guicamera = hudCamera;
		m_lever = Add<Lever>("Lever");
		m_lever.transform.position = new Vector3(8, 1, playerZ);
		m_lever.m_lever = Add<BoxCollider>("LeverHundle", m_lever.transform).gameObject;

		s.SpKushizashi = Add<SpKushizashi>("SpKushizashi");
		s.SpKushizashi.m_body = Node("Body", s.SpKushizashi.transform).gameObject;
		s.SpKushizashi.m_range = Node("Range", s.SpKushizashi.transform).gameObject;
		s.SpKushizashi.m_len = 0.1f;
		for (int i = 0; i < 10; i++)
		{
			Add<FixedJoint>("p" + i, s.SpKushizashi.m_body.transform);
		}
		s.HitBullet = Add<HitBullet>("HitBullet");
		s.HitBullet.m_prefab = Host.Prefab("Bullet");
		s.ScoreCount = Add<ScoreCount>("ScoreCount");
		s.ScoreCount.m_speed = 100;

		m_play = Add<Play>("Play");
		m_play.gameObject.SetActive(false);
		m_play.m_camera = camera;
		m_play.m_hudCamera = hudCamera;
		m_play.m_youAreDead = dead;
		m_root.gameObject.SetActive(true);
		Host.Frame();
	}

	/// Play made active loads and plays its music and runs its flow.
	protected void StartPlay()
	{
		m_play.gameObject.SetActive(true);
		Host.Frames(2);
		m_bgm = GameObject.Find("/AUDIO").GetComponentInChildren<AudioSource>();
	}

	/// Plays until the room's zombies are woken.
	protected zbController[] WakeUp()
	{
		StartPlay();
		Assert.True(Host.RunUntil(() => S.V.Zombies != null && S.V.Zombies.GetNumberOfAlive() == 10, 1000));
		return S.V.Zombies.m_list.ToArray();
	}

	/// A touch where the player's camera sees the point, pressed (mouse button 0) or held, for one frame.
	protected static void Touch(Vector3 point, bool press = true)
	{
		Camera c = S.V.WorldCamera.camera;
		Vector3 l = c.transform.worldToLocalMatrix.MultiplyPoint3x4(point);
		float h = Mathf.Tan(c.fieldOfView * 0.5f * Mathf.Deg2Rad) * l.z;
		Host.SetTouches(new Touch(new Vector2((l.x / h * Screen.height / Screen.width + 1) * Screen.width / 2, (l.y / h + 1) * Screen.height / 2), TouchPhase.Began));
		if (press)
		{
			Host.PressMouseButton(0);
		}
		Host.Frame();
		Host.SetTouches();
	}

	/// Taps the heads until every zombie is hit, the lance (pressed) one a frame, the lance roll (held) one each 0.22 s;
	/// one that another stands in front of is tried again.
	protected static void Shoot(System.Collections.Generic.IEnumerable<zbController> zs, bool press = true)
	{
		for (int i = 0; i < 200 && zs.Any(z => z.GetState() == ZombieState.ALIVE); i++)
		{
			Touch(Part(zs.First(z => z.GetState() == ZombieState.ALIVE), "Head"), press);
			Host.RunSeconds(press ? 0 : 0.2f);
		}
	}

	protected static Vector3 Part(zbController z, string name)
	{
		return z.transform.Find(name).position;
	}
}

public class PlayTests : PlayScene
{
	[Fact]
	public void PlayRunsTheRoomUntilTimeUpThenEvacuatesToTheScore()
	{
		Build(3, -200, -300);
		StartPlay();
		Assert.True(m_bgm.isPlaying);
		Animation player = S.V.PlayerPositionManager.animation;
		// The opening move: time frozen, the clock set but still.
		Assert.True(Host.RunUntil(() => player["StartMove_ToBot"].enabled, 1000));
		Assert.Equal(0.000001f, Time.timeScale);
		Assert.Equal(60, S.V.TimerCountDown.GetTime());
		zbController[] zs = S.V.Zombies.m_list;
		Assert.Equal(0, S.V.Zombies.GetNumberOfAlive());
		Assert.True(Host.RunUntil(() => S.V.Zombies.GetNumberOfAlive() == 10, 1000));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(3, S.V.level);
		Assert.InRange(S.V.TimerCountDown.GetTime(), 57.5f, 58.5f);
		// Level 3 speeds zombies up under 10 s; the zombies are far from the player, so time runs out.
		Assert.True(Host.RunUntil(() => S.V.TimerCountDown.GetTime() < 10.1f));
		Assert.DoesNotContain(zs, z => z.m_move1Speed == 5);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Score"));
		Assert.Contains(zs, z => z.m_move1Speed == 5);
		Assert.True(S.V.TimerCountDown.GetTime() <= 0);
		Assert.Equal(-1, m_door["steeldoor"].speed);
		Assert.Equal(0, m_bgm.volume);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ShootingEveryZombieEndsAConcreteRoomAfterTheGroupTriggerFiredOnce()
	{
		Build(3, -200, -2);
		zbController[] zs = WakeUp();
		ZombieAIGroupData b = S.V.Zombies.GetRoom().m_roomSetting.GetGroupData(AttackGroup.GROUP_B);
		Assert.Equal(1, b.restTrigger);
		Shoot(new[] { b.list[0].control });
		Host.RunSeconds(0.3f);
		Assert.Equal(0, b.restTrigger);
		Shoot(zs);
		// The zombie shot twice counts once.
		Assert.Equal(10, Play.m_numHeads);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Score", 1000));
		Assert.True(S.V.TimerCountDown.GetTime() > 50);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void WoodRoomSendsNewZombiesThroughTheDoorsIntoExplodedSlotsEntryByEntry()
	{
		Build(6, -200, -2);
		zbController[] zs = WakeUp();
		// Killed by the lance roll, they soak up: eight exploded slots.
		S.V.ArmChangeManager.Request(30);
		Shoot(zs.Take(8), false);
		Assert.True(Host.RunUntil(() => S.V.Zombies.m_list.Count(z => !zs.Contains(z)) >= 8, 1000));
		Host.RunSeconds(2);
		zbController[] entered = S.V.Zombies.m_list.Where(z => !zs.Contains(z)).ToArray();
		// RANDOM sends 0 to 2 at a time but no more than its 3; ONEBYONE its 2; ATONETIME its 3 together.
		Assert.Equal(3, entered.Count(z => z.m_zbAIData.group == AttackGroup.GROUP_Y));
		Assert.Equal(2, entered.Count(z => z.m_zbAIData.group == AttackGroup.GROUP_Z));
		Assert.Equal(3, entered.Count(z => z.m_zbAIData.group == AttackGroup.GROUP_X));
		Assert.All(entered, z => Assert.Contains(z.m_zbAIData.position, Enumerable.Range(-4, 9).Select(x => new Vector3(x, 0, 6))));
		Assert.All(entered, z => Assert.Equal(ZombieState.ALIVE, z.GetState()));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void RoofRoomDropsTheNextWaveIntoExplodedSlotsAndEndsAfterTheLastEntry()
	{
		Build(4, -200, -2);
		// A slow door: Play's own wait for the score scene ends first.
		Host.AddClip(m_door, "steeldoor", 8);
		zbController[] zs = WakeUp();
		Shoot(zs);
		// Switched before the lance's hits end, so they soak up: exploded slots for the wave.
		S.V.ArmChangeManager.Request(60);
		Assert.True(Host.RunUntil(() => S.V.Zombies.m_list.All(z => !zs.Contains(z) && z.GetState() == ZombieState.ALIVE), 1000));
		zbController[] wave = S.V.Zombies.m_list.ToArray();
		Assert.Equal(Enumerable.Range(1, 10).Select(i => 0.5f * i), wave.Select(z => z.m_zbAIData.showUpTime).OrderBy(t => t));
		Assert.All(wave, z => Assert.Equal(AttackGroup.GROUP_Z, z.m_zbAIData.group));
		Assert.All(wave, z => Assert.Equal(0, z.transform.position.y));
		Assert.Equal("", Application.loadedLevelName);
		Shoot(wave, false);
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == "Score", 1000));
		// The score scene runs at normal speed.
		Assert.Equal(1, Time.timeScale);
		Assert.True(S.V.TimerCountDown.GetTime() > 30);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ExplosionsAtThePlayerTakeLifeUntilDeathBringsUpTheGameOver()
	{
		Build(3, -8, -10);
		zbController[] zs = WakeUp();
		Assert.True(Host.RunUntil(() => S.V.LifeLevel < 100, 1000));
		Assert.Equal(100 - 20 * zs.Count(z => z.GetState() == ZombieState.EXPLOADED), S.V.LifeLevel);
		Assert.True(S.V.PlayerBlood.m_blood[0].activeSelf);
		Assert.Equal(1, S.V.PlayerBlood.m_blood[0].renderer.material.GetFloat("_Alpha1"));
		Assert.True(Host.RunUntil(() => m_gameOver.activeSelf, 1000));
		Assert.Equal(PlayerState.DEAD, S.V.PlayerState);
		Assert.Equal(0, S.V.LifeLevel);
		Assert.True(m_play.m_youAreDead.renderer.enabled);
		Assert.Equal(1, Time.timeScale);
		Host.RunSeconds(1);
		Assert.Equal(0, m_bgm.volume);
		// The gauge (a unit wide) has slid its whole width.
		Assert.Equal(1, S.V.HudLifeMater.transform.position.x, 4);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void FalldownEndsOnlyInARoofRoomWithNoneAliveOnItsLastEntry()
	{
		RoomSetting rs = new RoomSetting();
		rs.SetGroupData(new ZombieAIGroupData[0]);
		AttackFalldown.Setup(AttackGroup.GROUP_Z, 2, 1, 1, 1, 0.5f, ref rs);
		AttackFalldown.FalldownControl fdc = new AttackFalldown.FalldownControl();
		fdc.Setup(rs);
		fdc.Update(0);
		Assert.False(fdc.CheckEnd(0));
		rs.roomType = RoomType.ROOF;
		fdc.Setup(rs);
		// The last entry ends the room once none is alive, though its wave has not dropped yet.
		Assert.False(fdc.CheckEnd(1));
		Assert.True(fdc.CheckEnd(0));
		AttackFalldown.Setup(AttackGroup.GROUP_Z, 2, 1, 1, 1, 0.5f, ref rs);
		Assert.False(fdc.CheckEnd(0));
	}
}
