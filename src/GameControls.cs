using UnityEngine;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.Multiplayer;

/// <summary>
/// State of the game in play, shared by every scene, and the rules of a touch on the board.
/// ResetControlls clears it at each scene start.
/// </summary>
public static class GameControls
{
	public enum GameModes { TimeAttack, Survival, Tutorial, MultiPlayer }

	public static GameModes GameMode;
	public static bool MultiPlayer;
	public static List<GameObject> SceneObjects = new List<GameObject> ();

	public static bool Ready;
	public static bool GameOver;
	public static bool DialogShowing;
	public static bool PatternTesting;
	public static bool PerfectGame = true;

	public static bool Tutorial;
	public static bool TutorialInteract;
	public static int TutorialStage;
	/// <summary>
	/// The standard round a failed tutorial try is played again with.
	/// </summary>
	public static int TutorialStandardRound = GameConsts.RoundStandardColorShape;

	public static int CorrectHits;
	public static int SurvivalLives;
	public static float OverTime;
	public static int GameScore;
	public static int MaxCombo;

	// Multiplayer
	public static int MPCurrentRound;
	public static bool MPReady;
	public static Dictionary<string, float> LastPing = new Dictionary<string, float> ();
	public static float NextPing;
	public static float PingInterval = 2f;
	public static float PingTimeOut = 10f;

	/// <summary>
	/// PatternTesting and SceneObjects are set by the scene before this runs and are kept.
	/// </summary>
	public static void ResetControlls ()
	{
		GameOver = false;
		Ready = false;
		DialogShowing = false;
		PerfectGame = true;
		Tutorial = false;
		TutorialInteract = false;
		TutorialStage = 0;
		TutorialStandardRound = GameConsts.RoundStandardColorShape;
		CorrectHits = 0;
		SurvivalLives = 0;
		OverTime = 0;
		GameScore = 0;
		MaxCombo = 0;
		MultiPlayer = false;
		MPCurrentRound = 0;
		MPReady = false;
		LastPing.Clear ();
		NextPing = 0;

		// Single-game recurring achievements count each game from zero.
		foreach (RecurringAchievement[] list in AchievementsSets.AllRecurringAchievements.Values)
			foreach (RecurringAchievement a in list)
				if (a.IsSingleGame)
					PlayerPrefs.SetInt (a.Preference, 0);
	}

	public static void ActivateObjects (bool active, List<GameObject> objects)
	{
		foreach (GameObject o in objects)
			o.SetActive (active);
	}

	public static void StartTimeAttackGame (List<GameObject> sceneObjects)
	{
		StartGame ();
	}

	public static void StartSurvivalGame (List<GameObject> sceneObjects)
	{
		StartGame ();
	}

	/// <summary>
	/// The match starts at the first round the host sent; every opponent counts as alive now.
	/// </summary>
	public static void StartMultiPlayerGame ()
	{
		MPCurrentRound = 0;
		LastPing.Clear ();
		foreach (Participant p in MPManager.Instance.GetPlayers ())
			if (p.ParticipantId != MPManager.Instance.MyParticipantId)
				LastPing [p.ParticipantId] = Time.time;
		NextPing = Time.time + PingInterval;
		StartGame ();
	}

	static void StartGame ()
	{
		PerfectGame = true;
		// The pools are sized for the level chosen for this game, which the lobby or the level menu
		// may have changed since the scene loaded.
		Grid.instance.initTilePool ();
		SelectorPattern.instance.initTilePool ();
		// The scene's controller builds the board once the countdown sets Ready.
		GameMessages.instance.showCountDown ();
	}

	/// <summary>
	/// The tutorial runs on the Time Attack board: its controller takes over from the Time Attack
	/// one and leads the player through the stages with dialogs.
	/// </summary>
	public static void StartTutorial (List<GameObject> sceneObjects)
	{
		GameMode = GameModes.Tutorial;
		Tutorial = true;
		TutorialStage = 0;
		TutorialInteract = false;
		DialogShowing = false;
		TimeAttackController.instance.enabled = false;
		TutorialController.instance.enabled = true;
		GameMessages.instance.tutorialScoreContainer.SetActive (true);
		GameMessages.instance.tutorialScore.text = "0";
	}

