/*
 * Tests the game's tutorial with xUnit, driving it through helpers inherited from GameTest that
 * load scenes, click dialog buttons, wait and clear rounds. StartTutorial is the shared entry: it
 * accepts the first-game prompt and checks that the Time Attack board loads. The tests cover
 * declining the prompt, running every stage to the end, a stage-3 try that times out, skipping
 * back to the menu, and the combo help on two boards. They assert on scene names, dialog text,
 * PlayerPrefs counters and GameSettings flags.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The tutorial, from the first-game prompt to the end (issue 4).</summary>
public class TutorialTests : GameTest
{
	/// <summary>
	/// After Play, the first-game dialog must already be showing; one Engine.Frame is advanced
	/// before the scene name is checked.
	/// </summary>
	static void StartTutorial ()
	{
		Load ("Main Menu");
		SceneMainMenu.instance.Play ();
		Assert.Equal ("1st Game", Dialog ());
		Click ("rightButton");
		Engine.Frame ();
		Assert.Equal ("Game Board Time Attack", Engine.LoadedScene);
		Wait (0.5f);
	}

	[Fact]
	public void NoToTheFirstGamePromptOpensTheModeMenu ()
	{
		Load ("Main Menu");
		SceneMainMenu.instance.Play ();
		Click ("leftButton");
		Assert.False (GameSettings.instance.PlayTutorial);
		Assert.True (SceneMainMenu.instance.GameModeContainer.activeSelf);
		Assert.Equal (1, SceneMainMenu.instance.ContainerAnimator.GetInteger ("transition"));
	}

	[Fact]
	public void TheTutorialRunsThroughEveryStage ()
	{
		StartTutorial ();
		Assert.True (TutorialController.instance.enabled && !TimeAttackController.instance.enabled);
		List<string> titles = new List<string> ();
		bool missed = false;
		// Each pass dismisses a dialog, makes the one deliberate wrong tap in stage 3, or clears a
		// round, until Main Menu is loaded again.
		while (Engine.LoadedScene != "Main Menu") {
			if (GameControls.DialogShowing) {
				titles.Add (Dialog ());
				Click ("rightButton");
				if (titles.Last () == "Good Luck!")
					Wait (1);
			} else if (!missed && GameControls.TutorialStage == 3) {
				// The missed flag allows only a single wrong tap.
				missed = true;
				Tap (WrongTile ().gameObject);
			} else {
				ClearRound ();
			}
			Wait (0.5f);
		}
		// Empty entries are dialogs for which Dialog() returned an empty title.
		Assert.Equal (new[] { "Welcome to Match It!", "The Grid", "The Selector", "Standard Rounds", "Let's try again!", "", "Bonus Rounds",
			"", "Touch All", "", "Touch Sequence", "Touch Sequence", "", "Touch Pattern", "Awesome!", "Good Luck!" }, titles);
		// One run means one recorded tutorial, one pass and 2 coins.
		Assert.Equal (1, PlayerPrefs.GetInt ("totalTutorial"));
		Assert.Equal (1, PlayerPrefs.GetInt ("tutorialPassed"));
		Assert.Equal (2, PlayerPrefs.GetInt ("Coins"));
		Assert.False (GameSettings.instance.PlayTutorial);
	}

	[Fact]
	public void ATryThatRunsOutOfTimeIsDealtAgain ()
	{
		StartTutorial ();
		// Clicks until stage 3 is reached with no dialog open.
		while (GameControls.TutorialStage < 3 || GameControls.DialogShowing) {
			Click ("rightButton");
			Wait (0.5f);
		}
		// Records each tile's colour plus shape, so the later comparison can tell whether the grid
		// was dealt again.
		string[] before = Grid.instance.tiles.Select (t => t.GetComponent<GridTile> ().Color + t.GetComponent<GridTile> ().Shape).ToArray ();
		// Waiting 0.1 s past the remaining time lets the selector timer run out.
		Wait (SelectorTimer.instance.RemainingTime + 0.1f);
		Assert.NotEqual (before, Grid.instance.tiles.Select (t => t.GetComponent<GridTile> ().Color + t.GetComponent<GridTile> ().Shape));
		Assert.True (GameControls.TutorialInteract && Selector.instance.IsReady);
		ClearRound ();
		Wait (0.5f);
		Assert.Equal (4, GameControls.TutorialStage);
	}

	[Fact]
	public void SkipReturnsToTheMainMenu ()
	{
		StartTutorial ();
		Click ("rightButton");
		Wait (0.5f);
		Click ("leftButton");
		Wait (0.5f);
		Assert.Equal ("No Tutorial?", Dialog ());
		Click ("rightButton");
		Wait (1);
		Assert.Equal ("Main Menu", Engine.LoadedScene);
		Assert.Equal (0, PlayerPrefs.GetInt ("totalTutorial"));
		Assert.False (GameSettings.instance.PlayTutorial);
	}

	[Theory]
	[InlineData ("Game Board Time Attack")]
	[InlineData ("Game Board Survival")]
	public void TheComboHelpShowsOnceAfterThreeCombos (string board)
	{
		StartBoard (board, 1);
		GameSettings.instance.PlayComboTutorial = true;
		// Clears rounds until three combos are counted.
		while (GameSettings.instance.TotalCombo < 3) {
			ClearRound ();
			Wait (0.5f);
		}
		List<string> titles = new List<string> ();
		float time = SelectorTimer.instance.RemainingTime;
		int lives = GameControls.SurvivalLives;
		// Four pages are read, one for each HelpComboMessages entry.
		for (int i = 0; i < 4; i++) {
			// The player reads: the round, its timer and the lives wait.
			Wait (5);
			Assert.Empty (RightTiles ());
			Assert.Equal (time, SelectorTimer.instance.RemainingTime);
			Assert.Equal (lives, GameControls.SurvivalLives);
			// The pause is checked only when a TotalTimer instance exists.
			if (TotalTimer.instance != null)
				Assert.True (TotalTimer.instance.IsPaused);
			titles.Add (Find ("Tutorial Dialog").transform.Find ("content").GetComponent<UnityEngine.UI.Text> ().text);
			Click ("rightButton");
			Wait (0.5f);
		}
		// Each recorded text must equal index 2 of its message entry.
		Assert.Equal (GameMessages.instance.HelpComboMessages.Select (m => m [2]), titles);
		Assert.False (GameSettings.instance.PlayComboTutorial);
		// After the help closes, tapping a right tile must lower Tries by one.
		int tries = Selector.instance.Tries;
		Tap (RightTiles ().First ().gameObject);
		Assert.Equal (tries - 1, Selector.instance.Tries);
	}
}
