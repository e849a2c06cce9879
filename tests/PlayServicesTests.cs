/*
 * Exercises sign-in, achievement and leaderboard reports, cloud saves and banner ads through the
 * Play Games and ads clients, whose state the GameTest constructor clears before each test. Flags
 * such as RefuseSignIn and NoFill drive the failing cases.
 */
using System.Reflection;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>Sign-in, leaderboards, achievement reports, cloud saves and ads (issue 6).</summary>
public class PlayServicesTests : GameTest
{
	static PlayGamesPlatform Play { get { return PlayGamesPlatform.Instance; } }

	[Fact]
	public void SignInAndOutFromTheMainMenu ()
	{
		Load ("Main Menu");
		Click ("Login");
		Assert.True (Social.localUser.authenticated && GameSettings.instance.IsLoggedIn);
		Assert.Equal ("Log Out", SceneMainMenu.instance.LoginText.text);
		Assert.Same (SceneMainMenu.instance.LoggedOnIcon, SceneMainMenu.instance.LoginImage.sprite);

		// After a sign-out on the platform alone, loading the main menu signs in again.
		Play.SignOut ();
		Load ("Main Menu");
		Assert.True (Social.localUser.authenticated);

		Click ("Login");
		Assert.Equal ("Log Off", Dialog ());
		Click ("rightButton");
		Assert.False (Social.localUser.authenticated || GameSettings.instance.IsLoggedIn);
		Assert.Equal ("Log In", SceneMainMenu.instance.LoginText.text);

		// A refused sign-in shows the failure text and leaves the login button usable.
		Play.RefuseSignIn = true;
		Wait (0.5f);
		Click ("Login");
		Assert.Contains ("Authentication failed!", Texts ());
		Assert.True (SceneMainMenu.instance.PlayServicesLoginButton.interactable);
	}

	[Fact]
	public void AchievementsAndScoresAreReported ()
	{
		Load ("Main Menu");
		SceneMainMenu.instance.PlayAchievements ();
		Assert.True (Social.localUser.authenticated);
		GameAchievement first = AchievementsSets.AllAchievements [1];
		PlayerPrefs.SetInt ("TotalGames", 1);
		GameSettings.instance.CheckAchievements ();
		Assert.True (Play.GetAchievement (first.SocialID).IsUnlocked);
		Assert.Equal (1, first.IsPlayUnlocked);

		// Level 3 is Hard, so the final score and high combo go to the Hard leaderboards.
		StartBoard ("Game Board Time Attack", 3);
		RunOutTheGameTimer ();
		ClearRound ();
		Wait (0.5f);
		Assert.Equal (GameControls.GameScore, Play.Scores [GameSettings.instance.LeaderboardID ["Hard"]]);
		Assert.Equal (PlayerPrefs.GetInt ("High Combo Hard"), Play.Scores [GameSettings.instance.LeaderboardID ["Combo Hard"]]);
	}

	[Fact]
	public void ProgressIsSavedAndRestored ()
	{
		Load ("Main Menu");
		// The save dialog opens first and the values change before it is confirmed, so the save
		// holds the changed state; local prefs and unlocks are then cleared so only the restore
		// can bring them back.
		SceneMainMenu.instance.SaveGame ();
		Assert.Equal ("Save Progress", Dialog ());
		CoinSystem.instance.Coins = 7;
		ColorSets.GetSet ("Neon").Unlock ();
		PlayerPrefs.SetInt ("High Score Easy", 321);
		AchievementsSets.AllAchievements [0].Unlock ();
		Click ("rightButton");

		PlayerPrefs.DeleteAll ();
		ColorSets.GetSet ("Neon").IsUnlocked = false;
		AchievementsSets.AllAchievements [0].IsUnlocked = false;
		Wait (0.5f);
		SceneMainMenu.instance.LoadGame ();
		Click ("rightButton");
		// Eight coins come back, one more than the 7 assigned before the achievement unlock.
		Assert.Equal (8, CoinSystem.instance.Coins);
		Assert.Equal ("8", Find ("coinText").GetComponent<UnityEngine.UI.Text> ().text);
		Assert.True (ColorSets.GetSet ("Neon").IsUnlocked && AchievementsSets.AllAchievements [0].IsUnlocked);
		Assert.Equal (321, PlayerPrefs.GetInt ("High Score Easy"));
	}

	[Fact]
	public void AdsShowTheMenuAndGoAwayWhenLeaving ()
	{
		// Even with no ad fill the menu is marked ad-ready.
		AdRequest.NoFill = true;
		Load ("Main Menu");
		Assert.True (SceneMainMenu.instance.ContainerAnimator.GetBool ("adReady"));
		AdRequest.NoFill = false;
		Load ("Main Menu");

		PlayerPrefs.SetInt ("showTutorial", 0);
		SceneMainMenu.instance.Play ();
		Assert.True (SceneMainMenu.instance.GameModeContainer.activeSelf);
		// The current banner is read from GameSettings' private static banner field.
		FieldInfo banner = typeof(GameSettings).GetField ("banner", BindingFlags.NonPublic | BindingFlags.Static);
		BannerView shown = (BannerView)banner.GetValue (null);
		Assert.True (shown.Loaded);
		// Choosing Survival destroys the menu banner, and the board scene loads its own a frame
		// later.
		Click ("Survival");
		Assert.True (shown.Destroyed);
		Engine.Frame ();
		BannerView board = (BannerView)banner.GetValue (null);
		Assert.True (board.Loaded);

		// The level menu's Main Menu leaves the board's banner to the main menu, which takes it away.
		Click ("Main Menu");
		Assert.True (board.Destroyed);
		Assert.True (((BannerView)banner.GetValue (null)).Loaded);
	}
}
