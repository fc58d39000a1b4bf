/*
 * Holds a font's glyph table, kerning amounts between pairs of character codes, line height,
 * widest glyph width, material and gradient settings.
 */
using System;
using UnityEngine;


[Serializable]
public class tk2dFontKerning
{
	public int c0, c1;
	public float amount;
}

[AddComponentMenu("2D Toolkit/Backend/tk2dFontData")]
public class tk2dFontData : MonoBehaviour
{
	public float lineHeight;
	public tk2dFontChar[] chars;
	public tk2dFontKerning[] kerning;
	public float largestWidth;
	public Material material;
	public Texture2D gradientTexture;
	public bool textureGradients;
	
	public int gradientCount = 1;
}
