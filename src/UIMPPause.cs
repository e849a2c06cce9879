/*
 * Multiplayer pause overlay. Awake registers the static instance and shows the tile shower, and
 * Start fills the difficulty, score, rank, timer and volume sliders from shared singletons.
 * Buttons toggle pause, confirm quitting through a general dialog, and route slider changes by
 * name.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIMPPause : MonoBehaviour {

	public static UIMPPause instance;
	public Text DifficultyText;
	public Text CurrentScoreText;
	public Text RankText;
	public Text TimerText;
	public Slider audioVolume;
	public Slider musicVolume;
	void Awake(){
		instance = this;
		GameMessages.instance.TileShower.SetActive( true );
	}

	void Start () {
		DifficultyText.text = DifficultySettings.CurrentLevel.Name;
		CurrentScoreText.text = GameControls.GameScore.ToString();
		RankText.text = MPScore.instance.GetRankString( MPScore.instance.GetMyRank() );
		// TotalTimer.instance must exist here, since this line has no null check as UIPause has.
		TimerText.text = TotalTimer.instance.TimerToText + "s";
		audioVolume.value = AudioSystem.instance.AudioVolume;
		musicVolume.value = AudioSystem.instance.MusicVolume;
	}

	public void TogglePause(){
		AudioSystem.instance.clickButton();
		Pause.instance.TogglePause();
	}
	
	public void MainMenu(){
		// Quitting counts as a loss: it adds play time, cleans up the match, removes ads and
		// returns to the multiplayer board.
		UnityAction leaveRoomAction = delegate {
			AudioSystem.instance.clickButton();
			GameSettings.instance.IncremetTotalPlayTime( TotalTimer.instance.EffectiveTime );
            MPManager.Instance.CleanUp();

			GameSettings.instance.DestroyAds();
			GameSettings.instance.IncremetTotalMPLost();
			Application.LoadLevel("Game Board MultiPlayer");
		};
		
		UnityAction dismissAction = delegate {
			GameMessages.instance.closeDialog();
		};

		GameMessages.instance.showGeneralDialog( "Quit", "Do you really want to quit and lose the game?",
		                                        "Yes","No", leaveRoomAction,dismissAction);
	}

	/// <summary>
	/// Chooses the volume by the slider's GameObject name; any other name is ignored.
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
