/*
 * Changes only a material's alpha. Color is a struct, so it is copied out, edited and assigned
 * back.
 */
using UnityEngine;

public static class Uitl {

	public static void SetAlphaOnMaterial(Material m, float a)
	{
		Color c = m.color;
		c.a = a;
		m.color = c;
	}
}
