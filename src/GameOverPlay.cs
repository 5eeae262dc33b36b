/*
 * Plays the game-over screen: it records the result, then reveals the screen's parts one at a
 * time. On each enable it resolves its numbered child objects, loads the stored high score through
 * PlayerStatus, and saves the current run if S.V.Score beats it. It also bumps a play counter in
 * PlayerPrefs. Then the Flow coroutine reveals the title, difficulty, both score rows digit by
 * digit, their level badges, TRY AGAIN and the info text, mostly 0.1 s apart. Flow reads the
 * fields that OnEnable filled, so that setup must finish first.
 */
using UnityEngine;
using System.Collections;

public class GameOverPlay : MonoBehaviour {
    //-------------

    private GameObject      m_GameOverWord;
    private GameObject      m_Difficulty;
    private MENU_DigitsShow2 m_YourScore;
    private GameOverLevel   m_YourScoreLevel;
    private MENU_DigitsShow2 m_HighScore;
    private GameOverLevel   m_HighScoreLevel;
    private GameObject      m_TryAgain;
    private GameObject      m_Info;
    
    //-------------

    //最終スコア
    int m_hiScore;
    /// <summary>
    /// Together with m_hiScore, this holds the best score and its level. They are replaced by the
    /// current run's values when the run wins, so the high-score row always shows the best value
    /// after this run.
    /// </summary>
    int m_level_hiScore;

    //-------------

    void OnEnable()
    {
        // Lookups run only while a field is null, so later enables reuse the cached children. If a
        // named child is missing, Find returns null and the following access throws.
        if ( m_GameOverWord == null )
        {
            m_GameOverWord = transform.Find( "1.GameOver" ).gameObject;
        }
        if ( m_Difficulty == null )
        {
            m_Difficulty = transform.Find( "2.Diffiuculty" ).gameObject;
        }
        if ( m_YourScore == null )
        {
            m_YourScore = transform.Find( "3.YourScore" ).GetComponent<MENU_DigitsShow2>();
        }
        if ( m_YourScoreLevel == null )
        {
            m_YourScoreLevel = transform.Find( "4.YourScoreLevel" ).GetComponent<GameOverLevel>();
        }
        if ( m_HighScore == null )
        {
            m_HighScore = transform.Find( "5.HighScore" ).GetComponent<MENU_DigitsShow2>();
        }
        if ( m_HighScoreLevel == null )
        {
            m_HighScoreLevel = transform.Find( "6.HighScoreLevel" ).GetComponent<GameOverLevel>();
        }
        if ( m_TryAgain == null )
        {
            m_TryAgain = transform.Find( "7.TryAgain" ).gameObject;
        }
        if ( m_Info == null )
        {
            m_Info = transform.Find( "8.Info" ).gameObject;
        }


        //ハイスコアの取得
        PlayerStatus.GetHiScore(out m_hiScore, out m_level_hiScore);

        // The comparison is strict: a run that only ties the stored best does not save and does
        // not set isHighScore.
        if(m_hiScore < S.V.Score) {
            //最終スコアが大きかったらハイスコアを更新
            m_hiScore = S.V.Score;
            m_level_hiScore = S.V.level;

			//スコア保存
			PlayerStatus.SetHiScore( m_hiScore, m_level_hiScore );
			S.V.isHighScore = true;
		}
	
		//プレイ回数をカウント
		int count = PlayerPrefs.GetInt( "GamePlayCount", 0 );
		// This counts every enable of the screen, whether or not the score was beaten.
		count++;
		PlayerPrefs.SetInt( "GamePlayCount", count );

		StartCoroutine( Flow() );
	}

	//-------------

	private IEnumerator Flow()
	{
		// Waiting one frame lets OnEnable return before anything is shown.
		yield return null;

		//ＧＡＭＥＯＶＥＲ
		m_GameOverWord.transform.localScale = Vector3.one;
		m_GameOverWord.renderer.enabled = true;

		m_GameOverWord.animation.Play();

		// The next step waits until the GAME OVER animation has finished.
		while ( m_GameOverWord.animation.isPlaying ) { yield return null; }

		//少しウエイト
		yield return new WaitForSeconds( 0.1f );

		m_Difficulty.renderer.enabled = true;

		//少しウエイト
		yield return new WaitForSeconds( 0.1f );

		//スコア指定
		m_YourScore.Set_notEnableRender( S.V.Score.ToString("d8") );
		// "d8" zero-pads to eight digits, so 1234 becomes "00001234". The text is set before the
		// row's renderers are switched on below.
		m_HighScore.Set_notEnableRender( m_hiScore.ToString( "d8" ) );
		m_YourScoreLevel.Set( S.V.level );
		m_HighScoreLevel.Set( m_level_hiScore );

		m_YourScore.renderer.enabled = true;

		//少しウエイト
		yield return new WaitForSeconds( 0.1f );

		//１桁ずつディスプレイ
		for(int i =0;i<m_YourScore.m_list.Length;i++) { 
			// Each digit object in m_list appears 0.1 s after the one before it, so eight digits
			// take about 0.8 s.
			yield return new WaitForSeconds( 0.1f );
			m_YourScore.m_list[i].renderer.enabled = true;
		}

		//少しウエイト
		yield return new WaitForSeconds( 0.1f );

		//レベル枠
		m_YourScoreLevel.transform.Find("Level").renderer.enabled = true;

		//少しウエイト
		yield return new WaitForSeconds( 0.1f );


		//レベルディスプレイ
		m_YourScoreLevel.Show();

		//少しウエイト
		yield return new WaitForSeconds( 0.1f );


		//ハイスコア表示
		m_HighScore.renderer.enabled = true;

		//１桁ずつディスプレイ
		for (int i = 0; i < m_HighScore.m_list.Length; i++)
		{
			yield return new WaitForSeconds( 0.1f );
			m_HighScore.m_list[i].renderer.enabled = true;
		}

		//少しウエイト
		yield return new WaitForSeconds( 0.1f );


		//少しウエイト
		yield return new WaitForSeconds( 0.1f );

		//レベル枠
		m_HighScoreLevel.transform.Find("Level").renderer.enabled = true;

		//少しウエイト
		yield return new WaitForSeconds( 0.1f );


		//レベルディスプレイ
		m_HighScoreLevel.Show();

		//少しウエイト
		yield return new WaitForSeconds( 0.1f );

		//ＴＲＹＡＧＡＩＮ表示
		m_TryAgain.renderer.enabled = true;

		yield return new WaitForSeconds(0.1f);

		//解説
		m_Info.transform.Find("MessageTexture").renderer.enabled = true;
	}

    #region Preseed
    /// <summary>
    /// Inspector test hook; it looks up the same "1.GameOver" child as OnEnable.
    /// </summary>
    [ContextMenu("Play")]
    void Play()
    {
        // Unlike Flow, this leaves localScale as it is and reveals nothing after the word.
        if (m_GameOverWord == null)
        {
            //ＧＡＭＥＯＶＥＲ
            m_GameOverWord = transform.Find("1.GameOver").gameObject;
        }

        m_GameOverWord.renderer.enabled = true;

        m_GameOverWord.animation.Play();
    }
    #endregion
}
