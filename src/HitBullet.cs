/*
 * Keeps a fixed pool of inactive bullet clones and hands them out in order. CreateClones destroys
 * any earlier pool and rebuilds it, so it must run before GetBullet. Indexes are never reused, so
 * GetBullet returns null once every clone has been taken.
 */
using UnityEngine;

public class HitBullet : MonoBehaviour {

	public int m_numOfClones = 20;
	public GameObject m_prefab;

	private GameObject[] m_list;
	private int m_index;

	public void CreateClones()
	{	
		if (m_list != null)
		{
			foreach (GameObject go in m_list)
			{
				try
				{
					Destroy(go);
				}
				catch
				{

				}
			}
		}

		m_list = new GameObject[m_numOfClones];
		for (int i = 0; i < m_numOfClones; i++)
		{
			m_list[i] = (GameObject)Instantiate(m_prefab);
			m_list[i].name = "bullet_" + i;
			m_list[i].transform.parent = this.transform;
			m_list[i].transform.position = S.Offstage;
			m_list[i].SetActiveRecursively(false);
		}
		m_index = 0;
	}

	public GameObject GetBullet()
	{
		if (m_index >= m_list.Length)
		{
			Debug.LogError("Unexpected. Need More Bullets.");
			return null;
		}
		GameObject result = m_list[m_index];
		m_index++;
		return result;
	}
}
