/*
 * Grows an object into view in two stages. After half a second it takes the current local scale as
 * the target, snaps to zero width, widens to the target x at m_hSpeed, then reaches the full
 * target at m_vSpeed. Renderers show when growth starts and hide on disable, and a false m_enabled
 * blocks both. OnOrientation restarts the sequence.
 */
using UnityEngine;
using System.Collections;

public class MENU_PlaneActionH2V : MonoBehaviour {
public float	m_hSpeed = 500;
public float	m_vSpeed = 200;
Vector3 m_startScale = new Vector3(0,1,1);
Vector3 m_targetScale;
Renderer[] 	m_allRender;
public bool m_enabled = true;

void EnableRender (bool b){
   if(!m_enabled) return;
   if(m_allRender == null){
      m_allRender = GetComponentsInChildren<Renderer>();
   }
   System.Array.ForEach (m_allRender, (Renderer r) => {
		if(r){
		   r.enabled = b;
		}
   });
}
[ContextMenu("Test")]
void Test(){
   StartCoroutine("Flow");
}
void OnDisable(){
	EnableRender(false);
}
void OnOrientation(bool bPortrait){
	// Restarts the grow-in on a rotation so that the item animates into its new layout; the
	// running one stops with the scale steps it started.
	StopAllCoroutines();
	EnableRender(false);
	StartCoroutine("Flow");
}
public void StartFlow(){
   StartCoroutine(Flow());
}

IEnumerator Flow(){

   if(!m_enabled)
   		yield break;
		
   yield return new WaitForSeconds(0.5f);
   // The target is read on each run, so a restart partway through growth takes the partly grown
   // scale as its new target.
   m_targetScale = transform.localScale;
   transform.localScale = m_startScale;
   
   EnableRender(true);
   
    Move.linear ml = new Move.linear();
	ml.Init (m_startScale,new Vector3(m_targetScale.x,m_startScale.y,m_startScale.z),m_hSpeed);
    yield return StartCoroutine(ml.Coroutine((Vector3 v,float f) => {
        transform.localScale = v;
    }));
    
    Vector3 nextStart = transform.localScale;
    ml.Init (nextStart,m_targetScale,m_vSpeed);
    yield return StartCoroutine(ml.Coroutine((Vector3 v,float f) => {
        transform.localScale = v;
    }));
   yield break;
}

}
