/*
 * Shows one glyph from a strip of 47 equal-width cells by setting the main texture's offset and
 * scale. Set(char) finds the glyph's index in fmt, which has no repeated characters, and hides the
 * renderer for any character not in it.
 */
using UnityEngine;

public class MENU_CharSet : MonoBehaviour {
public int		m_id;
public float	m_offset_u;
public float	m_offset_v;
public float	m_size_u = (1.0f/47.0f);
public float	m_size_v = 1.0f;
string	fmt = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789!@#$%&<>?.,";

[ContextMenu("Set")]
void Set(){
	// テクスチャ座標の設定
	Vector2 offset = new Vector2(m_offset_u + m_size_u*m_id,m_offset_v);
    Vector2 scale = new Vector2(m_size_u,m_size_v);
    
    renderer.material.SetTextureOffset("_MainTex",offset);
    renderer.material.SetTextureScale("_MainTex",scale);
}

public void Set(char c){
    m_id = -1;
    for(int i = 0;i < fmt.Length;i++){
       if(fmt[i] == c){
          m_id = i;
       }
    }
    
    if(m_id >= 0){
       if(renderer.enabled == false){
       	  renderer.enabled = true;
       }
       Set();
    }
    else{
       // blank文字を指定する
       renderer.enabled = false;
       // An unknown character still gets an index, fmt.Length, which is one cell past the last
       // glyph.
       m_id = fmt.Length;
       Set();
    }
    
}
}
