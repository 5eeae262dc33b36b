/*
 * Shows counts of loaded objects by type, from all objects down to components, as buttons in a GUI
 * area at y=50. The counts are recomputed on every GUI event, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DetectLeak : MonoBehaviour
{
	void OnGUI()
	{
		GUILayout.BeginArea(new Rect(0,50,200,340));
		
		GUILayout.Button ("All " + Resources.FindObjectsOfTypeAll( typeof(Object)).Length);
		GUILayout.Button ("Textures " + Resources.FindObjectsOfTypeAll( typeof(Texture)).Length);
		GUILayout.Button ("AudioClips " + Resources.FindObjectsOfTypeAll( typeof(AudioClip)).Length);
		GUILayout.Button ("Meshes " + Resources.FindObjectsOfTypeAll( typeof(Mesh)).Length);
		GUILayout.Button ("Materials " + Resources.FindObjectsOfTypeAll( typeof(Material)).Length);
		GUILayout.Button ("GameObjects " + Resources.FindObjectsOfTypeAll( typeof(GameObject)).Length);
		GUILayout.Button ("Components " + Resources.FindObjectsOfTypeAll( typeof(Component)).Length);
		
		GUILayout.EndArea();
	}
}
