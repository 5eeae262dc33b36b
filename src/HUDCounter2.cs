/*
 * Feeds one game value, chosen by m_value, into the sibling Count_Controller every frame. The
 * controller is added automatically through RequireComponent.
 */
using UnityEngine;


[RequireComponent(typeof(Count_Controller))]
public class HUDCounter2 : MonoBehaviour {
    public enum Value
    {
        Time,
        Score,
        NumOfSpears,
        Floor,
        Conis,
    }

	public Value m_value;
	Count_Controller m_controller;
	//--------------
	public bool m_valid = true;

    void Start()
    {
        m_controller = GetComponent<Count_Controller>();

        // With m_valid false, the object deactivates itself here, so Update never drives the
        // controller.
        gameObject.SetActive(m_valid);
    }

	void Update()
	{
		double value = 0;
		switch (m_value ) 
		{
            case Value.Time:
                // A countdown that has run past zero is shown as 0. Value.Floor has no case and
                // sends 0.
                value = S.V.TimerCountDown.GetTime();
                if (value<0) { value = 0; }
                break;
            case Value.Score:
				value = S.V.Score;
				break;
            case Value.NumOfSpears:
				value = S.V.ShotEnergy;
				break;
            case Value.Conis:
				value = S.V.Coin;
				break;
		}
		m_controller.m_value = value;
	}
}
