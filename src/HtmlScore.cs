/*
 * Runs a static tally screen. After START, Update is called each frame and steps through a timed
 * state machine that reveals arms, legs, bodies and heads in turn. Each frame it writes every
 * row's text and sets the given Count_Controller to the stored score plus the bonuses revealed so
 * far. Continue and END skip the animation through COUNT. COUNT reveals every row and saves SCORE
 * and HISCORE. Continue then moves to the next level, while END clears PLAY.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class HtmlScore
{
	public enum STATE {
		S_NONE,
		S_START,
		S_BODY,
		S_LEGS,
		S_ARMS,
		S_HEAD,
		S_END,
	}
	static STATE s_cur_state = STATE.S_NONE;
	static STATE s_next_state = STATE.S_NONE;
	static bool s_dispHEAD;
	static bool s_dispARM;
	static bool s_dispLEG;
	static bool s_dispBODY;
	static GameObject s_obj;
	public static int s_score = 0;
	/// <summary>
	/// This is a frame countdown. Its value of -1 before START means nothing happens until START
	/// runs.
	/// </summary>
	static int s_cnt = -1;
	static string STRRND(string s) {
		int a = Random.Range(0, 99);
		// Random.Range with ints excludes the maximum, so the placeholder is 00 to 98. For
		// example, 7 prints as "07".
		return string.Format(s, a.ToString("00"));
	}
	public static void START()
	{
		Time.timeScale = 1;
		s_cur_state = STATE.S_NONE;
		s_next_state = STATE.S_START;
		s_obj = null;
		s_score = PlayerPrefs.GetInt("SCORE", 0);
		s_cnt = 0;
	}
	public static void Update(HWOBJ w, GameObject obj)
	{
		if (s_cnt > 0) {
			s_cnt--;
		} else {
			STATE next_state = STATE.S_NONE;
			if (s_next_state != s_cur_state) {
				switch (s_next_state) {
				case STATE.S_START:
					s_dispBODY = s_dispLEG = s_dispARM = s_dispHEAD = false;
					// Delays are counted in frames from smoothDeltaTime. At 0.02 s per frame, 2 s
					// becomes 100 frames.
					s_cnt = (int)(2.0f/Time.smoothDeltaTime);
					next_state = STATE.S_ARMS;
					break;
				case STATE.S_ARMS:
					s_dispARM = true;
					s_cnt = (int)(1.0f/Time.smoothDeltaTime);
					next_state = STATE.S_LEGS;
					break;
				case STATE.S_LEGS:
					s_dispLEG = true;
					s_cnt = (int)(1.0f/Time.smoothDeltaTime);
					next_state = STATE.S_BODY;
					break;
				case STATE.S_BODY:
					s_dispBODY = true;
					s_cnt = (int)(1.0f/Time.smoothDeltaTime);
					next_state = STATE.S_HEAD;
					break;
				case STATE.S_HEAD:
					s_dispHEAD = true;
					s_cnt = (int)(1.0f/Time.smoothDeltaTime);
					next_state = STATE.S_END;
					break;
				case STATE.S_END:
					break;
				}
				// After S_END, s_next becomes S_NONE. One more step moves s_cur to S_NONE, and
				// after that the two match and the machine idles with its flags left set.
				s_cur_state = s_next_state;
			}

			s_next_state = next_state;
		}

		if (s_obj == null) {
			// The first non-null obj is kept for all later calls, and obj values passed afterwards
			// are ignored.
			s_obj = obj;
		}
		if (s_obj == null) {
			return;
		}

		Count_Controller con = s_obj.GetComponent<Count_Controller>();
		
		if (con == null) {
			return;
		}

		// Unrevealed rows add 0. For example, a score of 500 with 2 arms and 1 leg revealed shows
		// 500 + 400 + 200 = 1100.
		con.m_value = s_score;
		con.m_value += WRITEHEAD(w);
		con.m_value += WRITEARM(w);
		con.m_value += WRITELEG(w);
		con.m_value += WRITEBODY(w);

	}
	public static double WRITEHEAD(HWOBJ w)
	{
		if (s_dispHEAD) {
			w.TOOL.WRITETEXT("hs", string.Format("HEADS {0} x 1000 = {1}", 
				Play.m_numHeads, 
				Play.m_numHeads * 1000));
			return Play.m_numHeads * 1000;
		} else {
			w.TOOL.WRITETEXT("hs", STRRND("HEADS {0}"));
		}
		return 0;
	}
	public static double WRITEARM(HWOBJ w)
	{

		if (s_dispARM) {
			w.TOOL.WRITETEXT("as", string.Format("ARMS  {0} x 200 = {1}", 
				Play.m_numArms, 
				Play.m_numArms * 200));
			return Play.m_numArms * 200;
		} else {
			w.TOOL.WRITETEXT("as", STRRND("ARMS  {0}"));
		}
		return 0;
	}
	public static double WRITELEG(HWOBJ w)
	{
		if (s_dispLEG) {
			w.TOOL.WRITETEXT("ls", string.Format("LEGS  {0} x 200 = {1}", 
				Play.m_numLegs, 
				Play.m_numLegs*200));
			return Play.m_numLegs * 200;
		} else {
			w.TOOL.WRITETEXT("ls", STRRND("LEGS  {0}"));
		}
		return 0;
	}
	public static double WRITEBODY(HWOBJ w)
	{
		if (s_dispBODY) {
			w.TOOL.WRITETEXT("bs", string.Format("BODYS  {0} x 100 = {1}", 
				Play.m_numBodys, 
				Play.m_numBodys*100));
			return Play.m_numBodys * 100;
		} else {
			w.TOOL.WRITETEXT("bs", STRRND("BODYS {0}"));
		}
		return 0;
	}
	private static double COUNT(HWOBJ w)
	{
		s_dispBODY = s_dispLEG = s_dispARM = s_dispHEAD = true;		
		double res = s_score;
		res += WRITEHEAD(w);
		res += WRITEARM(w);
		res += WRITELEG(w);
		res += WRITEBODY(w);
		// The double total is truncated to int when it is saved.
		PlayerPrefs.SetInt("SCORE", (int)res);
		UPDATE_HISCORE();
		return res;
	}
	public static void Continue(HWOBJ w)
	{
		COUNT(w);
		if (PlayerPrefs.GetInt("PLAY", 0) == 0) {
			return;
		}

		// A missing LEVEL is read as 1, so the next level saved is 2.
		int level = PlayerPrefs.GetInt("LEVEL", 1);

		level ++;
		PlayerPrefs.SetInt("LEVEL", level);
		S.V.LifeLevel += 20.0f;
		// w supplies the coroutine host, and the scene load waits for 0.5 s.
		w.StartCoroutine(Continue_Coroutine());
	}
	public static IEnumerator Continue_Coroutine()
	{
		yield return new WaitForSeconds(0.5f);

		Application.LoadLevel("ZK2");
	}
	public static void END(HWOBJ w)
	{
		// PLAY is cleared before counting, so a later Continue counts the score but does not
		// advance the level.
		PlayerPrefs.SetInt("PLAY", 0);

		COUNT(w);

		exec_setscore.SET();
	}
	public static int GETSCORE()
	{
		return PlayerPrefs.GetInt("SCORE", 0);
	}
	public static int GETHISCORE()
	{
		return PlayerPrefs.GetInt("HISCORE", 0);
	}

    public static void UPDATE_HISCORE()
    {
        int cur_score = PlayerPrefs.GetInt("SCORE", 0);
        int hi_score = PlayerPrefs.GetInt("HISCORE", 0);
        // The comparison is strict, so a tie leaves HISCORE unwritten.
        if (cur_score > hi_score) {
            PlayerPrefs.SetInt("HISCORE", cur_score);
        }
    }
}
