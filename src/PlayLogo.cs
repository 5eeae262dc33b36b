/*
 * Activates the studio logo on enable and waits frame by frame until the logo is deactivated, then
 * hides this object and loads the MENU scene.
 */
using System.Collections;
using UnityEngine;

public class PlayLogo : MonoBehaviour
{
	public GameObject m_StudioLogo;

	private void OnEnable()
	{
		StartCoroutine(Flow());
	}

	private IEnumerator Flow()
	{
		m_StudioLogo.active = true;
		while (m_StudioLogo.active)
		{
			yield return null;
		}
		gameObject.active = false;
		Application.LoadLevel("MENU");
	}
}
