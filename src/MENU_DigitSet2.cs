/*
 * Shows a digit by moving the main texture's offset up by that many tile heights. The base offset
 * and scale are read in Start, so Set must be called after Start.
 */
using UnityEngine;

public class MENU_DigitSet2 : MonoBehaviour {

   public int dbg_x;
   
Vector2 m_orgScale;
Vector2 m_orgOffset;
void Start () {
   m_orgOffset = renderer.material.GetTextureOffset("_MainTex");
   m_orgScale  = renderer.material.GetTextureScale("_MainTex");
}

[ContextMenu("TesT")]
void test(){
   Set(dbg_x);
}
public void Set(int x){
   if(renderer.enabled == false){
       renderer.enabled = true;
   }
   // Keeps only the last decimal digit: 23 becomes 3, drawn at base offset y plus 3 tile heights.
   x = x % 10;
   Vector2 offset = new Vector2(m_orgOffset.x,m_orgOffset.y+m_orgScale.y*x);

   renderer.material.SetTextureOffset("_MainTex",offset);
}
public void Set_notEnableRender(int x){
   x = x % 10;
   Vector2 offset = new Vector2(m_orgOffset.x,m_orgOffset.y+m_orgScale.y*x);

   renderer.material.SetTextureOffset("_MainTex",offset);
}
public void SetSpace(){
   if(renderer.enabled){
       renderer.enabled = false;
   }
}
}
