/*
 * Drives a digit-counter material: each frame it writes one vertical offset per digit, for three
 * digits or, with _9DIGITS, nine. Set stores a value by index, and any index outside 0 to 8 is
 * ignored.
 */
using UnityEngine;

public class Count_nR : MonoBehaviour {
	public enum CountType{
		_3DIGITS,
		_9DIGITS,
	};
	public CountType m_type;

	public float m_digit0 = 0.0f;
	public float m_digit1 = 0.0f;
	public float m_digit2 = 0.0f;
	public float m_digit3 = 0.0f;
	public float m_digit4 = 0.0f;
	public float m_digit5 = 0.0f;
	public float m_digit6 = 0.0f;
	public float m_digit7 = 0.0f;
	public float m_digit8 = 0.0f;

	void Update(){
		// Offset is (10 - d) / 10: d=0 gives 1.0, d=3 gives 0.7, and a fractional d=2.5 gives
		// 0.75.
		System.Func <float , float>  calcOffsetY = delegate(float d) { 
			float h = (10.0f - d) / 10.0f; 
			return h;
		}; 
		
		renderer.material.SetFloat("_OffsetY0",		calcOffsetY(m_digit0));	
		renderer.material.SetFloat("_OffsetY1",		calcOffsetY(m_digit1));	
		renderer.material.SetFloat("_OffsetY2",		calcOffsetY(m_digit2));	
		if( m_type == CountType._9DIGITS ){
			renderer.material.SetFloat("_OffsetY3",		calcOffsetY(m_digit3));	
			renderer.material.SetFloat("_OffsetY4",		calcOffsetY(m_digit4));	
			renderer.material.SetFloat("_OffsetY5",		calcOffsetY(m_digit5));	
			renderer.material.SetFloat("_OffsetY6",		calcOffsetY(m_digit6));	
			renderer.material.SetFloat("_OffsetY7",		calcOffsetY(m_digit7));	
			renderer.material.SetFloat("_OffsetY8",		calcOffsetY(m_digit8));	
		}
	}

	public void Set( int k , float v){
		switch( k ){
		case 0: m_digit0 = v; break;
		case 1: m_digit1 = v; break;
		case 2: m_digit2 = v; break;
		case 3: m_digit3 = v; break;
		case 4: m_digit4 = v; break;
		case 5: m_digit5 = v; break;
		case 6: m_digit6 = v; break;
		case 7: m_digit7 = v; break;
		case 8: m_digit8 = v; break;
		}
	}

}
