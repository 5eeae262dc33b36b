/*
 * Declares serializable building data (a name and room settings) and a component that holds
 * zombie, locker, bench and table prefabs.
 */
using System;
using UnityEngine;

[Serializable]
public class BuildingData
{
	public string name;
	public RoomSetting[] roomSettings;
}

public class LevelMap : MonoBehaviour
{
	public GameObject m_zombiePrefab;

	public GameObject m_lockerPrefab;

	public GameObject m_benchPrefab;

	public GameObject m_tablePrefab;
}
