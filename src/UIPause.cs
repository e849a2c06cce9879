/*
 * Single-player pause overlay. Start shows the difficulty, stored high score and combo, current
 * score and combo, timer and volume levels. Buttons toggle pause, confirm a restart or quit
 * through GameMessages.showGeneralDialog, and update volumes from sliders.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIPause : MonoBehaviour {

	/// <summary>
	/// Set in Awake to the most recently woken overlay.
	/// </summary>
	public static UIPause instance;
	public Text DifficultyText;
	public Text HiScoreText;
	public Text CurrentScoreText;
	public Text HiComboText;
	public Text CurrentComboText;
	public Text TimerText;
	public Slider audioVolume;
	public Slider musicVolume;

	
	void Awake(){
		instance = this;
        GameMessages.instance.TileShower.SetActive( true );
	}

	void Start () {
		DifficultyText.text = DifficultySettings.CurrentLevel.Name;
		// Keys are per level, so a level named Easy reads High Score Easy; a missing key reads as
		// 0.
		HiScoreText.text = PlayerPrefs.GetInt("High Score " + DifficultySettings.CurrentLevel.Name).ToString();
		CurrentScoreText.text = GameControls.GameScore.ToString();
		HiComboText.text = PlayerPrefs.GetInt("High Combo " + DifficultySettings.CurrentLevel.Name).ToString();
		CurrentComboText.text = GameControls.MaxCombo.ToString();
		// Survival has no game timer, so its pause overlay shows no time.
		if (TotalTimer.instance != null) TimerText.text = TotalTimer.instance.TimerToText + "s";
		audioVolume.value = AudioSystem.instance.AudioVolume;
		musicVolume.value = AudioSystem.instance.MusicVolume;
	}

	public void Restart(){
		// Reloading the current scene restarts the round; closeDialog runs after LoadLevel is
		// requested.
		UnityAction restartAction = delegate {
			AudioSystem.instance.clickButton();
			Application.LoadLevel( Application.loadedLevel );
			GameMessages.instance.closeDialog();
		};
		
		UnityAction dismissAction = delegate {
			GameMessages.instance.closeDialog();
		};
		
		GameMessages.instance.showGeneralDialog( "Restart", "Do you rellay want to restart the game?",
		                                        "Yes","No", restartAction,dismissAction);
	}

	/// <summary>
	/// Only plays the click here; the pause state itself lives in Pause.instance.
	/// </summary>
	public void TogglePause(){
		AudioSystem.instance.clickButton();
		Pause.instance.TogglePause();
	}
	
	public void MainMenu(){
		UnityAction mainMenuAction = delegate {
			AudioSystem.instance.clickButton();
			GameSettings.instance.DestroyAds();
			// Play time is added only when a TotalTimer exists.
			if (TotalTimer.instance != null) GameSettings.instance.IncremetTotalPlayTime( TotalTimer.instance.EffectiveTime );
			Application.LoadLevel("Main Menu");
		};
		
		UnityAction dismissAction = delegate {
			GameMessages.instance.closeDialog();
		};
		
		GameMessages.instance.showGeneralDialog( "Quit", "Do you really want to quit the game?",
		                                        "Yes","No", mainMenuAction,dismissAction);
	}

	/// <summary>
	/// Routes by the slider's GameObject name, MusicVolume or AudioVolume; other sliders change
	/// nothing.
	/// </summary>
	public void UpdateSlider( Slider slider ){
		if (slider.name == "MusicVolume")
		{
			AudioSystem.instance.MusicVolume = float.Parse( slider.value.ToString() );
		}else if( slider.name == "AudioVolume" )
		{
			AudioSystem.instance.AudioVolume = float.Parse( slider.value.ToString() );
		}
	}
}
