/*
 * Drives Time Attack and Survival boards through the GameTest helpers. Each test starts a level
 * from the board scene's own menu, waits out the 3.5 s start, then taps tiles by screen position,
 * clicks buttons by name and advances the engine clock. Scores, combo, lives and timers are read
 * back from the game's singleton instances and from PlayerPrefs, which start fresh for each test,
 * so counters such as TotalCorrectRounds begin at zero. To force a round type, tests call
 * Grid.initGrid and then Selector.initSelector.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Time Attack and Survival, from the menus to game over (issue 3).</summary>
public class BoardTests : GameTest
{
	[Fact]
	public void TimeAttackStartsFromTheMainMenu ()
	{
		PlayerPrefs.SetInt ("showTutorial", 0);
		Load ("Main Menu");
		// Mode 4 is still locked for a new player, while mode 1 loads the Time Attack board.
		SceneMainMenu.instance.Play (4);
		Assert.Contains ("Locked!", Texts ());
		SceneMainMenu.instance.Play (1);
		// The board scene is in place after one frame, and another frame passes before its level
		// menu is fetched.
		Engine.Frame ();
		Assert.Equal ("Game Board Time Attack", Engine.LoadedScene);
		Engine.Frame ();

		Get<TimeAttackMenu> ().Play (1);
		Engine.Frame ();
		// The countdown shows 3 on its first frame, and waiting 3.5 s takes it past zero so the
		// grid and selector are ready; level 1 fills a 16-tile grid.
		Assert.Contains ("3", Texts ());
		Wait (3.5f);
		Assert.True (Grid.instance.IsReady && Selector.instance.IsReady);
		Assert.Equal (16, Grid.instance.tiles.Count);
		Assert.True (Selector.instance.Tries > 0);
		Assert.True (TotalTimer.instance.RemainingTime < 60 && SelectorTimer.instance.IsCountingDown);
	}

	[Fact]
	public void RightTilesScoreAndClearTheRoundWrongOnesCost ()
	{
		StartBoard ("Game Board Time Attack", 1);
		Selector.instance.newSelection (false);
		int tries = Selector.instance.Tries;
		Tap (RightTiles ().First ().gameObject);
		Assert.True (GameControls.GameScore > 0);
		Assert.Equal (tries - 1, Selector.instance.Tries);
		Assert.True (AudioSystem.instance.correctTile.isPlaying);

		// Clearing the rest of the round counts one correct round and adds to the combo, and the
		// next round is ready within half a second.
		ClearRound ();
		Assert.Equal (1, PlayerPrefs.GetInt ("TotalCorrectRounds"));
		Assert.True (Combo.instance.CurrentCombo > 0);
		Wait (0.5f);
		Assert.True (Selector.instance.IsReady);

		float time = TotalTimer.instance.RemainingTime;
		// A wrong tile resets the combo, takes more than 0.9 s off the game timer and rules out a
		// perfect game.
		Tap (WrongTile ().gameObject);
		Assert.Equal (0, Combo.instance.CurrentCombo);
		Assert.True (TotalTimer.instance.RemainingTime < time - 0.9f);
		Assert.False (GameControls.PerfectGame);
	}

	[Theory]
	[InlineData (GameConsts.RoundStandardColorShape)]
	[InlineData (GameConsts.RoundStandardColor)]
	[InlineData (GameConsts.RoundStandardShape)]
	[InlineData (GameConsts.RoundSelectorAll)]
	[InlineData (GameConsts.RoundSelectorSequence)]
	[InlineData (GameConsts.RoundSelectorPattern)]
	public void EveryRoundTypeCanBeCleared (int round)
	{
		// On a level 2 board the grid is rebuilt and the selector is forced to the given round
		// type, so each listed type is cleared by the same helper.
		StartBoard ("Game Board Time Attack", 2);
		Grid.instance.initGrid ();
		Selector.instance.initSelector (true, round);
		Assert.Equal (round, Selector.instance.WhichRound);
		ClearRound ();
		Assert.Equal (1, PlayerPrefs.GetInt ("TotalCorrectRounds"));
	}

	[Fact]
	public void ABonusRoundEndsOnAMistake ()
	{
		StartBoard ("Game Board Time Attack", 1);
		Grid.instance.initGrid ();
		Selector.instance.initSelector (true, GameConsts.RoundSelectorAll);
		// In a RoundSelectorAll round a wrong tile takes the grid out of play for under half a
		// second, and the round is not counted.
		Tap (WrongTile ().gameObject);
		Assert.False (Grid.instance.IsReady);
		Wait (0.5f);
		Assert.True (Grid.instance.IsReady);
		Assert.Equal (0, PlayerPrefs.GetInt ("TotalCorrectRounds"));
	}

	[Fact]
	public void AFullComboBarLetsTheSelectorClearTheRound ()
	{
		StartBoard ("Game Board Time Attack", 1);
		// Rounds are cleared until the combo bar reaches 100, when the selector body becomes a
		// clickable button; clicking it clears the round, counts one combo fired and empties the
		// bar.
		while (Combo.instance.CurrentCombo < 100) {
			ClearRound ();
			Wait (0.5f);
		}
		Assert.True (Selector.instance.SelectorBody.GetComponent<Button> ().enabled);
		int rounds = PlayerPrefs.GetInt ("TotalCorrectRounds");
		Click ("SelectorBody");
		Assert.Equal (rounds + 1, PlayerPrefs.GetInt ("TotalCorrectRounds"));
		Assert.Equal (1, PlayerPrefs.GetInt ("TotalComboFired"));
		Assert.Equal (0, Combo.instance.CurrentCombo);
	}

	[Theory]
	[InlineData (GameConsts.RoundSelectorAll)]
	[InlineData (GameConsts.RoundSelectorSequence)]
	[InlineData (GameConsts.RoundSelectorPattern)]
	public void TheSelectorClearsABonusRoundAlreadyBegun (int round)
	{
		StartBoard ("Game Board Time Attack", 1);
		Grid.instance.initGrid ();
		Selector.instance.initSelector (true, round);
		Tap (RightTiles ().First ().gameObject);
		// Filling the bar directly after one right tile shows that the selector also finishes a
		// bonus round that is partly taken.
		Combo.instance.fireCombo ("masterCombo", 100);
		Click ("SelectorBody");
		Assert.Equal (1, PlayerPrefs.GetInt ("TotalCorrectRounds"));
		Assert.Equal (0, Combo.instance.CurrentCombo);
	}

	[Fact]
	public void TheLevelPickedOnTheBoardSizesTheGridAndTheLives ()
	{
		// With Difficulty at 0, Survival level 3 gives 36 tiles and three lives, so the fourth
		// heart is hidden; letting the selector timer expire costs one life, 3 to 2.
		PlayerPrefs.SetInt ("Difficulty", 0);
		StartBoard ("Game Board Survival", 3);
		Assert.Equal (36, Grid.instance.tiles.Count);
		Engine.Frame ();
		Assert.Equal (3, GameControls.SurvivalLives);
		Assert.False (Lives.instance.Hearts [3].gameObject.activeSelf);
		Wait (SelectorTimer.instance.RemainingTime + 0.1f);
		Assert.Equal (2, GameControls.SurvivalLives);
		// No level has that name or grid.
		Assert.Equal (0, DifficultySettings.GetLives ("hard"));
		Assert.Equal (0, DifficultySettings.GetLives (7, true));
	}

	[Fact]
	public void SurvivalEndsWhenTheLivesAreGone ()
	{
		StartBoard ("Game Board Survival", 0);
		Selector.instance.newSelection (false);
		Tap (RightTiles ().First ().gameObject);
		Combo.instance.addCombMult ();
		// Level 0 shows 4 lives after one expiry, so it begins with five; the expiry also breaks
		// the combo run from addCombMult and empties the fifth heart.
		Wait (SelectorTimer.instance.RemainingTime + 0.1f);
		Assert.Equal (4, GameControls.SurvivalLives);
		Assert.Equal (0, Combo.instance.ConsecutiveCombo);
		Assert.Equal (0, Lives.instance.Hearts [4].Full.fillAmount);

		Wait (60);
		Assert.True (GameControls.GameOver);
		Assert.NotNull (Find ("GameOverScreen"));
		Assert.Equal ("Noob", UIGameOver.instance.DifficultyText.text);
		Assert.Equal (1, PlayerPrefs.GetInt ("TotalGames"));
		Assert.Equal (GameControls.GameScore, PlayerPrefs.GetInt ("High Score Noob"));
	}

	[Fact]
	public void TimeAttackEndsWhenTheTotalTimerAndThenTheRoundAreOver ()
	{
		StartBoard ("Game Board Time Attack", 1);
		Selector.instance.newSelection (false);
		// Once the game timer is over, the round in play goes on but the played time stops
		// growing; the game only ends when that round is cleared and two frames have passed.
		RunOutTheGameTimer ();
		Assert.True (TotalTimer.instance.IsTimeOver);
		Assert.False (GameControls.GameOver);
		float played = TotalTimer.instance.EffectiveTime;
		Wait (0.5f);
		Assert.Equal (played, TotalTimer.instance.EffectiveTime);

		ClearRound ();
		Engine.Frame ();
		Engine.Frame ();
		Assert.True (GameControls.GameOver);
		Assert.Equal (GameControls.GameScore.ToString (), UIGameOver.instance.ScoreText.text);
		Assert.Equal (GameControls.GameScore, PlayerPrefs.GetInt ("High Score Easy"));
		Assert.Equal (PlayerPrefs.GetInt ("High Combo Easy").ToString (), UIGameOver.instance.HiComboText.text);
	}

	[Fact]
	public void PauseKeepsTheBoardAndItsButtonsAskFirst ()
	{
		StartBoard ("Game Board Survival", 1);
		string[] board = Grid.instance.tiles.Select (t => t.GetComponent<GridTile> ().Color).ToArray ();
		Tap (Find ("Pause Button"));
		Engine.Frame ();
		Assert.False (Grid.instance.gameObject.activeSelf);
		Assert.Equal ("Easy", UIPause.instance.DifficultyText.text);
		Find ("MusicVolume").GetComponent<Slider> ().value = 0.4f;
		Assert.Equal (0.4f, AudioSystem.instance.music.volume);

		Click ("Resume");
		Wait (3.5f);
		Assert.True (SelectorTimer.instance.IsCountingDown);
		Assert.Equal (board, Grid.instance.tiles.Select (t => t.GetComponent<GridTile> ().Color).ToArray ());

		// A pause right after the last tile of a round still brings the next round, at no cost.
		int lives = GameControls.SurvivalLives;
		ClearRound ();
		Tap (Find ("Pause Button"));
		Click ("Resume");
		Wait (3.5f);
		Assert.True (Grid.instance.IsReady && Selector.instance.Tries > 0);
		Assert.Equal (lives, GameControls.SurvivalLives);

		// Restart and Main Menu each open a dialog whose right button confirms; Restart empties
		// the score and brings back the Survival level menu.
		Tap (Find ("Pause Button"));
		Click ("Restart");
		Assert.Equal ("Restart", Dialog ());
		Click ("rightButton");
		Assert.Equal (0, GameControls.GameScore);
		Assert.True (Find ("Survival Menu") != null);

		Get<SurvivalMenu> ().Play (1);
		Wait (3.5f);
		Tap (Find ("Pause Button"));
		Click ("Main Menu");
		Click ("rightButton");
		Assert.Equal ("Main Menu", Engine.LoadedScene);
		// Survival has no game timer whose time could be added.
		Assert.False (PlayerPrefs.HasKey ("TotalPlayTime"));
	}

	[Fact]
	public void EscapeReturnsToTheMainMenu ()
	{
		StartBoard ("Game Board Time Attack", 0);
		Input.SimulateKey (KeyCode.Escape);
		Engine.Frame ();
		Assert.Equal ("Main Menu", Engine.LoadedScene);
	}
}
