/*
 * Poses a lever from two values. m_hundle (0 to m_maxHundle) tilts and presses it down, and
 * m_hideVal (0 to 1) swings it away around a vertical axis. Update rebuilds the pose from both
 * every frame. Coroutines move the values over time and hold m_busy while they run. PushFlow
 * presses the handle, calls S.V.ArmMamager.Change at the bottom, waits m_wait seconds and returns.
 * HideFlow and ShowFlow move the handle to 15% and swing it out or back. Push ignores calls while
 * busy.
 */
using UnityEngine;
using System.Collections;

public class Lever : MonoBehaviour {
	private enum STATE
	{
		SHOW,
		HIDE,
	};

	public float m_speed = 1.0f;
	public float m_speedReturn = 1.0f;
	
	public float m_wait = 0.5f;
	public float m_maxAngleX = 50f;
	public float m_maxPushY = 10f;
	public float m_maxHundle = 1.0f;

	public GameObject m_lever;
	
	public float m_hundle;
	
	public float m_hideVal;

	public string m_comment = "-";

	private bool m_busy;
	private STATE m_state;
	
	void OnEnable(){
		m_busy = false;
		m_hideVal = 0.0f;
		m_hundle = 0.0f;
		m_state = STATE.SHOW;
	}	


	
	private void Push(){
		Debug.Log( this.ToString() + ":Push" );
		if( m_busy != true ){
			StartCoroutine( PushFlow() );
		}
	}
	
	private IEnumerator PushFlow(){
		m_busy = true;
		m_hundle = 0.0f;
		while( m_hundle < m_maxHundle ){
			yield return null;
			m_hundle += Time.deltaTime * m_speed;
		}
		yield return null;
		m_hundle = m_maxHundle;
		S.V.ArmMamager.Change();
		yield return new WaitForSeconds( m_wait );
		m_hundle = m_maxHundle;
		while( m_hundle > 0.0f ){
			yield return null;
			m_hundle -= Time.deltaTime * m_speedReturn;
		}
		m_hundle = 0.0f;
		m_busy = false;
	}
	
	private IEnumerator HideFlow(){
		m_busy = true;
		m_state = STATE.HIDE;
		// Only a slight press before swinging away: 15% of the maximum, so 0.15 with the default
		// of 1.
		float hundMax = m_maxHundle * 0.15f;
		m_hundle = 0.0f;
		while( m_hundle < hundMax ){
			yield return null;
			m_hundle += Time.deltaTime * m_speed;
		}
		m_hideVal = 0.0f;
		while( m_hideVal < 1.0f ){
			yield return null;
			m_hideVal += Time.deltaTime * m_speed;
		}
		m_busy = false;
	}
	
	private IEnumerator ShowFlow(){
		m_busy = true;
		m_state = STATE.SHOW;
		m_hideVal = 1.0f;
		while( m_hideVal > 0.0f ){
			yield return null;
			m_hideVal -= Time.deltaTime * m_speed;
		}
		m_hideVal = 0.0f;
		float hundMax = m_maxHundle * 0.15f;
		m_hundle = hundMax;
		while( m_hundle > 0.0f ){
			yield return null;
			m_hundle -= Time.deltaTime * m_speed;
		}
		m_hundle = 0.0f;
		m_busy = false;
	}
	
	
	
	void Update(){
		// Mathf.Lerp clamps to 0..1, so a handle value above 1 tilts no further than m_maxAngleX.
		float x = Mathf.Lerp( 0.0f , m_maxAngleX , m_hundle );
		m_lever.transform.localEulerAngles = x * Vector3.right;
		float y = Mathf.Lerp( 0.0f , m_maxPushY , m_hundle );
		m_lever.transform.localPosition = y * Vector3.down;
		
		float a = Mathf.Lerp( 0.0f , -90.0f , m_hideVal );
		// Local rotation and position are reset just above, so this swing does not build up over
		// frames. The pivot is one unit back along world z from the lever, and m_hideVal=1 turns
		// it by -90 degrees.
		m_lever.transform.RotateAround( new Vector3( m_lever.transform.position.x , m_lever.transform.position.y , m_lever.transform.position.z -1.0f) , Vector3.up , a);
	
	}
}
