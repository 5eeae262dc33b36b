/*
 * Tests the HUD scripts by building each one on a bare object, setting its inputs on the S hub or
 * on the component, advancing Host time and reading back texture offsets, alphas, scales or
 * positions. Counter tests cover the single-digit HUDCounter strip and the multi-digit Count_nR
 * fed by HUDCounter2 through Count_Controller. The rest cover the real-time countdown, life gauge,
 * level badge, blood splashes, loading fade, curtain, liquid scroll, render order, camera fit, a
 * generated quad and the score note.
 */
using UnityEngine;
using Xunit;

public class HudTests : HostTest
{
	/// A scene object with a renderer, as the HUD's parts have.
	static GameObject Shape(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.AddComponent<MeshRenderer>();
		return go;
	}

	/// The script on a new object with a renderer (its Awake sees the renderer).
	static T Part<T>(string name) where T : Component
	{
		return Shape(name).AddComponent<T>();
	}

	static float OffsetY(Component c)
	{
		// For these strips the vertical texture offset selects the digit or row that is shown.
		return c.renderer.material.GetTextureOffset("_MainTex").y;
	}

	static HUDCounter Counter(HUDCounter.Value value, HUDCounter.Digit k, HUDCounter.Mode mode)
	{
		HUDCounter c = Part<HUDCounter>("Counter");
		c.m_value = value;
		c.m_k = k;
		c.m_mode = mode;
		return c;
	}

	/// A rolling display: Count_nR fed by HUDCounter2 through its Count_Controller.
	static Count_nR Display(Count_nR.CountType type, HUDCounter2.Value value)
	{
		Count_nR n = Part<Count_nR>("Count");
		n.m_type = type;
		n.gameObject.AddComponent<HUDCounter2>().m_value = value;
		// The Count_Controller is already on the object once both scripts are added; only its link
		// to the display is set here.
		n.GetComponent<Count_Controller>().m_count_nR = n;
		return n;
	}

	static float Digit(Count_nR n, int k)
	{
		// Each digit k of the display has its own shader property, _OffsetY followed by k.
		return n.renderer.material.GetFloat("_OffsetY" + k);
	}

	[Fact]
	public void CounterStripShowsItsDigitInEachMode()
	{
		Make<S>("S");
		S.V.Score = 4567;
		S.V.ShotEnergy = 45.5f;
		HUDCounter flip = Counter(HUDCounter.Value.Score, HUDCounter.Digit.INT3, HUDCounter.Mode.FLIP);
		HUDCounter smooth = Counter(HUDCounter.Value.Score, HUDCounter.Digit.INT2, HUDCounter.Mode.SMOOTH);
		HUDCounter analog = Counter(HUDCounter.Value.NumOfSpears, HUDCounter.Digit.INT1, HUDCounter.Mode.ANALOG_FLIP);
		Host.Frame();
		// Digit x sits at (8 - x) / 10: the 5 of 4567; 6.7 rolling; 5.5 held on the whole 5.
		Assert.Equal(0.3f, OffsetY(flip), 4);
		Assert.Equal(0.13f, OffsetY(smooth), 4);
		Assert.Equal(0.3f, OffsetY(analog), 4);
	}

	[Fact]
	public void FirstFixCounterIgnoresNegativeRollsUntilItsFirstDigit()
	{
		Make<S>("S");
		S.V.Score = 4560;
		HUDCounter c = Counter(HUDCounter.Value.Score, HUDCounter.Digit.INT1, HUDCounter.Mode.ANALOG_FLIP);
		c.m_firstFix = true;
		// A whole 0 rolls half-way back, to -0.5: ignored before the first digit, shown after it.
		Host.Frame();
		// The first frame's -0.5 is ignored, so the offset stays at 0.
		Assert.Equal(0f, OffsetY(c));
		S.V.Score = 4565;
		Host.Frame();
		// The whole 5 of 4565 rolls back to 4.5: (8 - 4.5) / 10 = 0.35.
		Assert.Equal(0.35f, OffsetY(c), 4);
		S.V.Score = 4560;
		Host.Frame();
		// Back at 4560, the -0.5 now shows: (8 + 0.5) / 10 = 0.85.
		Assert.Equal(0.85f, OffsetY(c), 4);
	}

