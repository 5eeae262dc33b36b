/*
 * Drives menu, touch and logo components through the test host. Each test builds game objects,
 * feeds simulated touches, screen sizes and languages, and advances frames and seconds. It then
 * checks what was hit, logged, scaled, shown or loaded. Item places objects 5 units ahead of the
 * camera so a touch's screen x picks one of them. Touch holds a touch for a span and then clears
 * it, so each call is one whole press. Components whose setup must be finished before they run go
 * on inactive objects first.
 */
using UnityEngine;
using Xunit;

public class MenuTests : HostTest
{
	/// Counts the GotoNext messages that reach its object.
	class Receiver : MonoBehaviour
	{
		/// <summary>
		/// Only GotoNext raises it; the first test reads it to count the messages TouchHere sends
		/// up to its parent.
		/// </summary>
		public int m_count;

		/// <summary>
		/// Reached by name through Unity messaging, so nothing here calls it and the name must stay
		/// exactly this.
		/// </summary>
		void GotoNext()
		{
			m_count++;
		}
	}

	/// Before a camera at the origin, x -2.4 is under a touch at 200, 2.4 under 600 (800x480).
	static T Item<T>(string name, float x, Transform parent = null) where T : Component
	{
		T t = Make<T>(name, parent);
		t.transform.position = new Vector3(x, 0, 5);
		return t;
	}

	/// Touches in this phase for the seconds (a frame if none), then lets go.
	static void Touch(float x, TouchPhase phase, float seconds = 0, float y = 240)
	{
		// With seconds 0 the run adds nothing and the single Frame is the whole touch; clearing
		// afterwards keeps any touch from carrying into the next call.
		Host.SetTouches(new Touch(new Vector2(x, y), phase));
		Host.RunSeconds(seconds);
		Host.Frame();
		Host.SetTouches();
	}

	static GameObject Off(string name)
	{
		GameObject go = new GameObject(name);
		// Deactivated at once, so components added later don't run until the test activates the
		// object.
		go.SetActive(false);
		return go;
	}

	static GUITouchControl Touchable()
	{
		GUITouchControl gui = Make<GUITouchControl>("GUI");
		// As a child of the GUI object, the camera takes that object's position.
		Make<Camera>("Cam", gui.transform);
		return gui;
	}

