using UnityEngine;
using System.Collections;
using System.IO;

// Reads a data file beside the other BDCSV data, then gives out its lines.
public class NFile {

	private StringReader m_reader = new StringReader("");
	private bool m_busy;

	public void Open(string name, System.Action<string> callback, MonoBehaviour owner)
	{
		m_busy = true;
		owner.StartCoroutine(Read(Application.dataPath + "/Resources/BDCSV/" + name, callback));
	}

	IEnumerator Read(string path, System.Action<string> callback)
	{
		yield return null;
		string msg;
		try
		{
			msg = ca.ReadLocalFile(path);
			m_reader = new StringReader(msg);
		}
		catch (System.Exception e)
		{
			msg = e.Message;
		}
		m_busy = false;
		callback(msg);
	}

	public bool IsBusy()
	{
		return m_busy;
	}

	// The next line, null after the last.
	public string GetLine()
	{
		return m_reader.ReadLine();
	}
}
