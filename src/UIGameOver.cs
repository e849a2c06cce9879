using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Single-player game over overlay: stores the level's high score and the secret flags of the
/// game, reports to the leaderboards and shows level, score, high score and best combo.
/// </summary>
public class UIGameOver : MonoBehaviour {

	public static UIGameOver instance;
	public Text DifficultyText;
	public Text ScoreText;
	public Text HiScoreText;
	public Text HiComboText;
	public GameObject NewHighScore;

	void Awake () {
		instance = this;
		GameMessages.instance.TileShower.SetActive (true);
	}

	void Start () {
		string level = DifficultySettings.CurrentLevel.Name;
		int score = GameControls.GameScore;

		// Keys are built from the level name, e.g. "High Score Easy".
		NewHighScore.SetActive (score > PlayerPrefs.GetInt ("High Score " + level));
		if (score > PlayerPrefs.GetInt ("High Score " + level))
			PlayerPrefs.SetInt ("High Score " + level, score);
		if (score == 1979)
			PlayerPrefs.SetInt ("Score1979", 1);
		if (GameControls.PerfectGame)
			PlayerPrefs.SetInt ("MuchFast", 1);

		DifficultyText.text = level;
		ScoreText.text = score.ToString ();
		HiScoreText.text = PlayerPrefs.GetInt ("High Score " + level).ToString ();
		HiComboText.text = PlayerPrefs.GetInt ("High Combo " + level).ToString ();

		if (TotalTimer.instance != null)
			GameSettings.instance.IncremetTotalPlayTime (TotalTimer.instance.EffectiveTime);

		if (Social.localUser.authenticated) {
			Social.ReportScore (PlayerPrefs.GetInt ("High Score " + level), GameSettings.instance.LeaderboardID [level], (bool success) => {
				Debug.Log (success ? "High score saved" : "High score not saved");
			});
			Social.ReportScore (PlayerPrefs.GetInt ("High Combo " + level), GameSettings.instance.LeaderboardID ["Combo " + level], (bool success) => {
				Debug.Log (success ? "High combo saved" : "High combo not saved");
			});
			GameSettings.instance.SaveToCloud ("Save_01");
		}
		InvokeRepeating ("checkAchievements", 0.2f, 7f);
	}

	public void Restart () {
		GameSettings.instance.DestroyAds ();
		Application.LoadLevel (Application.loadedLevel);
	}

	public void MainMenu () {
		GameSettings.instance.DestroyAds ();
		Application.LoadLevel ("Main Menu");
	}

	void checkAchievements () {
		GameSettings.instance.CheckAchievements ();
	}
}
