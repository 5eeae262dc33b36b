/*
 * Counts a time value down by real elapsed seconds, so Time.timeScale does not affect it. SetTime
 * stops the countdown and StartCountDown starts it from now. The value can drop below zero, and
 * callers test for that.
 */
using UnityEngine;

public class TimerCountDown : MonoBehaviour {

	private float m_time;
	private bool m_enable;
	private float m_saved;

	private void OnEnable()
	{
		m_enable = false;
	}

	public void SetTime(float t)
	{
		m_time = t;
		m_enable = false;
	}

	public void StartCountDown()
	{
		m_enable = true;
		m_saved = Time.realtimeSinceStartup;
	}

	public float GetTime()
	{
		return m_time;
	}

	private void Update()
	{
		if (m_enable)
		{
			float delta = Time.realtimeSinceStartup - m_saved;
			m_time -= delta;

			m_saved = Time.realtimeSinceStartup;
		}
	}
}
