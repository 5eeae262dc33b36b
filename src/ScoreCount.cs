/*
 * Turns kill reports into score that is added to S.V.Score gradually. Report queues points in
 * m_addCounter. Update moves them into the score at m_speed points per second, and faster while
 * more points are pending.
 */
using UnityEngine;

public class ScoreCount : MonoBehaviour {

	public float m_speed = 1f;
	
	public enum REPORT
	{
		NONE = 0,
		NORMAL_DEAD = 1,
		HEAD_DEAD = 2,
	}
	private REPORT m_last_report;

	private int m_comboCount;
	private int m_addCounter;
	private float m_upd;

	void Start () {
		m_comboCount = 0;
		m_addCounter = 0;
		m_upd = 0f;
	}
	
	public void Report(REPORT rep )
	{
		switch (rep)
		{
			case REPORT.NORMAL_DEAD:
				m_addCounter += 10;
				break;
			case REPORT.HEAD_DEAD:
				m_addCounter += 100;
				break;
		}

		// Continued HeadDead
		if (m_last_report == REPORT.HEAD_DEAD
		&& rep == REPORT.HEAD_DEAD)
		{
			// Example: three head kills in a row queue 100, then 100 + 50, then 100 + 100, for 450
			// in all. Any other report resets the combo.
			m_comboCount++;
			m_addCounter += (50 * m_comboCount);
		}
		else
		{
			m_comboCount = 0;
		}

		m_last_report = rep;
	}

	void Update()
	{
		if (m_addCounter == 0)return;


		float tmp_speed = m_speed;

		// faster.
		if (m_addCounter > 10000)
		{
			tmp_speed = m_speed * 1000f;
		}
		else if (m_addCounter > 1000)
		{
			tmp_speed = m_speed * 100f;
		}
		else if (m_addCounter > 100)
		{
			tmp_speed = m_speed * 10f;
		}
		// With m_speed 1 and 500 points pending, the rate is 10 points per second. m_upd carries
		// the fraction between frames, and Min stops the score from taking more than is pending.
		float upd = tmp_speed * Time.deltaTime;

		m_upd += upd;

		if (m_upd > 1f)
		{
			int iupd = (int)m_upd;
			m_upd -= iupd;
			
			int count = Mathf.Min(m_addCounter,iupd);
			m_addCounter -= count;
			S.V.Score += count;
			if (m_addCounter < 0)
				Debug.Log("Unexpected");
		}
	}
	
}
