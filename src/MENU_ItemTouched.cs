/*
 * Reacts to a Touched message. An exclusive item unfocuses every exclusive item under its parent,
 * focuses itself and sends GotoNext upward at once. A non-exclusive item sets _Alpha2 to 1 for
 * half a second, then sends GotoNext and clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MENU_ItemTouched : MonoBehaviour {
public bool	m_KeepTouchedWithExclusive;

void Touched(){
	if(m_KeepTouchedWithExclusive){
	
		List<MENU_ItemTouched>	list = new List<MENU_ItemTouched>();
		
		foreach(var m in transform.parent.GetComponentsInChildren<MENU_ItemTouched>()){
	        if(m.m_KeepTouchedWithExclusive){
				list.Add(m);
	        }      
		}		
		
		list.ForEach((MENU_ItemTouched mit) => {
			mit.Focus(false);
		});
				
		Focus(true);
		
		gameObject.SendMessageUpwards("GotoNext",gameObject);
	
	}
	else{
		StartCoroutine(Flow());
	}
}


IEnumerator Flow(){
    renderer.material.SetFloat("_Alpha2",1.0f); 
    yield return new WaitForSeconds(0.5f);
    gameObject.SendMessageUpwards("GotoNext",gameObject);
    renderer.material.SetFloat("_Alpha2",0.0f); 	
}
public	void	Focus(bool b){
	if(b){
   	    renderer.material.SetFloat("_Alpha2",1.0f); 
	}
	else{
		renderer.material.SetFloat("_Alpha2",0.0f); 			
	}
}
}
