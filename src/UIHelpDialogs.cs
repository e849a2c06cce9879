/*
 * Drives one tutorial dialog. Start picks a message table by tutorial (0 basics, 1 combos, 2
 * standard round), fills the title, button and body from entry stage, and wires the right button
 * to that stage's action. Handlers then close the dialog and move shared GameControls state such
 * as TutorialStage, Ready and TutorialInteract, or they open the next combo dialog. Stage and
 * tutorial are read once in Start, so they must be set before it runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIHelpDialogs : MonoBehaviour {

	public Text title;
	public Text content;
	public Image dialogBackground;

	public GameObject rightButtonObj;
	public Button rightButton;
	public Text rightButtonText;

	public GameObject leftButtonObj;
	public Button leftButton;
	public Text leftButtonText;

	/// <summary>
	/// In tutorial 0, values of 100 or more show the skip message.
	/// </summary>
	public int stage;
	public int tutorial;

	void Start(){
		// Only tryStuff clears this flag again.
		GameControls.DialogShowing = true;
		switch ( tutorial ){
			// Entries hold the title, button text and body in slots 0 to 2; a stage past the table
			// but under 100 keeps the scene's texts.
			case 0:
				//first part 

				if ( stage < GameMessages.instance.HelpMessages.Count ){
					title.text = GameMessages.instance.HelpMessages[stage][0];
					rightButtonText.text = GameMessages.instance.HelpMessages[stage][1];
					content.text = GameMessages.instance.HelpMessages[stage][2];
				}else if ( stage >= 100 ){
					title.text = GameMessages.instance.SkipMessages[0][0];
					rightButtonText.text = GameMessages.instance.SkipMessages[0][1];
					content.text = GameMessages.instance.SkipMessages[0][2];
				}

				// Stage 0 sets Ready; 3, 7, 10 and 12 hand play to the player; 14 ends the
				// tutorial and 100 skips it, and both go back to the menu.
				switch ( stage ){
					case 0:
						rightButton.onClick.AddListener(() => {
							nextStage(true);
						});
						break;
					case 7:
					case 10:
					case 12:
					case 3:
						rightButton.onClick.AddListener(() => {
							tryStuff();
						});
						break;
					case 13:
						leftButtonObj.SetActive(false);
						centerGreenButton();
						PlayerPrefs.SetInt("tutorialPassed",1);
						GameSettings.instance.CheckAchievements();
						rightButton.onClick.AddListener(() => {
							nextStage();
						});
						break;
					case 14:
						leftButtonObj.SetActive(false);
						centerGreenButton();
						GameControls.ActivateObjects(false, GameControls.SceneObjects );
						GameMessages.instance.tutorialScoreContainer.SetActive(false);

						// GetInt gives 0 for a missing key, so the first finish stores 1 and pays
						// 2 coins; the third finish reruns the achievement check.
						PlayerPrefs.SetInt("totalTutorial",PlayerPrefs.GetInt("totalTutorial")+1);
						if (PlayerPrefs.GetInt("totalTutorial") == 1 ){
							CoinSystem.instance.Add(2);
							GameMessages.instance.ShowAlert("+2 Coins!");
						}else if ( PlayerPrefs.GetInt("totalTutorial") == 3 ){
							GameSettings.instance.CheckAchievements();
						}
						rightButton.onClick.AddListener(() => {
							restart();
						});
						break;
					case 100:
						leftButtonObj.SetActive(false);
						centerGreenButton();
						rightButton.onClick.AddListener(() => {
							restart();
						});
						break;
					default:
						rightButton.onClick.AddListener(() => {
							nextStage();
						});
						break;
				}
				break;
			case 1:
			
				// There is no range check here: stage must index an existing HelpComboMessages
				// entry.
				title.text =  GameMessages.instance.HelpComboMessages[stage][0];
				rightButtonText.text = GameMessages.instance.HelpComboMessages[stage][1];
				content.text = GameMessages.instance.HelpComboMessages[stage][2];
			
				// Stages 2 and 3 fire the master combo with 20 and 100; other stages pause the
				// timers and grid while the text is read.
				switch ( stage ){
					case 2:
						leftButtonObj.SetActive(false);
						centerGreenButton();
						Combo.instance.fireCombo( "masterCombo" ,20f);
						rightButton.onClick.AddListener(() => {
							nextStageCombo();
						});
						break;
					case 3:
						leftButtonObj.SetActive(false);
						centerGreenButton();
						Combo.instance.fireCombo( "masterCombo" ,100f);
						rightButton.onClick.AddListener(() => {
							nextStageCombo();
						});
						break;
					default:
						leftButtonObj.SetActive(false);
						centerGreenButton();
						rightButton.onClick.AddListener(() => {
							nextStageCombo();
						});
						SelectorTimer.instance.Pause();
						// Survival has no game timer.
						if (TotalTimer.instance != null) TotalTimer.instance.Pause();
						Grid.instance.disableGridBox();
						break;
				}
				break;
			case 2:
				title.text =  GameMessages.instance.StandardRoundMessages[stage][0];
				rightButtonText.text = GameMessages.instance.StandardRoundMessages[stage][1];
				content.text = GameMessages.instance.StandardRoundMessages[stage][2];
			
				switch ( stage ){
					case 0:
						rightButton.onClick.AddListener(() => {
							nextStandardRoundStage();
						});
						break;
					case 1:
						rightButton.onClick.AddListener(() => {
							nextStandardRoundStage();
						});
						break;
					case 2:
						rightButton.onClick.AddListener(() => {
							nextStandardRoundStage();
						});
						break;
					default:
						break;
				}
				break;

				

		}	//end switch
	}

	/// <summary>
	/// Chains combo dialogs 0, 1, 2 and 3; after stage 3 it resumes what the earlier dialogs
	/// paused.
	/// </summary>
	public void nextStageCombo(){
		AudioSystem.instance.clickButton();
		GameMessages.instance.closeDialog();
		if ( stage < 3 ){
			GameMessages.instance.showDialog(1,stage+1 );
		}else{
			SelectorTimer.instance.Play();
			if (TotalTimer.instance != null) TotalTimer.instance.Play();
			Grid.instance.enableGrid();
		}
	}

	/// <summary>
	/// Sets a per-stage flag, such as tutorial_stage_5, then advances TutorialStage.
	/// </summary>
	public void nextStage(){
		AudioSystem.instance.clickButton();
		PlayerPrefs.SetInt("tutorial_stage_"+stage,1);	
		GameMessages.instance.closeDialog();
		GameControls.TutorialStage++;

	}

	/// <summary>
	/// Leaves TutorialStage unchanged; the selector is set up from TutorialStandardRound.
	/// </summary>
	public void nextStandardRoundStage(){
		GameControls.TutorialInteract = true;
		Grid.instance.initGrid();
		Selector.instance.initSelector( true, GameControls.TutorialStandardRound );
		AudioSystem.instance.clickButton();
		GameMessages.instance.closeDialog();
	}

	public void nextStage(bool ready){
		AudioSystem.instance.clickButton();
		GameControls.Ready = ready;
		GameControls.TutorialInteract = false;
		nextStage();
	}

	/// <summary>
	/// Switches on GameControls.TutorialStage, not on stage. At 7, 10 and 12 it advances
	/// TutorialStage before building the grid, but at 3 it does not; other values only close the
	/// dialog and unlock input.
	/// </summary>
	public void tryStuff(){
		AudioSystem.instance.clickButton();
		GameMessages.instance.closeDialog();
		GameControls.TutorialInteract = true;
        GameControls.DialogShowing = false;
		switch ( GameControls.TutorialStage ){
			case 3:
				Grid.instance.initGrid();
				Selector.instance.initSelector(true,4);
				break;
			case 7:
				GameControls.TutorialStage++;
				Grid.instance.initGrid();
				Selector.instance.initSelector(true,1);
				break;
			case 10:
				GameControls.TutorialStage++;
				Grid.instance.initGrid();
				Selector.instance.initSelector(true,3);
				break;
			case 12:
				GameControls.TutorialStage++;
				Grid.instance.initGrid();
				Selector.instance.initSelector(true,2);
				break;
		}
	}

	/// <summary>
	/// StartAgain clears showTutorial, waits 0.8 seconds, then loads Main Menu.
	/// </summary>
	public void restart(){
		AudioSystem.instance.clickButton();
		GameControls.ResetControlls();
		StartCoroutine(StartAgain());
	}

	public IEnumerator StartAgain(){
		PlayerPrefs.SetInt("showTutorial",0);
		yield return new WaitForSeconds(.8f);
		Application.LoadLevel("Main Menu");
	}

	public void SkipTutorial(){
		AudioSystem.instance.clickButton();
		GameControls.Ready = true;
		GameControls.TutorialInteract = false;
		GameControls.TutorialStage = 100;
		GameMessages.instance.closeDialog();
	}

	/// <summary>
	/// GetComponentsInParent includes the object itself, so index 0 is the button's own
	/// RectTransform; setting both anchors to (0.5, 0) pins it to bottom center.
	/// </summary>
	public void centerGreenButton() {
		RectTransform container = rightButton.GetComponentsInParent<RectTransform>()[0];
		container.anchorMin = new Vector2( 0.5f,0f); //always
    	container.anchorMax = new Vector2( 0.5f,0f); //always
	}

}
