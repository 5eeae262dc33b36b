/*
 * Spins this object about its local x axis at m_speed each second. The context-menu Setup adds
 * nine clones of m_kushi as children, turned 36 to 324 degrees about x.
 */
using UnityEngine;

public class SphereKushi : MonoBehaviour {
	public GameObject m_kushi;
	public Vector3    m_eula;
	public float m_speed = 10;


	[ContextMenu("Test")]
	void Setup(){
		for( int i = 1 ; i < 10; ++i ){
			GameObject go = (GameObject)Instantiate( m_kushi );
			go.transform.eulerAngles = 36 * i * Vector3.right;
			go.transform.parent = transform;
		}
	}


	void Update(){
		transform.RotateAroundLocal( Vector3.right , Time.deltaTime * m_speed );
	}

	public void Fire(RaycastHit hit){

	}

}
