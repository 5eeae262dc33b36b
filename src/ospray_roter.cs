/*
 * Spins the object about its local up axis each frame by m_speed times the frame time.
 */
using UnityEngine;

public class ospray_roter : MonoBehaviour {
	public float m_speed = 10.0f;

	void Update () {
		transform.RotateAroundLocal(Vector3.up, Time.deltaTime * m_speed);
	}
}
