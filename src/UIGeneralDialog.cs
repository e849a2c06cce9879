/*
 * Fills in a two-button dialog's title, text and button labels, and adds the given actions to the
 * buttons' click events.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Yes/no dialog; the callbacks close it themselves through GameMessages.closeDialog.
/// </summary>
public class UIGeneralDialog : MonoBehaviour {

	public Text title;
	public Text content;
	public Button rightButton;
	public Text rightButtonText;
	public Button leftButton;
	public Text leftButtonText;

	public void init (string t, string c, string rBt, string lBt, UnityAction rBtA, UnityAction lBtA) {
		title.text = t;
		content.text = c;
		rightButtonText.text = rBt;
		leftButtonText.text = lBt;
		// Listeners are added, not replaced, so a second init on the same dialog leaves both
		// actions on each button.
		rightButton.onClick.AddListener (rBtA);
		leftButton.onClick.AddListener (lBtA);
	}
}
