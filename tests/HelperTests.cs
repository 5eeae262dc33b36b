/*
 * Covers small helper scripts, one per test: the CSV reader and file loader, a camera warp, a
 * skinned-quad builder, copying transforms between trees with matching names and sorting them, the
 * level map's place lookups, debug counters, and cell spacing. Each test builds only the objects
 * its script touches, with Make and Node, runs Host frames or seconds, and reads back positions,
 * materials or logs. Several assertions match the scripts' log messages word for word.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static DisplayTests;

public class HelperTests : HostTest
{
	static void Near(Vector3 want, Vector3 got)
	{
		// Compares within a thousandth of a unit to allow for float error in transforms; the
		// message shows both vectors.
		Assert.True(Vector3.Distance(want, got) < 1e-3f, want + " != " + got);
	}

	[Fact]
	public void TestReadFileLogsTheShippedCsvLineByLine()
	{
		Make<TestReadFile>("Read");
		string[] lines = { "id,name,value", "1,red,10", "2,green,20", "3,blue,30" };
		// After three frames the log holds the whole file with a trailing newline, followed by its
		// first line; the next ten frames add the remaining lines one entry each.
		Host.Frames(3);
		Assert.Equal(new[] { string.Join("\n", lines) + "\n", lines[0] }, Host.Logs);
		Host.Frames(10);
		Assert.Equal(lines, Host.Logs.Skip(1));
	}

	[Fact]
	public void NFileGivesTheErrorAndNoLinesForAMissingFile()
	{
		NFile nf = new NFile();
		string got = null;
		// The loader stays busy until the next frame, then reports through the callback with text
		// naming the file and gives no lines.
		nf.Open("none.csv", s => got = s, Make<MENU_Simple>("Owner"));
		Assert.True(nf.IsBusy());
		Host.Frame();
		Assert.False(nf.IsBusy());
		Assert.Contains("none.csv", got);
		Assert.Null(nf.GetLine());
	}

	[Fact]
	public void WarpFliesItsCameraToTheFarthestCopy()
	{
		testWarp warp = Make<testWarp>("Warp");
		warp.m_prefab = Host.Prefab("Mark");
		warp.m_camera = Make<Camera>("Cam");
		Transform cam = warp.m_camera.transform;
		cam.position = new Vector3(1, 0, 0);
		cam.eulerAngles = new Vector3(0, 90, 0);
		// The camera sits at x 1 facing +x with three copies allowed: the second copy is placed at
		// x 101, and the flight ends at x 201.
		warp.m_max = 3;
		warp.Kick();
		Near(new Vector3(101, 0, 0), warp.transform.GetChild(1).position);
		// Eased in: at half time well short of half way.
		Host.RunSeconds(2.5f);
		Assert.InRange(cam.position.x, 10, 90);
		Host.RunSeconds(2.6f);
		Near(new Vector3(201, 0, 0), cam.position);
	}

	[Fact]
	public void BoneBuildsASkinnedQuadThatStartsUndeformedAndPlaysItsClip()
	{
		testBone bone = Make<testBone>("Bone");
		bone.transform.position = new Vector3(0, 2, 0);
		Host.Frame();
		SkinnedMeshRenderer smr = bone.GetComponent<SkinnedMeshRenderer>();
		Mesh m = smr.sharedMesh;
		// For each of the four vertices, its bone and bind pose must map it back onto its own
		// world position, so the quad starts undeformed.
		for (int i = 0; i < 4; i++)
		{
			int b = m.boneWeights[i].boneIndex0;
			Near(bone.transform.TransformPoint(m.vertices[i]), smr.bones[b].TransformPoint(m.bindposes[b].MultiplyPoint3x4(m.vertices[i])));
		}
		Assert.Equal(new[] { 0, 0, 1, 1 }, m.boneWeights.Select(w => w.boneIndex0));
		Assert.True(bone.animation.isPlaying);
		Host.RunSeconds(2.1f);
		Assert.False(bone.animation.isPlaying);
	}

	[Fact]
	public void CopyAndSortPairObjectsByName()
	{
		Transform dest = new GameObject("Dest").transform, refer = new GameObject("Ref").transform;
		Transform db = Node("b", dest), da = Node("a", dest), dbx = Node("x", db);
		Transform ra = Node("a", refer), rb = Node("b", refer), rbx = Node("x", rb);
		// The root's position, a child's position, a child's scale and a grandchild's rotation
		// each reach the object in dest with the same name, whatever the sibling order (b before
		// a).
		refer.localPosition = new Vector3(0, 0, 3);
		ra.localPosition = Vector3.one;
		rb.localScale = new Vector3(2, 2, 2);
		rbx.localRotation = Quaternion.Euler(0, 90, 0);
		CopyObjsPosition.copy(dest.gameObject, refer.gameObject);
		Assert.Equal(new Vector3(0, 0, 3), dest.localPosition);
		Assert.Equal(Vector3.one, da.localPosition);
		Assert.Equal(new Vector3(2, 2, 2), db.localScale);
		Assert.Equal(rbx.localRotation, dbx.localRotation);
		LevelMapSpecial sp = Make<LevelMapSpecial>("Special");
		sp.zombies = new[] { new LevelMapSpecial.PosData { pos = new[] { db.gameObject, da.gameObject }, pos_names = new[] { "b", "a" } } };
		sp.SendMessage("Sort");
		Assert.Equal(new[] { da.gameObject, db.gameObject }, sp.zombies[0].pos);
		Assert.Equal(new[] { "a", "b" }, sp.zombies[0].pos_names);
	}

	static MapFormat.map P(string name, float x)
	{
		return new MapFormat.map { name = name, pos = new Vector3(x, 0, 0) };
	}

	static LevelMapRandom.PosData Z(int nums, params string[] names)
	{
		return new LevelMapRandom.PosData { nums = nums, pos_names = names };
	}

	[Fact]
	public void LevelMapLooksUpPlacesByName()
	{
		Transform prefab = Host.Prefab("LevelMap").transform;
		MapFormat map = Node("Map", prefab).gameObject.AddComponent<MapFormat>();
		// P1 appears twice; the lookup returns the first, at x 1, and an unknown name gives zero.
		map.m_p = new[] { P("P1", 1), P("P2", 2), P("P3", 3), P("P4", 4), P("P1", 9) };
		LevelMapRandom rnd = Node("Random_NoEquip_1", prefab).gameObject.AddComponent<LevelMapRandom>();
		// The first entry draws 3 of P1 to P3 and the second 1 of two P4s; a request for 4 gives x
		// 1 to 4 on each of the nine draws, and a request for 5 logs an error.
		rnd.zombies = new[] { Z(3, "P1", "P2", "P3"), Z(1, "P4", "P4") };
		rnd.equips = new[] { new LevelMapRandom.EquipData { type = RoomEquipment.TABLE, pos_name = "P2" }, new LevelMapRandom.EquipData { pos_name = "PX" } };
		Transform door = Node("Door", prefab);
		// Each door node takes its x from the digit in its name, so R4, the ninth node, sits at x
		// 4.
		foreach (string n in "B0 B1 B2 B3 B4 L3 L4 R3 R4".Split(' '))
		{
			Node(n, door).localPosition = new Vector3(n[1] - '0', 0, 0);
		}
		LevelMapRead read = Make<LevelMapRead>("Read");
		read.m_levelMapPrefab = prefab.gameObject;
		MapType type = MapType.Random_NoEquip_1;
		Assert.Equal(new Vector3(1, 0, 0), map.GetPos("P1"));
		Assert.Equal(Vector3.zero, map.GetPos("Q"));
		// Each entry's places are drawn without repeats, whatever is drawn.
		for (int i = 0; i < 9; i++)
		{
			Assert.Equal(new[] { 1f, 2, 3, 4 }, read.GetZombiePosition(type, 4).Select(v => v.x).OrderBy(x => x));
		}
		read.GetZombiePosition(type, 5);
		Assert.Contains("Error: Unexpected c=4", Host.Logs);
		Assert.Equal(4, read.GetAllPositions(type).Length);
		Assert.Contains("Warning: P4 already exists. please check!", Host.Logs);
		read.GetEquipmentPositions(type, out var equips, out var pos);
		Assert.Equal(new[] { RoomEquipment.TABLE, RoomEquipment.LOCKER }, equips);
		Assert.Equal(new[] { new Vector3(2, 0, 0), Vector3.zero }, pos);
		Assert.Contains("Error: Unexpected posname=PX", Host.Logs);
		read.GetAllDoorPositions(out _, out pos, out var dirs);
		Assert.Equal(new Vector3(4, 0, 0), pos[8]);
		Assert.Equal(new[] { Vector3.back, Vector3.right, Vector3.left }, new[] { dirs[4], dirs[5], dirs[8] });
	}

	[Fact]
	public void DebugHelpersCountTheLiveObjectsTimeAndShiftTheStrip()
	{
		Make<DetectLeak>("Leak");
		new Material();
		new GameObject("A");
		Host.Frame();
		// One material, two GameObjects (Leak and A) and three components (two Transforms and
		// DetectLeak) make six live objects.
		Assert.Equal(new[] { "All 6", "Textures 0", "AudioClips 0", "Meshes 0", "Materials 1", "GameObjects 2", "Components 3" }, GUILayout.drawn);
		testCounter counter = Make<testCounter>("Counter");
		counter.gameObject.AddComponent<MeshRenderer>();
		Dbg.TIME.Check();
		Host.Frames(5);
		// Five frames between Check calls measure 0.1 s, 0.02 s a frame; over that time
		// testCounter shifts its texture offset up by 0.1.
		Assert.Equal(0.1f, Dbg.TIME.Check(), 4);
		Assert.Equal(new Vector2(0, 0.1f), counter.renderer.material.GetTextureOffset("_MainTex"));
	}

	[Fact]
	public void ArrangeAndAdjustSpaceTheCellsEvenly()
	{
		LanceRollGun gun = Make<LanceRollGun>("Gun");
		for (int i = 0; i < 10; i++)
		{
			// Cells 01 to 10 run from x 0 to x 18 after Arrange, 2 apart, so the fifth lands at x
			// 8.
			Node((i + 1).ToString("d2") + ".LanseRoll", gun.transform).localPosition = new Vector3(i == 9 ? 18 : -i, 1, 2);
		}
		gun.SendMessage("Arrange");
		Near(new Vector3(8, 1, 2), gun.transform.GetChild(4).localPosition);
		MENU_DigitsShow2 show = Make<MENU_DigitsShow2>("Show");
		MENU_DigitSet2[] n = Enumerable.Range(0, 4).Select(i => Make<MENU_DigitSet2>("N" + i, show.transform)).ToArray();
		n[3].transform.localPosition = new Vector3(0, 1, 0);
		n[3].transform.localScale = new Vector3(3, 3, 3);
		n[2].transform.localPosition = new Vector3(1, 5, 5);
		show.SendMessage("Adjust");
		Near(new Vector3(3, 1, 0), n[0].transform.localPosition);
		Assert.Equal(new Vector3(3, 3, 3), n[0].transform.localScale);
		Assert.Empty(Host.Exceptions);
	}
}
