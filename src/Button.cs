/*
 * Moves an object to a set local height for half a second, then back to its saved height, as a
 * coroutine started by Push.
 */
using UnityEngine;
using System.Collections;

public class Button : MonoBehaviour
{
	public GameObject m_obj1;
	public float m_downPos;

	[ContextMenu("Push")]
	void Push()
	{
		StartCoroutine(PushFlow());
	}

	IEnumerator PushFlow()
	{
		float m_savePosY = m_obj1.transform.localPosition.y;

		// 数字を押して、ウェイトする
		m_obj1.transform.localPosition =  m_downPos * Vector3.up;
		yield return new WaitForSeconds(0.5f);
		// X and Z become zero here, as they did on the push, because the position is built from Y
		// alone.
		m_obj1.transform.localPosition = m_savePosY * Vector3.up;
	}

}
