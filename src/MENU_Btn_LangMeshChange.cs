/*
 * On each enable, shows mesh m_j for a Japanese system language and m_e for any other.
 */
using UnityEngine;

public class MENU_Btn_LangMeshChange : MonoBehaviour {
public Mesh	m_j;
public Mesh m_e;

void OnEnable(){
    MeshFilter mf = GetComponent<MeshFilter>();   
    if(Application.systemLanguage == SystemLanguage.Japanese){
       mf.mesh = m_j;
    }
    else{
       mf.mesh = m_e;
    }
}
}
