/*
 * On Hit, pushes this body away from the hit point with an explosion force. It then puts an
 * S.V.HitBullet bullet there, turned like S.V.Canon and parented to the struck collider.
 */
using UnityEngine;

public class RoomObject : MonoBehaviour {


	void Hit( RaycastHit hit ){


		Debug.Log( this.ToString() + " Hit" );
		rigidbody.AddExplosionForce(1000.0f , hit.point , 10);

		GameObject go = S.V.HitBullet.GetBullet();
		go.SetActiveRecursively(true);
		go.transform.position = hit.point;
		go.transform.eulerAngles = S.V.Canon.transform.eulerAngles;
		go.transform.parent = hit.collider.transform;

	}

}
