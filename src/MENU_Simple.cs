/*
 * Deactivates this object and all its children when a GotoNext message arrives.
 */
using UnityEngine;

public class MENU_Simple : MonoBehaviour {
   void GotoNext(){
      gameObject.SetActiveRecursively(false);
   }
}
