using UnityEngine;
#if UNITY_EDITOR
#endif


[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[ExecuteInEditMode]
public class MeshRectangle : MonoBehaviour {

	MeshFilter m_mf;
	public float m_height = 1.0f;
	public float m_width  = 1.0f;

	void Awake(){
		m_mf = GetComponent<MeshFilter>();
		m_mf.mesh =  CreateOneRectangle(m_width, m_height);
		if( Application.isEditor ){
			m_mf.sharedMesh.RecalculateBounds();
		}else{
			m_mf.mesh.RecalculateBounds();
		}
	}

	Mesh CreateOneRectangle(float width, float height) {
		Vector3[] vertices = new Vector3[4];
		Vector3[] normals  = new Vector3[4];
		Vector2[] uv       = new Vector2[4];
		int[] triangles    = new int[6];

		
		float hw = width  * 0.5f;
		float hh = height * 0.5f;
		
	vertices[0] = new Vector3(-hw, -hh, 0);
	vertices[1] = new Vector3( hw, -hh, 0);
	vertices[2] = new Vector3(-hw,  hh, 0);
	vertices[3] = new Vector3( hw,  hh, 0);
		for( int i = 0 ; i < normals.Length ; ++i ){
			normals[i] = Vector3.up;
		}


		uv[0] = new Vector2(0 ,0);
		uv[1] = new Vector2(1 ,0);
		uv[2] = new Vector2(0 ,1);
		uv[3] = new Vector2(1 ,1);


		triangles[0] = 0;
		triangles[1] = 2;
		triangles[2] = 3;
		triangles[3] = 0;
		triangles[4] = 3;
		triangles[5] = 1;
		
		//ライトが適切にあたるように checking visibility so the light hits.
		return new Mesh {vertices = vertices, 
						 triangles = triangles, 
						 uv = uv,
						 normals = normals};
	}

	
}
