/*
 * Builds the building's per-room settings from a CSV text file when enabled, and looks them up by
 * index. ReadCSV turns each data row into a RoomSetting, using GetNumSet to decode the
 * parenthesised number groups. It stores the rows in m_buildingData in file order. Lookups index
 * through the shared floor index on S.V and return null past the last row.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LevelManager : MonoBehaviour {

	public BuildingData m_buildingData; // csv -> object
	public LevelMapRead m_mapRead;	// prefab -> object

	private void OnEnable()
	{
		ReadCSV("LEVELSETTING");  // Create One Building
	}

	// Room Settings
	private RoomSetting GetRoomSetting(int i)
	{
		if (i >= m_buildingData.roomSettings.Length)
		{
			return null;
		}
		return m_buildingData.roomSettings[i];
	}

	// Room Control
	public void IncFloorIndex()
	{
		S.V.FloorIndex++;
	}

	public void SetFloorIndex(int i)
	{
		S.V.FloorIndex = i;
	}

	public RoomSetting GetNextRoomSetting()
	{
		// FloorIndex starts 0 at the first floor.
		
		int roomIndex = S.V.FloorIndex + 1;
		// Example: FloorIndex 0 reads the row at index 1.
		return GetRoomSetting(roomIndex);
	}


	public RoomSetting GetFirstFloorRoomSetting()
	{
		return GetRoomSetting(G.SceneNum);
	}

	// ----------

	private void ReadCSV(string filename)
	{
		string url = Application.dataPath + "/Resources/BDCSV/" + filename + ".csv.txt";

		List<RoomSetting> list = new List<RoomSetting>();

		string allText = ca.ReadLocalFile(url);

		// Splitting on both '\n' and '\r' leaves empty entries between CRLF pairs; the length
		// check below skips them.
		string[] lines = allText.Split(new char[] {'\n','\r'});

		Debug.Log("Unexpected! " + url);

		foreach (string line in lines)
		{
			if (line == null) continue;
			if (line.Length == 0) continue;

			try
			{
				string[] words = line.Split(new char[] { ',' });

				// Comment
				if (words[0][0] == '/') continue;
				// Table names
				if (words.Length < 3) continue;

				// roomNo is not stored, but int.Parse still throws for a non-numeric first field,
				// so such rows fall to the catch. A row's array index comes from its position
				// among the valid rows, not from roomNo.
				int roomNo      = int.Parse(words[0]);
				RoomType roomType = (RoomType)Enum.Parse(typeof(RoomType), words[1]);
				MapType  mapType  = (MapType)Enum.Parse(typeof(MapType), words[2]);
				// A row with fewer than six fields throws IndexOutOfRangeException here or below
				// and is skipped by the catch.
				string cmd = words[3];
				float[] rate = GetNumSet(words[4]);
				float[] numOfBlack = GetNumSet(words[5]);

				RoomSetting data = new RoomSetting();
				data.roomType = roomType;
				data.mapType = mapType;
				data.cmd = cmd;
				data.rateOfMeteo = rate[0];
				data.rateOfStar = rate[1];
				data.rateOfMoon = rate[2];
				data.rateOfSun = rate[3];
				data.numOfBlackMeteo = (int)numOfBlack[0];
				data.numOfBlackStar = (int)numOfBlack[1];
				data.numOfBlackMoon = (int)numOfBlack[2];
				data.numOfBlackSun = (int)numOfBlack[3];
				list.Add(data);
			}
			catch (SystemException ex)
			{
				Debug.Log(ex.Message);
			}
		}

		m_buildingData.name = filename;
		m_buildingData.roomSettings = list.ToArray();
	}

	// (100.0|0.0|0.0|0.0)
	private float[] GetNumSet(string s)
	{
		// These defaults of 25 each are returned when the field is not wrapped in parentheses. For
		// "(50|x|0|0)" the first value is set, then the parse error returns [50, 25, 25, 25].
		// Fewer than four parts throws, and ReadCSV catches it.
		float[] rate = { 25f, 25f , 25f , 25f };

		if (string.IsNullOrEmpty(s)
		|| s[0] != '('
		|| s[s.Length - 1] != ')')
		{
			return rate;
		}
		string v = s.Replace("(", string.Empty);
		string w = v.Replace(")", string.Empty);
		string[] words = w.Split(new char[] { '|' });
		for (int i = 0; i < 4; i++)
		{
			float a;
			if (float.TryParse(words[i], out a))
			{
				rate[i] = a;
			}
			else
			{
				Debug.LogError(this.ToString() + ":GetRate Error 1");
				return rate;
			}
		}
		return rate;
	}
}
