/*
 * Loads background music from URLs into children of one "AUDIO" root object, then plays or fades
 * it. READBGM names each child after the URL's hash code, so reading the same URL again finds that
 * child instead of making another. PLAYBGM looks the child up and then starts it at full volume,
 * marks it to play once loaded, or starts loading it with autoplay. s_audio holds the last one
 * played, and STOPBGM fades that one.
 */
using UnityEngine;
using System.Collections;

public class AUDIO {
	/// <summary>
	/// Set only by PLAYBGM after a clip actually starts; STOPBGM does nothing while it is null.
	/// </summary>
	static AUDIOOBJ s_audio;


	static GameObject s_parent = null;
	/// <summary>
	/// Looks for a top-level "AUDIO" object once, creates it if none exists, and caches it.
	/// </summary>
	static GameObject GetParent(){
		if( s_parent == null ){
			s_parent = GameObject.Find( "/AUDIO" );
			if( s_parent == null ){
				s_parent = new GameObject("AUDIO");
			}
		}
		return s_parent;
	}

	public static void READBGM( string url , bool isplay = false ){
		GetParent();
		
		string h = url.GetHashCode().ToString();
		
		AUDIOOBJ ao = null;
		
		Transform t = GetParent().transform.FindChild( h );
		
		if( t != null ){
			ao = t.GetComponent<AUDIOOBJ>();
		}
		if( ao == null ){
			ao = (new GameObject(h)).AddComponent<AUDIOOBJ>();
			ao.transform.parent = GetParent().transform;
			ao.m_url = url;
			ao.m_playAfterLoading = isplay;
		}
	}

	public static void PLAYBGM( string url ){
		AUDIOOBJ ao = null;
		
		Transform t = GetParent().transform.FindChild( url.GetHashCode().ToString() );
		if( t == null ){
			Debug.Log( "BGM NOT FOUND :" + url );
			READBGM( url , true );
			return;
		}
		ao = t.GetComponent<AUDIOOBJ>();
		if( ao.audio == null ){
			// Still loading: it plays once it is ready.
			ao.m_playAfterLoading = true;
			return;
		}
		ao.audio.volume = 1.0f;
		ao.audio.Play();
		s_audio = ao;
	}
	
	public static void STOPBGM( float s = 1){
		if( s_audio != null ){
			s_audio.StartCoroutine( StopBGM_Coroutine( s ) );
		}		
	}

	/// <summary>
	/// Volume falls linearly on real time, so Time.timeScale has no effect; with sec=3 it is 0.5
	/// after 1.5s. It ends at zero without stopping the source.
	/// </summary>
	static IEnumerator  StopBGM_Coroutine( float sec ){
      // The fade keeps to the music that was current when it began, even if another is played.
      AUDIOOBJ ao = s_audio;
      float start = Time.realtimeSinceStartup ; 
      float end   = start + sec;
      while( Time.realtimeSinceStartup < end ){
      	float r = (Time.realtimeSinceStartup - start ) / sec;
      	ao.audio.volume = 1.0f - r;
      	yield return null;
      }
      ao.audio.volume = 0.0f;

	}
}
