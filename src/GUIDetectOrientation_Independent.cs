/*
 * Each frame checks whether the screen is taller than wide. When that flips, it broadcasts
 * OnOrientation(true for portrait) to this object and everything below it. m_portrait starts
 * false, so a portrait screen broadcasts on the first Update.
 */
using UnityEngine;

public class GUIDetectOrientation_Independent : MonoBehaviour {

	private bool m_portrait;

	// Sends OnOrientation(portrait) to everything below this object.
	public void CallChangeAll()
	{
		m_portrait = Screen.height > Screen.width;
		BroadcastMessage("OnOrientation", m_portrait, SendMessageOptions.DontRequireReceiver);
	}

	void Update()
	{
		if ((Screen.height > Screen.width) != m_portrait)
		{
			CallChangeAll();
		}
	}
}
