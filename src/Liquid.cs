using UnityEngine;

public class Liquid : MonoBehaviour {

	Vector2 m_uv;
	Vector2 m_hw;
	public float m_speed = 1f;

	// Use this for initialization
	void Start () {
		m_uv = Vector2.zero;
		m_hw = Vector2.one;
	}
	
	// Update is called once per frame
	void Update () {
		// Scrolls the texture vertically and wraps the offset back into -1..1 so it stays small.
		float y = m_uv.y + m_speed * Time.deltaTime;
		if( y > 1.0f ){
			y = y - 1.0f;
		}

		if( y < -1.0f ){
			y = y + 1.0f;
		}
		m_uv = new Vector2( m_uv.x , y ) ;
		renderer.material.SetTextureOffset( "_MainTex" , m_uv );
	}
}
