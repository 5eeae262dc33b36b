/*
 * Shows the current level as one tenth-tall slice of a ten-slice texture.
 */
using UnityEngine;

public class HudLevel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Material m = gameObject.renderer.material;
		int lvl = PlayerPrefs.GetInt("LEVEL") - 1;
		// A missing LEVEL reads as 0 and becomes -1, so it falls back to slice 0. Level 4, for
		// example, uses offset 0.3.
		if ( lvl < 0 || lvl >= 10 ) {
			lvl = 0;
		}
		m.SetTextureOffset("_MainTex", new Vector2(0,0.1f*lvl));
		m.SetTextureScale("_MainTex", new Vector2(1,0.1f));
	}
}
