/*
 * Draws the life gauge by sliding and tilting the object according to m_scale, with 100 as full.
 * Start reads the initial life from S.V.LifeLevel. MoveToTarget tweens m_scale to a new value, and
 * while idle the gauge wobbles harder as life drops.
 */
using UnityEngine;
using System.Collections;

public class HudLifeMater : MonoBehaviour {
	// Use this for initialization
	
	float m_startX;
	float m_sizeX;
	public float m_move_speed = 1000;
	float m_target_scale = 100;
	float m_scale = 100;
	public float m_dr = 0.1f;

	public float m_shake_scale = 5.0f;//ゲージの揺れ。特殊なパスが通ります
	public float m_shake_k = 1.0f;//ゲージの揺れ。特殊なパスが通ります
	bool bMoveing;
    void Start ()
	{
		m_startX = transform.position.x ;
		m_sizeX = renderer.bounds.size.x ;
		bMoveing = false;
	    m_scale = S.V.LifeLevel;
	}
	
	// Update is called once per frame
	void Update ()
	{
		float target = 100.0f - m_scale + GetShakeMove();

		{//仮ころがし
			// Full life leaves the gauge at its start x. At 50 it is shifted by half its width,
			// and it is also rotated about x by target*m_dr degrees.
			float x = m_startX + m_sizeX* target / 100.0f;
			transform.position = new Vector3( x ,transform.position.y, transform.position.z );
			transform.localEulerAngles = Vector3.right*target*m_dr;
		}
	    return;
    }

	[ContextMenu ("100")]
	void Test100(){ MoveToTarget(100); }

	[ContextMenu ("80")]
	void Test80(){ MoveToTarget(80); }

	[ContextMenu ("50")]
	void Test50(){ MoveToTarget(50); }

	[ContextMenu ("20")]
	void Test20(){ MoveToTarget(20); }

	[ContextMenu ("0")]
	void Test0(){ MoveToTarget(0); }

	public void MoveToTarget(float t)
	{
		m_target_scale = t;

		StopCoroutine("MoveToTargetFlow");
		// It restarts by name so a new target replaces any tween already running.
		StartCoroutine("MoveToTargetFlow");
	}

	IEnumerator MoveToTargetFlow()
	{
		bMoveing = true;

		float diff = Mathf.Abs(m_scale - m_target_scale);
		if(diff == 0){ bMoveing = false; yield break; }

        // The duration scales with the distance. For example, 100 to 50 at speed 1000 takes 0.05
        // s.
        yield return StartCoroutine( Move.linear_float_realtime(m_scale, m_target_scale, diff/m_move_speed, (f) => { m_scale = f; }) );

		bMoveing = false;
	}

	//--------------

	float GetShakeMove()
	{
		if(!bMoveing)
		{
			// At full life the speed is 0, so sin gives 0 and there is no shake. At 20 life the
			// frequency is 80*m_shake_k.
			float speed = m_shake_k*(100.0f-m_scale);
			return m_shake_scale * Mathf.Sin( speed * Time.time );
		}
		return 0;
	}
}
