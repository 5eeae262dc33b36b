/*
 * Holds two saved transforms, landscape and portrait, each with world position, Euler angles and
 * local scale. It copies the current transform into either set or back out of it. The
 * OnOrientation message restores the portrait set when passed true and the landscape set
 * otherwise.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(MENU_PlaneActionH2V))]
[RequireComponent(typeof(GUIRelocate))]
public class MENU_Item : MonoBehaviour {

[Serializable]
public class STR{
	public Vector3 position;
	public Vector3 eualAngles;
	public Vector3 scale;
}
public STR	m_landscape;
public STR	m_portrait;


[ContextMenu("Save Lanscape position")]
public void SetLandscapePosition(){
	// Position and angles are stored in world space but scale is local, so a restore reproduces
	// the saved size only under the same parent scale.
	m_landscape.position = transform.position;
	m_landscape.eualAngles = transform.eulerAngles;
	m_landscape.scale = transform.localScale;
}
[ContextMenu("Restotre Landscape position")]
public void RestoreLandscapePosition(){
	transform.position = m_landscape.position;
	transform.eulerAngles = m_landscape.eualAngles;
	transform.localScale = m_landscape.scale;
}

[ContextMenu("Save Portrait position")]
public void SetPortraitPosition(){
	m_portrait.position = transform.position;
	m_portrait.eualAngles = transform.eulerAngles;
	m_portrait.scale = transform.localScale;
}
[ContextMenu("Restotre Portrait position")]
public void RestorePortraitPosition(){
	transform.position = m_portrait.position;
	transform.eulerAngles = m_portrait.eualAngles;
	transform.localScale = m_portrait.scale;
}
void	OnOrientation(bool bPortrait){
    if(bPortrait){
       RestorePortraitPosition();
    }
    else{
       RestoreLandscapePosition();
    }
}

}
