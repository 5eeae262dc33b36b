/*
 * Every frame sets the main texture offset to a fixed (0, 0.1).
 */
using UnityEngine;

public class testCounter : MonoBehaviour
{
    void Update()
    {
        renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0.1f));
    }
}
