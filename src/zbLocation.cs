/*
 * Provides floor positions on a fixed grid of 8 columns (x 0 to 7) by 9 rows (y 0 to 8). Each
 * position has y set to 0, so callers supply their own height. The table is built lazily in a
 * static Hashtable keyed by "x,y" strings, either on the first GetPos or GetRandom call. GetPos
 * returns the position for one grid cell. GetRandom returns distinct cells in random order, which
 * zbLocater uses to spread zombies out.
 */
using System.Collections;
using UnityEngine;

public class zbLocation
{
	/// <summary>
	/// Largest valid grid indices, not counts: x runs 0 to 7 and y runs 0 to 8.
	/// </summary>
	public const int MAX_X = 7;
	public const int MAX_Y = 8;
	
	/// <summary>
	/// Stays null until Init fills it. After that it holds 72 boxed Vector3 values.
	/// </summary>
	static Hashtable list = null;
	
	static void Init ()
	{
		// Only the first call builds the table; later calls return at once.
		if (list != null) {
			return;
		}
		
		list = new Hashtable ();
		
		// Within each column every row has the same x; within each row every column has the same
		// z. So the grid has uniform rows and columns.
		list ["0,0"] = new Vector3 (-4.472606f, 0, -6.578198f);
		list ["0,1"] = new Vector3 (-4.472606f, 0, -5.526127f);
		list ["0,2"] = new Vector3 (-4.472606f, 0, -4.481175f);
		list ["0,3"] = new Vector3 (-4.472606f, 0, -3.440868f);
		list ["0,4"] = new Vector3 (-4.472606f, 0, -2.401346f);
		list ["0,5"] = new Vector3 (-4.472606f, 0, -1.364263f);
		list ["0,6"] = new Vector3 (-4.472606f, 0, -0.289945f);
		list ["0,7"] = new Vector3 (-4.472606f, 0, 0.8174119f);
		list ["0,8"] = new Vector3 (-4.472606f, 0, 1.9f);
		list ["1,0"] = new Vector3 (-3.19913f, 0, -6.578198f);
		list ["1,1"] = new Vector3 (-3.19913f, 0, -5.526127f);
		list ["1,2"] = new Vector3 (-3.19913f, 0, -4.481175f);
		list ["1,3"] = new Vector3 (-3.19913f, 0, -3.440868f);
		list ["1,4"] = new Vector3 (-3.19913f, 0, -2.401346f);
		list ["1,5"] = new Vector3 (-3.19913f, 0, -1.364263f);
		list ["1,6"] = new Vector3 (-3.19913f, 0, -0.289945f);
		list ["1,7"] = new Vector3 (-3.19913f, 0, 0.8174119f);
		list ["1,8"] = new Vector3 (-3.19913f, 0, 1.9f);
		list ["2,0"] = new Vector3 (-1.925654f, 0, -6.578198f);
		list ["2,1"] = new Vector3 (-1.925654f, 0, -5.526127f);
		list ["2,2"] = new Vector3 (-1.925654f, 0, -4.481175f);
		list ["2,3"] = new Vector3 (-1.925654f, 0, -3.440868f);
		list ["2,4"] = new Vector3 (-1.925654f, 0, -2.401346f);
		list ["2,5"] = new Vector3 (-1.925654f, 0, -1.364263f);
		list ["2,6"] = new Vector3 (-1.925654f, 0, -0.289945f);
		list ["2,7"] = new Vector3 (-1.925654f, 0, 0.8174119f);
		list ["2,8"] = new Vector3 (-1.925654f, 0, 1.9f);
		list ["3,0"] = new Vector3 (-0.652178f, 0, -6.578198f);
		list ["3,1"] = new Vector3 (-0.652178f, 0, -5.526127f);
		list ["3,2"] = new Vector3 (-0.652178f, 0, -4.481175f);
		list ["3,3"] = new Vector3 (-0.652178f, 0, -3.440868f);
		list ["3,4"] = new Vector3 (-0.652178f, 0, -2.401346f);
		list ["3,5"] = new Vector3 (-0.652178f, 0, -1.364263f);
		list ["3,6"] = new Vector3 (-0.652178f, 0, -0.289945f);
		list ["3,7"] = new Vector3 (-0.652178f, 0, 0.8174119f);
		list ["3,8"] = new Vector3 (-0.6521784f, 0, 1.9f);
		list ["4,0"] = new Vector3 (0.621297f, 0, -6.578198f);
		list ["4,1"] = new Vector3 (0.621297f, 0, -5.526127f);
		list ["4,2"] = new Vector3 (0.621297f, 0, -4.481175f);
		list ["4,3"] = new Vector3 (0.621297f, 0, -3.440868f);
		list ["4,4"] = new Vector3 (0.621297f, 0, -2.401346f);
		list ["4,5"] = new Vector3 (0.621297f, 0, -1.364263f);
		list ["4,6"] = new Vector3 (0.621297f, 0, -0.289945f);
		list ["4,7"] = new Vector3 (0.621297f, 0, 0.8174119f);
		list ["4,8"] = new Vector3 (0.6212974f, 0, 1.9f);
		list ["5,0"] = new Vector3 (1.894773f, 0, -6.578198f);
		list ["5,1"] = new Vector3 (1.894773f, 0, -5.526127f);
		list ["5,2"] = new Vector3 (1.894773f, 0, -4.481175f);
		list ["5,3"] = new Vector3 (1.894773f, 0, -3.440868f);
		list ["5,4"] = new Vector3 (1.894773f, 0, -2.401346f);
		list ["5,5"] = new Vector3 (1.894773f, 0, -1.364263f);
		list ["5,6"] = new Vector3 (1.894773f, 0, -0.289945f);
		list ["5,7"] = new Vector3 (1.894773f, 0, 0.8174119f);
		list ["5,8"] = new Vector3 (1.894773f, 0, 1.9f);
		list ["6,0"] = new Vector3 (3.168249f, 0, -6.578198f);
		list ["6,1"] = new Vector3 (3.168249f, 0, -5.526127f);
		list ["6,2"] = new Vector3 (3.168249f, 0, -4.481175f);
		list ["6,3"] = new Vector3 (3.168249f, 0, -3.440868f);
		list ["6,4"] = new Vector3 (3.168249f, 0, -2.401346f);
		list ["6,5"] = new Vector3 (3.168249f, 0, -1.364263f);
		list ["6,6"] = new Vector3 (3.168249f, 0, -0.289945f);
		list ["6,7"] = new Vector3 (3.168249f, 0, 0.8174119f);
		list ["6,8"] = new Vector3 (3.168249f, 0, 1.9f);
		list ["7,0"] = new Vector3 (4.441725f, 0, -6.578198f);
		list ["7,1"] = new Vector3 (4.441725f, 0, -5.526127f);
		list ["7,2"] = new Vector3 (4.441725f, 0, -4.481175f);
		list ["7,3"] = new Vector3 (4.441725f, 0, -3.440868f);
		list ["7,4"] = new Vector3 (4.441725f, 0, -2.401346f);
		list ["7,5"] = new Vector3 (4.441725f, 0, -1.364263f);
		list ["7,6"] = new Vector3 (4.441725f, 0, -0.289945f);
		list ["7,7"] = new Vector3 (4.441725f, 0, 0.8174119f);
		list ["7,8"] = new Vector3 (4.441725f, 0, 1.9f);
	}
	
	public static Vector3 GetPos (int x, int y)
	{
		Init ();
		// GetPos(3, 5) looks up the key "3,5". Indices outside the grid find no entry, and
		// unboxing that null to Vector3 throws.
		string key = x.ToString () + "," + y.ToString ();
		Vector3 p = (Vector3)list [key];
		return p;
	}

	public static Vector3 [] GetRandom (int num)
	{
		Init ();
		ArrayList vret = new ArrayList();
		ArrayList vv = new ArrayList();
		// Copies every position into a working list. Hashtable key order is unspecified, but the
		// picks below are random anyway.
		foreach (string v in list.Keys) {
			vv.Add (list[v]);
		}
		// Each pick removes its position, so the results never repeat and num must not exceed the
		// 72 cells.
		for (int i=0; i<num; i++) {
			int r = Random.Range (0,vv.Count);
			Vector3 v = (Vector3)vv [r];
			vv.RemoveAt(r);
			vret.Add (v);
		}

		return (Vector3 [])vret.ToArray (typeof(Vector3));
	}
}
