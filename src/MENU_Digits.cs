/*
 * Arrange lays digit cells out leftward from the first one. Each cell sits the reference bounds
 * width plus m_margin to the left of the one before, takes the reference scale, and has its digit
 * set to 0.
 */
using UnityEngine;

public class MENU_Digits : MonoBehaviour {

public GameObject[]	m_list;
public GameObject	m_reference;
public float	m_margin;

[ContextMenu("Arrange")]
void Arrange(){
    Bounds referenceBounds = m_reference.GetCompoundRendererBounds();
    Vector3 referencePos = m_list[0].transform.position;

    for(int i = 1; i < m_list.Length;i++){
       GameObject o = m_list[i];

       o.transform.localScale = m_reference.transform.localScale;
       float x = -referenceBounds.size.x + referencePos.x - m_margin;
       o.transform.position = new Vector3(x,referencePos.y,referencePos.z);
       referencePos = o.transform.position;
       
       MENU_DigitSet set = o.GetComponentInChildren<MENU_DigitSet>();
       if(set) set.Set(0);
    }   
}


}
