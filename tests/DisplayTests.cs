/*
 * Checks the menu's number and letter displays, whose cells are MeshRenderer GameObjects under a
 * display. A digit cell shows its value as the offset of its _MainTex strip, a tenth per digit, so
 * 7 reads as 0.7; a cell rolls while that offset keeps changing. The helpers build cells, read the
 * offset, and detect rolling across one Host.Frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DisplayTests : HostTest
{
	internal static T Cell<T>(string name, Transform parent) where T : Component
	{
		return Make<MeshRenderer>(name, parent).gameObject.AddComponent<T>();
	}

	internal static Transform Node(string name, Transform parent)
	{
		Transform t = new GameObject(name).transform;
		t.parent = parent;
		return t;
	}

	/// Digit cells under D0..Dn (counted from the right) at (10, 1, 2), showing 4, rolling in 10 steps.
	static MENU_DigitSet[] Cells(Component show, int n)
	{
		MENU_DigitSet[] d = new MENU_DigitSet[n];
		for (int i = 0; i < n; i++)
		{
			Transform t = Node("D" + i, show.transform);
			t.position = new Vector3(10, 1, 2);
			d[i] = Cell<MENU_DigitSet>("N", t);
			d[i].m_rotatation_size = 10;
			d[i].m_id = 4;
		}
		return d;
	}

	static Vector2 Offset(Component c)
	{
		return c.renderer.material.GetTextureOffset("_MainTex");
	}

	static bool Rolls(MENU_DigitSet c)
	{
		// Rolls advances the scene by one frame, which counts toward the frames a test has run.
		float u = Offset(c).x;
		Host.Frame();
		return u != Offset(c).x;
	}

	[Fact]
	public void DigitsRollThenShowTheNumberWithLeadingBlanks()
	{
		MENU_DigitsShow show = Make<MENU_DigitsShow>("Score");
		show.m_acceptSpace = true;
		MENU_DigitSet[] d = Cells(show, 3);
		Host.Frames(5);
		Assert.True(Rolls(d[1]));
		// With "05", d[2] is blanked as a leading zero and d[1] settles on 5, offset 0.5; d[0]
		// gets no digit.
		show.Set("05");
		Assert.False(d[2].renderer.enabled);
		Host.Frames(20);
		Assert.Equal(new Vector2(0.5f, 0), Offset(d[1]));
		// The cell with no digit rolls on until told where to stop.
		Assert.True(Rolls(d[0]));
		// Told to stop at 7, d[0] settles within 21 frames at offset 0.7 and stays still.
		d[0].SetRotaionNum(7);
		Host.Frames(21);
		Assert.Equal(0.7f, Offset(d[0]).x, 5);
		Assert.False(Rolls(d[0]));
		// A cell blanked as a leading zero does not roll.
		show.Set("15");
		show.Set("05");
		Assert.False(Rolls(d[2]));
	}

	[Fact]
	public void ZeroStaysShownAndCellsWithoutADigitRollAgain()
	{
		MENU_DigitsShow show = Make<MENU_DigitsShow>("Score");
		show.m_acceptSpace = true;
		MENU_DigitSet[] d = Cells(show, 3);
		Host.Frames(3);
		// All-zero text blanks every cell but the last, so zero itself stays shown at offset 0.
		show.Set("000");
		Host.Frames(12);
		Assert.False(d[2].renderer.enabled || d[1].renderer.enabled);
		Assert.True(d[0].renderer.enabled);
		Assert.Equal(0f, Offset(d[0]).x);
		// With m_acceptSpace off the leading cell is shown again, and d[0], given no digit by "0",
		// rolls once more.
		show.m_acceptSpace = false;
		show.Set("0");
		Host.Frame();
		Assert.True(d[2].renderer.enabled);
		Assert.True(Rolls(d[0]));
	}

	[Fact]
	public void DigitsShow2MovesTheStripWithOrWithoutShowingIt()
	{
		MENU_DigitsShow2 show = Make<MENU_DigitsShow2>("Level");
		MENU_DigitSet2[] d = new MENU_DigitSet2[3];
		for (int i = 0; i < 3; i++)
		{
			d[i] = Cell<MENU_DigitSet2>("N" + i, show.transform);
			d[i].renderer.material.SetTextureScale("_MainTex", new Vector2(1, 0.1f));
			d[i].renderer.enabled = false;
		}
		Host.Frame();
		show.m_acceptSpace = true;
		// The offsets are set without turning any renderer on: "047" gives d[0] 0.7, d[1] 0.4 and
		// d[2] 0.
		show.Set_notEnableRender("047");
		Assert.Equal(new[] { 0.7f, 0.4f, 0f }, d.Select(c => Offset(c).y));
		Assert.DoesNotContain(d, c => c.renderer.enabled);
		// Set does enable the renderers, except d[2], whose leading 0 is blanked while
		// m_acceptSpace is on.
		show.Set("047");
		Assert.Equal(new[] { true, true, false }, d.Select(c => c.renderer.enabled));
		show.m_acceptSpace = false;
		show.Set("9");
		Assert.True(d[2].renderer.enabled);
		Assert.Equal(0.9f, Offset(d[2]).y, 5);
	}

	[Fact]
	public void CharsWriteUpperCaseLettersAndBlanksCutToTheCells()
	{
		MENU_Chars chars = Make<MENU_Chars>("Name");
		MENU_CharSet[] c = Enumerable.Range(0, 4).Select(i => Cell<MENU_CharSet>("C" + i, chars.transform)).ToArray();
		chars.m_list = c.Select(x => x.gameObject).ToArray();
		// Lower-case letters are written as upper-case, counted from A as 0 (b is 1, d is 3); the
		// fifth character, 9, has no cell and is cut.
		chars.Set("b!~d9");
		Assert.Equal(new[] { 1, 36, 47, 3 }, c.Select(x => x.m_id));
		// A blank hides its cell.
		Assert.Equal(new[] { true, true, false, true }, c.Select(x => x.renderer.enabled));
		// A shorter text fills the remaining cells with 47, the blank, hiding them.
		chars.Set("z");
		Assert.Equal(new[] { 25, 47, 47, 47 }, c.Select(x => x.m_id));
		Assert.Equal(new[] { true, false, false, false }, c.Select(x => x.renderer.enabled));
	}

	[Fact]
	public void ArrangeLaysTheCellsOutOneReferenceWidthApart()
	{
		GameObject reference = Make<MeshRenderer>("Ref").gameObject;
		reference.transform.localScale = new Vector3(2, 1, 1);
		MENU_Digits digits = Make<MENU_Digits>("Digits");
		MENU_Chars chars = Make<MENU_Chars>("Chars");
		digits.m_reference = chars.m_reference = reference;
		digits.m_margin = chars.m_margin = 0.5f;
		MENU_DigitSet[] d = Cells(digits, 3);
		digits.m_list = d.Select(x => x.transform.parent.gameObject).ToArray();
		chars.m_list = Cells(chars, 3).Select(x => x.transform.parent.gameObject).ToArray();
		digits.SendMessage("Arrange");
		chars.SendMessage("Arrange");
		// Digits go leftward from the first and show 0; letters go rightward, renamed C1, C2.
		for (int i = 1; i < 3; i++)
		{
			// With the reference at x scale 2 and a margin of 0.5, cells are 2.5 apart: cell 2
			// sits at x 5 for digits and 15 for letters.
			Assert.Equal(new Vector3(10 - 2.5f * i, 1, 2), digits.m_list[i].transform.position);
			Assert.Equal(new Vector3(10 + 2.5f * i, 1, 2), chars.m_list[i].transform.position);
			Assert.Equal(new Vector3(2, 1, 1), digits.m_list[i].transform.localScale);
			Assert.Equal("C" + i, chars.m_list[i].name);
			Assert.Equal(0, d[i].m_id);
		}
		// The first digit cell keeps its m_id of 4; only the cells Arrange placed are reset to 0.
		Assert.Equal(4, d[0].m_id);
		Assert.Empty(Host.Exceptions);
	}
}
