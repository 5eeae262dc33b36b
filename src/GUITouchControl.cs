/*
 * Casts a ray from a child camera through the first touch every frame, sends Touched to the
 * collider it hits and records that collider's name and hit point, and flags taps shorter than 0.2
 * s. Touches are ignored for 0.8 s after Start; isTouchedBegin reads the tap flag and clears it,
 * so each tap is reported once.
 */
using UnityEngine;
using System.Collections;

public class GUITouchControl : MonoBehaviour {
    private Camera m_camera;
    private Vector2 m_pos;
    private Vector2 m_vpos;
    private bool m_bOkToTouch;

    public string m_hitname;
    public Vector3 m_hitpoint;
    public GUISkin     m_skin;
    public bool m_sendTouchedMessage = true;
    private float m_startTouched;
    private bool m_bTouchedBegin;
    private IEnumerator Start(){
        m_hitname = string.Empty;
        m_camera = GetComponentInChildren<Camera>();
        m_bOkToTouch = false;
        yield return new WaitForSeconds(.8f);
        m_bOkToTouch = true;
    }
    private void Update(){
        if(!m_bOkToTouch) return;
        // NaN marks "no touch" so the next line can return early.
        m_pos = Input.touchCount > 0 ? Input.touches[0].position : new Vector2(float.NaN,float.NaN);  
        if(float.IsNaN(m_pos.x)) return;

        // Converts pixels to viewport space: (480,320) on a 960x640 screen gives (0.5,0.5).
        m_vpos = new Vector2(m_pos.x / Screen.width,m_pos.y / Screen.height);
		Ray r = m_camera.ViewportPointToRay(new Vector3(m_vpos.x,m_vpos.y,0.0f));
        RaycastHit hit;
        // This runs on every frame the finger is down, so a held touch sends Touched again and
        // again.
        if(Physics.Raycast(r,out hit)){
            if(m_sendTouchedMessage){
               hit.collider.gameObject.SendMessage("Touched",SendMessageOptions.DontRequireReceiver);
            }
            m_hitname = hit.collider.name;
            m_hitpoint = hit.point;
        }

        if (Input.touchCount > 0) {
            TouchPhase phase = Input.touches[0].phase;
            switch (phase) {
                case TouchPhase.Began:
                    m_startTouched = Time.time;
                    break;

                case TouchPhase.Ended:
                    if (Time.time - m_startTouched < 0.2f) {
                        m_bTouchedBegin = true;
                    }
                    m_startTouched = 0.0f;
                    break;
            }
        }
    }
	public bool isTouchedBegin() {
		bool tmp = m_bTouchedBegin;
		m_bTouchedBegin = false;
		return tmp;
	}
}
