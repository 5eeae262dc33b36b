/*
 * Opens a CSV through NFile, waits while it reports busy, then logs one line per frame until
 * GetLine returns null.
 */
using UnityEngine;
using System.Collections;

public class TestReadFile : MonoBehaviour {
    IEnumerator Start()
    {
        var nf = new NFile();
        nf.Open("A1.csv", (string s) =>
        {
            Debug.Log(s);
        }, this);


        while (nf.IsBusy())
            yield return null;

        for (; ; )
        {
            var s = nf.GetLine();
            if (s == null)
                break;
            Debug.Log(s);
            yield return null;
        }


        yield break;
        
    }
}
