/*
 * Shows a blood overlay on damage. It takes the first inactive overlay, shows it fully for m_time1
 * seconds, fades its _Alpha1 from 1 to 0 over m_time2 with Move.linear_float, then hides it again.
 */
using UnityEngine;
using System.Collections;

public class PlayerBlood : MonoBehaviour
{
	// 見えている時間
	public float m_time1 = 0.5f;
	// フェードアウトの時間
	public float m_time2 = 1.0f;
	// 血液群
	public GameObject [] m_blood;

	/// <summary>
	/// ダメージを受けて血液表示エフェクト
	/// </summary>
	public void Damage()
	{
		foreach (GameObject g in m_blood) {
			// If every overlay is already showing, this damage adds none.
			if (! g.active) {
				StartCoroutine(Bleed(g));
				break;
			}
		}
	}

	IEnumerator Bleed(GameObject g)
	{
		g.active = true;
		SetAlpha(g, 1.0f);
		yield return new WaitForSeconds(m_time1);
		yield return Move.linear_float(1.0f, 0.0f, m_time2, (float f) => { SetAlpha(g, f); });
		g.active = false;
	}

	void SetAlpha(GameObject g, float f)
	{
		g.renderer.material.SetFloat("_Alpha1", f);
	}
}
