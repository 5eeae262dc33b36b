/*
 * Each frame, keeps this shadow under the "Hips" object found under its parent, following its X
 * and Z while holding its own height.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {
    GameObject m_Hips;
	
	void Start () {
        if (m_Hips == null) {
            m_Hips = ca.Find(transform.parent.gameObject, "Hips");
        }
	}

    void Update() {
        transform.position = new Vector3(m_Hips.transform.position.x, transform.position.y, m_Hips.transform.position.z);
    }
}
