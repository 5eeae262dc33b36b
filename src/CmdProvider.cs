/*
 * Loads named command lists from a text file and serves them by label. Start reads CMDLIST.txt.
 * Each line that begins with '[' opens a new set named by that whole line, and the non-empty lines
 * after it become its commands. The sets are then indexed by name. GetCmdSet is static and reads
 * through the instance that Start stores, so it works only after Start has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[ExecuteInEditMode]

public class CmdProvider : MonoBehaviour {

	[System.Serializable]
	public class commandsSet
	{
		public string name;
		public List<string> cmds;

		public void Init(string n)
		{
			name = n;
			cmds = new List<string>();
		}
	}

	public List<commandsSet> m_list;
	private Hashtable m_directory;
	public List<string> m_helpmsgs;
	
	static private CmdProvider V;

	void Start()
	{
		V = this;
		m_list = new List<commandsSet>();
		
		string url = Application.dataPath + "/Resources/BDCSV/CMDLIST.txt";
		string allText = ca.ReadLocalFile(url);
		
		string[] lines = allText.Split(new char[] {'\r','\n'});

		commandsSet cs = null;
		foreach (string line in lines)
		{
			if (line == null) continue;
			if (line.Length == 0) continue;

			// if, send Enter 
			// the word includes '\r'.
			string l = line.Replace('\n', '\0');
			l = l.Replace('\r', '\0');

			if (l.Length == 0)
			{
				continue;
			}
			// Header names keep their brackets, so lookups must use the bracketed label.
			if (l[0] == '[')
			{
				if (cs != null)
				{
					m_list.Add(cs);
				}
				cs = new commandsSet();
				cs.Init(l);
			}
			else
			{
				// Command lines that come before the first header have no set to join, so they are
				// dropped.
				if (cs == null) continue;
				cs.cmds.Add(l);
			}
		}

		// The last set is never followed by another header, so it is added here.
		if (cs != null) m_list.Add(cs);

		m_helpmsgs = new List<string>();
		m_helpmsgs.Add("SELECT {ALL|GROUP_x} [BIAS={RANDOM|FRONT|SIDE}] NUM=n  [ATR={NORMAL|STANDUP}]");
		m_helpmsgs.Add("SETTIME {ALL|GROUP_x} START=n INTERVAL=n");
		m_directory = new Hashtable();
		foreach (commandsSet g in m_list)
		{
			// A repeated header name overwrites the earlier entry here, although both sets stay in
			// m_list.
			m_directory[g.name] = g; // Asociate
		}
	}

	public static string[] GetCmdSet(string label)
	{
		// Returns a new array on each call, or null when the label is unknown.
		commandsSet c = (commandsSet)V.m_directory[label];
		if (c != null)
			return c.cmds.ToArray();
		return null;
	}

}
