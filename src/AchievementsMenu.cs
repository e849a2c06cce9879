/*
 * Rows are placed by hand 160 units apart, with row i at y = -160*i. The container is resized to
 * 160 per row, so 10 achievements give a height of 1600.
 */
using UnityEngine;

/// <summary>
/// Builds one button per achievement each time the menu is enabled, in place of the last ones.
/// </summary>
public class AchievementsMenu : MonoBehaviour {
	public GameObject buttonPrefab;
	public GameObject buttonsContainer;

	void OnEnable () {
		// Destroy is deferred until the end of the frame, so the old rows are still children while
		// the new ones are added.
		foreach (Transform oldButton in buttonsContainer.transform)
			Destroy(oldButton.gameObject);
		for (int i=0; i<AchievementsSets.AllAchievements.Length; i++) {
			GameObject button = Instantiate(buttonPrefab) as GameObject;
			button.SetActive(true);
			button.transform.SetParent(buttonsContainer.transform, false);
			button.transform.name = "Achieve_"+i;
			button.GetComponent<RectTransform>().localPosition = new Vector3(button.GetComponent<RectTransform>().localPosition.x, -160*i);
			var script = button.GetComponent<AchievementButton>();
			script.CurrentAchievement = AchievementsSets.AllAchievements[i];
			// id is set after init, so init cannot read it.
			script.init();
			script.id = i;
		}
		buttonsContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(buttonsContainer.GetComponent<RectTransform>().sizeDelta.x, 160* AchievementsSets.AllAchievements.Length);
	}
}
