/*
 * Stops the assigned background music source each time this component becomes enabled.
 */
using UnityEngine;

public class CreditsFlow : MonoBehaviour {

	public AudioSource bgm;

	void OnEnable () {
		bgm.Stop ();
	}
}
