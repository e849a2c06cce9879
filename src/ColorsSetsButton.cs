/*
 * Each time it is enabled, paints four images with the first four colours of ColorSets.CurrentSet,
 * so that set needs at least four colours.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorsSetsButton : MonoBehaviour {
	
	public Image color1;
	public Image color2;
	public Image color3;
	public Image color4;
	private Color[] colors;

	void OnEnable () {
		color1.color = ColorSets.CurrentSet.Colors[0];
		color2.color = ColorSets.CurrentSet.Colors[1];
		color3.color = ColorSets.CurrentSet.Colors[2];
		color4.color = ColorSets.CurrentSet.Colors[3];
	}
}
