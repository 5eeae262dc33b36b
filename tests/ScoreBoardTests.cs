using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The score tally, the score sent to the ranking server and the ranking page. The web host keeps every score of the
// run: senders get fresh ids; the ranking tests' ids are ones its new ids (the highest + 1) never reach, and their
// players' scores are the run's highest.
public class ScoreBoardTests : HostTest
{
	// The score scene: saved SCORE, the parts hit, the tally's page and its counter.
	HWOBJ m_page;
	GameObject m_counter;

	void Scene(int score, int arms, int legs, int bodies, int heads)
	{
		PlayerPrefs.SetInt("SCORE", score);
		Play.m_numArms = arms;
		Play.m_numLegs = legs;
		Play.m_numBodys = bodies;
		Play.m_numHeads = heads;
		Make<S>("S");
		m_page = Make<HWOBJ>("HWOBJ");
		m_counter = new GameObject("Counter");
		m_counter.AddComponent<MeshRenderer>();
		m_counter.AddComponent<Count_Controller>().m_count_nR = m_counter.AddComponent<Count_nR>();
	}

	// The page calls the tally once a frame.
	void Tally(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			Host.Frame();
			HtmlScore.Update(m_page, m_counter);
		}
	}

	// The score scene's sender (exec_setscore and setscore on one object) sends SCORE; runs until END_SETSCORE has
	// loaded Ranking and the scene is gone; returns what END_SETSCORE got (it logs it before the saved scores).
	static int Send(int score)
	{
		PlayerPrefs.SetInt("SCORE", score);
		GameObject go = Make<setscore>("SetScore").gameObject;
		go.AddComponent<exec_setscore>();
		Host.Frame();
		exec_setscore.SET();
		Assert.True(Host.RunUntil(() => go == null, 10));
		Assert.Equal("Ranking", Application.loadedLevelName);
		return int.Parse(Host.Logs[Host.Logs.FindLastIndex(l => l.StartsWith("hiscore=")) - 1]);
	}

	// Runs the page's action till it moves the window, then writes the page from the lists as ranking.html does.
	static string Show(HWOBJ w, Action go)
	{
		string from = w.location.href;
		go();
		Assert.True(Host.RunUntil(() => w.location.href != from, 10));
		w.document.html = "";
		ranking.TITLE(w);
		ranking.CHANGE(w);
		ranking.INFO(w);
		ranking.CREATETABLE(w);
		return w.document.html;
	}

	static string Row(int rank, string id, int score)
	{
		return "<tr><td align=center>   " + rank + "   <td>   " + id + "   <td align=right>   " + score + " p   </tr>";
	}

	[Fact]
	public void TallyShowsArmsLegsBodiesAndHeadsInTurnAndContinueGoesToTheNextLevel()
	{
		Scene(1000, 1, 2, 3, 4);
		PlayerPrefs.SetInt("HISCORE", 2000);
		PlayerPrefs.SetInt("PLAY", 1);
		PlayerPrefs.SetInt("LEVEL", 3);
		S.V.LifeLevel = 50;
		string[] ids = { "as", "ls", "bs", "hs" };
		string[] lines = { "ARMS  1 x 200 = 200", "LEGS  2 x 200 = 400", "BODYS  3 x 100 = 300", "HEADS 4 x 1000 = 4000" };
		int[] totals = { 1000, 1200, 1600, 1900, 5900 };
		HtmlScore.START();
		// 2 s before the first line, then a line a second: each shows its points and the counter adds them.
		int[] waits = { 100, 5, 50, 50, 50 };
		for (int n = 0; n <= 4; n++)
		{
			Tally(waits[n]);
			for (int i = 0; i < 4; i++)
			{
				string text = m_page.TOOL.texts[ids[i]];
				Assert.True(i < n ? text == lines[i] : !text.Contains("="), text);
			}
			Assert.Equal(totals[n], m_counter.GetComponent<Count_Controller>().m_value);
		}
		Host.Frame();
		Count_nR digits = m_counter.GetComponent<Count_nR>();
		Assert.Equal(new float[] { 0, 0, 9, 5 }, new float[] { digits.m_digit0, digits.m_digit1, digits.m_digit2, digits.m_digit3 });

		HtmlScore.Continue(m_page);
		Assert.Equal(5900, PlayerPrefs.GetInt("SCORE"));
		Assert.Equal(5900, PlayerPrefs.GetInt("HISCORE"));
		Assert.Equal(4, PlayerPrefs.GetInt("LEVEL"));
		Assert.Equal(70, S.V.LifeLevel);
		Host.RunSeconds(0.4f);
		Assert.Equal("", Application.loadedLevelName);
		Host.RunSeconds(0.12f);
		Assert.Equal("ZK2", Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ContinueWithoutPlayAndEndCountEveryPartAtOnceAndANewGameStartsFromZero()
	{
		Scene(1000, 1, 2, 3, 4);
		PlayerPrefs.SetInt("HISCORE", 9000);
		PlayerPrefs.SetInt("LEVEL", 3);
		HtmlScore.START();
		HtmlScore.Continue(m_page);
		// No line was shown yet, all count; 5900 is no new record; without PLAY the level stays.
		Assert.Equal("HEADS 4 x 1000 = 4000", m_page.TOOL.texts["hs"]);
		Assert.Equal(5900, PlayerPrefs.GetInt("SCORE"));
		Assert.Equal(9000, PlayerPrefs.GetInt("HISCORE"));
		Assert.Equal(3, PlayerPrefs.GetInt("LEVEL"));
		Host.RunSeconds(1);
		Assert.Equal("", Application.loadedLevelName);

		// END: PLAY cleared, 5900 + 4900 saved as the new record and handed to setscore, which keeps it as highscore.
		GameObject sender = Make<setscore>("SetScore").gameObject;
		sender.AddComponent<exec_setscore>();
		Host.Frame();
		PlayerPrefs.SetInt("PLAY", 1);
		HtmlScore.START();
		HtmlScore.END(m_page);
		Assert.Equal(0, PlayerPrefs.GetInt("PLAY"));
		Assert.Equal(10800, PlayerPrefs.GetInt("SCORE"));
		Assert.Equal(10800, PlayerPrefs.GetInt("HISCORE"));
		Assert.Equal(10800, PlayerPrefs.GetInt("highscore"));

		// A new game from the level menu tallies and sends only its own parts: one head is 1000.
		Make<HtmlGui>("HtmlGui");
		HtmlGui.Goto("[LV3]", 3);
		Play.m_numArms = Play.m_numLegs = Play.m_numBodys = 0;
		Play.m_numHeads = 1;
		HtmlScore.START();
		HtmlScore.END(m_page);
		Assert.Equal(1000, PlayerPrefs.GetInt("SCORE"));
		Assert.Equal(10800, PlayerPrefs.GetInt("HISCORE"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SentScoreGetsANewIdSavesTheBestsAndLoadsTheRanking()
	{
		// A new id's first score is its record.
		Assert.Equal(4321, Send(4321));
		Assert.True(PlayerPrefs.GetInt("id", -1) > 0);
		Assert.Equal(4321, PlayerPrefs.GetInt("highscore"));
		Assert.Equal(4321, PlayerPrefs.GetInt("score24"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ScoreUnderTheBestIsNoRecordAndTheDayBestCountsTheLast24HoursOnly()
	{
		Send(5000);
		int id = PlayerPrefs.GetInt("id");
		Assert.Equal(0, Send(3000));
		Assert.Equal(id, PlayerPrefs.GetInt("id"));
		Assert.Equal(5000, PlayerPrefs.GetInt("highscore"));
		Assert.Equal(5000, PlayerPrefs.GetInt("score24"));

		// A better score over a day old: 6000 is no record on the server, but the day's best; kept here as highscore.
		Web.AddScore(id, 9000, DateTime.Now.AddHours(-25));
		Assert.Equal(0, Send(6000));
		Assert.Equal(6000, PlayerPrefs.GetInt("score24"));
		Assert.Equal(6000, PlayerPrefs.GetInt("highscore"));
	}

	[Fact]
	public void WithTheServerUnreachableTheSendEndsWithMinusOneAndTheRankingIsNotAvailable()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);

		Assert.Equal(-1, Send(4000));
		Assert.Equal(-1, PlayerPrefs.GetInt("id", -1));
		Assert.Equal(4000, PlayerPrefs.GetInt("highscore"));
		Assert.Equal(0, PlayerPrefs.GetInt("score24"));

		HWOBJ w = Make<HWOBJ>("HWOBJ");
		ranking.START(w, 0);
		Assert.True(Host.RunUntil(() => w.location.href != "", 10));
		Assert.Equal("resources:ranking_na.html", w.location.href);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void RankingPageShowsEachListWithThePlayersIdAndRank()
	{
		// The run's top scores: the player is first in both lists, with a better score over a day old.
		Web.AddScore(9100, 2000000100, DateTime.Now.AddHours(-25));
		Web.AddScore(9100, 2000000000, DateTime.Now);
		PlayerPrefs.SetInt("id", 9100);
		PlayerPrefs.SetInt("highscore", 2000000100);
		HWOBJ w = Make<HWOBJ>("HWOBJ");

		string html = Show(w, () => ranking.START(w, 0));
		Assert.Equal("http://www.game-ranking.example/zk2web/ranking.html?in24hr=0", w.location.href);
		Assert.Equal(0, w.TOOL.onclicks["*"]);
		Assert.StartsWith("<div class=t>RANKING</div><div class=c onclick=\" ranking.CHANGETO(window.window) \">"
			+ "<span class=ct>CHANGE TO</span><br>RANKING IN 24HR</div>"
			+ "<span>YOUR ID :09100,  BEST :2000000100 p </span> <br><span class=r >RANK : 1</span>" + Row(1, "09100", 2000000100), html);

		html = Show(w, () => ranking.CHANGETO(w));
		Assert.EndsWith("ranking.html?in24hr=1", w.location.href);
		Assert.StartsWith("<div class=t>RANKING IN 24HR</div>", html);
		Assert.Contains("<br>RANKING</div><span>YOUR ID :09100,  BEST IN 24HR :2000000000 p </span> <br><span class=r >RANK : 1</span>"
			+ Row(1, "09100", 2000000000), html);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void DayListLeavesOutOldScoresTheTableStopsAt50RowsAndNoIdShowsNoInfo()
	{
		for (int i = 0; i < 51; i++)
		{
			Web.AddScore(9200 + i, 100 + i, DateTime.Now);
		}
		// The player's only score is over a day old (under the other ranking test's).
		Web.AddScore(9001, 1500000000, DateTime.Now.AddHours(-25));
		PlayerPrefs.SetInt("id", 9001);
		HWOBJ w = Make<HWOBJ>("HWOBJ");

		string html = Show(w, () => ranking.START(w, 1));
		Assert.Contains("BEST IN 24HR IS NOT ON LIST</span> <br><tr>", html);
		Assert.DoesNotContain("<td>   09001", html);
		Assert.Equal(50, html.Split("<tr>").Length - 1);

		html = Show(w, () => ranking.CHANGETO(w));
		Assert.EndsWith("ranking.html?in24hr=0", w.location.href);
		Assert.Contains("<span class=r >RANK : ", html);
		Assert.Contains("<td>   09001   <td align=right>   1500000000 p", html);
		Assert.Equal(50, html.Split("<tr>").Length - 1);

		PlayerPrefs.SetInt("id", -1);
		w.document.html = "";
		ranking.INFO(w);
		Assert.Equal("", w.document.html);
	}
}
