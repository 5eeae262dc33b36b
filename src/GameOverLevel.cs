/*
 * Shows the reached level on the game-over screen. Set must be called before Show. Level 51 uses
 * the "LvEnd" child's renderer instead of the three-digit display.
 */
using UnityEngine;

public class GameOverLevel : MonoBehaviour {

	int m_lvl = -1;
	MENU_DigitsShow2 m_ds;
	Renderer m_lvEnd;

	// Use this for initialization
	void Start ()
	{
		m_ds = this.GetComponent<MENU_DigitsShow2>();
		m_lvEnd = this.transform.Find("LvEnd").renderer;
		m_lvEnd.enabled = false;
	}

	public void Set (int lvl)
	{
		m_lvl = lvl;
		// At level 51 only m_lvl is stored. Show then hides the digit display and reveals LvEnd.
		if (lvl == 51) {
		} else {
			m_ds.enabled = true;
			// Pads the level to three digits, so 7 becomes "007".
			m_ds.Set_notEnableRender(m_lvl.ToString("d3"));
		}
	}

	public void Show ()
	{
		// If Set was never called, m_lvl stays -1 and this takes the digit branch.
		if (m_lvl == 51) {
			m_ds.enabled = false;
			m_lvEnd.enabled = true;
		} else {
			System.Array.ForEach(m_ds.m_list, m=>{
				m.renderer.enabled = true;
			});
		}
	}
}
