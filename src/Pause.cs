using UnityEngine;

/// <summary>
/// Pauses the board (timers stopped, board hidden, pause overlay shown) and resumes it through the
/// countdown.
/// </summary>
public class Pause : MonoBehaviour {

	public static Pause instance;
	bool paused = false;

	void Awake () {
		instance = this;
	}

	public bool IsPaused {
		get { return paused; }
	}

	public void TogglePause () {
		if (GameControls.GameOver || GameMessages.instance.IsCountingDown)
			return;
		paused = !paused;
		if (paused) {
			SelectorTimer.instance.Pause ();
			if (TotalTimer.instance != null)
				TotalTimer.instance.Pause ();
			// Tiles keep their colours and shapes when the board is shown again.
			Grid.instance.WasPaused = true;
			GameControls.ActivateObjects (false, GameControls.SceneObjects);
			GameMessages.instance.showPause ();
		} else {
			GameMessages.instance.resumeGame ();
		}
	}
}
