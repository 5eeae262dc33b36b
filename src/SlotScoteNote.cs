/*
 * Shows a score beside one of nine notes. A Note's value indexes both m_textMeshes and m_allows,
 * so each array needs one element per enum value, in enum order. Set shows the tinted text and
 * kicks the arrow, then gives ca.TimerAction a one-second delay and a callback that hides both.
 */
using UnityEngine;


public class SlotScoteNote : MonoBehaviour {

	public enum Note{
		ALL,
		COL_1,
		COL_2,
		COL_3,
		CROSS_1,
		CROSS_2,
		ROW_1,
		ROW_2,
		ROW_3,
	};

	public SlotScoreNoteArrow[] m_allows;

	public TextMesh[] m_textMeshes;

	public Color m_textColor;

	[ContextMenu("TEST")]
	void TEST(){
		Set( Note.COL_1 , "123" );

	}
	
	public void Set( Note note , string score ){
		int i = (int)note;

		m_textMeshes[i].text = score;
			m_textMeshes[i].renderer.material.SetColor("_Color" , m_textColor );
		m_textMeshes[i].renderer.enabled = true;

		m_allows[i].renderer.enabled = true;
		StartCoroutine( m_allows[i].Kick() );

		ca.TimerAction( 1f , delegate{
			m_textMeshes[i].renderer.enabled = false;

			m_allows[i].renderer.enabled = false;

		} , this );

	}




}
