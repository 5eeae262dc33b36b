/*
 * Holds a zombie's costume flags and can swap its body texture to a black variant; the controller
 * reads the flags to build the obituary name.
 */
using UnityEngine;

public class zbCostume :  MonoBehaviour{

	public Texture m_blackTexture;
    private bool m_black;
    public bool m_fullmoon;

    public void Init()
    {
        m_black = false;
        m_fullmoon = false;
    }

    [ContextMenu("Test")]
	public void ChengeToBlack() 
    {
        if (m_blackTexture == null) {
            return;
        }
        
		// Spineを検索するのが面倒なので
		// SpineについているSkinnedMeshRenderを直接指定してる
        Renderer r = transform.Find("Hips/Spine").GetComponentsInChildren<Renderer>(true)[0];
        r.material.SetTexture("_MainTex", m_blackTexture);
        m_black = true;
	}

    public bool IsBlack() 
    {
        return m_black;
    }

    public bool IsFullMoon()
    {
        return m_fullmoon;
    }
}
