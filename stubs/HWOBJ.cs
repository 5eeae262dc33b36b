// Stands in for HWOBJ, the in-game HTML window that hosts the score and ranking pages and calls their static methods.
// It loads no page and runs no script: it keeps what the page's functions write, and the host calls the functions.
using System.Collections.Generic;
using UnityEngine;

public class HWOBJ : MonoBehaviour
{
	public class Document
	{
		public string html = "";

		public void write(string text)
		{
			html += text;
		}
	}

	public class Location
	{
		public string href = "";

		/// The value of the key in href's query: "" for a bare key, null when it is not there.
		public string search_get(string key)
		{
			int q = href.IndexOf('?');
			if (q < 0)
			{
				return null;
			}
			foreach (string pair in href.Substring(q + 1).Split('&'))
			{
				string[] kv = pair.Split(new char[] { '=' }, 2);
				if (kv[0] == key)
				{
					return kv.Length > 1 ? kv[1] : "";
				}
			}
			return null;
		}
	}

	public class Tool
	{
		public readonly Dictionary<string, string> texts = new Dictionary<string, string>();
		public readonly Dictionary<string, int> onclicks = new Dictionary<string, int>();

		public void WRITETEXT(string id, string text)
		{
			texts[id] = text;
		}

		public void ONCLICK(string selector, int onoff)
		{
			onclicks[selector] = onoff;
		}
	}

	public Document document = new Document();
	public Location location = new Location();
	public Tool TOOL = new Tool();
}
