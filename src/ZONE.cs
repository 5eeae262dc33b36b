/*
 * Setup ignores its table and broadcasts "Set" through this object and its children, requiring a
 * receiver.
 */
using UnityEngine;
using System.Collections;

public class ZONE : MonoBehaviour {


	void Setup( System.Collections.Hashtable hash ){
		BroadcastMessage("Set" , SendMessageOptions.RequireReceiver );
	}
}
