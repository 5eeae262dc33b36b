/*
 * The first Touched after each enable waits wait seconds, sends msgToSendUpwards upward, then
 * plays se if it is not already playing. Later touches are ignored until the object is enabled
 * again.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(BoxCollider))]
public class TouchHere : MonoBehaviour {
public float	wait;
public string	msgToSendUpwards = "GotoNext";
public AudioSource se;

bool bDone;
void OnEnable(){
   bDone = false;
}
void Touched(){
   if(bDone) return;
   bDone = true;
   StartCoroutine(Flow());
}
IEnumerator Flow(){
   yield return new WaitForSeconds(wait);
   SendMessageUpwards(msgToSendUpwards);
   if(se != null && !se.isPlaying){
      se.Play();
   }
}
}
