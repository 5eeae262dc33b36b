/*
 * Drives the player rig. Enabling it turns on the Arm and Camera children and stores the child
 * light. Its animation plays opening and ending moves, with each speed divided by the time scale,
 * and the rig can play the steel door's animation or call its MoveBeforeClosingDoor.
 */
using UnityEngine;

public class PlayerPositionManager : MonoBehaviour
{
	public GameObject m_zombieFocusPoint;
	public SteelDoor m_doorRoot;

	Light m_light;

	// Use this for initialization
	void OnEnable()
	{
		Activate();
		m_light = GetComponentInChildren<Light>();

		// インタラプトライトのせいで、ゾンビ達が影になってしまう場合の暫定処置
		animation.Play();
		// Play, Sample and Stop pose the default clip's first frame at once, without letting it
		// run on.
		animation.Sample();
		animation.Stop();
	}

	public Light GetLight()
	{
		return m_light;
	}

	void Activate()
	{
		transform.Find("Arm").gameObject.active = true;
		transform.Find("Camera").gameObject.SetActiveRecursively(true);
	}

	/// <summary>
	/// スタート前座標の表示
	/// </summary>
	public void OpeningMove()
	{
		if (S.V.BilldingManager.GetCurRoom().m_roomSetting.roomType == RoomType.ROOF) {
			// 屋上(ラストフロア)のアニメーション
			animation["StartMove"].speed = (1 / Time.timeScale) * 0.2f; 
			animation.Play("StartMove");
		} else {
			// 下層階のアニメーション
			animation["StartMove_ToBot"].speed = (1 / Time.timeScale) * 0.4f; 
			animation.Play("StartMove_ToBot");
		}
	}

	/// <summary>
	/// 追加点座標の表示
	/// </summary>
	[ContextMenu("Test")]
	public void EndMove()
	{
		// At a timeScale of 1, the ending move runs at a tenth of normal speed.
		animation["EndMove"].speed = (1 / Time.timeScale  ) * 0.1f; 
		animation.Play("EndMove");
	}
	
	void AKA_OpenDoor()
	{
		Debug.Log("AKA_OpenDoor");
		// ドアが開く
		m_doorRoot.animation.Play();
	}

	public void Evacuate()
	{
		m_doorRoot.MoveBeforeClosingDoor();
	}
}
