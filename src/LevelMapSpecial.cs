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
			// Sorts by object name only; pos_names is left unchanged, so the two arrays can fall
			// out of step.
			System.Array.Sort(pd.pos, (GameObject a , GameObject b)=>{
				return a.name.CompareTo(b.name);
			});
		}
	}
}
