/*
 * Runs the skewer special attack. Each pass picks the farthest living zombie, turns the body
 * toward its head, sizes a range collider to that distance, and collects the heads it touches. The
 * body is then driven through those heads, nearest first, and each zombie is pinned to the next of
 * ten needle points. After the loop it lifts and slides the body, shrinks the pinned zombies, and
 * shows the marker again. m_bActive blocks a second start, and each start resets the needles to
 * the saved local position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpKushizashi : MonoBehaviour
{
	/// <summary>
	/// The transforms found as p0-p9. Entries are used in order by index, which counts pins across
	/// every pass of one attack.
	/// </summary>
	List<Transform> m_points;
		/// <summary>
		/// Vector3.up means "not yet saved". The first enable copies p0's local position here, and
		/// later enables keep it.
		/// </summary>
		Vector3 m_savePoint = Vector3.up;
	public GameObject m_body;

	/// <summary>
	/// The zombies pinned so far in the current attack, in the order they were pinned.
	/// </summary>
	List<zbController> m_hungings;

	public GameObject m_range;
	
	bool m_bActive;

	/// <summary>
	/// Each new pin pushes every earlier needle back along local forward by this amount.
	/// </summary>
	public float m_len;	// 針の長さ

	GameObject dbg_farZ;
	float dbg_len;
	zbController [] dbg_tgtZs;

	/// <summary>
	/// A new set is created for each target. OnHeadsInMeshCollider fills it while the range
	/// collider sweeps.
	/// </summary>
	HashSet<zbController> m_headsInMeshCollider;

	public bool GetActive()
	{
		return m_bActive;
	}

	void InitPoints()
	{
		m_points = new List<Transform>();
		m_points.Add(ca.Find(gameObject, "p0").transform);
		m_points.Add(ca.Find(gameObject, "p1").transform);
		m_points.Add(ca.Find(gameObject, "p2").transform);
		m_points.Add(ca.Find(gameObject, "p3").transform);
		m_points.Add(ca.Find(gameObject, "p4").transform);
		m_points.Add(ca.Find(gameObject, "p5").transform);
		m_points.Add(ca.Find(gameObject, "p6").transform);
		m_points.Add(ca.Find(gameObject, "p7").transform);
		m_points.Add(ca.Find(gameObject, "p8").transform);
		m_points.Add(ca.Find(gameObject, "p9").transform);

	}


	// Use this for initialization
	void OnEnable()
	{
		m_bActive = false;
		InitPoints();

		// Saving once keeps later enables from saving a needle position that an attack has already
		// shifted.
		if (m_savePoint == Vector3.up)
			m_savePoint = m_points[0].transform.localPosition;
	}

	// 体から一番遠くにいるゾンビを見つける
	zbController FindFarPointZombie()
	{
		zbController ret = null;
		// Squared distances are enough for comparing. The result is null when no zombie is alive,
		// and that null ends Flow's loop.
		float maxLen = float.MinValue;
		foreach (zbController z in S.V.Zombies.m_list) {
			float len;

			// 生きたぞんび以外
			if (z.GetState() != ZombieState.ALIVE)
				continue;

			len = (z.transform.position - m_body.transform.position).sqrMagnitude;
			if (len > maxLen) {
				maxLen = len;
				ret = z;
			}
		}
		return ret;
	}

	// 体に一番近い頭を見つける
	zbController FindNearestHead(List<zbController> list)
	{
		float nearestLen = float.MaxValue;
		zbController nearestZ = null;
		foreach (zbController z in list) {
			float len;

			if (z.GetState() != ZombieState.ALIVE)
				continue;

			len = (z.transform.position - m_body.transform.position).sqrMagnitude;
			if (len < nearestLen) {
				nearestLen = len;
				nearestZ = z;
			}
		}
		return nearestZ;
	}

	/// <summary>
	/// Returns the set as an array ordered by squared distance from the body, nearest first.
	/// </summary>
	zbController [] SortByLen(HashSet<zbController> list)
	{
		List<zbController> wk = new List<zbController>(list);
		Vector3 bpos = m_body.transform.position;
		wk.Sort((zbController a, zbController b) => 
			(bpos - a.transform.position).sqrMagnitude.CompareTo((bpos - b.transform.position).sqrMagnitude) );

		return wk.ToArray();
	}

	/// <summary>
	/// 実際の特殊攻撃実行(くしざし攻撃)
	/// </summary>
	[ContextMenu("Special Attack")]
	public void SpecialAttack()
	{
		// A call while the flow is running is ignored.
		if (m_bActive)
			return;

		// Every needle returns to the saved spot, so a new attack starts with them gathered.
		m_points.ForEach(t => t.localPosition = m_savePoint);
		StartCoroutine(Flow());
	}

	IEnumerator Flow()
	{
		m_bActive = true;
		// The marker is hidden for the whole attack, so touches cannot fire during it.
		S.V.Marker.gameObject.SetActiveRecursively(false);

		m_hungings = new List<zbController>();

		int index = 0;
		// The loop ends only when FindFarPointZombie finds no living zombie.
		while (true) {
			//---------------------------------------------------------------------------
			// 一定範囲内にいるぞんびたちすべてに膨張（接触判定用）ｺﾗｲﾀﾞｰがかぶって来るので一時的に解除
			zbController tgtZ = FindFarPointZombie();		// 対象のゾンビを決める

			if (tgtZ == null)
				break;

			dbg_farZ = tgtZ.gameObject;

			if (m_hungings.Count > 0)
				m_hungings.ForEach(z=> z.SetKinematic(false, true));	// コライダーを外す

			// 対象のコライダーだけ回す
			Quaternion qt = m_body.transform.rotation;
			// Aims at the head, with Vector3.right as the up hint, then turns there over 0.2
			// seconds.
			qt.SetLookRotation(tgtZ.GetHead().transform.position - m_body.transform.position, Vector3.right);
			yield return StartCoroutine(Move.linear_Quatanion(m_body.transform.rotation, qt , 0.2f, q => m_body.transform.rotation = q ));

			yield return null;

			//---------------------------------------------------------------------------
			// 射程を作る
			float len = (tgtZ.GetHead().transform.position - m_body.transform.position).magnitude;
			dbg_len = len;
			m_range.transform.position = m_body.transform.position;
			m_range.transform.eulerAngles = m_body.transform.eulerAngles;
			// Scales the range uniformly by the head distance, so a head 4 units away makes the
			// range four times its base size.
			m_range.transform.localScale = len * 1.0f * Vector3.one;

			// 射程内のコライダーにぶつかって来る頭を入力
			m_headsInMeshCollider = new HashSet<zbController>();

			// Waits through fixed updates while raising the range 1 unit at a time, 3 units in
			// all, so physics can report the heads it sweeps through.
			yield return null;
			yield return new WaitForFixedUpdate();
			m_range.transform.position += Vector3.up * 1.0f;
			yield return new WaitForFixedUpdate();
			m_range.transform.position += Vector3.up * 1.0f;
			yield return new WaitForFixedUpdate();
			m_range.transform.position += Vector3.up * 1.0f;
			yield return new WaitForFixedUpdate();

			//---------------------------------------------------------------------------
			// ゾンビの近い順にソート
			zbController [] tgtZs = SortByLen(m_headsInMeshCollider);

			dbg_tgtZs = tgtZs;
			foreach (zbController z in tgtZs) {
				// Moves the body onto each head in 0.05 seconds before pinning it.
				yield return StartCoroutine(Move.linear_Transform(m_body.transform, z.GetHead().transform, 0.05f, (v ,q)=>{m_body.transform.position = v; m_body.transform.rotation = q;}));
				// index selects the needle for this zombie.
				Penetorate(z, index);

				// (背景を表示したくない場合は表示OFF)
				S.V.BilldingManager.WallRenderOnOff(false);
				yield return new WaitForSeconds(0.1f);
				S.V.BilldingManager.WallRenderOnOff(true);

				// 前にある針を後ろに下げて刺した長さを一定に保つ
				Penetorate_shift(index);
				m_hungings.Add(z);
				index++;
			}

			//---------------------------------------------------------------------------

			// FarPointのぞんび処理(CheckCollisionで処理されない場合。)
			if (tgtZ.GetState() == ZombieState.ALIVE) {
				// Reached only if the sweep did not pin the target itself, so the far zombie is
				// still alive.
				yield return StartCoroutine(Move.linear_Transform(m_body.transform, tgtZ.GetHead().transform, 0.05f, (v ,q)=>{m_body.transform.position = v; m_body.transform.rotation = q;}));
				yield return new WaitForSeconds(0.05f);
				Penetorate(tgtZ, index);

				// (背景を表示したくない場合は表示OFF)
				S.V.BilldingManager.WallRenderOnOff(false);
				yield return null;
				S.V.BilldingManager.WallRenderOnOff(true);

				// 前にある針を後ろに下げて刺した長さを一定に保つ
				Penetorate_shift(index);
				m_hungings.Add(tgtZ);
				index++;
			}

			yield return null;		// 膨張による当たり判定終了

			// 持ち上げ
			yield return StartCoroutine(Move.linear_float(m_body.transform.position.y, m_body.transform.position.y + 1, 0.1f, v=>  m_body.transform.position = new Vector3(m_body.transform.position.x, v, m_body.transform.position.z)));

			// 持ち上げたせいで押し出しが行われて全体的に上に上がる　もう一個あると？
			// 持ち上げたので、また壊れてないコリジョン同志が重なるのか？
			m_hungings.ForEach(z=> z.SetKinematic(false, true));	// コライダーを外す

			yield return null;		// 膨張による当たり判定終了 本来は不要
			//---------------------------------------------------------------------------
		}

		// 残っているコリジョンによるオブジェクトの飛ばされ対策
		// 持ち上げ
		yield return StartCoroutine(Move.linear_float(m_body.transform.position.y, 3, 0.1f, v=>  m_body.transform.position = new Vector3(m_body.transform.position.x, v, m_body.transform.position.z)));
		// 持ち上げたせいで押し出しが行われて全体的に上に上がる　もう一個あると？
		// 持ち上げたので、また壊れてないコリジョン同志が重なるのか？
		m_hungings.ForEach(z=> z.SetKinematic(false, true));	// コライダーを外す

		// カメラアニメーション
		S.V.WorldCamera.animation.Play("CameraSp");

		// 左にスライド
		yield return StartCoroutine(Move.linear_Vector3(m_body.transform.position, new Vector3(0, m_body.transform.position.y, 0), 0.1f, v=>  m_body.transform.position = v ));
		m_hungings.ForEach(z=> z.SetKinematic(false, false));	// コライダーを外す	

		// 透明化する
		StartCoroutine(Move.linear_float(1.0f, 0f, 0.5f, s => m_hungings.ForEach(z=> z.transform.localScale = s * Vector3.one)));
		// The 0.5-second shrink runs alongside these waits, which total 0.45 seconds before the
		// marker returns.
		yield return new WaitForSeconds(0.4f);

		yield return new WaitForSeconds(0.05f);
		
		S.V.Marker.gameObject.SetActiveRecursively(true);
		// Clearing the flag last allows SpecialAttack to run again.
		m_bActive = false;
	}

	// 刺す
	void Penetorate(zbController z, int i)
	{
		// 特殊攻撃による被害となった情報
		z.speciallyHit();

		// Saves the body's parent so it can be restored after the temporary reparenting below.
		Transform bak = m_body.transform.parent;

		// The needle is detached and the body is put briefly under it, so moving the needle to the
		// head carries the body with it. Afterwards the body goes back to its parent and the
		// needle back under the body.
		m_points[i].transform.parent = null;
		m_body.transform.parent = m_points[i];	// 体をひとつひとつに親としてくくる

		m_points[i].transform.position = z.GetHead().transform.position;	// 頭の位置にあわせる
		z.transform.parent = m_points[i];		// ゾンビの親を針に
		m_points[i].GetComponent<FixedJoint>().connectedBody = z.GetHead().rigidbody;	// ゾンビの頭と針を繋げる

		// ゾンビ停止
		z.animation.Stop();

		// 影をOFF
		z.ShadowOnOff(false);

		m_body.transform.parent = bak;
		m_points[i].transform.parent = m_body.transform;

		S.V.WorldCamera.animation.Play("CameraReact");
	}

	void Penetorate_shift(int index)
	{
		// Only earlier needles move. After pins at index 1 and 2, needle 0 has moved back 2·m_len
		// and needle 1 has moved back one m_len.
		for (int ii=index-1; ii >= 0; ii--) {
			m_points[ii].transform.localPosition -= m_len * Vector3.forward;
		}
	}

	/// <summary>
	/// Adds living zombies to the current range set, and the HashSet drops repeat reports. This
	/// needs the set that Flow creates.
	/// </summary>
	public void OnHeadsInMeshCollider(zbController z)
	{
		if (z.GetState() == ZombieState.ALIVE) {
			m_headsInMeshCollider.Add(z);
		}
	}
}
