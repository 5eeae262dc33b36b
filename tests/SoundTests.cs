using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The music streamed from the web host (AUDIO/AUDIOOBJ under /AUDIO), the sound effects, the credits and the test keys.
// AUDIO's statics outlive a test; Host.Reset destroys their objects, which then compare equal to null.
public class SoundTests : HostTest
{
	const string Bgm = "http://www.media-host.example/zk2web/wav/bgm_maoudamashii_neorock39.mp3";

	// The music objects, one a URL.
	static Transform Music()
	{
		return GameObject.Find("/AUDIO").transform;
	}

	[Fact]
	public void MusicIsLoadedOnceAUrlPlaysLoopingAndFadesOutInRealTime()
	{
		// Not read yet: loaded from the web host, then played, also when asked again while loading.
		AUDIO.PLAYBGM(Bgm);
		AUDIO.PLAYBGM(Bgm);
		Host.Frames(3);
		AudioSource music = Music().GetChild(0).audio;
		Assert.True(music.isPlaying && music.loop);
		Assert.Equal("bgm_maoudamashii_neorock39.mp3", music.clip.name);

		AUDIO.READBGM(Bgm);
		AUDIO.PLAYBGM(Bgm);
		Host.Frames(3);
		Assert.Equal(1, Music().childCount);

		string other = "http://www.media-host.example/zk2web/wav/other.wav";
		AUDIO.READBGM(other);
		Host.Frames(3);
		AudioSource next = Music().GetChild(1).audio;

		// At the game-over screen's time scale the fade still takes real seconds; music played meanwhile is not faded.
		Time.timeScale = 0.000001f;
		AUDIO.STOPBGM(1);
		Host.RunSeconds(0.5f);
		Assert.Equal(0.5f, music.volume, 2);
		AUDIO.PLAYBGM(other);
		Host.RunSeconds(0.6f);
		Assert.Equal(0f, music.volume);
		Assert.Equal(1f, next.volume);
		// Played again after its fade, it is heard.
		AUDIO.PLAYBGM(Bgm);
		Assert.Equal(1f, music.volume);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AFailedLoadDestroysItsObjectSoTheNextReadTriesAgain()
	{
		// A path the web host answers 404.
		string url = "http://www.media-host.example/zk2web/wav/none.ogg";
		AUDIO.READBGM(url, true);
		Host.Frames(3);
		Assert.Equal(0, Music().childCount);
		Assert.Contains(Host.Logs, l => l.StartsWith("ERROR:") && l.EndsWith(url));

		AUDIO.READBGM(url);
		Assert.Equal(1, Music().childCount);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void EachSoundPlaysItsSourceAndTheStandUpOnlyUnder59SecondsOnTheTimer()
	{
		Make<S>("S").TimerCountDown = Make<TimerCountDown>("Timer");
		SE se = Make<SE>("SE");
		AudioSource[] sources = new AudioSource[5];
		for (int i = 0; i < 5; i++)
		{
			sources[i] = se.gameObject.AddComponent<AudioSource>();
		}
		se.m_shot = sources[0];
		se.m_cry = sources[1];
		se.m_wounded = sources[2];
		se.m_killed = sources[3];
		se.m_standup = sources[4];

		Action[] plays = { SE.V.PlaySHOT, SE.V.PlayCRY, SE.V.PlayWOUNDED, SE.V.PlayKILLED };
		for (int i = 0; i < 4; i++)
		{
			plays[i]();
			Assert.True(sources[i].isPlaying);
			Assert.Equal(i + 1, sources.Count(s => s.isPlaying));
		}

		S.V.TimerCountDown.SetTime(59);
		SE.V.PlaySTANDUP();
		Assert.False(sources[4].isPlaying);
		S.V.TimerCountDown.SetTime(58.9f);
		SE.V.PlaySTANDUP();
		Assert.True(sources[4].isPlaying);
	}

	[Fact]
	public void KeysAReadAndBPlayTheTestMusicAndTheCreditsStopItEachTimeShown()
	{
		Make<testAudio>("testAudio");
		Host.PressKey(KeyCode.A);
		Host.Frames(3);
		AudioSource music = Music().GetChild(0).audio;
		Assert.False(music.isPlaying);
		Host.PressKey(KeyCode.B);
		Host.Frame();
		Assert.True(music.isPlaying);
		Assert.Equal(1, Music().childCount);

		GameObject credits = new GameObject("Credits");
		credits.SetActive(false);
		credits.AddComponent<CreditsFlow>().bgm = music;
		credits.SetActive(true);
		Assert.False(music.isPlaying);
		music.Play();
		credits.SetActive(false);
		credits.SetActive(true);
		Assert.False(music.isPlaying);
		Assert.Empty(Host.Exceptions);
	}
}