	[Fact]
	public void RollingCounterDrivesEachDigitOffsetInItsMode()
	{
		Make<S>("S");
		S.V.Score = 123456789;
		Count_nR nine = Display(Count_nR.CountType._9DIGITS, HUDCounter2.Value.Score);
		Count_nR three = Display(Count_nR.CountType._3DIGITS, HUDCounter2.Value.Score);
		Count_Controller c = nine.GetComponent<Count_Controller>();
		c.m_digit1 = Count_Controller.Mode.SMOOTH;
		c.m_digit2 = Count_Controller.Mode.ANALOG_FLIP;
		c.m_alalog_gap = 0.2f;
		Host.Frames(3);
		// Digit d sits at (10 - d) / 10: 9 flipped; 8.9 smooth; 7.89 rolls 7.453 in its last fifth; 1 on top.
		Assert.Equal(0.1f, Digit(nine, 0), 4);
		Assert.Equal(0.11f, Digit(nine, 1), 4);
		// (10 - 9) / 10 = 0.1, (10 - 8.9) / 10 = 0.11 and (10 - 7.453) / 10 = 0.2547 for the first
		// three digits.
		Assert.Equal(0.2547f, Digit(nine, 2), 4);
		Assert.Equal(0.9f, Digit(nine, 8), 4);
		// The three-digit display keeps only 789; its controller is left at its defaults, so its
		// third digit, 7, flips to (10 - 7) / 10 = 0.3, and a fourth offset stays 0.
		Assert.Equal(0.3f, Digit(three, 2), 4);
		Assert.Equal(0f, Digit(three, 3));
	}

	[Fact]
	public void ExpiredTimerShowsZeroAndAnInvalidCounterHides()
	{
		Make<S>("S");
		S.V.TimerCountDown = Make<TimerCountDown>("Timer");
		S.V.TimerCountDown.SetTime(-5);
		Count_nR time = Display(Count_nR.CountType._3DIGITS, HUDCounter2.Value.Time);
		Count_nR score = Display(Count_nR.CountType._3DIGITS, HUDCounter2.Value.Score);
		score.GetComponent<HUDCounter2>().m_valid = false;
		Host.Frames(3);
		// A time below zero shows as zero on each digit: (10 - 0) / 10 = 1.
		Assert.Equal(1f, Digit(time, 0));
		Assert.Equal(1f, Digit(time, 1));
		Assert.False(score.gameObject.activeSelf);
	}

	[Fact]
	public void TimerHoldsThenCountsDownInRealTime()
	{
		TimerCountDown t = Make<TimerCountDown>("Timer");
		t.SetTime(60);
		// SetTime alone holds the value; only StartCountDown starts it falling.
		Host.RunSeconds(1);
		Assert.Equal(60f, t.GetTime());
		t.StartCountDown();
		Host.RunSeconds(1);
		Assert.Equal(59f, t.GetTime(), 3);
		// With timeScale near zero the count still drops a second per real second, so it follows
		// unscaled time.
		Time.timeScale = 0.000001f;
		Host.RunSeconds(1);
		Assert.Equal(58f, t.GetTime(), 3);
	}

	[Fact]
	public void NewTimeOrReEnablingStopsTheCount()
	{
		TimerCountDown t = Make<TimerCountDown>("Timer");
		t.StartCountDown();
		// A SetTime after StartCountDown stops the count, and so does re-enabling the object after
		// a new start.
		t.SetTime(30);
		Host.RunSeconds(1);
		Assert.Equal(30f, t.GetTime());
		t.StartCountDown();
		t.gameObject.SetActive(false);
		t.gameObject.SetActive(true);
		Host.RunSeconds(1);
		Assert.Equal(30f, t.GetTime());
	}

