using UnityEngine;
using System.Collections;

public class SelectLevel : MonoBehaviour {

	public GameObject m_gui;
	public GameObject m_next;

	void OnEnable()
	{
		StartCoroutine (Flow());
	}

	/// <summary>
	/// Loads the ZK2 scene once the GUI object has been switched off.
	/// </summary>
	IEnumerator Flow()
	{
		m_gui.gameObject.active = true;
		yield return new WaitForSeconds(1f);

		m_gui.gameObject.active = true;

		while (true) {

			// check if player hit something on the Screen.
			if ( !m_gui.active )
			{
				// Load next scene
				Application.LoadLevel("ZK2");
			}
			yield return null;
		}
	}

}
