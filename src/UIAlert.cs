using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short message that removes itself when its animation ends (DialogAnimator.destroyMessage).
/// </summary>
public class UIAlert : MonoBehaviour {

	public Text title;
	public Text description;

	public void init (string t) {
		title.text = t;
		description.gameObject.SetActive (false);
	}

	public void init (string t, string d) {
		title.text = t;
		description.text = d;
	}
}