	[Fact]
	public void LifeGaugeMovesToItsTargetAtItsSpeedAndWobblesWhileIdle()
	{
		Make<S>("S");
		S.V.LifeLevel = 100;
		HudLifeMater m = Part<HudLifeMater>("Life");
		m.transform.position = new Vector3(10, 0, 0);
		m.transform.localScale = new Vector3(2, 1, 1);
		m.m_move_speed = 50;
		Host.Frames(2);
		// Full life rests in place; each point lost moves it a hundredth of its width.
		Assert.Equal(10f, m.transform.position.x);
		// Each point lost moves the gauge a hundredth of its width of 2, so target 50 means x 11;
		// 0.5 s at speed 50 covers 25 points, about x 10.5.
		m.MoveToTarget(50);
		Host.RunSeconds(0.5f);
		Assert.InRange(m.transform.position.x, 10.4f, 10.6f);
		Host.RunSeconds(1);
		float x = m.transform.position.x;
		Host.Frame();
		Assert.InRange(x, 10.9f, 11.1f);
		// Once it has reached about 11, the gauge still moves from frame to frame.
		Assert.NotEqual(x, m.transform.position.x);
	}

	[Fact]
	public void LevelBadgeShowsTheStoredLevelsRowOrTheFirstOutOfRange()
	{
		PlayerPrefs.SetInt("LEVEL", 3);
		HudLevel third = Part<HudLevel>("Level");
		Host.Frame();
		PlayerPrefs.SetInt("LEVEL", 11);
		HudLevel beyond = Part<HudLevel>("Level");
		Host.Frame();
		// LEVEL 3 gives (3 - 1) / 10 = 0.2 with rows a tenth tall; LEVEL 11 is out of range and
		// shows the first row, offset 0.
		Assert.Equal(0.2f, OffsetY(third), 5);
		Assert.Equal(0.1f, third.renderer.material.GetTextureScale("_MainTex").y);
		Assert.Equal(0f, OffsetY(beyond));
	}

