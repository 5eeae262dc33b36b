/*
 * Holds a room's setting and finds its parts lazily. GetZbLocator looks through the children,
 * inactive ones included, and returns null unless exactly one locator exists, trying again on the
 * next call. GetFloor finds the child named "Floor".
 */
using UnityEngine;

public class Room : MonoBehaviour {
	
	public RoomSetting m_roomSetting;
	private zbLocater m_zbLocator;
	private GameObject m_floor;
	
	public Bounds GetBounds(){
		return gameObject.GetCompoundRendererBounds();
	}
	
	public zbLocater GetZbLocator(){
		if(m_zbLocator == null ){
			zbLocater[] a = GetComponentsInChildren<zbLocater>(true);
			if( a.Length == 1 ){
				m_zbLocator = a[0];
			}
		}
		return m_zbLocator;
	}
	
	public GameObject GetFloor(){
		if( m_floor == null ){
			m_floor = ca.Find( gameObject , "Floor" );
		}
		return m_floor;
	}
}
