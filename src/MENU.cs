/*
 * Passes ChangeToReleaseMode to each active MENU_Init on this object or its children.
 */
using UnityEngine;

public class MENU : MonoBehaviour {
	public void ChangeToReleaseMode ()
	{
		MENU_Init[] menus = GetComponentsInChildren<MENU_Init>();
		System.Array.ForEach (menus, (MENU_Init m) => {
			m.ChangeToReleaseMode();
		});
	}


}
