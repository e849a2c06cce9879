/*
 * Rows sit 160 units apart at y = -160*i, and the container height is 160 times ColorSets.Count.
 * After each row's init, the menu sets the row background, overriding the colour init gave:
 * selectedColor when the set's name matches GameSettings.ColorsStyle, otherwise defaultColor for
 * an unlocked set and disabledColor for a locked one.
 */
using UnityEngine;

/// <summary>
/// Builds one button per colour set each time the menu is enabled, in place of the last ones.
/// </summary>
public class ColorSetsMenu : MonoBehaviour {
	public GameObject buttonPrefab;
	public GameObject buttonsContainer;

	void OnEnable () {
		foreach (Transform oldButton in buttonsContainer.transform)
			Destroy(oldButton.gameObject);
		// The loop runs to ColorSets.Count while indexing ColorSets.AllSets, so Count must not
		// exceed that array's length.
		for (int i=0; i<ColorSets.Count; i++) {
			GameObject button = Instantiate(buttonPrefab) as GameObject;
			button.SetActive(true);
			button.transform.SetParent(buttonsContainer.transform, false);
			button.transform.name = "Set_"+i;
			button.GetComponent<RectTransform>().localPosition = new Vector3(button.GetComponent<RectTransform>().localPosition.x, -160*i);
			var script = button.GetComponent<ColorSetButton>();
			script.CurrentSet = ColorSets.AllSets[i];
			script.init();
			script.id = i;
			if(script.CurrentSet.Name == GameSettings.instance.ColorsStyle){
				script.background.color = script.selectedColor;
			}else if(script.CurrentSet.IsUnlocked){
				script.background.color = script.defaultColor;
			}else{
				script.background.color = script.disabledColor;
			}

		}
		buttonsContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(buttonsContainer.GetComponent<RectTransform>().sizeDelta.x, 160* ColorSets.Count);
	}
}
