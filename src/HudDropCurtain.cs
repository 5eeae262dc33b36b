/*
 * Reveals a renderer as a curtain, growing its vertical texture scale from 0.01 to 1 over m_time.
 * Kick runs the tween while UpdateUV pushes the current scale to the material every frame. Kick
 * stops UpdateUV once the tween ends.
 */
using System.Collections;
using UnityEngine;

public class HudDropCurtain : MonoBehaviour
{
	float m_scale_y;
	public float m_time = 1;
	public int m_order = -1;

	// Use this for initialization
	void Start () 
	{
		renderer.enabled = false;
	}
	
	
	[ContextMenu("TEST")]
	void TEST( ){
		StartCoroutine( Kick() );
	}
	
	public void Begin() {
		// With the default of -1, or any value up to 0, the material keeps its own render queue.
		if ( m_order > 0 ) {
			renderer.material.renderQueue = m_order;
		}
		StartCoroutine( Kick() );
	}
	
	public IEnumerator Kick() {
		renderer.enabled = true;
		m_scale_y = 0.01f;
		// UpdateUV is started by name because Unity's StopCoroutine(string) only stops coroutines
		// that were started with a string.
		StartCoroutine("UpdateUV");
		yield return StartCoroutine( Move.linear_float_realtime(m_scale_y, 1.0f, m_time, (f) => { m_scale_y = f; }) );
		StopCoroutine("UpdateUV");
	}

	IEnumerator UpdateUV() {
		while(true)
		{
			renderer.material.SetTextureScale("_MainTex", new Vector2(1,m_scale_y));
			yield return null;
		}
	}
}