	public static void MPPlayerLeftGame (string participantId)
	{
		MPRemoveDeadPlayer (participantId);
	}

	/// <summary>
	/// A player who is gone leaves the players list, with its place in DonePlayers, so that game
	/// over waits only for those still in the match.
	/// </summary>
	public static void MPRemoveDeadPlayer (string participantId)
	{
		MPManager mp = MPManager.Instance;
		LastPing.Remove (participantId);
		int pos = mp.Players == null ? -1 : mp.Players.FindIndex (p => p.ParticipantId == participantId);
		if (pos >= 0) {
			mp.Players.RemoveAt (pos);
			List<bool> done = new List<bool> (mp.DonePlayers);
			done.RemoveAt (pos);
			done.Add (false);
			mp.DonePlayers = done.ToArray ();
		}
		if (MPScore.instance != null)
			MPScore.instance.RemovePlayer (participantId);
		// The result may have waited only for this player.
		if (LastPing.Count > 0 && UIMPGameOver.instance != null && UIMPGameOver.instance.Waiting.activeSelf
			&& mp.AllSame (mp.DonePlayers, true))
			UIMPGameOver.instance.UpdateScores ();
	}

	public static void HandleTouch (Transform touched)
	{
		HandleTouch (touched, false);
	}

	/// <summary>
	/// A touch on a tile. It is right when the tile matches the selector: its colour and/or shape,
	/// the pattern cell of its ID in pattern rounds, the shown tile in sequence rounds. sequence
	/// marks the touches that a fired combo makes in a sequence round, which are right by choice.
	/// </summary>
	public static void HandleTouch (Transform touched, bool sequence)
	{
		if (touched == null)
			return;
		GridTile tile = touched.GetComponent<GridTile> ();
		// A tile taken in this round has no ID left; a new grid gives every tile its ID back.
		if (tile == null || (tile.Touched && tile.ID == -1) || GameOver || !Selector.instance.IsReady)
			return;

		Selector selector = Selector.instance;
		int round = selector.WhichRound;
		bool right;
		if (round == GameConsts.RoundSelectorPattern) {
			right = tile.ID >= 0 && tile.ID < selector.Pattern.Length && selector.Pattern [tile.ID];
		} else {
			right = sequence || ((selector.Color == string.Empty || tile.Color == selector.Color)
				&& (selector.Shape == string.Empty || tile.Shape == selector.Shape));
		}

		if (right) {
			rightTouch (tile, round);
		} else {
			wrongTouch (tile);
		}
	}

	static void rightTouch (GridTile tile, int round)
	{
		Selector selector = Selector.instance;
		LevelSettings level = DifficultySettings.CurrentLevel;

		tile.Touched = true;
		tile.ID = -1;
		tile.TileBoxCollider.enabled = false;
		tile.TileAnimator.Play ("Correct");
		CorrectHits++;
		AudioSystem.instance.PlayTileAudio (AudioSystem.instance.correctTile, CorrectHits);

		// Points: level, tile set, colour set and round multipliers, raised by the combo streak.
		// A match's round brings its own sets.
		TileSet tileSet = MultiPlayer ? GameSettings.instance.CurrentMPround.TileSet : Grid.instance.CurrentTileSet;
		ColorSet colorSet = MultiPlayer ? GameSettings.instance.CurrentMPround.ColorSet : Grid.instance.CurrentColorsSet;
		float multiplier = level.ScoreMultiplier * tileSet.DifficultyMultiplier
			* colorSet.DifficultyMultiplier * DifficultySettings.RoundMultiplier [round];
		if (!MultiPlayer && Combo.instance != null)
			multiplier *= 1 + Combo.instance.ConsecutiveCombo * level.ComboIncrementalMultiplier;
		int points = Mathf.RoundToInt (10 * multiplier);

		GameScore += points;
		GameSettings.instance.IncremetTotalCorrectTiles (1);
		GameSettings.instance.IncremetTotalPoints (points);
		GameSettings.instance.CheckRcurringAchievements ("points");
		if (MultiPlayer) {
			MPManager.Instance.BroadCastIncrementMyScore (points);
			MPScore.instance.AddScore (MPManager.Instance.MyParticipantId, points);
		} else if (Tutorial) {
			GameMessages.instance.tutorialScore.text = GameScore.ToString ();
		}

		selector.Tries--;
		if (round != GameConsts.RoundSelectorAll)
			selector.setText (selector.Tries);
		if (selector.Tries > 0) {
			if (round == GameConsts.RoundSelectorSequence)
				selector.setSequenceSelector ();
			return;
		}
		roundCleared (round);
	}

