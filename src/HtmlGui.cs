using UnityEngine;

public class HtmlGui : MonoBehaviour {
	private static HtmlGui V;
#region MonoBehaviour
	void Awake()
	 {
	 	V = this;
	 }
#endregion
	/// <summary>
	/// Stores the chosen level, copies it into G.SceneNum and hides this object; Awake must have
	/// run first so V is set.
	/// </summary>
	public static void Goto(string label, int num)
	{
		Debug.Log("label="+label+", num="+num);
		PlayerPrefs.SetInt("LEVEL", num);

		int n;
		try {
			n = num;
		}
		catch {
			n = G.SceneNum;
		}
		G.SceneNum = n;


		V.gameObject.SetActive(false);
	}
}
