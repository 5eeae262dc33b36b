/*
 * Follows the first touch. It places this marker at that point in the GUI camera's view, casts a
 * ray from the world camera through the same viewport point, and sends hits either to the lever
 * handle as Push or to the arm manager's Fire. The last hit point is kept for GetHitPosition.
 */
using UnityEngine;

public class Marker : MonoBehaviour
{
	public Camera m_camera;
	public Camera m_guicamera;
	Vector2 m_pos;
	Vector2 m_vpos;
	Vector3 m_hitPos;

	// Use this for initialization
	void OnEnable()
	{
		Vector3 wrd = m_guicamera.ViewportToWorldPoint(Vector3.one / 2);
		transform.position = new Vector3(wrd.x, wrd.y , transform.position.z);
		// This default hit point holds until a ray first hits something.
		m_hitPos = new Vector3(0.0f, 1.7f, 2.5f);
	}

	// Update is called once per frame
	void Update()
	{
		// With no touch, NaN marks the frame, and the frame is skipped.
		m_pos = (Input.touchCount == 0) ? new Vector2(float.NaN, float.NaN) :
			Input.touches[0].position;
		if (float.IsNaN(m_pos.x))
			return;

		// Pixel position divided by screen size gives 0-1 viewport coordinates. For example, (540,
		// 960) on a 1080x1920 screen gives (0.5, 0.5).
		m_vpos = new Vector2(m_pos.x / Screen.width, m_pos.y / Screen.height);

		// mouse viewport pos to world pos
		Vector3 wrd = m_guicamera.ViewportToWorldPoint(m_vpos);
		transform.position = new Vector3(wrd.x, wrd.y, transform.position.z);

		Ray ray = m_camera.ViewportPointToRay(new Vector3(m_vpos.x, m_vpos.y, 0));	// mouse viewport pos to world ray

		// raycast
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit)) {
			m_hitPos = hit.point;

			// 槍ならInputイベントで処理はせずボタンをおす
			if (S.V.ArmMamager.GetArm() == ArmManager.ARM.LANCEROLL) {
				// レバーハンドル上
				bool hit_LeverHundle = false;
				// With the lance arm, Fire runs on every frame in which the touch hits something.
				// Only a fresh press on the lever handle pushes it instead.
				if (Input.GetMouseButtonDown(0) && hit.collider.name == "LeverHundle") {
					hit.collider.SendMessageUpwards("Push");
					hit_LeverHundle = true;
				}
				// 槍のボタンを押していないとき
				if (! hit_LeverHundle)
					S.V.ArmMamager.Fire(hit);
			} else {
				// With other arms, a hit acts only on the frame the button goes down.
				if (Input.GetMouseButtonDown(0)) {
					if (hit.collider.name == "LeverHundle")
						hit.collider.SendMessageUpwards("Push");
					else
						S.V.ArmMamager.Fire(hit);
				}
			}
		}
	}

	public Vector3 GetHitPosition()
	{
		return m_hitPos;
	}
}
