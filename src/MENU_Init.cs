/*
 * Saves and restores landscape or portrait transforms on every MENU_Item below this object,
 * inactive ones included. It also switches the menu between an edit view, with all renderers on,
 * and a release view, which keeps only renderers named BG on and then deactivates the object. On
 * enable it restores the landscape layout, shows only BG, and calls CallChangeAll on the required
 * GUIDetectOrientation_Independent. On disable it applies release mode.
 */
using UnityEngine;

[RequireComponent(typeof(GUITouchControl))]
[RequireComponent(typeof(GUIDetectOrientation_Independent))]
public class MENU_Init : MonoBehaviour {

   public void	SaveLandscapePositionsInMenuItem(){
   		var items = GetComponentsInChildren<MENU_Item>(true);
        System.Array.ForEach(items, (MENU_Item m) =>{
			m.SetLandscapePosition();
		});
   }
   public void	SavePortraitoPositionsInMenuItem(){
   		var items = GetComponentsInChildren<MENU_Item>(true);
        System.Array.ForEach(items, (MENU_Item m) =>{
			m.SetPortraitPosition();
		});
   }
   public void	RestoreLandscapePositionsInMenuItem(){
   		var items = GetComponentsInChildren<MENU_Item>(true);
        System.Array.ForEach(items, (MENU_Item m) =>{
			m.RestoreLandscapePosition();
		});
   }
   public void	RestorePortraitoPositionsInMenuItem(){
   		var items = GetComponentsInChildren<MENU_Item>(true);
        System.Array.ForEach(items, (MENU_Item m) =>{
			m.RestorePortraitPosition();
		});
   }

	public void ChangeToEditMode(){
	   gameObject.SetActive(true);
	   // Passing true includes inactive children, so their renderers are switched on too.
	   var renders = GetComponentsInChildren<Renderer>(true);
	   System.Array.ForEach(renders,(Renderer r) => { r.enabled = true; });
	   RestoreLandscapePositionsInMenuItem();
	}
	public void ChangeToReleaseMode(){
	   RestoreLandscapePositionsInMenuItem();
	   var renders = GetComponentsInChildren<Renderer>(true);
	   System.Array.ForEach(renders,(Renderer r) => { 
			if(r.name == "BG")
				r.enabled = true;
			else
				r.enabled = false;
		});
	   gameObject.SetActive(false);
	}
	public void OnEnable(){
	   RestoreLandscapePositionsInMenuItem();
	   var renders = GetComponentsInChildren<Renderer>(true);
	   System.Array.ForEach(renders,(Renderer r) => { 
			if(r.name == "BG")
				r.enabled = true;
			else
				r.enabled = false;
		});
	   gameObject.SetActive(true);
		GetComponent<GUIDetectOrientation_Independent>().CallChangeAll();
	}
	public void OnDisable(){
	  ChangeToReleaseMode(); 
	}
}
