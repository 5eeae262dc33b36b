/*
 * When it starts, downloads the clip at m_url with WWW and destroys its own object on error.
 * Otherwise it adds a looping AudioSource with the clip, decoding URLs that contain ".mp3" as
 * MPEG.
 */
using UnityEngine;
using System.Collections;

public class AUDIOOBJ : MonoBehaviour {
	public string m_url;
	public bool m_playAfterLoading;
	AudioClip m_clip;

	IEnumerator Start(){
		WWW www = new WWW( m_url );
		yield return www;
		if( www.error != null ){
			Debug.Log( "ERROR:" + www.error + "\n" + m_url );
			Destroy( gameObject );
			yield break;
		}

		if( m_url.Contains(".mp3") ){
			m_clip = www.GetAudioClip( false , false , AudioType.MPEG );
		}else{
			m_clip = www.audioClip;
		}

		AudioSource audiosrc = gameObject.AddComponent<AudioSource>();
		audiosrc.clip = m_clip;
		audiosrc.loop = true;
		if( m_playAfterLoading ){
			// Played through AUDIO, so it becomes the current music that STOPBGM fades.
			AUDIO.PLAYBGM( m_url );
		}
	}
}
