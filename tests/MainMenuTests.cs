/*
 * Checks the main menu, its sub-menus and the player's progress by clicking buttons by name or
 * calling SceneMainMenu and settings singletons directly. The tests then read back texts,
 * PlayerPrefs, coins and unlocked sets. Loading the scene again acts as a new visit, which is how
 * the coin reminder and stored volumes are checked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu and the player's progress (issues 2 and 5).</summary>
public class MainMenuTests : GameTest
{
	[Fact]
	public void TheMainMenuOpensAndRuns ()
	{
		Load ("Main Menu");
		// After 3 s the music plays at its 0.3 default, the logo is gone and the ad flag is on.
		Wait (3);
		Assert.True (AudioSystem.instance.music.isPlaying);
		Assert.Equal (0.3f, AudioSystem.instance.music.volume);
		Assert.Contains ("Log In", Texts ());
		Assert.False (SceneMainMenu.instance.LogoContainer.activeSelf);
		Assert.True (SceneMainMenu.instance.ContainerAnimator.GetBool ("adReady"));
	}

	[Fact]
	public void TheMenusOpenAndQuitAsksFirst ()
	{
		Load ("Main Menu");
		Click ("Goodies");
		Assert.True (SceneMainMenu.instance.GoodiesContainer.activeSelf);
		Assert.Equal (2, SceneMainMenu.instance.ContainerAnimator.GetInteger ("transition"));
		Click ("Stats");
		Assert.True (SceneMainMenu.instance.StatsContainer.activeSelf);
		Click ("Back");
		Assert.True (SceneMainMenu.instance.ContainerAnimator.GetBool ("mainMenu"));
		Click ("Settings");
		Click ("Credits");
		Assert.True (SceneMainMenu.instance.CreditsContainer.activeSelf);

		// Quit asks first: the left button cancels and the right one quits. Click requires an
		// active, interactable button, so half a second passes before Quit is used again.
		Click ("Quit");
		Assert.Equal ("Quit", Dialog ());
		Click ("leftButton");
		Assert.False (Engine.QuitRequested);
		Wait (0.5f);
		Click ("Quit");
		Click ("rightButton");
		Assert.True (Engine.QuitRequested);
	}

	[Fact]
	public void CoinCountersFollowTheCoinsAndUnspentCoinsNag ()
	{
		Load ("Main Menu");
		CoinSystem.instance.Add (5);
		Assert.Equal ("5", Find ("coinText").GetComponent<Text> ().text);
		// Unspent coins nag on the next visit only once: the reminder count becomes 1, and the
		// visit after shows no message.
		Load ("Main Menu");
		Assert.Contains ("You have unspent Coins", Texts ());
		Assert.True (Find ("Goodies").GetComponent<GoodiesButton> ().Bounce.enabled);
		Assert.Equal (1, GameSettings.instance.GoodiesReminder);
		Load ("Main Menu");
		Assert.DoesNotContain ("You have unspent Coins", Texts ());
	}

	[Fact]
	public void ColorSetsAreChosenAndBought ()
	{
		Load ("Main Menu");
		SceneMainMenu.instance.ColorsSets ();
		Engine.Frame ();
		SceneMainMenu.instance.ColorsSets ();
		Engine.Frame ();
		// There are fourteen color set buttons, and in twenty draws the current set's random color
		// only comes from its first four colors.
		Assert.Equal (14, SceneMainMenu.instance.ColorSetsContainer.transform.Find ("buttonsContainer").childCount);
		for (int i = 0; i < 20; i++)
			Assert.Contains (ColorSets.CurrentSet.RandomColor, ColorSets.CurrentSet.Colors.Take (4));
		Click ("Set_1");
		Assert.Contains ("Not Enough coins.", Texts ());
		Click ("Set_12");
		Assert.Contains ("Find a way to unlock this color set.\nMaybe unlock a secret achievement...", Texts ());

		// With 3 coins, Set_1 (Light Pastel) costs one coin, is unlocked and becomes the chosen
		// style, which the next board uses.
		CoinSystem.instance.Coins = 3;
		Click ("Set_1");
		Assert.Equal ("Unlock Color Set", Dialog ());
		Click ("rightButton");
		Assert.Equal (2, CoinSystem.instance.Coins);
		Assert.True (ColorSets.GetSet ("Light Pastel").IsUnlocked);
		Assert.Equal ("Light Pastel", GameSettings.instance.ColorsStyle);

		StartBoard ("Game Board Time Attack", 0);
		Assert.Equal ("Light Pastel", Grid.instance.CurrentColorsSet.Name);
	}

	[Fact]
	public void AchievementsAreReachedListedAndUnlocked ()
	{
		Load ("Main Menu");
		// Within 2.5 s the counters set here are picked up: achievement 1 is reached, the ac21
		// popup shows and the Spooky tile set unlocks.
		PlayerPrefs.SetInt ("TotalGames", 1);
		PlayerPrefs.SetInt ("HitMeBaby", 100);
		Wait (2.5f);
		Assert.True (AchievementsSets.AllAchievements [1].Achieved);
		Assert.NotNull (Find ("Achievement ac21"));
		Assert.True (TileSets.GetSet ("Spooky").IsUnlocked);

		SceneMainMenu.instance.AchievementsMenu ();
		Engine.Frame ();
		SceneMainMenu.instance.AchievementsMenu ();
		Engine.Frame ();
		Assert.Equal (34, SceneMainMenu.instance.AchievementsContainer.transform.Find ("buttonsContainer").childCount);
		// Two clicks on a reached achievement unlock it and pay one coin, while an achievement
		// that is not reached stays locked.
		Click ("Achieve_1");
		Click ("Achieve_1");
		Assert.True (AchievementsSets.AllAchievements [1].IsUnlocked);
		Assert.Equal (1, CoinSystem.instance.Coins);
		Click ("Achieve_2");
		Assert.False (AchievementsSets.AllAchievements [2].IsUnlocked);
	}

	[Fact]
	public void RecurringAchievementsPayEachTimeTheirCounterReachesTheGoal ()
	{
		Load ("Main Menu");
		// 99 plus one game reaches the goal of 100, so four coins are paid and the counter starts
		// again at 0.
		PlayerPrefs.SetInt ("acGames", 99);
		GameSettings.instance.IncremetTotalGames ();
		GameSettings.instance.CheckRcurringAchievements ("games");
		Assert.Equal (4, CoinSystem.instance.Coins);
		Assert.Equal (0, PlayerPrefs.GetInt ("acGames"));
		Assert.Contains ("100 Games Played", Texts ());
	}

	[Fact]
	public void HitMeBabyCountsTapsToAHundred ()
	{
		Load ("Main Menu");
		for (int i = 0; i < 100; i++)
			SceneMainMenu.instance.HitMeBaby ();
		Assert.Equal ("100", SceneMainMenu.instance.SecretText.text);
		Assert.Equal (100, PlayerPrefs.GetInt ("HitMeBaby"));
	}

	[Fact]
	public void TheTesterButtonsChangeTheProgress ()
	{
		Load ("Main Menu");
		Assert.False (SceneMainMenu.instance.DebugButtonsContainer.activeSelf);
		// The tester buttons exist only with Scenes.Debug set, so the scene is loaded again after
		// setting it.
		Scenes.Debug = true;
		Load ("Main Menu");
		DebugButtonsMainScreen debug = Get<DebugButtonsMainScreen> ();
		debug.AddCoins (5);
		debug.SubCoins (2);
		Assert.Equal (3, CoinSystem.instance.Coins);
		debug.PassTutorial ();
		Assert.False (GameSettings.instance.PlayTutorial);
		debug.TestPatterns ();
		Assert.Equal (Color.green, Find ("Test Patterns").GetComponent<Image> ().color);
		debug.ach = 2;
		debug.PassAch ();
		debug.CheckAch ();
		Assert.True (AchievementsSets.AllAchievements [2].Achieved);
		debug.TestAch ();
		Assert.NotNull (Find ("Achievement ac2"));

		ColorSets.GetSet ("Neon").Unlock ();
		debug.ResetColorSetsUnlock ();
		Assert.Equal (0, ColorSets.CountUnlocked);
		debug.ResetStats ();
		Assert.Equal (0, PlayerPrefs.GetInt ("TotalGames"));
		// After ResetAll and one frame, the achievement, coins and tutorial flag read as for a new
		// player.
		debug.ResetAll ();
		Engine.Frame ();
		Assert.False (AchievementsSets.AllAchievements [2].IsUnlocked);
		Assert.Equal (0, CoinSystem.instance.Coins);
		Assert.True (GameSettings.instance.PlayTutorial);
	}

	[Fact]
	public void TheAudioSystemKeepsItsVolumes ()
	{
		Load ("Main Menu");
		AudioSystem.instance.MusicVolume = 0.5f;
		// A volume of 2 is not kept: the 0.5 set before stays, and it is still there after the
		// scene loads again.
		AudioSystem.instance.MusicVolume = 2f;
		AudioSystem.instance.AudioVolume = 0.2f;
		AudioSystem.instance.clickButton ();
		Assert.Equal (0.5f, AudioSystem.instance.music.volume);
		Assert.Equal (0.2f, AudioSystem.instance.click.volume);
		Assert.True (AudioSystem.instance.click.isPlaying);
		Load ("Main Menu");
		Assert.Equal (0.5f, AudioSystem.instance.music.volume);
	}
}
