/*
 * Holds one room's settings: the fields read from a level CSV row, plus group, falldown and
 * enter-door data attached later through the setters. The falldown and enter-door lists are
 * created on the first add. Before any add, their getters return null and their counts return -1
 * rather than 0.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RoomSetting
{
	// Set always.
	public RoomType roomType;
		
	// Set always.
	public MapType mapType;

	// Set always. change to float from %. 
	// Set Rate of Enemy Type; meteo, star, moon, sun, 
	// Total percents of rateOf**** members must be 100.
	public float rateOfMeteo;
	public float rateOfStar;
	public float rateOfMoon;
	public float rateOfSun;

	/// <summary>
	/// These counts come from the sixth CSV column, truncated from float to int.
	/// </summary>
	public int numOfBlackMeteo;
	public int numOfBlackStar;
	public int numOfBlackMoon;
	public int numOfBlackSun;

	public string cmd;
	
	/// <summary>
	/// Must be set through SetGroupData before GetGroupData runs, because that method loops over it
	/// directly.
	/// </summary>
	private ZombieAIGroupData[] gdList;

	private List<ZombieFalldownData> falldownList;

	private List<ZombieEnterDoorData> enterDoorList;

	public void SetGroupData(ZombieAIGroupData[] glist)
	{
		gdList = glist;
	}
	
	/// <summary>
	/// Returns the first entry for the group, or null when no entry matches.
	/// </summary>
	public ZombieAIGroupData GetGroupData(AttackGroup g)
	{
		foreach (ZombieAIGroupData a in gdList)
		{
			if (a.group == g)
			{
				return a;
			}
		}
		return null;
	}

	public ZombieAIGroupData[] GetGroupDataAll()
	{
		return gdList;
	}

	// Falldown
	public void SetFallDownData(ZombieFalldownData fd)
	{
		if (falldownList == null)
		{
			falldownList = new List<ZombieFalldownData>();
		}
		falldownList.Add(fd);
	}

	/// <summary>
	/// An index past the end returns null.
	/// </summary>
	public ZombieFalldownData GetFalldownData(int index)
	{
		if (falldownList != null && index < falldownList.Count)
		{
			return falldownList[index];
		}
		return null;
	}

	public ZombieFalldownData[] GetFalldownDataAll()
	{
		if (falldownList != null)
		{
			return falldownList.ToArray();
		}
		return null;
	}

	public int GetFalldownDataCount()
	{
		if (falldownList != null)
		{
			return falldownList.Count;
		}
		return -1;
	}
	
	// EnterDoor
	public void SetEnterFoorData(ZombieEnterDoorData fd)
	{
		if (enterDoorList == null)
		{
			enterDoorList = new List<ZombieEnterDoorData>();
		}
		enterDoorList.Add(fd);
	}
	
	public ZombieEnterDoorData GetEnterDoorData(int index)
	{
		if (enterDoorList != null && index < enterDoorList.Count)
		{
			return enterDoorList[index];
		}
		return null;
	}

	public int GetEnterDoorDataCount()
	{
		if (enterDoorList != null)
		{
			return enterDoorList.Count;
		}
		return -1;
	}
}
