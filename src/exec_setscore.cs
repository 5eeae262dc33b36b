/*
 * Holds a static handle to itself so SET can pass the stored SCORE to the sibling setscore. When
 * setscore answers, it logs the result and loads the Ranking scene.
 */
using UnityEngine;

public class exec_setscore : MonoBehaviour
{
	public static exec_setscore V;

	setscore GetSS()
	{
		return GetComponent<setscore>();
	}

	void Start()
	{
		V = this;
	}

	public static void SET()
	{
		// V is set in Start, so SET works only after this object has started.
		V.GetSS().Set( PlayerPrefs.GetInt("SCORE", 0) );
	}

	void END_SETSCORE(int rc)
	{
		// ハイスコアとかなんか
		Debug.Log(rc);
		Debug.Log("hiscore=" + PlayerPrefs.GetInt("highscore") + ",score24=" + PlayerPrefs.GetInt("score24"));
		Application.LoadLevel("Ranking");
	}

}
