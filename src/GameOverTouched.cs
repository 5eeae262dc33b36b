/*
 * Touched hands a reload of scene 0 to ca.TimerAction with 1f. It starts m_se only when the sound
 * is not already playing.
 */
using UnityEngine;

public class GameOverTouched : MonoBehaviour {
	public AudioSource m_se;

	//-------------

	void Touched()
	{
		//チッチチチチッチ

		//リセット。クリアはしない。クリアだとなんらかのエラーが出る。
		ca.TimerAction( 1f, () =>
		{
            Application.LoadLevel(0);
		}, this );

		if ( !m_se.isPlaying ) { m_se.Play(); }
	}
}
