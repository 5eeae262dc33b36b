/*
 * Scrolls this renderer's main texture diagonally every frame. The speed is the owning
 * zbController's m_move1Speed times m_speed, and m_speed is scaled by the saved level.
 */
using UnityEngine;

public class zbMeteoHead : MonoBehaviour
{
	private Vector2 m_offset;
	
	zbController m_cnt;

	// Use this for initialization
	void Start ()
	{
		m_offset = Vector2.zero;
		// m_cnt is the zbController returned by ca.FindAscendantComponent for this object. Update
		// reads m_cnt's speed each frame.
		m_cnt =(zbController)ca.FindAscendantComponent(this.gameObject,"zbController");
		
		// The saved level defaults to 1. At level 3, an m_speed of 1 becomes 3. This happens once,
		// at Start.
		m_speed = m_speed * PlayerPrefs.GetInt("LEVEL",1);	// lv
	}

	public float m_speed = 1.0f;

	// Update is called once per frame
	void Update ()
	{
		float xv = m_offset.x + m_cnt.m_move1Speed *m_speed * Time.deltaTime;
		// Wraps the offset back by one unit, so 1.02 becomes 0.02. Texture tiling makes this look
		// the same, and it keeps the value small.
		if(xv>1.0f)xv--;
		if(xv<-1.0f)xv++;

		// The y offset uses the same step as x, so the texture moves along the diagonal.
		float yv = m_offset.y + m_cnt.m_move1Speed *m_speed * Time.deltaTime;
		if(yv>1.0f)yv--;
		if(yv<-1.0f)yv++;

		m_offset = new Vector2(xv,yv);
		this.renderer.material.SetTextureOffset("_MainTex", m_offset);
	}
}
