/*
 * Holds per-map placement data edited in the inspector: zombie spawn groups, each with candidate
 * position names and a pick count, and equipment types tied to position names.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LevelMapRandom : MonoBehaviour {
	
	[System.Serializable]
	public class PosData
	{
		public string comment;
		/// <summary>
		/// GetZombiePosition picks this many distinct names from pos_names, so it must not exceed
		/// that array's length.
		/// </summary>
		public int nums;
		public GameObject[] pos;
		public string[] pos_names;
	}

	[System.Serializable]
	public class EquipData
	{
		public RoomEquipment type;
		public GameObject pos;
		public string pos_name;
	}

	public PosData[] zombies;

	public EquipData[] equips;

	#region Inner Data
	private MapFormat m_mapformat;
	private LevelMap m_levelMap;
	private GameObject m_testRoot;
	#endregion
}
