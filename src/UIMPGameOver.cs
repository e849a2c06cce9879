using GooglePlayGames;
using UnityEngine;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine.UI;

public class UIMPGameOver : MonoBehaviour
{

	/**
	 * instance declaration.
	 */
	public static UIMPGameOver instance;
	/**
	 * text containing the difficulty of the game.
	 * 
	 * "Easy"
	 * "Medium"
	 * "Hard"
	 * "Super Hard"
	 * "Extreme"
	 */
	public Text DifficultyText;
	/**
	 * text containing player score.
	 */
	public Text MyScoreText;
	/**
	 * text containing player rank.
	 */
	public Text RankText;
	/**
	 * object displayed when waiting for all players to finish.
	 */
	public GameObject Waiting;
	/**
	 * object displayed when the player wins the game.
	 */
	public GameObject Win;
	/**
	 * object displayed when there is a tie.
	 * 
	 * more than one player with the highest score.
	 */
	public GameObject Draw;
	/**
	 * array containing all player containers.
	 */
	public GameObject[] PContainers;
	/**
	 * array containing all player ranks texts.
	 */
	public Text[] Ranks;
	/**
	 * array containing all player names texts.
	 */
	public Text[] Names;
	/**
	 * array containing all player score texts.
	 */
	public Text[] Scores;
	/**
	 * bool indicating whether the final scores are still awaited.
	 */
	private bool waiting = true;
	/**
	 * method executed after the UI is awaken.
	 */
	void Awake (){
		instance = this;
		GameMessages.instance.TileShower.SetActive( true );
	}

    /**
	 * method executed at the begining of the game.
	 * 
	 * method also reports the full score and updates all scores texts.
	 */
    void Start (){

		// The own score is broadcast first. Results are filled in only if every player is already
		// done; otherwise Waiting stays up until UpdateScores is called.
		MPManager.Instance.BroadCastFinalScore( GameControls.GameScore );
		if( Social.localUser.authenticated )
		{ 
			GameSettings.instance.SaveToCloud("Save_01");
		}
		DifficultyText.text = DifficultySettings.CurrentLevel.Name;
		MyScoreText.text = GameControls.GameScore.ToString();
        if( MPManager.Instance.AllSame( MPManager.Instance.DonePlayers, true ) )
		{
			UpdateScores();		
		}
		GameSettings.instance.IncremetTotalPlayTime( TotalTimer.instance.EffectiveTime );
		PlayerPrefs.SetInt("MPLB1",1);
		// First check after 0.2 s, then every 7 s while this screen exists.
		InvokeRepeating("checkAchievements", 0.2f, 7f );
	}

	/**
	 * restart method.
	 */
	public void Restart(){
		Application.LoadLevel( Application.loadedLevel );
	}

	/**
	 * go to main menu and clean the list of players.
	 */
	public void MainMenu(){
		GameSettings.instance.DestroyAds();
		// Players are cleaned up before the multiplayer board loads, so the next match starts
		// without the old list.
		MPManager.Instance.CleanUp();
		Application.LoadLevel("Game Board MultiPlayer");
	}

	/**
	 * invoked method to check achievements.
	 */
	private void checkAchievements(){
		GameSettings.instance.CheckAchievements();
	}

	/**
	 * method called to update texts and display status.
	 */
	public void UpdateScores(){
		Waiting.SetActive( false );
		RankText.text = MPScore.instance.GetRankString( MPScore.instance.GetMyRank() );
		// Draw is tested before rank 1, so a tied top score counts as a draw, not a win, and
		// reports nothing to the leaderboards.
		if ( MPScore.instance.DrawGame() ){
			Draw.SetActive( true );
			GameSettings.instance.IncremetTotalMPDraw();
		}else if ( MPScore.instance.GetMyRank() == 1){
			Win.SetActive( true );
			GameSettings.instance.IncremetTotalMPWin();
			// The per-difficulty count is raised before reporting, so the leaderboard receives the
			// new total.
			GameSettings.instance.IncrementMultyPlayerWinByDifficulty(GameSettings.instance.MultyPlayerDifficulty, 1 );
			Debug.Log("***************************\n" + GameSettings.instance.MultyPlayerDifficulty + "\n"+
			    GameSettings.instance.MultyPlayerDifficultyString + "\n" + 
			          GameSettings.instance.GetMultyPlayerWinByDifficulty(GameSettings.instance.MultyPlayerDifficulty) + "\n" +
			          "***************************\n");
			if( Social.localUser.authenticated )
			{
                
				Social.ReportScore( GameSettings.instance.TotalMPwin, 
				                   GameSettings.instance.LeaderboardID["MPTotal"], 
				                   (bool success) => {
					if (success){
						Debug.Log("MP LB saved");
					}else{
						Debug.Log("MP LB not saved");
					}
				}
				                   );
				Social.ReportScore( GameSettings.instance.GetMultyPlayerWinByDifficulty(GameSettings.instance.MultyPlayerDifficulty), 
				                   GameSettings.instance.LeaderboardID["MP" + GameSettings.instance.MultyPlayerDifficultyString], 
				                   (bool success) => {
					if (success){
						Debug.Log("MP " + GameSettings.instance.MultyPlayerDifficultyString + " LB saved");
					}else{
						Debug.Log("MP "+ GameSettings.instance.MultyPlayerDifficultyString + " LB not saved");
					}
				}
				                   );
			}
		}else{
			GameSettings.instance.IncremetTotalMPLost();
		}
		// j counts opponents only. The local player and the players who left (no rank) are
		// skipped, so the UI arrays fill from 0 and need one entry fewer than the player count.
		int j = 0;
		for(int i = 0 ; i < MPScore.instance.mPlayersID.Count; i ++){
			if(MPScore.instance.mPlayersID[i] != MPManager.Instance.MyParticipantId && MPScore.instance.mPlayerRank.ContainsKey( MPScore.instance.mPlayersID[i] )){
				Names[j].text = MPManager.Instance.GetPlayers().Find( p => p.ParticipantId == MPScore.instance.mPlayersID[i] ).DisplayName;
				PContainers[j].gameObject.SetActive( true );
				Ranks[j].text = MPScore.instance.GetRankString( MPScore.instance.GetRank( MPScore.instance.mPlayersID[i] ) );
				Scores[j].text = MPScore.instance.mPlayerRank[ MPScore.instance.mPlayersID[i] ].ToString();
				j ++;
			}
		}
		waiting = false;
	}
}
