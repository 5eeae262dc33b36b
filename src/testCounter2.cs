/*
 * Start and Update are empty, so the component does nothing when attached.
 */
using UnityEngine;

public class testCounter2 : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {        		        
    }
}
