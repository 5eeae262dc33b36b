using System.Collections.Generic;

public class pr {

	/// <summary>
	/// True when keyVal starts with key; throws if keyVal is shorter than key.
	/// </summary>
	public static bool CheckKey(string key, string keyVal)
	{
		if ((keyVal.Substring(0, key.Length) == key)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns one element when there is no '=', so callers that read index 1 need KEY=value form.
	/// </summary>
	public static string[] GetKey(string param)
	{
		if (!param.Contains("=")) {
			return new string[] { param };
		}

		return param.Split(new char[] {'='});
	}

	/// <summary>
	/// The group name is the second token and must match an AttackGroup name exactly; with no such
	/// token or on a parse failure this logs and returns NONE.
	/// </summary>
	public static AttackGroup GetGroup(string[] paras)
	{
        if (paras == null || paras.Length < 2) {
            UnityEngine.Debug.LogError("Unexpexted");
            return AttackGroup.NONE;
        }

        try {
            return (AttackGroup)System.Enum.Parse(typeof(AttackGroup), paras[1]);
        } catch {
            UnityEngine.Debug.LogError("Unexpexted: " + paras[0] + "," + paras[1]);
            return AttackGroup.NONE;
        }		
	}

	/// <summary>
	///  文字列をスペースで分解して配列に格納する
	///  このとき同じ文字が連続している場合は1つに減らされる
	/// </summary>
	public static string[] Split(string cmd)
	{
		// スペースで分割
		string[] strs = cmd.Split(new char[] { ' ' });
		
		// リストに格納
		List<string> strList = new List<string>();
		foreach (string str in strs) {
			// Empty strings come from runs of spaces, so dropping them merges the gaps.
			if (str != null &&
			    str.Length != 0 &&
			    str != " ")
			{
				strList.Add(str);
			}
		}
		
		return strList.ToArray();
	}


}
