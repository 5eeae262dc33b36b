using UnityEngine;

public class LanceRoll : MonoBehaviour {
	public float m_speed = 10.0f;
	// Update is called once per frame
	void Update () {
		// Spins around local Z at m_speed degrees per second.
		transform.RotateAroundLocal(Vector3.forward, m_speed*Time.deltaTime);
	}
}
