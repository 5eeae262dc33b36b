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
	/// The level buttons (C_NUM) send "label;num" upwards.
	/// </summary>
	void Goto(string param)
	{
		string[] s = param.Split(';');
		Goto(s[0], int.Parse(s[1]));
	}

	/// <summary>
	/// Stores the chosen level, copies it into G.SceneNum, starts a new game and hides this object;
	/// Awake must have run first so V is set.
	/// </summary>
	public static void Goto(string label, int num)
	{
		Debug.Log("label="+label+", num="+num);
		PlayerPrefs.SetInt("LEVEL", num);
		PlayerPrefs.SetInt("PLAY", 1);
		PlayerPrefs.SetFloat("LifeLevel", 100.0f);
		PlayerPrefs.SetInt("SCORE", 0);

		G.SceneNum = num;


		V.gameObject.SetActive(false);
	}
}
