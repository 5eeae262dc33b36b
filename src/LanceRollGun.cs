/*
 * Fires the LANCEROLL arm in timed rounds while Fire is called each frame. Each round that hits a
 * body hides one of ten lance objects, and all ten are shown again half a second after the tenth
 * is hidden. Arrange, run from the context menu, spaces the ten child lances evenly along x.
 */
using UnityEngine;
using System.Collections;

public class LanceRollGun : MonoBehaviour {
	public GameObject[] m_LanceRolls;
   	int m_index;

   	void OnEnable()
   	{
   		m_index = 0;
   		foreach(GameObject lance in m_LanceRolls)
   		{
   			lance.active = true;
   		}
   	}

   	[ContextMenu("Arrange")]
   	void Arrange()
   	{
   		GameObject[] lanceRolls = new GameObject[10];
   		for (int i = 0 ; i < 10 ; i++)
   		{
   			// Children must be named 01.LanseRoll to 10.LanseRoll; a missing one makes Find return
   			// null and this line throw.
   			string name = (i + 1).ToString("d2")+".LanseRoll";
   			Debug.Log(name);
   			lanceRolls[i]=transform.Find(name).gameObject;
   		}

   		float start = lanceRolls[0].transform.localPosition.x;
   		float end   = lanceRolls[9].transform.localPosition.x;

   		for (int i = 0 ; i < 10 ; i++)
   		{
   			// Lances are spaced evenly between the first and the last: with x 0 and 9 they land on
   			// 0, 1, up to 9.
   			float newP = Mathf.Lerp(start,end,1.0f/9.0f*i);
   			lanceRolls[i].transform.localPosition = new Vector3(newP,lanceRolls[i].transform.localPosition.y,lanceRolls[i].transform.localPosition.z);
   		}


   	}

	float m_interval;
  
  	public void Fire(RaycastHit hit)
	{
    	if(S.V.ShotEnergy<=0f)
		{
          	return;
    	}
		// Dividing by Time.timeScale turns the scaled frame time back toward real time, so rounds
		// keep about a 0.2 s pace whatever the scale.
		m_interval += Time.deltaTime/Time.timeScale;
		if(m_interval > 0.2 )
		{
			// A round spends energy even when the ray hits nothing.
			S.V.ShotEnergy--;
			if(hit.rigidbody!=null)
			{
				hit.rigidbody.SendMessageUpwards("Hit",hit,SendMessageOptions.DontRequireReceiver);

				m_save = hit.rigidbody;
				StartCoroutine(FireFlow(hit));
			}
			else if(hit.collider != null)
			{
				GameObject newHit = S.V.HitBullet.GetBullet();
				newHit.SetActiveRecursively(true);
				newHit.transform.position = hit.point;
				newHit.transform.eulerAngles = S.V.Canon.transform.eulerAngles;
				newHit.transform.parent = hit.collider.transform;
			}
			m_interval = 0;
		}
		else
		{
			// Between rounds, a kinematic body gets its own hit only when it is not the last body
			// hit and no FireFlow is waiting.
			if(hit.rigidbody==null)
			{
				return;
			}

			if(m_save==hit.rigidbody)
			{
				//avoid multihit
				return;
			}

			if(m_busy)
			{
				//avoid multihit again
				return;
			}

			if(hit.rigidbody.isKinematic)
			{
				S.V.ShotEnergy--;
				hit.rigidbody.SendMessageUpwards("Hit",hit,SendMessageOptions.DontRequireReceiver);

				m_save = hit.rigidbody;
				StartCoroutine(FireFlow(hit));
			}
		}
  	}

  	Rigidbody m_save;
  	bool m_busy;
  
  	IEnumerator FireFlow(RaycastHit hit) {
	  	m_busy = true;
	  	yield return new WaitForSeconds(0.2f);
		if(m_index>=0 && m_index<10)
		{
			m_LanceRolls[m_index].active = false;
		}
	  	m_index++;

	  	if(m_index >= 10)
	  	{
	  		yield return new WaitForSeconds(0.5f);
	  		m_index = 0;
	  		foreach(GameObject obj in m_LanceRolls)
	  		{
	  			obj.active = true;
	  		}
	  	}
	  	m_busy = false;
	}

	void Update()
	{
		this.transform.LookAt(S.V.Marker.GetHitPosition());
	}

}