	static void roundCleared (int round)
	{
		LevelSettings level = DifficultySettings.CurrentLevel;

		SelectorTimer.instance.Pause ();
		AudioSystem.instance.PlayAudio (AudioSystem.instance.correctRound);
		GameSettings.instance.IncremetTotalCorrectRounds (1);
		if (round == GameConsts.RoundSelectorSequence)
			GameSettings.instance.IncremetTotalCorrectSequenceRounds (1);
		GameSettings.instance.CheckRcurringAchievements ("rounds");

		if (Tutorial) {
			// The dialogs take over again; the standard round of stage 3 moves the stage on itself,
			// the others were moved on when the try began.
			TutorialInteract = false;
			if (TutorialStage == 3)
				TutorialStage++;
			return;
		}

		// The faster the round was cleared, the better the combo: master, perfect, then good.
		if (!MultiPlayer) {
			float used = 1 - SelectorTimer.instance.RemainingTime / SelectorTimer.instance.TotalTime;
			string[] combos = { "masterCombo", "perfectCombo", "goodCombo" };
			for (int i = 0; i < combos.Length; i++) {
				if (used <= DifficultySettings.ComboTimeRatios [i]) {
					Combo.instance.fireCombo (combos [i], DifficultySettings.BaseCombo [i] * level.ComboMultiplier);
					float seconds = DifficultySettings.ComboTimeBaseMultiplier [i] * level.ComboTimeLimitMultiplier;
					if (seconds > 0 && TotalTimer.instance != null)
						TotalTimer.instance.addTime (seconds);
					break;
				}
			}
		}
		nextRound ();
	}

	static void wrongTouch (GridTile tile)
	{
		Selector selector = Selector.instance;

		tile.TileAnimator.Play ("Wrong");
		AudioSystem.instance.PlayAudio (AudioSystem.instance.wrongTile);
		GameSettings.instance.IncremetTotalWrongTiles (1);
		PerfectGame = false;

		if (Tutorial) {
			if (selector.OnLightningRound) {
				// A bonus round is tried again from the start.
				Selector.DoNewSelectionCR ();
			} else {
				// Explains the selector kind that was missed and tries that kind again.
				int kind = selector.Color == string.Empty ? 2 : (selector.Shape == string.Empty ? 1 : 0);
				TutorialStandardRound = new int[] { GameConsts.RoundStandardColorShape, GameConsts.RoundStandardColor, GameConsts.RoundStandardShape } [kind];
				GameMessages.instance.showDialog (2, kind);
			}
			return;
		}

		if (!MultiPlayer)
			Combo.instance.fireCombo ("comboBreaker");
		if (GameMode == GameModes.TimeAttack)
			TotalTimer.instance.subtractTime (1f);

		// Bonus rounds end at once on a mistake.
		if (selector.OnLightningRound) {
			SelectorTimer.instance.Pause ();
			AudioSystem.instance.PlayAudio (AudioSystem.instance.wrongRound);
			nextRound ();
		}
	}

	static void nextRound ()
	{
		if (TotalTimer.instance != null && TotalTimer.instance.IsTimeOver) {
			GameOver = true;
			return;
		}
		Selector.DoNewSelection ();
	}
}
