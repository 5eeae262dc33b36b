/*
 * Answers placement queries for one map type from the level map prefab. The child named after the
 * MapType value supplies a LevelMapRandom holding position names. The child named "Map" supplies
 * the MapFormat that turns those names into Vector3 positions. Init caches that MapFormat on first
 * use, and each name-based query calls Init before GetPosition runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelMapRead : MonoBehaviour {

	public GameObject m_levelMapPrefab;	// prefab 

	private MapFormat m_mapFormat;
		
	void Init()
	{
		if (m_mapFormat == null)
			m_mapFormat = GetMapFormat();
	}

	/// <summary>
	/// Searches direct children only; the first name match wins.
	/// </summary>
	private LevelMapRandom GetLevelMapRandom(string objname)
	{
		Debug.Log("levelMap=" +  objname);
		for (int i = 0; i < m_levelMapPrefab.transform.childCount; i++)
		{
			if (m_levelMapPrefab.transform.GetChild(i).name == objname)
			{
				return m_levelMapPrefab.transform.GetChild(i).GetComponent<LevelMapRandom>(); 
			}
		}
		Debug.LogError("Unexpected");
		return null;
	}
	private MapFormat GetMapFormat()
	{
		for (int i = 0; i < m_levelMapPrefab.transform.childCount; i++)
		{
			if (m_levelMapPrefab.transform.GetChild(i).name == "Map")
			{
				return m_levelMapPrefab.transform.GetChild(i).GetComponent<MapFormat>();
			}
		}
		Debug.LogError("Unexpected");
		return null;
	}

	private Vector3 GetPosition( string posName )
	{
		foreach (MapFormat.map m in m_mapFormat.m_p)
		{
			if (m.name == posName)
			{
				return m.pos;
			}
		}
		Debug.LogError("Unexpected posname=" + posName);
		return Vector3.zero;
	}
	
	/// <summary>
	/// The two out arrays are parallel, so equips[i] sits at positions[i]. A map with no equips
	/// gives two empty arrays.
	/// </summary>
	public void GetEquipmentPositions(MapType type, out RoomEquipment[] equips, out Vector3[] positions)
	{
		Init();
		LevelMapRandom map = GetLevelMapRandom(type.ToString());
		List<RoomEquipment> l0 = new List<RoomEquipment>();
		List<Vector3> l1 = new List<Vector3>();

		if (map.equips != null)
		{
			foreach (LevelMapRandom.EquipData e in map.equips)
			{
				l0.Add(e.type);
				l1.Add(GetPosition(e.pos_name));
			}
		}
		equips = l0.ToArray();
		positions = l1.ToArray();
	}

	// Zombie Pos
	public Vector3[] GetZombiePosition(MapType type, int num)
	{
		Init();
		LevelMapRandom map = GetLevelMapRandom(type.ToString());

		int counter = 0;

		List<string> allgo = new List<string>();
		bool quickExit = false;
		foreach (LevelMapRandom.PosData p in map.zombies)
		{
			// Each group draws from its own copy of the names, so picks within one group never
			// repeat. A name listed in two groups can still be chosen twice.
			List<string> placeLeft = new List<string>(p.pos_names);
			for (int i = 0; i < p.nums; i++)
			{
				int r = Random.Range(0, placeLeft.Count);
				allgo.Add(placeLeft[r]);
				placeLeft.RemoveAt(r);
				counter++;
				// Example: with groups whose nums are 2 and 3 and a num of 4, two names come from
				// the first group and two from the second, then the loops stop.
				if (counter >= num)
				{
					// Early Exit.
					quickExit = true;
					break;
				}
			}
			if (quickExit) break;
		}
		// When all groups together offer fewer than num picks, this logs and a shorter array is
		// returned.
		if (counter != num)
		{
			Debug.LogError("Unexpected c=" + counter);
		}

		List<Vector3> allpos = new List<Vector3>();
		foreach (string s in allgo)
		{
			allpos.Add(GetPosition(s));
		}
		return allpos.ToArray();
	}

	public Vector3[] GetAllPositions(MapType type)
	{
		Init();
		LevelMapRandom map = GetLevelMapRandom(type.ToString());
		
		// The set drops repeated names, so each position appears once even if several groups list
		// it.
		HashSet<string> hashKeyList = new HashSet<string>();
		foreach (LevelMapRandom.PosData p in map.zombies)
		{
			foreach (string pn in p.pos_names)
			{
				if (hashKeyList.Add(pn) == false)
				{
					Debug.LogWarning(pn + " already exists. please check!");
				}
			}
		}
		
		List<Vector3> allpos = new List<Vector3>();
		foreach (string s in hashKeyList)
		{
			allpos.Add(GetPosition(s));
		}
		return allpos.ToArray();
	}

	public void GetAllDoorPositions(out string[] o_nameList, out Vector3[] o_posList, out Vector3[] o_dirList)
	{
		// The out arrays follow this fixed order. The names are looked up under the prefab's
		// "Door" child, and this method does not need Init.
		string[] nameList = { "B0", "B1", "B2", "B3", "B4", "L3",  "L4", "R3", "R4"};
		List<Vector3> l0 = new List<Vector3>();
		List<Vector3> l1 = new List<Vector3>();
		foreach (string doorname in nameList)
		{
			Transform t = m_levelMapPrefab.transform.Find("Door/" + doorname);
			l0.Add(t.localPosition);
			// The first letter picks the direction: B gives back, L gives right and R gives left.
			switch (doorname[0])
			{
			case 'B':
				l1.Add(Vector3.back);
				break;
			case 'L':
				l1.Add(Vector3.right);
				break;
			case 'R':
				l1.Add(Vector3.left);
				break;
			}
			
		}
		o_posList = l0.ToArray();
		o_dirList = l1.ToArray();
		o_nameList = nameList;

	}

	
	/// <summary>
	/// Editor helper that logs the prefab's child names, which are the names the lookups above
	/// match against.
	/// </summary>
	[ContextMenu("Test")]
	private void Test()
	{
		for (int i = 0; i < m_levelMapPrefab.transform.childCount; i++)
		{
			Debug.Log(m_levelMapPrefab.transform.GetChild(i).name);
		}
	}
}