	[Fact]
	public void BloodSplashesShowAndFadeAndLoadingFadesAway()
	{
		PlayerBlood blood = Make<PlayerBlood>("PlayerBlood");
		GameObject a = Shape("Blood1"), b = Shape("Blood2");
		a.SetActive(false);
		b.SetActive(false);
		blood.m_blood = new[] { a, b };
		HudLoading loading = Make<HudLoading>("Loading");
		Renderer part = Shape("Part", loading.transform).renderer;
		blood.Damage();
		Assert.True(a.activeSelf);
		Assert.False(b.activeSelf);
		Assert.Equal(1f, a.renderer.material.GetFloat("_Alpha1"));
		// The next takes the free one; with none free nothing shows.
		blood.Damage();
		blood.Damage();
		loading.StartCoroutine(loading.Hide());
		Host.RunSeconds(0.3f);
		// Midway through Hide the part's alpha is between 0.3 and 0.7; by 1 s the loading object
		// and its part are off, with alpha 0.
		Assert.InRange(part.material.color.a, 0.3f, 0.7f);
		Host.RunSeconds(0.7f);
		// Shown 0.5 s, then half through its 1 s fade.
		Assert.InRange(a.renderer.material.GetFloat("_Alpha1"), 0.4f, 0.6f);
		Assert.False(loading.gameObject.activeSelf || part.gameObject.activeSelf);
		Assert.Equal(0f, part.material.color.a);
		// By 1.6 s both splashes have faded and been hidden, and b's alpha is back at 0.
		Host.RunSeconds(0.6f);
		Assert.False(a.activeSelf || b.activeSelf);
		Assert.Equal(0f, b.renderer.material.GetFloat("_Alpha1"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void CurtainGrowsLiquidScrollsAndOrderSetsTheQueue()
	{
		HudDropCurtain curtain = Part<HudDropCurtain>("Curtain");
		curtain.m_order = 3100;
		Liquid liquid = Part<Liquid>("Liquid");
		Part<RenderingOrder>("Order").Order = 2;
		Host.Frame();
		// The curtain stays hidden until Begin, which shows it and uses m_order as the material's
		// render queue.
		Assert.False(curtain.renderer.enabled);
		curtain.Begin();
		Assert.True(curtain.renderer.enabled);
		Assert.Equal(3100, curtain.renderer.material.renderQueue);
		Host.RunSeconds(0.5f);
		Assert.InRange(curtain.renderer.material.GetTextureScale("_MainTex").y, 0.4f, 0.6f);
		Host.RunSeconds(0.6f);
		Assert.InRange(curtain.renderer.material.GetTextureScale("_MainTex").y, 0.95f, 1f);
		// 56 frames at speed 1: 1.12, wrapped.
		Assert.Equal(0.12f, OffsetY(liquid), 3);
		Assert.Equal(4002, GameObject.Find("Order").renderer.material.renderQueue);
	}

	[Fact]
	public void HudCameraTurnsOnItsPartsWorldCameraFitsATallScreenAndRectangleIsAQuad()
	{
		GameObject hud = new GameObject("HUDCamera");
		hud.SetActive(false);
		hud.AddComponent<HUDCameraManager>();
		foreach (string n in new[] { "Marker", "Meter-frame", "PlayerBlood", "SnapAddress", "Timer", "FF800x480", "GO_YouAreDead" })
		{
			new GameObject(n).transform.parent = hud.transform;
			// Every child and the Needle under Meter-frame start inactive; activating the HUD
			// turns all of them on.
			hud.transform.Find(n).gameObject.SetActive(false);
		}
		GameObject needle = new GameObject("Needle");
		needle.transform.parent = hud.transform.Find("Meter-frame");
		needle.SetActive(false);
		hud.SetActive(true);
		Assert.All(hud.GetComponentsInChildren<Transform>(true), t => Assert.True(t.gameObject.activeInHierarchy, t.name));

		GameObject cam = new GameObject("WorldCamera");
		cam.SetActive(false);
		cam.AddComponent<Camera>();
		Host.AddClip(cam.AddComponent<Animation>(), "CameraReset", 1);
		cam.AddComponent<WorldCamera>();
		cam.SetActive(true);
		Assert.False(cam.animation.isPlaying);
		// At the default screen the field of view stays 60; after switching to a 480 by 800
		// portrait screen, enabling the camera again widens it.
		Assert.Equal(60f, cam.camera.fieldOfView);
		cam.SetActive(false);
		Screen.SetResolution(480, 800, true);
		cam.SetActive(true);
		// The angle that spans half the height on either side at the depth at which 240 spans the view.
		Assert.Equal(2 * System.Math.Atan(400 * Mathf.Tan(60 * Mathf.Deg2Rad) / 240) * Mathf.Rad2Deg, cam.camera.fieldOfView, 2);

		GameObject rect = new GameObject("Rect");
		rect.SetActive(false);
		MeshRectangle shape = rect.AddComponent<MeshRectangle>();
		shape.m_width = 2;
		shape.m_height = 3;
		// Width and height are set before activation, so they are in place when the object turns
		// on.
		rect.SetActive(true);
		Mesh quad = rect.GetComponent<MeshFilter>().mesh;
		// Two triangles, 0-2-3 and 0-3-1, cover the quad, which measures 2 by 3.
		Assert.Equal(new[] { 0, 2, 3, 0, 3, 1 }, quad.triangles);
		Assert.Equal(new Vector3(2, 3, 0), quad.bounds.size);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ScoreNoteShowsItsTextAndArrowForASecond()
	{
		SlotScoteNote note = Make<SlotScoteNote>("Note");
		note.m_textColor = new Color(1, 0, 0);
		note.m_textMeshes = new TextMesh[3];
		note.m_allows = new SlotScoreNoteArrow[3];
		TextMesh text = note.m_textMeshes[2] = Part<TextMesh>("Text");
		Transform arrow = (note.m_allows[2] = Part<SlotScoreNoteArrow>("Arrow")).transform;
		text.renderer.enabled = arrow.renderer.enabled = false;
		// COL_2 uses index 2 of the text and arrow arrays; the other slots stay null.
		note.Set(SlotScoteNote.Note.COL_2, "123");
		Assert.Equal("123", text.text);
		Assert.True(text.renderer.material.GetColor("_Color") == note.m_textColor);
		Assert.True(text.renderer.enabled && arrow.renderer.enabled);
		// The arrow starts at y scale 2 and shrinks to 1 over about a second, when text and arrow
		// hide again.
		Assert.Equal(2f, arrow.localScale.y);
		Host.RunSeconds(0.5f);
		Assert.InRange(arrow.localScale.y, 1.4f, 1.6f);
		Host.RunSeconds(0.6f);
		Assert.False(text.renderer.enabled || arrow.renderer.enabled);
		Assert.Equal(1f, arrow.localScale.y);
	}
}
