using UnityEngine;

public class C1_10 : MonoBehaviour {

	public int i;

	// Shows number i (1..10) as a row of a ten-row texture, as HudLevel does.
	void Set()
	{
		Material m = renderer.material;
		m.SetTextureOffset("_MainTex", new Vector2(0, 0.1f * (i - 1)));
		m.SetTextureScale("_MainTex", new Vector2(1, 0.1f));
	}
}
