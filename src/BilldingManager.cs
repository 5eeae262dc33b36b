/*
 * Builds room objects from prefabs under a "CloneRoot" child and tracks the current room. OnEnable
 * must run before SetFistRoom because it creates that parent. SetFistRoom asks the level manager
 * for a room setting once per frame until one arrives, then instantiates the matching prefab and
 * places it at the origin. It activates the room, waits a frame and runs its locator's Propagate
 * to the end. Only then does it record the room as current and publish its locator to S.V.Zombies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BilldingManager : MonoBehaviour {
	public int m_numOfRooms; // 稼動させるオブジェクトの数
	
	public GameObject m_roomWoodPrefab;  
	public GameObject m_roomConcretePrefab;  
	public GameObject m_roomRoofPrefab;  
	public GameObject m_lockerPrefab;    // ロビーのルームロッカー
	public GameObject m_benchPrefab;     // ロビーのベンチ
	public GameObject m_tablePrefab;     // ロビーのテーブル
	
	List<Room> m_list;                 // 生成したRoomオブジェクトを管理するリスト
	GameObject m_cloneRoot;                         // 生成したRoomオブジェクトの親
	Room m_curRoom;           // 今、自分がいる部屋
	Room m_upperRoom;		  // 上の部屋
	
	float m_speed = 10.0f;

	public Room GetCurRoom(){
		return m_curRoom;
	}
	
	void OnEnable() {

		// Each OnEnable makes a fresh CloneRoot and an empty list, so re-enabling starts a new
		// set.
		GameObject cloneRoot = new GameObject( "CloneRoot" );
		cloneRoot.transform.parent = transform;
		m_cloneRoot = cloneRoot;

		m_list = new List<Room>();
	}

	/// <summary>
	/// Returns null when the level manager has no setting to give.
	/// </summary>
	private Room GetNewRoom(){
		RoomSetting roomSetting = S.V.LevelManager.GetFirstFloorRoomSetting();

		if( roomSetting == null ){
			return null;
		}
		GameObject selectedPrefab = null;
		switch( roomSetting.roomType ){
		case RoomType.WOOD: selectedPrefab = m_roomWoodPrefab; break;
		case RoomType.CONCRETE:selectedPrefab = m_roomConcretePrefab; break;
		case RoomType.ROOF: selectedPrefab = m_roomRoofPrefab; break;
		}
		GameObject room = (GameObject)Instantiate(selectedPrefab);
		
		// 親を指定
		room.transform.parent = m_cloneRoot.transform;
		Room newRoom = room.GetComponent< Room >();
		newRoom.m_roomSetting = roomSetting ;
		return newRoom;
	}

	// コルーチンになってあげなければならない事情
	// 部屋のメッシュの一部のアクティブをTureにしているが
	// Awake　に登録した　zbLocator でメッシュ情報が初期化されて
	// 急にゾンビがスポットされるバグがあったため、一旦メッシュアクティブ周りが
	// おさまるのをまって zbLocator 初期化する事をにした

	public IEnumerator SetFistRoom(){
		Room r = null;
		// Retries every frame and logs each miss; without a setting it never ends.
		while( r == null){
			r = GetNewRoom();
			if( ( r == null ) ){
				Debug.Log("SetFirstRoom Error");
			}
			yield return null;
		}
		
		// 原点においてスタートとする
		r.transform.position = Vector3.zero;
		r.gameObject.SetActiveRecursively(true);
		yield return null;
		yield return StartCoroutine(r.GetZbLocator().Propagate());
		m_curRoom = r;	//部屋にグローバルキーをつける
		S.V.Zombies = m_curRoom.GetZbLocator();

	}

	Renderer   m_wallBackRender;

	/// <summary>
	/// Finds "WallBack" under this object on the first call only and reuses its renderer after
	/// that.
	/// </summary>
	public void WallRenderOnOff( bool b ){
		if( m_wallBackRender == null ){
			m_wallBackRender = ca.Find( gameObject , "WallBack" ).renderer;
		}
		m_wallBackRender.enabled = b;
	}
	
}
