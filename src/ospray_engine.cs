using UnityEngine;

public class ospray_engine : MonoBehaviour {
	public float m_angle = 10.0f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Overwrites the whole local rotation every frame, so only the pitch around X survives;
		// editing m_angle at runtime takes effect on the next frame.
		transform.localEulerAngles = Vector3.right * m_angle;
	}
}