	[Fact]
	public void TouchesReachTheItemUnderThemAfterTheFirstSeconds()
	{
		GUITouchControl gui = Touchable();
		TouchWWW www = Item<TouchWWW>("Web", -2.4f);
		www.url = "u";
		Receiver screen = Make<Receiver>("Screen");
		TouchHere here = Item<TouchHere>("Here", 2.4f, screen.transform);
		here.wait = 0.3f;
		here.se = Make<AudioSource>("SE");
		here.se.clip = new AudioClip { length = 1 };
		// 0.7 s plus a frame is still too early, so nothing is hit.
		Touch(200, TouchPhase.Began, 0.7f);
		Assert.Equal("", gui.m_hitname);
		// After 0.2 s more the touch lands, and Ended lets it go.
		Touch(200, TouchPhase.Began, 0.2f);
		Touch(200, TouchPhase.Ended);
		Assert.Equal("Web", gui.m_hitname);
		// isTouchedBegin reports a touch once, so the second call gets false.
		Assert.True(gui.isTouchedBegin());
		Assert.False(gui.isTouchedBegin());
		// Touched came every frame of the touch: the link opens once, half a second after the last.
		Host.RunSeconds(0.46f);
		Assert.DoesNotContain("OpenURL u", Host.Logs);
		Host.RunSeconds(0.06f);
		Assert.Single(Host.Logs, "OpenURL u");
		// Touched twice, it sends its message up once, after its wait; enabled again, it answers a touch again.
		Touch(600, TouchPhase.Began);
		Touch(600, TouchPhase.Began);
		// 0.24 s is short of the 0.3 s wait; 0.4 s more passes it.
		Host.RunSeconds(0.24f);
		Assert.Equal(0, screen.m_count);
		Host.RunSeconds(0.4f);
		Assert.Equal(1, screen.m_count);
		Assert.True(here.se.isPlaying);
		here.gameObject.SetActive(false);
		here.gameObject.SetActive(true);
		Touch(600, TouchPhase.Began);
		Host.RunSeconds(0.32f);
		Assert.Equal(2, screen.m_count);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void OnlyAShortPressIsATapAndTouchedCanBeWithheld()
	{
		GUITouchControl gui = Touchable();
		gui.m_sendTouchedMessage = false;
		Item<TouchWWW>("Web", -2.4f);
		// Waits a second first, because early touches are ignored, as the first test shows.
		Host.RunSeconds(1);
		Touch(200, TouchPhase.Began);
		// Held 0.2 s plus frames, the press is too long for a tap, so isTouchedBegin stays false
		// while the hit is still recorded.
		Touch(200, TouchPhase.Stationary, 0.2f);
		Touch(200, TouchPhase.Ended);
		Host.RunSeconds(1);
		Assert.False(gui.isTouchedBegin());
		Assert.Equal("Web", gui.m_hitname);
		Assert.DoesNotContain(Host.Logs, l => l.StartsWith("OpenURL"));
	}

	[Fact]
	public void TitleShowsTheMenuGrowsItsItemsAndGoesOnWhenOneIsTouched()
	{
		GameObject menu = Off("Menu"), next = Off("Next"), title = Off("Title");
		MENU_Init init = menu.AddComponent<MENU_Init>();
		menu.AddComponent<MENU_Simple>();
		Make<Camera>("Cam", menu.transform);
		Renderer r = Item<MeshRenderer>("Item", 0, menu.transform);
		Transform t = r.transform;
		r.gameObject.AddComponent<BoxCollider>();
		r.gameObject.AddComponent<MENU_ItemTouched>();
		r.gameObject.AddComponent<MENU_Item>().GetComponent<MENU_PlaneActionH2V>().m_hSpeed = 2;
		t.localScale = new Vector3(2, 1, 1);
		// Landscape is saved at scale (2,1,1), z 5; the item is then reshaped and saved as
		// portrait at (1,2,1), z 6, so each orientation has its own target.
		init.SaveLandscapePositionsInMenuItem();
		t.position = new Vector3(0, 0, 6);
		t.localScale = new Vector3(1, 2, 1);
		init.SavePortraitoPositionsInMenuItem();
		PlayTitle play = title.AddComponent<PlayTitle>();
		play.m_memu = menu;
		play.m_next = next;
		title.SetActive(true);
		// Hidden; half a second on it grows in from zero width.
		Assert.False(r.enabled);
		Host.RunSeconds(0.7f);
		Assert.True(r.enabled);
		Assert.InRange(t.localScale.x, 0.2f, 0.6f);
		Host.RunSeconds(1);
		Assert.Equal(new Vector3(2, 1, 1), t.localScale);
		// Turning to portrait moves the item to its portrait position within a frame and hides it
		// so it can grow in again.
		Screen.SetResolution(480, 800, true);
		Host.Frame();
		Assert.Equal(new Vector3(0, 0, 6), t.position);
		Assert.False(r.enabled);
		Host.RunSeconds(1.5f);
		Assert.Equal(new Vector3(1, 2, 1), t.localScale);
		Assert.True(r.enabled);
		// Turned again while growing in, it grows to the new orientation's scale.
		Screen.SetResolution(800, 480, true);
		Host.RunSeconds(0.7f);
		Screen.SetResolution(480, 800, true);
		Host.RunSeconds(2);
		Assert.Equal(new Vector3(1, 2, 1), t.localScale);
		// x 240, y 400 is the middle of the 480x800 screen, where the item is.
		Touch(240, TouchPhase.Began, 0, 400);
		// Alpha2 1 is the touched highlight; by 0.6 s it is back to 0 and the menu and title are
		// off while next is on.
		Assert.Equal(1f, r.material.GetFloat("_Alpha2"));
		Host.RunSeconds(0.6f);
		Assert.Equal(0f, r.material.GetFloat("_Alpha2"));
		Assert.False(menu.activeSelf);
		Assert.True(next.activeSelf);
		Assert.False(title.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ModesExclusiveFocusAndLanguageMeshes()
	{
		MENU root = Make<MENU>("Root");
		GameObject screen = Off("Screen");
		screen.transform.parent = root.transform;
		MENU_Init init = screen.AddComponent<MENU_Init>();
		Renderer bg = Make<MeshRenderer>("BG", screen.transform);
		Renderer r = Make<MeshRenderer>("Item", screen.transform);
		r.gameObject.AddComponent<MENU_Item>();
		init.SaveLandscapePositionsInMenuItem();
		r.transform.position = Vector3.one;
		// Edit mode shows everything and puts the item back at its saved landscape position, which
		// is zero here.
		init.ChangeToEditMode();
		Assert.True(screen.activeSelf && r.enabled && bg.enabled);
		Assert.Equal(Vector3.zero, r.transform.position);
		// Release mode from the root hides the screen and the MENU_Item's renderer, but BG has no
		// MENU_Item and stays enabled.
		root.ChangeToReleaseMode();
		Assert.False(screen.activeSelf || r.enabled);
		Assert.True(bg.enabled);
		// Exclusive items: the touched one alone keeps its highlight, and the screen goes on at once.
		MENU_Simple list = Make<MENU_Simple>("List");
		MENU_ItemTouched a = Make<MeshRenderer>("A", list.transform).gameObject.AddComponent<MENU_ItemTouched>();
		MENU_ItemTouched b = Make<MeshRenderer>("B", list.transform).gameObject.AddComponent<MENU_ItemTouched>();
		a.m_KeepTouchedWithExclusive = b.m_KeepTouchedWithExclusive = true;
		// b holds the focus first, so touching a must take the highlight from it.
		b.Focus(true);
		a.SendMessage("Touched");
		Assert.Equal(1f, a.renderer.material.GetFloat("_Alpha2"));
		Assert.Equal(0f, b.renderer.material.GetFloat("_Alpha2"));
		Assert.False(list.gameObject.activeSelf);
		MENU_Btn_LangMeshChange btn = Make<MeshFilter>("Btn").gameObject.AddComponent<MENU_Btn_LangMeshChange>();
		btn.m_j = new Mesh();
		btn.m_e = new Mesh();
		foreach (SystemLanguage l in new[] { SystemLanguage.Japanese, SystemLanguage.English })
		{
			Host.SetLanguage(l);
			// Toggling the object makes the button pick its mesh again for the language just set.
			btn.gameObject.SetActive(false);
			btn.gameObject.SetActive(true);
			Assert.Same(l == SystemLanguage.Japanese ? btn.m_j : btn.m_e, btn.GetComponent<MeshFilter>().mesh);
		}
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void LogoLoadsTheMenuOnceItHasPlayed()
	{
		GameObject logo = Off("Logo"), player = Off("Player");
		player.AddComponent<PlayLogo>().m_StudioLogo = logo;
		player.SetActive(true);
		// While the logo stays active nothing loads; once it is turned off, the next frame loads
		// MENU and destroys the player, which Unity's == null reports.
		Host.Frames(3);
		Assert.True(logo.activeSelf);
		Assert.Equal("", Application.loadedLevelName);
		logo.SetActive(false);
		Host.Frame();
		Assert.Equal("MENU", Application.loadedLevelName);
		Assert.True(player == null);
	}
}
