/*
 * Runs the exit sequence at a steel door. MoveBeforeClosingDoor plays the player's StartMove2
 * backwards, removes the arm and, through ca.TimerAction with 0.1s, closes the door by reversing
 * "steeldoor". MoveUpPosition waits for the door to stop and reverses StartMove_ToBot the same
 * way. It then fades the music over 3 seconds and loads the Score scene 3 seconds later.
 * DoneToOpenDoor plays StartMove2 forward and sets the lance.
 */
using UnityEngine;
using System.Collections;

public class SteelDoor : MonoBehaviour {

	public PlayerPositionManager m_PlayerPosition;
    public ArmManager m_ArmMan;
	 
	void DoneToOpenDoor()
	{
		m_PlayerPosition.animation.Play ("StartMove2");
        m_ArmMan.SetLance();
	}
	
	[ContextMenu("Before Closing Door")]
	public void MoveBeforeClosingDoor()
	{
		Debug.Log ("BeforeClosingDoor");
        Time.timeScale = 1;
		// timeScale was just set to 1, so the speed is -0.4; starting at the clip's length makes
		// it run from end to start.
		m_PlayerPosition.animation["StartMove2"].speed = (-1)*(1/Time.timeScale)*0.4f;
        m_PlayerPosition.animation["StartMove2"].time =  m_PlayerPosition.animation["StartMove2"].length;
        m_PlayerPosition.animation["StartMove2"].enabled = true;
        m_PlayerPosition.animation.Sample();
        m_PlayerPosition.animation.Play ("StartMove2");

        m_ArmMan.SetNothing();

        ca.TimerAction( 0.1f , delegate(){
            CloseDoor();
        } , this );
    }
		
	void CloseDoor()
	{
		animation["steeldoor"].speed = -1f;
		animation["steeldoor"].time = animation["steeldoor"].length;
		animation["steeldoor"].enabled = true;
		animation.Sample();
		animation.Play ("steeldoor");
		StartCoroutine(MoveUpPosition());
	}
	
	IEnumerator MoveUpPosition()
	{
		// Polls once per frame until the door's Animation stops playing.
		while(animation.isPlaying)
		{
			yield return null;
		}
		m_PlayerPosition.animation["StartMove_ToBot"].speed = (-1)*(1/Time.timeScale)*0.4f;
	    m_PlayerPosition.animation["StartMove_ToBot"].time = m_PlayerPosition.animation["StartMove_ToBot"].length;
	    m_PlayerPosition.animation["StartMove_ToBot"].enabled = true;
	    m_PlayerPosition.animation.Sample();
	    m_PlayerPosition.animation.Play ("StartMove_ToBot");

        AUDIO.STOPBGM(3);
		yield return new WaitForSeconds(3f);
		Application.LoadLevel ("Score");
	}
    
}
