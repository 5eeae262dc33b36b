/*
 * Maps position names to points. GetPos returns the first match's position, or logs and returns
 * Vector3.zero when no name matches.
 */
using UnityEngine;

public class MapFormat : MonoBehaviour {

	[System.Serializable]
	public class map
	{
		public string name;
		public Vector3 pos;
		public Vector3 scale;
	}

	public map[] m_p;

	public Vector3 GetPos(string name)
	{
		foreach (map m in m_p)
		{
			if (m.name == name)
			{
				return m.pos;
			}
		}
		Debug.LogError("Unexpected");
		return Vector3.zero;
	}
}
