/*
 * Shows one game-over message as a text line that scrolls left on a TextMesh. Enabling the object
 * starts the Flow coroutine. Flow asks GetMsg for a message, where GetMsg may also unlock hard
 * mode in PlayerPrefs. Flow then writes ever shorter suffixes into m_text, and Update copies
 * m_text into the TextMesh every frame.
 */
using UnityEngine;
using System.Collections;

public class GameOverInfo : MonoBehaviour {

	TextMesh m_tm;
	public string m_text;
	/// <summary>
	/// Leading spaces put in front of the message so it starts off to the right and scrolls in.
	/// </summary>
	public string m_pad = "                                  ";
	public string msg_clearNormal = "ゲームクリア！\u3000おめでとう！";
	public string msg_clearNormal_to_Hard = "ゲームクリア！\u3000おめでとう！\u3000ハードモードをアンロック！";
	public string msg_100kaitoHard = "１００回プレイ達成！ハードモードをアンロック！";
	public string msg_Tip1 = "槍エネルギーをためよう！";
	public string msg_Tip2 = "元気玉を必ずＧｅｔしよう！";
	public string msg_Tip3 = "がんばれ！";
	public string msg_HighScore = "ハイスコアを更新！\u3000おめでとう！";

	int m_displen;
	bool m_changed = true;
	string m_saveText = string.Empty;

	System.Collections.Generic.List<string> m_msglist = new System.Collections.Generic.List<string>();

	/// <summary>
	/// m_tm is fetched here, before Update first runs, so Update can rely on it.
	/// </summary>
	void OnEnable () {
		this.renderer.enabled = true;
		m_tm = this.GetComponent<TextMesh>();
		StartCoroutine (Flow ());
	}

	IEnumerator Flow ()
	{
		// If GetMsg returns null, the coroutine ends and m_text stays at whatever value it already
		// had.
		yield return new WaitForSeconds(2);
		var msg = GetMsg ();
		if (msg == null) {
			yield break;
		}
		msg = m_pad + msg;
		while (true) {
			// Each step drops one leading character, so the text moves left by one character every
			// 0.15 s. With the 34-character pad and a 10-character message, one pass takes 44 ×
			// 0.15 = 6.6 s, then pauses 1 s and repeats.
			for (int i=0; i<msg.Length; i++)
			{
				m_text = msg.Substring (i);
				yield return new WaitForSeconds(0.15f);
			}
			yield return new WaitForSeconds(1);
		}
	}

	void Update () {
		m_tm.text = m_text;
	}

	/// <summary>
	/// Joins every message, each followed by a full-width separator, into one long string.
	/// </summary>
	string GetTest ()
	{
		string [] msgs = new string [] {
				msg_clearNormal,
				msg_clearNormal_to_Hard,
				msg_100kaitoHard,
				msg_Tip1,
				msg_Tip2,
				msg_Tip3,
				msg_HighScore,
			};
		string vret = string.Empty;
		foreach (string v in msgs) {
			vret += v +"\u3000：\u3000";
		}
		return vret;
	}

	string GetMsg ()
	{
		// The checks run in order of priority: ending, the play-count unlock, high score, then a
		// random tip. Hard mode counts as unlocked whenever the key exists, so the stored value
		// does not matter.
		if (S.V.isEnding) {
			if(!PlayerPrefs.HasKey("EnableHardMode")){
				PlayerPrefs.SetInt("EnableHardMode",1);
				return msg_clearNormal_to_Hard;
			} else {
				return msg_clearNormal;
			}
		}

		// Matches only when the count is exactly 100, and only if hard mode is not yet unlocked.
		if (PlayerPrefs.GetInt ("GamePlayCount") == 100)
		if(!PlayerPrefs.HasKey("EnableHardMode"))
		{
				PlayerPrefs.SetInt("EnableHardMode",1);
				return msg_100kaitoHard;
		}

		if (S.V.isHighScore) {
			return msg_HighScore;
		}


		// The integer range is 0 to 14, so cases 1 to 3 give a tip with a chance of 3 in 15, or 1
		// in 5. All other values return null and no message is shown.
		switch(UnityEngine.Random.Range(0,15)){
		case 1:
			return msg_Tip1;
		case 2:
			return msg_Tip2;
		case 3:
			return msg_Tip3;
		}
		return null;
	}

}
