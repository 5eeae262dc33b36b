/*
 * Holds the game's sound-effect AudioSources behind a static instance, V, which Awake assigns.
 * Each Play method plays one source. ContextMenu entries let a sound be played from the Unity
 * inspector.
 */
using UnityEngine;

public class SE : MonoBehaviour {

	public static SE V;

	void Awake()
	{
		// The last component to wake becomes V, so only one should exist in a scene.
		V = this;
	}

	public AudioSource m_shot;

	[ContextMenu("Shot")]
	public void PlaySHOT(){
		m_shot.Play ();
	}
	public AudioSource m_cry;


	[ContextMenu("Cry")]
	public void PlayCRY(){
		m_cry.Play ();
	}
	
	public AudioSource m_standup;

	[ContextMenu("standup")]
	public void PlaySTANDUP(){
		// The stand-up sound is skipped unless S.V.TimerCountDown.GetTime() is below 59.
		if (S.V.TimerCountDown.GetTime()
				< 59) {
			m_standup.Play();
		}
	}

	public AudioSource m_wounded;

	[ContextMenu("Wounded")]
	public void PlayWOUNDED(){
		m_wounded.Play();
	}

	public AudioSource m_killed;

	[ContextMenu("Killed")]
	public void PlayKILLED(){
		m_killed.Play();
	}

}
