/*
 * Measures real time between calls: Check returns the seconds since the last call and resets the
 * stamp. The first call counts from startup.
 */
using UnityEngine;

namespace Dbg{
public class TIME {
	public static float timeStamp = 0f; 
	
	public static float Check(){
		
		float rt        = Time.realtimeSinceStartup;
		float diff      = rt - timeStamp;
		timeStamp       = rt;
		return diff;
	}

	public static void Print( string comment ){

		Debug.Log( comment + " > T=" + Check() + "Sec");
	}
}
}
