/*
 * Lays out a row of MENU_CharSet cells and writes text into them. Arrange places each cell to the
 * right of the one before, and Set blanks every cell, then fills them from the uppercased text and
 * drops characters past the last cell.
 */
using UnityEngine;

public class MENU_Chars : MonoBehaviour {

public GameObject[]	m_list;
public GameObject	m_reference;
public float	m_margin;

[ContextMenu("Arrange")]
void Arrange(){
    Bounds referenceBounds = m_reference.GetCompoundRendererBounds();
    Vector3 referencePos = m_list[0].transform.position;

    for(int i = 1; i < m_list.Length;i++){
       GameObject o = m_list[i];
       o.name = "C"+i.ToString();
       o.transform.localScale = m_reference.transform.localScale;
       // With width 1, margin 0.1 and the first cell at x 0, the later cells land at 1.1, 2.2 and
       // so on.
       float x = referenceBounds.size.x + referencePos.x + m_margin;
       o.transform.position = new Vector3(x,referencePos.y,referencePos.z);
       referencePos = o.transform.position;
    }   
}
void Reset(){
	System.Array.ForEach(m_list,(GameObject o) =>{
		var set = o.GetComponent<MENU_CharSet>();
		// This character is not in the cell's table, so each cell is hidden.
		set.Set ('\u00FF');
	});
}
public void Set(string i_txt){
    Reset();
    string txt = i_txt.ToUpper();

    for(int i = 0;i < txt.Length;i++){
       if(i < m_list.Length){
          GameObject o = m_list[i];
          MENU_CharSet set = o.GetComponent<MENU_CharSet>();
          set.Set(txt[i]);
       }
    }
}


[ContextMenu("Test")]
void Test(){
   Set("ABCDEFGHIJKLMN");
}


}
