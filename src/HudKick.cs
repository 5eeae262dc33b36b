using UnityEngine;
using System.Collections;

// A HUD message shown at the end of play, then the game-over screen.
public class HudKick : MonoBehaviour {

	public GameObject m_gameOver;

	// Shows the HUD and waits for its animation in real time (timeScale is near zero then).
	public IEnumerator Kick()
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
		{
			r.enabled = true;
		}
		if (animation != null)
		{
			animation.Play();
			yield return StartCoroutine(ca.WaitForRealTime(animation.clip.length));
		}
		Time.timeScale = 1;
		m_gameOver.SetActive(true);
	}
}
