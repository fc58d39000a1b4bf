/*
 * Holds the settings of a 2D Toolkit bitmap font: its source font object, material, textures,
 * gradient options and target display size, along with the tk2dFontData it links to.
 */
using System;
using UnityEngine;


[AddComponentMenu("2D Toolkit/Backend/tk2dFont")]
public class tk2dFont : MonoBehaviour
{
	public UnityEngine.Object bmFont = null; // bmfont
	
	public Material material = null;
	public Texture texture = null; // editor use only
	public Texture2D gradientTexture = null;
	
	public bool dupeCaps = false; // editor use only
	public bool flipTextureY = false;
	public bool manageMaterial = false; // editor use only
	
	public tk2dFontData data;
	
	public int targetHeight = 640; // editor use only
	public float targetOrthoSize = 1.0f; // editor use only
	
	[HideInInspector]
	[NonSerialized]
	public int numCharacters = 256; // editor use only
	
	public int gradientCount = 1;
}
