/*
 * From the editor context menu, places prefab copies along the camera's forward axis, then tweens
 * the camera to the farthest one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class testWarp : MonoBehaviour
{
	public int m_max = 100;
	public float m_time = 5.0f;
	public float m_firstPoint = 0.0f;
	public float m_len = 100f;
	public iTween.EaseType m_easeType = iTween.EaseType.easeInSine;
	public GameObject m_prefab;
	public Camera m_camera;

	[ContextMenu("TEST")]
	public void Kick()
	{
		var list = new List<GameObject>();
		for (int i = 0; i < m_max; i++)
		{
			var go = (GameObject)Instantiate(m_prefab);
			go.transform.parent = transform;
			// Copy i stands m_firstPoint + m_len * i ahead; with the defaults that is 0, 100, and
			// so on up to 9900 units.
			go.transform.position = m_camera.transform.TransformPoint(Vector3.forward * (m_firstPoint + m_len * i));
			list.Add(go);
		}
		// Throws if m_max is 0 or less, because the list is then empty.
		var lastPos = list[list.Count - 1].transform.position;
		// iTweenアニメーション
		Hashtable args = new Hashtable();
		args["position"] = lastPos;
		args["time"] = m_time;
		args["easetype"] = m_easeType;
		iTween.MoveTo(m_camera.gameObject, args);

	}
}
