/*
 * Builds a skinned 2-by-5 quad in code with two bones and plays a generated clip on it. Bottom
 * vertices follow "Lower" and top vertices follow "Upper", so moving Lower moves only the bottom
 * edge.
 */
using UnityEngine;

public class testBone : MonoBehaviour
{
    public Material m_mat;

    void Start()
    {
        gameObject.AddComponent<Animation>();
        gameObject.AddComponent<SkinnedMeshRenderer>();
        var smr = GetComponent<SkinnedMeshRenderer>();


        Mesh mesh = new Mesh();
        // ポリゴンを作る 四角ポリゴン
        mesh.vertices = new Vector3[]
        {
            new Vector3(-1,0,0), new Vector3(1,0,0),
            new Vector3(-1,5,0), new Vector3(1,5,0)
        };

        // UVを設定する
        mesh.uv = new Vector2[]
        {
            new Vector2(0,0), new Vector2(1,0),
            new Vector2(0,1), new Vector2(1,1)
        };

        // 表示順
        mesh.triangles = new int[] { 0, 1, 2, 1, 3, 2 };
        // Runs after vertices and triangles are set, since normals derive from both.
        mesh.RecalculateNormals();

        // マテリアルを指定する
        smr.material = m_mat;

        //ウエイトを設定する
        var weights = new BoneWeight[4];
        // Vertices 0 and 1 (y = 0) go wholly to bone 0, and vertices 2 and 3 (y = 5) go to bone 1.
        weights[0].boneIndex0 = 0;
        weights[0].weight0 = 1.0f;

        weights[1].boneIndex0 = 0;
        weights[1].weight0 = 1.0f;

        weights[2].boneIndex0 = 1;
        weights[2].weight0 = 1.0f;

        weights[3].boneIndex0 = 1;
        weights[3].weight0 = 1.0f;

        mesh.boneWeights = weights;

        //ボーンを設定する
        var bones = new Transform[2];
        var binds = new Matrix4x4[2];
        bones[0] = new GameObject("Lower").transform;
        bones[0].parent = transform;
        bones[0].localRotation = Quaternion.identity;
        bones[0].localPosition = Vector3.zero;
        // Bind poses map mesh space into each bone's rest space: Lower's is the identity, while
        // Upper, 5 units up, gets a -5 shift in y, so vertex (-1,5,0) sits at (-1,0,0) in Upper's
        // space.
        binds[0] = bones[0].worldToLocalMatrix * transform.localToWorldMatrix;
        bones[1] = new GameObject("Upper").transform;
        bones[1].parent = transform;
        bones[1].localRotation = Quaternion.identity;
        bones[1].localPosition = new Vector3(0, 5, 0);
        binds[1] = bones[1].worldToLocalMatrix * transform.localToWorldMatrix;

        mesh.bindposes = binds;

        smr.bones = bones;

        smr.sharedMesh = mesh;

        AnimationCurve curve = new AnimationCurve();
        curve.keys = new Keyframe[] { new Keyframe(0, 0, 0, 0), new Keyframe(1, 3, 0, 0), new Keyframe(2, 0, 0, 0) };
        AnimationClip clipt = new AnimationClip();
        // Keys 0, 3 and 0 at times 0, 1 and 2 push Lower 3 units along local z and back over two
        // seconds.
        clipt.SetCurve("Lower", typeof(Transform), "m_LocalPosition.z", curve);

        animation.AddClip(clipt, "test");
        animation.Play("test");
    }
}
