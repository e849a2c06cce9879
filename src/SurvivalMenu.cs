/*
 * Difficulty menu inside the survival board scene. Start hides the board until a level is chosen.
 * Play checks the lock and stores the level, then StartGame swaps the containers and starts
 * survival with the objects that SurvivalController.Awake registered.
 */
using UnityEngine;

public class SurvivalMenu : MonoBehaviour {
	
	public GameObject MenuContainer;
	public GameObject DebugButtons;
	public GameObject GameBoardContainer;

	public Animator ContainerAnimator;
		
	void Start() {
	
		GameBoardContainer.SetActive(false);
		ContainerAnimator.SetBool("adReady", true);

		if (!GameSettings.instance.DEBUG) {
			GameSettings.instance.showAd();
			DebugButtons.SetActive(false);
		}
	}

	void Update() {
	
	}
	
	/// <summary>
	/// Same gate as the main menu: levels 4 and up need IsCrazyUnlocked, and a locked level stores
	/// nothing.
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
	/// The board must be active before StartSurvivalGame runs, so that the registered objects are
	/// in the active hierarchy.
	/// </summary>
	private void StartGame() {
	
		GameBoardContainer.SetActive(true);
		MenuContainer.SetActive(false);

		GameControls.StartSurvivalGame(GameControls.SceneObjects);	
	}
}
