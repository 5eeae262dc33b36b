/*
 * An empty component that runs in edit mode and adds no behaviour of its own.
 */
using UnityEngine;



[ExecuteInEditMode]
public class World : MonoBehaviour {
}
