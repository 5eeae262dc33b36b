/*
 * Hide waits one frame, then fades the alpha of every child renderer's material from 1 to 0 over
 * m_time_hide. When the fade ends, it deactivates the whole object tree. ShowUp only yields a
 * single frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HudLoading : MonoBehaviour {



	//-------------
	public float m_time_hide = 0.5f;//落ちるまでの時間

	//--------------
	void OnEnable()
	{
		
	}

	void OnDisable()
	{
		
	}


	//--------------

    public IEnumerator ShowUp()
    {
        yield return null;
    }

	public IEnumerator Hide()
	{
		yield return null;


		// Renderers are collected once, before the fade. By default GetComponentsInChildren skips
		// inactive children.
		Renderer[] renders = GetComponentsInChildren<Renderer>();
		yield return StartCoroutine(
			Move.linear_float_realtime(
				1.0f,0.0f,m_time_hide,(a)=>{
			        foreach(Renderer r in renders)
			        {
			            Uitl.SetAlphaOnMaterial(r.material, a);
			        }
		        }
		    )
		);
		gameObject.SetActiveRecursively(false);
    }
}
