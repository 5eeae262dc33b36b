/*
 * Looks up and keeps the Count_Controller on the same object when the component starts.
 */
using UnityEngine;


public class HtmlScoreControl : MonoBehaviour{
	Count_Controller m_ccon;
#region MonoBehaviour
	void Start()
	{
		m_ccon = GetComponent<Count_Controller>();
	}
#endregion
}
