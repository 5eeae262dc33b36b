/*
 * Shows one digit from a ten-cell texture strip, or spins the strip like a reel. RotationFlow
 * moves the texture offset one step per physics tick, m_rotatation_size steps per pass, and
 * repeats until SetRotaionNum gives a stop digit, then halts on that digit's cell. StartRotation
 * clears the stop digit, so the stop must be set after it, and m_bRotation keeps a second reel
 * from starting.
 */
using UnityEngine;
using System.Collections;

public class MENU_DigitSet : MonoBehaviour {
public int		m_id;
public float	m_offset_u;
public float	m_offset_v;
public float	m_size_u = 0.1f;
public float	m_size_v = 1.0f;
public int		m_rotatation_size = 512;
public int		m_rotatation_stop_id = -1;
public bool		m_RotationOnStart = true;

bool m_bRotation;

IEnumerator Start () {
   yield return null;
   if(m_RotationOnStart){
      StartRotation();
   }
}
[ContextMenu("Set")]
void Set(){
   // テクスチャ座標の設定
   if(renderer.enabled == false){
       renderer.enabled = true;
   }
   
   Vector2 offset = new Vector2(m_offset_u + m_size_u*m_id,m_offset_v);
   Vector2 scale = new Vector2(m_size_u,m_size_v);
    
   renderer.material.SetTextureOffset("_MainTex",offset);
   renderer.material.SetTextureScale("_MainTex",scale);
}
public void Set(int x){
   m_id = x;
   
   Set();
}
public void SetSpace(){
   if(renderer.enabled){
       renderer.enabled = false;
   }
}
public void SetRotaionNum(int x){
   if(x >= 0 && x <= 9){
      m_rotatation_stop_id = x;
   }
}
[ContextMenu("Start Rotation")]
public void StartRotation(){
   if(m_bRotation == false){
      m_rotatation_stop_id = -1;
      // Started by name so that StopRotaion can end it with StopCoroutine(string).
      StartCoroutine("RotationFlow");
   }
}
public void StopRotaion(){
   StopCoroutine("RotationFlow");
   m_bRotation = false;
}

IEnumerator RotationFlow(){
   m_bRotation = true;
   
   while(true){
      for(int i = 0;i < m_rotatation_size;i++){
         yield return new WaitForFixedUpdate();
         float u = m_offset_u + ((float)i/(float)m_rotatation_size);
         Vector2 offset = new Vector2(u,m_offset_v);
         renderer.material.SetTextureOffset("_MainTex",offset);
      }
      
      // The stop digit is checked only between full passes, so a stop set partway through takes
      // effect after the current pass.
      if(m_rotatation_stop_id >= 0){
         float target_u = m_offset_u + m_size_u*m_rotatation_stop_id;
         for(int i = 0;i < m_rotatation_size;i++){
            yield return new WaitForFixedUpdate();
            float u = m_offset_u + ((float)i/(float)m_rotatation_size);
            // With 512 steps and stop digit 3, target_u is 0.3, and step 154 (0.3008) is the first
            // to reach it.
            if(u >= target_u){
                Vector2 offset = new Vector2(target_u,m_offset_v);
                renderer.material.SetTextureOffset("_MainTex",offset);
                m_bRotation = false;
                yield break;
            }
            else{
               Vector2 offset = new Vector2(u,m_offset_v);
               renderer.material.SetTextureOffset("_MainTex",offset);
            }
         }
      }
   }
}
}
