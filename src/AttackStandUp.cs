using UnityEngine;
using System.Collections;

[System.Serializable]
public class AttackStandUp 
{
	/// <summary>
	/// Coroutine that waits the given seconds, plays the controller's "standup" clip, and finishes
	/// once that animation stops playing.
	/// </summary>
	public static IEnumerator Flow (float time, zbController cntr) {
		yield return new WaitForSeconds(time);

		cntr.animation.Play("standup");
		while(cntr.animation.isPlaying)
		{
			yield return null;
		}


	}
}
