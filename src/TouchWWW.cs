/*
 * Opens url half a second after the last Touched; a held touch keeps restarting the delay.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(BoxCollider))]

public class TouchWWW : MonoBehaviour {
public string url;

void Touched(){
  StopCoroutine("Flow");
  StartCoroutine("Flow");
}
IEnumerator Flow(){
	yield return new WaitForSeconds(.5f);
	Application.OpenURL(url);
}
}
