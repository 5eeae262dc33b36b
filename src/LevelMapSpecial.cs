using UnityEngine;

[ExecuteInEditMode]
public class LevelMapSpecial : MonoBehaviour {
	
	[System.Serializable]
	public class PosData
	{
		public string comment;
		public GameObject[] pos;
		public string[] pos_names;
	}
	
	public PosData[] zombies;

	[ContextMenu("Sort")]
	private void Sort()
	{
		foreach (PosData pd in zombies)
		{
			// Sorts by object name; pos_names moves with pos, so the two arrays stay in step.
			System.Array.Sort(pd.pos, pd.pos_names, System.Collections.Generic.Comparer<GameObject>.Create((GameObject a , GameObject b)=>{
				return a.name.CompareTo(b.name);
			}));
		}
	}
}
