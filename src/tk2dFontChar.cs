/*
 * Stores one glyph's quad corners, texture coordinates, gradient coordinates and advance.
 */
using System;
using UnityEngine;


[Serializable]
public class tk2dFontChar
{
	public Vector3 p0, p1;
	public Vector3 uv0, uv1;
	public Vector2[] gradientUv;
	public float advance;
}
