/*
 * Each time the HUD object is enabled, it switches on a fixed set of named HUD children. Set_1 is
 * public so other code can do the same.
 */
using UnityEngine;

//ＨＵＤカメラ。
//例えばFlightのＳｙｈｅｒｅが無い時に見えないようOnEnableで制御するのだ。
public class HUDCameraManager : MonoBehaviour {
    public GameObject Marker;
	//-------------

    void OnEnable() 
    {
        Set_1();
    }

    public void Set_1()
    { 
        // Marker, PlayerBlood, SnapAddress and FF800x480 are activated on their own with active.
        // Meter-frame, Timer and GO_YouAreDead use SetActiveRecursively, which also activates
        // their whole subtree.
        transform.Find("Marker").gameObject.active = true;
        transform.Find("Meter-frame").gameObject.SetActiveRecursively(true);
        transform.Find("PlayerBlood").gameObject.active = true;
        transform.Find("SnapAddress").gameObject.active = true;
        transform.Find("Timer").gameObject.SetActiveRecursively(true);
        transform.Find("FF800x480").gameObject.active = true;
        transform.Find("GO_YouAreDead").gameObject.SetActiveRecursively(true);
    }
 
}
