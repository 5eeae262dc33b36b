/*
 * Fires for the LANCE arm. A shot that hits something spends one energy and either sends Hit up
 * the struck body's object tree or leaves a bullet mark on a bare collider. It then hides the
 * renderer for 0.1 s and plays the camera reaction.
 */
using UnityEngine;
using System.Collections;

public class Canon : MonoBehaviour {
	Renderer m_render;
	int m_num_of_fires = 0;

	public int GetNumOfFires()
	{
		return m_num_of_fires;
	}

	void OnEnable () {
		m_render = GetComponentInChildren<Renderer>();
		m_num_of_fires = 0;
		m_render.enabled = true;
	}

	void Update()
	{
		this.transform.LookAt(S.V.Marker.GetHitPosition());
	}
	
	public void Fire(RaycastHit hit)
	{
		if(hit.rigidbody!=null)
		{
			if(S.V.ShotEnergy<=0)
			{
				return;
			}
			hit.rigidbody.SendMessageUpwards("Hit",hit,SendMessageOptions.DontRequireReceiver);
			Fire();
		}
		else if(hit.collider != null)
		{
			if(S.V.ShotEnergy<=0)
			{
				return;
			}
			
			// The mark is parented to the hit collider so it moves with that object; a ray that
			// hits nothing spends no energy.
			GameObject newHit = S.V.HitBullet.GetBullet();
			newHit.SetActiveRecursively(true);
			newHit.transform.position = hit.point;
			newHit.transform.eulerAngles = S.V.Canon.transform.eulerAngles;
			newHit.transform.parent = hit.collider.transform;

			Fire();
		}
	}

	void Fire()
	{
		try{
			m_num_of_fires++;
			S.V.ShotEnergy--;
			// Stopping the running flash first lets each new shot restart its 0.1 s hidden period.
			StopCoroutine("FireFlow");
			if(m_render.enabled == false)
			{
				m_render.enabled = true;
			}
      		StartCoroutine("FireFlow");

      		S.V.WorldCamera.animation.Play("CameraReact");
            SE.V.PlaySHOT();
		} catch {}
	}
	
	IEnumerator FireFlow() {
	  transform.localScale = Vector3.one;
	  m_render.enabled = false;
      yield return new WaitForSeconds(0.1f);	
	  m_render.enabled = true;
    }
}
