using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Paints the selector body with the colour to match, or the colour set's neutral colour when the
/// round asks for no colour.
/// </summary>
public class SelectorColor : MonoBehaviour {

	public static SelectorColor instance;
	public Image SelectorImage;

	void Awake () {
		instance = this;
	}

	public void SetColor (Color color) {
		SelectorImage.color = color;
	}

	public void ClearColor () {
		// Index 4 of every colour set is its neutral selector colour.
		SelectorImage.color = Grid.instance.CurrentColorsSet.Colors[4];
	}
}
