/*
 * Spins its skin every frame. When asked, it rises to m_showUp, broadcasts SoakUp to S.V.Zombies,
 * waits a second, then shrinks away, calls ca.DeactivateAllChildren on the soak point, and returns
 * to its starting height and full scale. Fire only hands off to S.V.SpKushizashi.SpecialAttack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Kushizashi : MonoBehaviour
{
	public GameObject m_skin;
	public GameObject m_soakPoint;
	public float m_speedRotation = 10.0f;
	public float m_showUpSpeed;
	public float m_showUp;
	float m_saveY;

	void Start()
	{
		m_saveY = transform.localPosition.y;
	}

	public void SoakeUpAndVanish()
	{
		StartCoroutine(SoakupAndVanishFlow());
	}

	IEnumerator SoakupAndVanishFlow()
	{
		yield return null;

		while (transform.localPosition.y < m_showUp) {
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + m_showUpSpeed * Time.deltaTime , transform.localPosition.z);
			yield return null;
		}

		// Snaps to the exact height, because the last step of the climb can overshoot it.
		transform.localPosition = new Vector3(transform.localPosition.x, m_showUp, transform.localPosition.z);
		S.V.Zombies.BroadcastMessage("SoakUp");
		yield return new WaitForSeconds(1.0f);
		yield return StartCoroutine(Vanish());
	}

	IEnumerator Vanish()
	{
		m_soakPoint.BroadcastMessage("Vanish");
		// Scale drops by 0.01 for each fixed step, so the shrink takes about a hundred physics
		// steps.
		for (float s = 1.0f; s > 0; s -= 0.01f) {
			transform.localScale = s * Vector3.one;
			yield return new WaitForFixedUpdate();
		}
		
		ca.DeactivateAllChildren(m_soakPoint);
		transform.localScale = Vector3.one;
		// Uses the height saved in Start, so the next rise starts from the same place.
		transform.localPosition = new Vector3(transform.localPosition.x, m_saveY, transform.localPosition.z);
	}

	void Update()
	{
		m_skin.transform.RotateAroundLocal(Vector3.up, m_speedRotation * Time.deltaTime);
	}

	public void Fire(RaycastHit hit)
	{
		S.V.SpKushizashi.SpecialAttack();
	}
}
