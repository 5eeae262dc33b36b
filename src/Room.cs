using UnityEngine;

public class Room : MonoBehaviour {
	
	public RoomSetting m_roomSetting;
	private zbLocater m_zbLocator;
	private GameObject m_floor;
	
	public Bounds GetBounds(){
		Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
		// Throws if the room has no renderers; inactive children count too.
		Bounds b = renderers[0].bounds;
		for( int i = 1 ; i < renderers.Length ; ++i ){
			b.Encapsulate( renderers[i].bounds );
		}
		return b;
	}
	
	public zbLocater GetZbLocator(){
		if(m_zbLocator == null ){
			zbLocater[] a = GetComponentsInChildren<zbLocater>(true);
			// A room must hold exactly one locator; with none or several this returns null and
			// tries again on the next call.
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
