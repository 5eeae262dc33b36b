using UnityEngine;

[ExecuteInEditMode]
public class WorldCamera : MonoBehaviour {
	
	void ResetCamera(){
		animation.Play("CameraReset");
		animation.Sample();
		animation.Stop() ;
	}
	
	void OnEnable(){
		ResetCamera();

		// 左右は伸ばせば何とかなるものとする
		// 下だけ埋まる分を測定する

		float lx = 240.0f;
		// Depth dz at which a half width of 240 spans the camera's field of view.
		float h  = camera.fieldOfView * Mathf.Deg2Rad;
		float dz = lx / Mathf.Tan( h );

		float ly = 0.0f;
		// Integer division: the ratio is 0 when the screen is wider than tall, so the FOV only
		// changes on tall screens.
		float sr = Screen.height / Screen.width;
		if( sr > ly ){
			Debug.Log("TST DGDSGSD");
			float hh = Screen.height * 0.5f / dz;
			// The FOV that spans half the screen height at depth dz on either side.
			camera.fieldOfView =  2.0f * Mathf.Atan( hh ) * Mathf.Rad2Deg ;
		}

	}
}
