/*
 * Shows the menu when enabled and polls each frame until something else deactivates it. Then it
 * activates m_next and deactivates this object.
 */
using UnityEngine;
using System.Collections;

public class PlayTitle : MonoBehaviour {

	public GameObject m_memu;
	public GameObject m_next;

	public enum MODE
	{
		PLAY_FROM_1st,
		CONTINUE,
		HISTORY,
		CREDITS,
	}

	public static MODE s_mode;

	private void OnEnable()
	{
		StartCoroutine(Flow());
	}

	private IEnumerator Flow()
	{
		m_memu.gameObject.SetActiveRecursively(true);

		yield return null;
		while (m_memu.gameObject.active == true)
		{
			yield return null;
		}

		m_next.gameObject.active = true;
		this.gameObject.active = false;
	}


}
