/*
 * Builds the game-over screen's object tree with every renderer off, then advances Host time to
 * check the stored high score, the play count and the order in which parts appear. Score and level
 * come from the S hub, and the stored best is seeded through PlayerStatus before the screen
 * activates. Each activation of the screen adds one to the play count. Other tests drive the info
 * message's choices and the try-again blink and reload on their own objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameOverTests : HostTest
{
	static GameObject Shape(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.AddComponent<MeshRenderer>().enabled = false;
		return go;
	}

	/// A digit display with its cells D0.. (D0 the last digit).
	static GameObject Digits(string name, Transform parent, int cells)
	{
		GameObject go = Shape(name, parent);
		for (int i = 0; i < cells; i++)
		{
			// Cells are named D0, D1 and so on, so paths such as 3.YourScore/D7 reach a single
			// digit; the display is added only after all its cells are children.
			Shape("D" + i, go.transform).AddComponent<MENU_DigitSet2>();
		}
		go.AddComponent<MENU_DigitsShow2>();
		return go;
	}

	static void Level(string name, Transform parent)
	{
		Transform t = Digits(name, parent, 3).transform;
		Shape("LvEnd", t);
		Shape("Level", t);
		t.gameObject.AddComponent<GameOverLevel>();
	}

	static GameOverInfo Info(Transform parent)
	{
		GameObject go = Shape("8.Info", parent);
		go.AddComponent<TextMesh>();
		return go.AddComponent<GameOverInfo>();
	}

	/// The game-over screen as the scene holds it, then shown.
	static GameOverPlay Show()
	{
		GameObject root = new GameObject("GameOver");
		// The root stays inactive while its parts are added, so GameOverPlay first runs at
		// SetActive(true), with the whole tree in place.
		root.SetActive(false);
		Transform t = root.transform;
		Host.AddClip(Shape("1.GameOver", t).AddComponent<Animation>(), "GameOver", 0.5f);
		Shape("2.Diffiuculty", t);
		Digits("3.YourScore", t, 8);
		Level("4.YourScoreLevel", t);
		Digits("5.HighScore", t, 8);
		Level("6.HighScoreLevel", t);
		Shape("7.TryAgain", t).AddComponent<TryAgain>();
		Shape("MessageTexture", Info(t).transform);
		GameOverPlay play = root.AddComponent<GameOverPlay>();
		root.SetActive(true);
		return play;
	}

	static bool Shown(Component c, string path)
	{
		return c.transform.Find(path).renderer.enabled;
	}

	static float Cell(Component c, string path)
	{
		return c.transform.Find(path).renderer.material.GetTextureOffset("_MainTex").y;
	}

	static void Play(int score, int level)
	{
		Make<S>("S");
		S.V.Score = score;
		S.V.level = level;
	}

	[Fact]
	public void KeepsAHigherScoreCountsThePlayAndRevealsItsPartsInTurn()
	{
		Play(1234, 51);
		PlayerStatus.SetHiScore(300, 5);
		GameOverPlay p = Show();
		// 1234 beats the stored 300, so the record becomes level then score, "51,1234".
		Assert.Equal("51,1234", PlayerPrefs.GetString("HiScore"));
		Assert.True(S.V.isHighScore);
		Assert.Equal(1, PlayerPrefs.GetInt("GamePlayCount"));
		// At 0.3 s only the title shows; at 1.5 s the score's leading cell D7 is on but not its
		// last cell D0, and the high score is not yet on.
		Host.RunSeconds(0.3f);
		Assert.True(Shown(p, "1.GameOver"));
		Assert.False(Shown(p, "2.Diffiuculty"));
		Host.RunSeconds(1.2f);
		Assert.True(Shown(p, "3.YourScore/D7"));
		Assert.False(Shown(p, "3.YourScore/D0") || Shown(p, "5.HighScore"));
		Host.RunSeconds(3);
		foreach (string part in new[] { "2.Diffiuculty", "3.YourScore/D0", "4.YourScoreLevel/Level", "4.YourScoreLevel/LvEnd", "5.HighScore/D7", "6.HighScoreLevel/LvEnd", "7.TryAgain", "8.Info/MessageTexture" })
		{
			Assert.True(Shown(p, part), part);
		}
		// Level 51 is the end: its mark, not digits. The score's digits: 00001234.
		Assert.False(Shown(p, "4.YourScoreLevel/D0"));
		Assert.Equal(4f, Cell(p, "3.YourScore/D0"));
		Assert.Equal(1f, Cell(p, "5.HighScore/D3"));
		GameOverInfo info = p.GetComponentInChildren<GameOverInfo>();
		Assert.EndsWith(info.msg_HighScore, info.GetComponent<TextMesh>().text);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void EqualScoreKeepsTheBestAndItsLevelEachShowingCountsAndABadRecordReadsZero()
	{
		Play(1234, 51);
		// An equal score does not replace the stored best, so level 7 stays and isHighScore is
		// false.
		PlayerStatus.SetHiScore(1234, 7);
		GameOverPlay p = Show();
		Host.RunSeconds(4.5f);
		Assert.Equal("7,1234", PlayerPrefs.GetString("HiScore"));
		Assert.False(S.V.isHighScore);
		// Level 7 is not the end level, so its badge shows digits, D0 reading 7, and no end mark.
		Assert.True(Shown(p, "6.HighScoreLevel/D0") && Shown(p, "4.YourScoreLevel/LvEnd"));
		Assert.False(Shown(p, "6.HighScoreLevel/LvEnd"));
		Assert.Equal(7f, Cell(p, "6.HighScoreLevel/D0"));
		// The inspector hook plays the title.
		p.SendMessage("Play");
		Assert.True(p.transform.Find("1.GameOver").animation.isPlaying);
		// An unreadable record counts as a best of zero, so the next activation stores 51,1234 and
		// raises the count to 2.
		PlayerPrefs.SetString("HiScore", "junk");
		p.gameObject.SetActive(false);
		p.gameObject.SetActive(true);
		Assert.Equal(2, PlayerPrefs.GetInt("GamePlayCount"));
		Assert.Equal("51,1234", PlayerPrefs.GetString("HiScore"));
		Assert.Empty(Host.Exceptions);
	}

	/// Shows the info again and gives the message it scrolls in.
	static string Message(GameOverInfo info)
	{
		info.gameObject.SetActive(false);
		info.gameObject.SetActive(true);
		Host.RunSeconds(2.05f);
		return info.GetComponent<TextMesh>().text.TrimStart();
	}

	[Fact]
	public void InfoUnlocksHardModeOnceElseTellsOfTheBestOrATip()
	{
		Play(0, 1);
		S.V.isEnding = S.V.isHighScore = true;
		GameOverInfo info = Info(null);
		// An ending unlocks hard mode the first time only.
		Assert.Equal(info.msg_clearNormal_to_Hard, Message(info));
		Assert.Equal(1, PlayerPrefs.GetInt("EnableHardMode"));
		Assert.Equal(info.msg_clearNormal, Message(info));
		// Else the 100th play unlocks it, unless it is unlocked: then the new best.
		S.V.isEnding = false;
		// Clearing every key also clears the hard-mode flag set above, so the hundredth play can
		// unlock it.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("GamePlayCount", 100);
		Assert.Equal(info.msg_100kaitoHard, Message(info));
		Assert.Equal(info.msg_HighScore, Message(info));
		// Else a tip, or nothing, as drawn.
		S.V.isHighScore = false;
		info = Info(null);
		Host.RunSeconds(2.05f);
		// The tip is drawn at random, so an empty string or any of the three tips passes.
		Assert.Contains(info.GetComponent<TextMesh>().text.TrimStart(), new[] { "", info.msg_Tip1, info.msg_Tip2, info.msg_Tip3 });
	}

	[Fact]
	public void TryAgainBlinksAndATouchReloadsTheFirstSceneAfterASecond()
	{
		GameObject go = Shape("7.TryAgain", null);
		go.AddComponent<TryAgain>();
		GameOverTouched touched = go.AddComponent<GameOverTouched>();
		touched.m_se = go.AddComponent<AudioSource>();
		// Alpha climbs 0.02 per frame: 0.02 after one frame, 0.5 at index 24, a peak near index
		// 49, and then a fall back toward 0.
		float[] alpha = new float[120];
		for (int i = 0; i < alpha.Length; i++)
		{
			Host.Frame();
			alpha[i] = go.renderer.material.GetFloat("_Alpha2");
		}
		// At the default speed, up from 0 to 1 over a second, then down again.
		Assert.Equal(0.02f, alpha[0], 4);
		Assert.Equal(0.5f, alpha[24], 3);
		int top = System.Array.IndexOf(alpha, alpha.Max());
		Assert.InRange(top, 48, 50);
		Assert.InRange(alpha.Skip(top).Min(), 0, 0.02f);
		go.SendMessage("Touched");
		Assert.True(touched.m_se.isPlaying);
		// The reload comes about a second after the touch: no scene at 0.9 s, scene "0" by 1.1 s,
		// and by then the object has been destroyed.
		Host.RunSeconds(0.9f);
		Assert.Equal("", Application.loadedLevelName);
		Host.RunSeconds(0.2f);
		Assert.Equal("0", Application.loadedLevelName);
		Assert.False(go);
	}
}
