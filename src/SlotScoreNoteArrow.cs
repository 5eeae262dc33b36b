/*
 * Kick plays a squash animation on the arrow. It sets the y scale to twice the value recorded in
 * Awake and waits a frame. It then gives that start value, the original y and a duration of 1 to
 * Move.linear_float, whose callback writes each value into the y scale. Because the start comes
 * from the Awake scale, repeated kicks begin from the same height. TEST runs it from the context
 * menu.
 */
using UnityEngine;
using System.Collections;

public class SlotScoreNoteArrow : MonoBehaviour {

	Vector3 m_orgScale;

	void Awake(){
		m_orgScale = transform.localScale;
	}

	[ContextMenu("TEST")]
	void Test(){
		StartCoroutine( Kick() );
	}


	public IEnumerator Kick(){
		float t = 1f;
		float startScaleY = m_orgScale.y * 2.0f;
		transform.localScale = new Vector3( 
		                                     transform.localScale.x , 
		                                     startScaleY ,
		                                     transform.localScale.z );
		yield return null;


		yield return StartCoroutine(
		    Move.linear_float( 
			startScaleY ,       
			m_orgScale.y ,                             
			t ,                         
			delegate( float f ) {

				transform.localScale = new Vector3( 
				                                    transform.localScale.x , 
				                                    f ,
				                                    transform.localScale.z );
				
			}
		    )
		);


	}


}
