/*
 * Sets a number and a label from a parameter table, and on touch sends both upward as a Goto
 * message in the form label;number.
 */
using UnityEngine;
using System.Collections;

public class C_NUM : MonoBehaviour
{
	string	m_label;
	int		m_num;

	// Use this for initialization
	void Setup(Hashtable param)
	{
		int ii = 1;
		try {
			// If N is missing or not numeric, the number stays at 1.
			ii = int.Parse((string)param["N"]);
		} catch { }
		GetComponent<C1_10>().i = ii;
		SendMessage("Set", SendMessageOptions.RequireReceiver);
		m_label = (string)param["L"];
		m_num = ii;
	}

	void Touched()
	{
		SendMessageUpwards("Goto", m_label+";"+m_num);
		
	}
}
