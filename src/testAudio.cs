/*
 * Keyboard test: key A calls AUDIO.READBGM with false on one sound address, and key B calls
 * AUDIO.PLAYBGM on it.
 */
using UnityEngine;

public class testAudio : MonoBehaviour {
    void Start()
    {
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            AUDIO.READBGM("http://audio.example/wav/joun.wav", false);
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            AUDIO.PLAYBGM("http://audio.example/wav/joun.wav");
        }
    }
}
