using UnityEngine;
using System.Collections;

// Small helpers shared by the scripts.
public static class ca {

	// The first object of that name below root, depth first, inactive ones too.
	public static GameObject Find(GameObject root, string name)
	{
		Transform t = root.transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			GameObject c = t.GetChild(i).gameObject;
			if (c.name == name)
			{
				return c;
			}
			c = Find(c, name);
			if (c != null)
			{
				return c;
			}
		}
		return null;
	}

	// The component of that type on go or its nearest ancestor.
	public static Component FindAscendantComponent(GameObject go, string typeName)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			Component c = t.GetComponent(typeName);
			if (c != null)
			{
				return c;
			}
		}
		return null;
	}

	public static string ReadLocalFile(string path)
	{
		return System.IO.File.ReadAllText(path);
	}

	// Runs a once, s real seconds later, so it works while timeScale is near zero.
	public static void TimerAction(float s, System.Action a, MonoBehaviour owner)
	{
		owner.StartCoroutine(Timer(s, a));
	}

	static IEnumerator Timer(float s, System.Action a)
	{
		IEnumerator w = WaitForRealTime(s);
		while (w.MoveNext())
		{
			yield return w.Current;
		}
		a();
	}

	public static IEnumerator WaitForRealTime(float s)
	{
		float end = Time.realtimeSinceStartup + s;
		while (Time.realtimeSinceStartup < end)
		{
			yield return null;
		}
	}

	// Every object below go inactive; go itself stays as it is.
	public static void DeactivateAllChildren(GameObject go)
	{
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			GameObject c = t.GetChild(i).gameObject;
			c.SetActive(false);
			DeactivateAllChildren(c);
		}
	}

	// The bounds of the renderers of go and its children, inactive ones too; Room.GetBounds gives its room's.
	public static Bounds GetCompoundRendererBounds(this GameObject go)
	{
		Renderer[] renderers = go.GetComponentsInChildren<Renderer>(true);
		Bounds b = renderers[0].bounds;
		for (int i = 1; i < renderers.Length; ++i)
		{
			b.Encapsulate(renderers[i].bounds);
		}
		return b;
	}
}
