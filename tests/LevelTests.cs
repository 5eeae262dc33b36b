/*
 * Tests the level pipeline: LevelManager's room table read from BDCSV text under
 * Application.dataPath, the level-select cells that start a game, the attack-script commands that
 * Attack.ModifyAIData applies to ten zombie entries, and the first floor that BilldingManager
 * builds and fills. Helpers set up the S hub, point dataPath at a temp folder holding a chosen
 * file, and start CmdProvider with one Host frame. Entry positions are chosen so every x and every
 * z differs, which makes FRONT, SIDE and other picks predictable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : HostTest
{
	/// The scene hub with a LevelManager made active, as WorldSetup does: it reads the table under Application.dataPath.
	static LevelManager Levels()
	{
		Make<S>("S");
		GameObject go = new GameObject("LevelManager");
		// Adding the script to an inactive object holds back its startup until SetActive(true),
		// after the hub already holds it.
		go.SetActive(false);
		S.V.LevelManager = go.AddComponent<LevelManager>();
		go.SetActive(true);
		return S.V.LevelManager;
	}

	/// Points Application.dataPath at a temp folder whose Resources/BDCSV holds this file.
	static void Data(string file, string text)
	{
		// The same temp folder serves every call; WriteAllText overwrites the file each time.
		string dir = Path.Combine(Path.GetTempPath(), "LevelTests");
		Directory.CreateDirectory(dir + "/Resources/BDCSV");
		File.WriteAllText(dir + "/Resources/BDCSV/" + file, text);
		Application.dataPath = dir;
	}

	/// A CmdProvider started on the list under Application.dataPath.
	static void Commands()
	{
		Make<CmdProvider>("CmdProvider");
		Host.Frame();
	}

	/// Ten default entries, entry i at x = i and z = 3i % 10 (all distinct), modified by the label's block.
	static RoomSetting Modify(string label, out ZombieAIData[] ai)
	{
		RoomSetting rs = new RoomSetting();
		ai = Attack.CreateAIData_Default(rs);
		for (int i = 0; i < ai.Length; i++)
		{
			// 3i % 10 gives z 0, 3, 6, 9, 2, 5, 8, 1, 4, 7 for entries 0 to 9, so from the front
			// (smallest z) the order begins with entries 0, 7, 4, 1.
			ai[i].position = new Vector3(i, 0, 3 * i % 10);
		}
		Attack.ModifyAIData(label, ref ai, ref rs);
		return rs;
	}

	static C1_10 Cell(Transform parent, int i)
	{
		C1_10 c = Make<C1_10>("Cell", parent);
		c.gameObject.AddComponent<MeshRenderer>();
		c.i = i;
		return c;
	}

	static float Row(C1_10 c)
	{
		return c.renderer.material.GetTextureOffset("_MainTex").y;
	}

	[Fact]
	public void LevelTableGivesTheFirstFloorBySceneNumAndTheNextByFloorIndex()
	{
		LevelManager lm = Levels();
		// SceneNum 4 selects row 4 for the first floor; FloorIndex 2 gives row 3's [LV3], and
		// FloorIndex 10 is past the last row, index 10, so the result is null.
		Assert.Equal(11, lm.m_buildingData.roomSettings.Length);
		G.SceneNum = 4;
		RoomSetting first = lm.GetFirstFloorRoomSetting();
		Assert.Equal(RoomType.ROOF, first.roomType);
		Assert.Equal("[LV4]", first.cmd);
		Assert.Equal(25f, first.rateOfSun);
		S.V.FloorIndex = 2;
		Assert.Equal("[LV3]", lm.GetNextRoomSetting().cmd);
		Assert.Equal(RoomType.CONCRETE, lm.GetNextRoomSetting().roomType);
		S.V.FloorIndex = 10;
		Assert.Null(lm.GetNextRoomSetting());
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void LevelTableSkipsCommentsShortAndBadRowsAndDefaultsBadRateGroups()
	{
		// The comment line, the two-field row and the BRICK row, whose room type fails to parse,
		// are all dropped, leaving the A and C rows.
		Data("LEVELSETTING.csv.txt", "//roomNo,roomType\r\n1,2\r\n"
			+ "0,WOOD,Random_NoEquip_1,[A],(10|20|30|40),(1|2|3|4)\r\n"
			+ "1,BRICK,Random_NoEquip_1,[B],(25|25|25|25),(0|0|0|0)\r\n"
			+ "2,ROOF,Random_NoEquip_1,[C],10|20|30|40,(1|x|3|4)\r\n");
		RoomSetting[] rows = Levels().m_buildingData.roomSettings;
		Assert.Equal(2, rows.Length);
		Assert.Equal(new object[] { RoomType.WOOD, "[A]", 10f, 20f, 30f, 40f, 1, 2, 3, 4 }, new object[] { rows[0].roomType, rows[0].cmd,
			rows[0].rateOfMeteo, rows[0].rateOfStar, rows[0].rateOfMoon, rows[0].rateOfSun,
			rows[0].numOfBlackMeteo, rows[0].numOfBlackStar, rows[0].numOfBlackMoon, rows[0].numOfBlackSun });
		// The bad enum name is logged; a group without brackets is all 25s; a bad number logs and keeps 25 from there on.
		Assert.Contains(Host.Logs, l => l.Contains("BRICK"));
		Assert.Equal(new object[] { RoomType.ROOF, "[C]", 25f, 25f, 25f, 25f, 1, 25, 25, 25 }, new object[] { rows[1].roomType, rows[1].cmd,
			rows[1].rateOfMeteo, rows[1].rateOfStar, rows[1].rateOfMoon, rows[1].rateOfSun,
			rows[1].numOfBlackMeteo, rows[1].numOfBlackStar, rows[1].numOfBlackMoon, rows[1].numOfBlackSun });
		Assert.Contains(Host.Logs, l => l.EndsWith(":GetRate Error 1"));
	}

	[Fact]
	public void LevelButtonStartsANewGameAtItsLevelAndThePlaySceneLoads()
	{
		G.SceneNum = 0;
		HtmlGui gui = Make<HtmlGui>("HtmlGui");
		GameObject sl = new GameObject("SelectLevel");
		sl.SetActive(false);
		sl.AddComponent<SelectLevel>().m_gui = gui.gameObject;
		sl.SetActive(true);
		C1_10 zone = Cell(Make<ZONE>("Zone", gui.transform).transform, 2);
		C1_10 zoneX = Cell(Make<ZONE_X>("ZoneX", gui.transform).transform, 5);
		C1_10 button = Cell(gui.transform, 1);
		button.gameObject.AddComponent<C_NUM>();
		// Setup gets a Hashtable of the row's fields: X names the ZONE_X cell, N gives the
		// button's number and L its level label.
		zone.transform.parent.SendMessage("Setup", new Hashtable());
		zoneX.transform.parent.SendMessage("Setup", new Hashtable { { "X", "[LV5]" } });
		button.SendMessage("Setup", new Hashtable { { "N", "3" }, { "L", "[LV3]" } });
		// Rows sit at (n - 1) / 10: the zone cell's i of 2 gives 0.1, ZONE_X's i of 5 gives 0.4,
		// and the button's N of 3 gives 0.2, whatever its i.
		Assert.Equal(0.1f, Row(zone));
		Assert.Equal(0.4f, Row(zoneX));
		Assert.Equal("[LV5]", zoneX.name);
		Assert.Equal(0.2f, Row(button));
		// Nothing loads in 1.5 s, so a game starts only when the button is touched.
		Host.RunSeconds(1.5f);
		Assert.Equal("", Application.loadedLevelName);
		// The touch stores the level from N, 3, not the cell's i of 1.
		button.SendMessage("Touched");
		Assert.Equal(3, PlayerPrefs.GetInt("LEVEL"));
		Assert.Equal(3, G.SceneNum);
		Assert.Equal(1, PlayerPrefs.GetInt("PLAY"));
		Assert.Equal(100f, PlayerPrefs.GetFloat("LifeLevel"));
		Assert.False(gui.gameObject.activeSelf);
		Host.Frames(3);
		Assert.Equal("ZK2", Application.loadedLevelName);
		Assert.Single(Host.Logs, l => l == "LoadLevel ZK2");
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AttackScriptGivesEachGroupWhatItsCommandsSay()
	{
		Commands();
		ZombieAIData[] ai;
		// [LV5]: A by SIDE, B by FRONT, times for all then for B, speed for all, a trigger on B.
		RoomSetting rs = Modify("[LV5]", out ai);
		Assert.Null(rs.GetGroupData(AttackGroup.NONE));
		// Every AttackGroup value except NONE has group data.
		Assert.Equal(Enum.GetValues(typeof(AttackGroup)).Length - 1, rs.GetGroupDataAll().Length);
		ZombieAIGroupData ga = rs.GetGroupData(AttackGroup.GROUP_A), gb = rs.GetGroupData(AttackGroup.GROUP_B);
		// Counting distinct entries catches an entry listed twice in a group.
		Assert.Equal(3, ga.list.Distinct().Count(d => d.group == AttackGroup.GROUP_A));
		Assert.Equal(3, gb.list.Distinct().Count(d => d.group == AttackGroup.GROUP_B));
		ZombieAIData[] rest = ai.Except(ga.list).ToArray(), pool = rest.Except(gb.list).ToArray();
		// SIDE: each of A's entries lies outside the x range of the rest, at one end or the other.
		Assert.All(ga.list, d => Assert.True(d.position.x < rest.Min(r => r.position.x) || d.position.x > rest.Max(r => r.position.x)));
		// FRONT: every z in B is smaller than any z still in the pool.
		Assert.True(gb.list.Max(d => d.position.z) < pool.Min(d => d.position.z));
		Assert.Equal(GROUP_ATRIBUTE.NORMAL, ga.attrib);
		Assert.Equal(GROUP_ATRIBUTE.STANDUP, gb.attrib);
		Assert.Equal(new[] { 4f, 0.8f, 6f, 0.5f }, new[] { rs.GetGroupData(AttackGroup.ALL).startTime, rs.GetGroupData(AttackGroup.ALL).interval, gb.startTime, gb.interval });
		// B's START 6 and INTERVAL 0.5 give its three entries 6, 6.5 and 7; the other seven get
		// distinct times from 4 up to below 11.5.
		Assert.Equal(new[] { 6f, 6.5f, 7f }, gb.list.Select(d => d.startAttacktime).OrderBy(t => t));
		Assert.Equal(7, ai.Except(gb.list).Select(d => d.startAttacktime).Distinct().Count(t => t >= 4f && t < 11.5f));
		Assert.All(ai, d => Assert.Equal(1.1f, d.attackspeed));
		Assert.Equal(2, gb.restTrigger);
		Assert.Equal(0, ga.restTrigger);
		// [LV4]: A by RANDOM, a falling wave; [LV6]: three door waves.
		rs = Modify("[LV4]", out ai);
		Assert.Equal(3, rs.GetGroupData(AttackGroup.GROUP_A).list.Distinct().Count(d => d.group == AttackGroup.GROUP_A));
		ZombieFalldownData fd = rs.GetFalldownData(0);
		Assert.Equal(1, rs.GetFalldownDataCount());
		Assert.Equal(new object[] { AttackGroup.GROUP_Z, 2, 2, 1, 1, 0.5f }, new object[] { fd.group, fd.rest, fd.num_random, fd.num_front, fd.num_side, fd.interval });
		rs = Modify("[LV6]", out ai);
		ZombieEnterDoorData e0 = rs.GetEnterDoorData(0), e1 = rs.GetEnterDoorData(1), e2 = rs.GetEnterDoorData(2);
		Assert.Equal(3, rs.GetEnterDoorDataCount());
		Assert.Equal(new object[] { AttackGroup.GROUP_Y, ZombieEnterDoorData.MODE.RANDOM, 3, 1f, AttackGroup.GROUP_Z, ZombieEnterDoorData.MODE.ONEBYONE, 2, 1.2f, ZombieEnterDoorData.MODE.ATONETIME },
			new object[] { e0.group, e0.mode, e0.numOfZombies, e0.timescale, e1.group, e1.mode, e1.numOfZombies, e1.timescale, e2.mode });
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void LaterCommandsOverwriteSetTimeAllIsTheDefaultAndAnUnknownLabelThrows()
	{
		// Text before the first label is in no block, and [T] appears twice; the final speeds of 2
		// and 3 show that ATTACK=9 from the first [T] does not last.
		Data("CMDLIST.txt", "before any block\n[T]\nSETSPEED ALL ATTACK=9\n[T]\n"
			+ "SELECT GROUP_A BIAS=FRONT NUM=2\nSELECT GROUP_A BIAS=FRONT NUM=1 ATR=STANDUP\n"
			+ "SETTIME ALL START=2 INTERVAL=0.5\nSETTIME GROUP_A INTERVAL=3\n"
			+ "SETSPEED ALL ATTACK=2\nSETSPEED GROUP_A ATTACK=3\nTRIGGER GROUP_A REST=1\nTRIGGER GROUP_A\n[U]\nSELECT ALL BIAS=FRONT NUM=2\n");
		Commands();
		ZombieAIData[] ai;
		ZombieAIGroupData ga = Modify("[T]", out ai).GetGroupData(AttackGroup.GROUP_A);
		// The second SELECT replaces the list (front-most left: z 2, entry 4); the first picks (z 0 and 1) keep their group.
		Assert.Equal(new[] { ai[4] }, ga.list);
		Assert.Equal(GROUP_ATRIBUTE.STANDUP, ga.attrib);
		Assert.Equal(new[] { 0, 4, 7 }, Enumerable.Range(0, 10).Where(i => ai[i].group == AttackGroup.GROUP_A));
		// START left out comes from the last SETTIME ALL.
		Assert.Equal(new[] { 2f, 3f, 2f }, new[] { ga.startTime, ga.interval, ai[4].startAttacktime });
		Assert.Equal(3f, ai[4].attackspeed);
		// SETSPEED ALL gives every entry 2, then SETSPEED GROUP_A gives A's one entry 3.
		Assert.All(ai.Where(d => d != ai[4]), d => Assert.Equal(2f, d.attackspeed));
		// The bare TRIGGER GROUP_A after REST=1 leaves the rest trigger at 0.
		Assert.Equal(0, ga.restTrigger);
		// Picks for ALL stay in the pool, yet none is picked twice: the two front-most.
		ZombieAIData[] all = Modify("[U]", out ai).GetGroupData(AttackGroup.ALL).list;
		// Entries 0 and 7 hold the two smallest z, 0 and 1.
		Assert.Equal(new[] { ai[0], ai[7] }, all);
		// A command with no group gives NONE.
		Assert.Equal(AttackGroup.NONE, pr.GetGroup(new[] { "SETTIME" }));
		// An unknown label ends in a NullReferenceException inside Modify.
		Assert.Throws<NullReferenceException>(() => Modify("[NOPE]", out ai));
	}

	[Fact]
	public void FirstFloorIsTheRowsRoomWithItsZombiesOnTheFloorTop()
	{
		LevelManager lm = Levels();
		Commands();
		G.SceneNum = 2;
		S.V.TimerCountDown = Make<TimerCountDown>("Timer");
		SE se = Make<SE>("SE");
		se.m_standup = se.gameObject.AddComponent<AudioSource>();
		// The player far behind: the zombies walk on through the test.
		GameObject far = new GameObject("Player");
		far.SetActive(false);
		far.transform.position = new Vector3(0, 0, -1000);
		S.V.PlayerPositionManager = far.AddComponent<PlayerPositionManager>();
		// One object at z -1000, left inactive, serves as both focus point and WorldCamera.
		S.V.PlayerPositionManager.m_zombieFocusPoint = far;
		S.V.WorldCamera = far.AddComponent<WorldCamera>();
		GameObject zombie = Host.Prefab("Meteo");
		zombie.AddComponent<zbController>();
		zombie.AddComponent<zbCostume>();
		zombie.AddComponent<Animation>();
		Make<Rigidbody>("Head", Make<Rigidbody>("Hips", zombie.transform).transform);
		// Each room gets a Room, a floor whose top is at 0.75 + 0.5 / 2 = 1, and a locater for 8
		// zombies of the Meteo prefab.
		Func<string, GameObject> room = name =>
		{
			GameObject r = Host.Prefab(name);
			r.AddComponent<Room>();
			Transform floor = Make<MeshRenderer>("Floor", r.transform).transform;
			floor.localPosition = new Vector3(0, 0.75f, 0);
			floor.localScale = new Vector3(10, 0.5f, 16);
			zbLocater l = Make<zbLocater>("Locater", r.transform);
			l.m_prefabMeteo = zombie;
			l.m_numOfZombies = 8;
			return r;
		};
		BilldingManager bm = Make<BilldingManager>("BilldingManager");
		S.V.BilldingManager = bm;
		bm.m_roomWoodPrefab = room("Wood");
		bm.m_roomConcretePrefab = room("Concrete");
		bm.m_roomRoofPrefab = room("Roof");
		S.V.Zombies = null;
		// SetFistRoom runs as a coroutine; Zombies is nulled first, so the wait of up to 10 s of
		// Host time ends only when the coroutine sets it.
		bm.StartCoroutine(bm.SetFistRoom());
		Assert.True(Host.RunUntil(() => S.V.Zombies != null, 10));
		zbLocater loc = S.V.Zombies;
		// SceneNum 2 selects row 2, a WOOD room, so the Wood prefab is instantiated and holds that
		// same row object.
		Assert.Equal("Wood(Clone)", bm.GetCurRoom().name);
		Assert.Same(lm.m_buildingData.roomSettings[2], bm.GetCurRoom().m_roomSetting);
		// A WOOD room's pool is 20; eight stand on distinct grid spots lifted to the floor's top (y 1), one a slot.
		Assert.Equal(20, loc.transform.childCount);
		// Every grid spot from (0, 0) to (MAX_X, MAX_Y), so each zombie's x and z can be checked
		// against the grid.
		List<Vector3> spots = new List<Vector3>();
		for (int x = 0; x <= zbLocation.MAX_X; x++)
		{
			for (int y = 0; y <= zbLocation.MAX_Y; y++)
			{
				spots.Add(zbLocation.GetPos(x, y));
			}
		}
		Assert.Equal(8, loc.m_list.Length);
		Assert.Equal(8, loc.m_list.Distinct().Count(z => z.gameObject.activeSelf));
		Assert.Equal(8, loc.m_list.Select(z => z.transform.position).Distinct().Count());
		foreach (zbController z in loc.m_list)
		{
			Vector3 p = z.transform.position;
			Assert.Equal(p, z.m_zbAIData.position);
			Assert.Equal(1f, p.y);
			Assert.Contains(new Vector3(p.x, 0, p.z), spots);
			Assert.Same(z, z.m_zbAIData.control);
			Assert.Equal(0.9f, z.m_zbAIData.attackspeed);
		}
		// [LV2] picks group A by FRONT: no other zombie stands nearer the front (smaller z).
		Assert.Equal(3, loc.m_list.Count(z => z.m_zbAIData.group == AttackGroup.GROUP_A));
		Assert.True(loc.m_list.Where(z => z.m_zbAIData.group == AttackGroup.GROUP_A).Max(z => z.transform.position.z)
			<= loc.m_list.Where(z => z.m_zbAIData.group != AttackGroup.GROUP_A).Min(z => z.transform.position.z));
		// Each of the eight zombies has its own attack start time.
		Assert.Equal(8, loc.m_list.Select(z => z.m_zbAIData.startAttacktime).Distinct().Count());
		Assert.Equal(0, loc.GetNumberOfAlive());
		// None counts as alive before WakeUp; after it all eight do, three of them in GROUP_A.
		loc.WakeUp();
		Assert.Equal(new[] { 8, 8, 0, 3 }, new[] { loc.GetNumberOfAlive(), loc.GetNumberOfAliveOrHit(), loc.GetNumberOfDead(), loc.GetNumberOfAliveGroup(AttackGroup.GROUP_A) });
		// A specially hit zombie and a deactivated one both leave the alive and alive-or-hit
		// counts, and neither counts as dead.
		loc.m_list[0].speciallyHit();
		loc.m_list[1].gameObject.SetActive(false);
		Assert.Equal(new[] { 6, 6, 0 }, new[] { loc.GetNumberOfAlive(), loc.GetNumberOfAliveOrHit(), loc.GetNumberOfDead() });
		// The stand-ups (with their sound) come within 1.5 s.
		Host.RunSeconds(2);
		Assert.Empty(Host.Exceptions);
	}
}
