/*
 * Saves a higher score locally as the high score, then sends the score and the stored id to the
 * server while a five-second timer runs. Whichever finishes first sends END_SETSCORE and stops the
 * other. The reply can set a new id, a server record and the 24-hour score in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class setscore : MonoBehaviour
{
	int m_score;
	int m_score24;

	public void Set(int score)
	{
		int hisc = PlayerPrefs.GetInt("highscore", 0);
		if (hisc < score) {
			PlayerPrefs.SetInt("highscore",score);
		}
		m_score = score;
		// Both are started by name so each can be stopped with the same string.
		StartCoroutine("COMM");
		StartCoroutine("TIMEOUT");
	}

	IEnumerator TIMEOUT()
	{
		yield return new WaitForSeconds(5);
		// On timeout the receiver gets -999.
		SendMessage("END_SETSCORE",-999);
		StopCoroutine("COMM");
	}

	IEnumerator COMM()
	{
		string web = "http://www.game-ranking.example/zk2web/";
		int id = PlayerPrefs.GetInt("id", -1);
		string qery = "?id=" + id.ToString();
		qery += "&score=" + m_score.ToString();
	
		WWW www = new WWW( web+"php/ranking/setscore24.php" + qery );
		yield return www;
		int newrecord = -1;
		if( string.IsNullOrEmpty(www.error) ) {
			Debug.Log(www.text);
			string[] aa = www.text.Split(',');
			int mode = 0;
			// Tokens before #[[ are skipped. After it, the token following newid, newrecord or
			// score24 is read.
			for( int ii=0; ii<aa.Length; ii++ ) {
				string pp = aa[ii];
				if (mode == 0) {
					if (pp == "#[[")
						mode = 1;
					continue;
				}
				switch(pp) {
				case "newid":
					int newid = int.Parse(aa[ii+1]);
					// A negative newid leaves the stored id unchanged.
					if (newid >= 0)
						PlayerPrefs.SetInt("id", newid );
					break;
				case "newrecord":
					newrecord = int.Parse(aa[ii+1]);
					break;
				case "score24":
					m_score24 = int.Parse(aa[ii+1]);
					break;
				}
			}
		}
		// newrecord stays -1 when the request fails, so only a positive server value replaces the
		// high score.
		if (newrecord > 0)
			PlayerPrefs.SetInt("highscore", newrecord );
		// This is written even when the request fails, and then it holds the field's previous
		// value.
		PlayerPrefs.SetInt("score24", m_score24 );
	
		SendMessage("END_SETSCORE", newrecord);
		StopCoroutine("TIMEOUT");
	}

}
