/*
 * Serializable holder for four inspector-editable colors with defaults: top and bottom sky colors
 * and two cloud tints.
 */
using UnityEngine;

[System.Serializable]
public class ColorSettings {

	public Color colorOfSkyTop 		= new Color(0.580f, 0.870f, 0.827f, 1.0f);
	public Color colorOfSkyBtm 		= new Color( 0.901f, 0.952f, 0.854f, 1.0f);
	public Color colorOfClouds1Tint = new Color( 0.5f, 0.5f, 0.5f, 1.0f);
	public Color colorOfClouds2Tint	= new Color(0.5f, 0.5f, 0.5f, 1.0f);
}
