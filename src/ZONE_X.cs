/*
 * Setup renames the first child to the table's "X" entry and broadcasts "Set"; a missing or empty
 * entry does nothing.
 */
using UnityEngine;
using System.Collections;

public class ZONE_X : MonoBehaviour {


	void Setup( System.Collections.Hashtable plist){
		string  item = (string)plist["X"];
		if( (item != null) && (item.Length != 0) ){
			transform.GetChild(0).name = item;

			BroadcastMessage("Set" , SendMessageOptions.RequireReceiver );
		}
	}
}
