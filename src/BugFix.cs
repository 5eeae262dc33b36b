/*
 * Records the screen size once in Awake and resets Time.timeScale to 1. V points at the last
 * instance to awake.
 */
using UnityEngine;


[ExecuteInEditMode]
public class BugFix : MonoBehaviour {
	private float _ScreenHight;
	private float _ScreenWidth;
	public static BugFix V;

	public float ScreenHight   { get { return _ScreenHight; } }
	public float ScreenWidth   { get { return _ScreenWidth; } }

	void Awake(){
		V = this;
		_ScreenHight = Screen.height;
		_ScreenWidth = Screen.width;
		
		Time.timeScale = 1.0f;
	}
}
