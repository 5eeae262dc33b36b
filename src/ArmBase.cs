/*
 * Stores a local pose for one arm and a SHOW or HIDE flag; both Set methods write the m_setUpPos
 * pose to the transform, then switch the whole object tree on or off.
 */
using UnityEngine;

public class ArmBase : MonoBehaviour {
	[System.Serializable]
	public class TRS {
		public Vector3 positon;
		public Vector3 angles;
		public Vector3 scale;
	}
	public TRS m_setUpPos;
	public TRS m_hidePos;

	public enum STATE {SHOW, HIDE};
	STATE m_state;

	public STATE getState()
	{
		return this.m_state;
	}
	
	/// <summary>
	/// Uses the same m_setUpPos pose as SetShowPosition; only the flag and the active state differ.
	/// </summary>
	public void SetHidePosition()
    {
        m_state = STATE.HIDE;
        transform.localPosition = m_setUpPos.positon;
        transform.localScale = m_setUpPos.scale;
        transform.localEulerAngles = m_setUpPos.angles;
        gameObject.SetActiveRecursively (false);
    }
    public void SetShowPosition()
    {
        m_state = STATE.SHOW;
        transform.localPosition = m_setUpPos.positon;
        transform.localScale = m_setUpPos.scale;
        transform.localEulerAngles = m_setUpPos.angles;
        gameObject.SetActiveRecursively (true);
    }
}
