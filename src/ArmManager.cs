/*
 * Keeps exactly one of four arm objects shown and remembers which one, so Change and Fire act on
 * it. Every Set method first rebuilds the arm array and deactivates all four arms. It then shows
 * one arm through ArmBase.SetShowPosition and records it; SetNothing and SetNOARM show none.
 * Enabling the component selects LANCE.
 */
using UnityEngine;

public class ArmManager : MonoBehaviour {
	public enum ARM {LANCE, SPHEREKUSHI, KUSHIZASHI, LANCEROLL, NOARM};
	ARM m_arm;

	public ArmBase m_Lance;
	public ArmBase m_SphereKushi;
	public ArmBase m_Kushizashi;
	public ArmBase m_LanceRoll;
	ArmBase[] m_armList;

	public ARM GetArm()
	{
		return m_arm;
	}

	/// <summary>
	/// Rebuilt on each call, so the array reflects the four fields as they are at that moment.
	/// </summary>
	void Init()
	{
		m_armList = new ArmBase[]{m_Lance,m_SphereKushi,m_Kushizashi,m_LanceRoll};
	}

	[ContextMenu("LANCE")]
    public void SetLance()
    {
    	Init();
    	// Arms are switched off directly, not through SetHidePosition, so their own state flag
    	// stays as it was.
    	foreach (ArmBase arm in m_armList) 
    	{
    		arm.gameObject.SetActiveRecursively(false);
    	}
        m_Lance.SetShowPosition();
        m_arm = ARM.LANCE;
    }
    
    [ContextMenu("SPHEREKUSHI")]
    public void SetSphereKushi()
    {
    	Init();
    	foreach (ArmBase arm in m_armList) 
    	{
    		arm.gameObject.SetActiveRecursively(false);
    	}
        m_SphereKushi.SetShowPosition();
        m_arm = ARM.SPHEREKUSHI;
    }
    
    [ContextMenu("KUSHIZASHI")]
    public void SetKushizashi()
    {
    	Init();
    	foreach (ArmBase arm in m_armList) 
    	{
    		arm.gameObject.SetActiveRecursively(false);
    	}
        m_Kushizashi.SetShowPosition();
        m_arm = ARM.KUSHIZASHI;
    }
    
    [ContextMenu("RANCEROLL")]
    public void SetLanceRoll()
    {
    	Init();
    	foreach (ArmBase arm in m_armList) 
    	{
    		arm.gameObject.SetActiveRecursively(false);
    	}
        m_LanceRoll.SetShowPosition();
        m_arm = ARM.LANCEROLL;
    }

    /// <summary>
    /// Hides every arm but leaves m_arm unchanged, so Change and Fire still act on the previous
    /// arm.
    /// </summary>
    public void SetNothing()
    {
    	Init();
    	foreach (ArmBase arm in m_armList) 
    	{
    		arm.gameObject.SetActiveRecursively(false);
    	}
    }
    
    [ContextMenu("NOARM")]
    public void SetNOARM()
    {
    	Init();
    	foreach (ArmBase arm in m_armList) 
    	{
    		arm.gameObject.SetActiveRecursively(false);
    	}
    	m_arm = ARM.NOARM;
    }

	void OnEnable () {
		SetLance();
	}
	
	/// <summary>
	/// Cycles LANCE to KUSHIZASHI to LANCEROLL and back to LANCE; SPHEREKUSHI goes to KUSHIZASHI,
	/// and NOARM matches no case, so nothing happens.
	/// </summary>
	public void Change()
	{
		switch(m_arm)
		{
		case ARM.LANCE:
			SetKushizashi();
			break;
		case ARM.SPHEREKUSHI:
			SetKushizashi();
			break;
		case ARM.KUSHIZASHI:
			SetLanceRoll();
			break;
		case ARM.LANCEROLL:
			SetLance();
			break;
		}
	}

	/// <summary>
	/// Hands the hit to the firing component on the current arm's object; under NOARM nothing
	/// fires.
	/// </summary>
	public void Fire(RaycastHit hit)
	{
		switch(m_arm)
		{
		case ARM.LANCE:
			m_Lance.GetComponent<Canon>().Fire(hit);
			break;
		case ARM.SPHEREKUSHI:
			m_SphereKushi.GetComponent<SphereKushi>().Fire(hit);
			break;
		case ARM.KUSHIZASHI:
			m_Kushizashi.GetComponent<Kushizashi>().Fire(hit);
			break;
		case ARM.LANCEROLL:
			m_LanceRoll.GetComponent<LanceRollGun>().Fire(hit);
			break;
		}
	}
}
