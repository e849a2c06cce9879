using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "Counter" of the countdown overlay: counts down, then lets the game start (or, with resume,
/// go on after a pause) and removes the overlay.
/// </summary>
public class UICountDown : MonoBehaviour {

	public Text CounterText;
	public bool resume;
	public float seconds = 3f;
	float remaining;
	int shown;

	void Start () {
		remaining = seconds;
		Show ();
	}

	void Update () {
		remaining -= Time.deltaTime;
		if (remaining > 0) {
			Show ();
			return;
		}
		GameMessages.instance.IsCountingDown = false;
		GameControls.Ready = true;
		if (resume) {
			// The board comes back as it was, since Grid.WasPaused keeps the tiles.
			GameControls.ActivateObjects (true, GameControls.SceneObjects);
			if (!Grid.instance.IsReady && Selector.instance.IsReady) {
				// The pause came between two rounds and hid the selector before it dealt the next.
				Grid.instance.initGrid ();
				Selector.instance.initSelector ();
			} else {
				SelectorTimer.instance.Play ();
			}
			if (TotalTimer.instance != null && !TotalTimer.instance.IsTimeOver)
				TotalTimer.instance.Play ();
		}
		enabled = false;
		Destroy (transform.parent.gameObject);
	}

	void Show () {
		int n = Mathf.CeilToInt (remaining);
		if (n == shown)
			return;
		shown = n;
		CounterText.text = n.ToString ();
		AudioSystem.instance.PlayAudio (AudioSystem.instance.beep);
	}
}
