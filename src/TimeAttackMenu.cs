/*
 * Level menu inside the time-attack board scene. If GameSettings says the tutorial is pending,
 * Start skips the menu and starts the tutorial with the objects GameControls holds. Otherwise it
 * hides the board and shows the menu. Play checks the lock, stores the level, and StartGame swaps
 * the containers and starts the round.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TimeAttackMenu : MonoBehaviour {
	
	public GameObject MenuContainer;
	public GameObject DebugButtons;
	public GameObject GameBoardContainer;

	public Animator ContainerAnimator;
		
	void Start() {
		
		// On the tutorial path the board is not hidden and adReady is not set, so the menu
		// animation never runs.
		if (GameSettings.instance.PlayTutorial) {
			MenuContainer.SetActive(false);
			GameControls.StartTutorial(GameControls.SceneObjects);
		}
		else {
			GameBoardContainer.SetActive(false);
			ContainerAnimator.SetBool("adReady", true);
		}

		if (!GameSettings.instance.DEBUG) {
			GameSettings.instance.showAd();
			DebugButtons.SetActive(false);
		}

	}

	void Update() {
	
	}
	
	/// <summary>
	/// Levels 0 to 3 always start; higher levels need IsCrazyUnlocked, and otherwise only an alert
	/// is shown.
	/// </summary>
	public void Play(int level) {

		if (level < 4 || GameSettings.instance.IsCrazyUnlocked) {
			
			PlayerPrefs.SetInt("Difficulty", level);
			PlayerPrefs.SetInt("StartMode", 0);
			StartGame();
		} else {
			GameMessages.instance.ShowAlert("Locked!", "Unlock 3 Tile Sets and 3 Color Sets to play in Crazy Mode!", 0.5f);
		}

	}
	
	public void MainMenu() {
			
		AudioSystem.instance.clickButton();
		Application.LoadLevel("Main Menu");
	}



	/// <summary>
	/// The board is shown and the menu hidden before StartTimeAttackGame is given the registered
	/// objects.
	/// </summary>
	private void StartGame() {
	
		GameBoardContainer.SetActive(true);
		MenuContainer.SetActive(false);

		GameControls.StartTimeAttackGame(GameControls.SceneObjects);		
	}	
}
