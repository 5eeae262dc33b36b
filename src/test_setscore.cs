/*
 * Lets the editor send m_score through the sibling setscore from the context menu, then logs the
 * result code and the stored scores when it answers.
 */
using UnityEngine;

[ExecuteInEditMode]
public class test_setscore : MonoBehaviour
{
	public int m_score;

	setscore GetSS()
	{
		return GetComponent<setscore>();
	}

	[ContextMenu("TEST SET SCORE")]
	void SetScoreTest()
	{
		GetSS().Set(m_score);
	}

	void END_SETSCORE(int rc)
	{
		// ハイスコアとかなんか
		Debug.Log(rc);
		Debug.Log("hiscore=" + PlayerPrefs.GetInt("highscore") + ",score24=" + PlayerPrefs.GetInt("score24"));
	}

}
