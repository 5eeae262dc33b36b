/*
 * Forwards contact between this head and any collider named "Range" to the skewer handler, passing
 * the owning zombie controller found among its ancestors at Start. Enter, stay and exit events,
 * for both triggers and collisions, all make the same call, so it repeats on every physics step
 * while the two overlap.
 */
using UnityEngine;

public class zbHead : MonoBehaviour {
    zbController m_zbControler;

    void Start () {
        m_zbControler = (zbController)ca.FindAscendantComponent(gameObject, "zbController");
    }
    
    void OnTriggerEnter(Collider col)
    {
        CheckTrigger(col);
    }
    void OnTriggerExit(Collider col)
    {
        CheckTrigger(col);   
    }
    void OnTriggerStay(Collider col)
    {
        CheckTrigger(col);
    }

    void CheckTrigger(Collider col)
    {
        if(col.collider.name == "Range") {
            S.V.SpKushizashi.OnHeadsInMeshCollider(m_zbControler);
        }
    }

    void OnCollisionEnter(Collision col)
    {
        CheckCollision(col);
    }
    void OnCollisionExit(Collision col)
    {
        CheckCollision(col);
    }
    void OnCollisionStay(Collision col)
    {
        CheckCollision(col);
    }

    /// <summary>
    /// Same check as CheckTrigger, except that this version also logs each contact.
    /// </summary>
    void CheckCollision(Collision col)
    {
        if (col.collider.name == "Range") {
            Debug.Log(this + " Collision");
            S.V.SpKushizashi.OnHeadsInMeshCollider(m_zbControler);
        }
    }

}
