/*
 * Keeps the LANCEROLL arm for a number of real seconds. Request ignores num of zero or less,
 * switches to LANCEROLL if needed and adds num to the time left. Update counts that time down and
 * goes back to LANCE when it runs out, so Request(3) followed at once by Request(2) gives five
 * seconds.
 */
using UnityEngine;

public class ArmChangeManager : MonoBehaviour {
	ArmManager m_armm;
	float m_left = 0; // seconds
	float m_saveTime;
	// Use this for initialization
	void Start () {
		m_saveTime = Time.realtimeSinceStartup;
		m_armm = GetComponent<ArmManager>();
	}

	public void Request(int num)
	{
		if(num <= 0)
		{
			return;
		}
		
		if(m_armm.GetArm() != ArmManager.ARM.LANCEROLL)
		{
			m_armm.SetLanceRoll();
		}

		m_left += num;
	}
	
	// Update is called once per frame
	void Update () {
		// Real time is used, so changes to the time scale neither speed up nor pause the
		// countdown.
		float r_time = Time.realtimeSinceStartup;
		float delta = r_time - m_saveTime;
		m_saveTime = r_time;

		if(m_left>0)
		{
			m_left-=delta;
			if(m_left <= 0)
			{
				m_armm.SetLance();
			}
		}
	}
}
