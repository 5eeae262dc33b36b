/*
 * When a collider enters, finds a zbController on it or an ancestor and puts wall blood at its hip
 * once, marking the controller so later entries add none.
 */
using UnityEngine;

public class WallBack : MonoBehaviour {


	void OnTriggerEnter( Collider other ){

		zbController zb = (zbController)ca.FindAscendantComponent( other.gameObject , "zbController");
		if( null != zb ){
			if( !zb.IsMarkedWallBlood() ){
				GameObject go = S.V.BloodManager.SetWallBlood( zb.GetHip().transform.position );
				zb.MarkWallBlood( go );
			}
		}

	}


}
