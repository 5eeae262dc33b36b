/*
 * Pulses the material's _Alpha2 up and down for as long as the object stays enabled. The cycle
 * restarts from 0 on each enable.
 */
using UnityEngine;
using System.Collections;

public class TryAgain : MonoBehaviour {
	public float m_speed = 100f;

	//--------------

	void OnEnable()
	{
		StartCoroutine( Flow() );
	}

	//--------------

	void SetAlpha2( float a )
	{
		renderer.material.SetFloat("_Alpha2",a);
	}

	//------------

	private IEnumerator Flow()
	{
		// Each ramp steps once per fixed update. At speed 100 with a 0.02 s fixed step, that is
		// 0.02 per step, or about 51 steps.
		while ( true )
		{
			// m_speed is in percent a second: at speed 100 each ramp lasts a second.
			for(float i = 0 ; i <= 1.0f ; i += m_speed*0.01f*Time.fixedDeltaTime)
			{		
				float a = Mathf.Clamp01( i );
				SetAlpha2( a );
				yield return new WaitForFixedUpdate();
			}

			for(float i = 0 ; i <= 1.0f ; i += m_speed*0.01f*Time.fixedDeltaTime)
			{		
				float a = Mathf.Clamp01( 1-i );
				SetAlpha2( a );
				yield return new WaitForFixedUpdate();
			}
		}
	}
}
