using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host example does, for a new player (fresh preferences and saves), and
/// plays it through the scenes' own objects. A test fails on any exception a callback logged.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly string folder = Path.Combine (Path.GetTempPath (), "matchit-" + Guid.NewGuid ().ToString ("N"));

	protected GameTest ()
	{
		Directory.CreateDirectory (folder);
		Engine.Reset ();
		PlayerPrefs.FilePath = Path.Combine (folder, "prefs.txt");
		SavedGameClient.Folder = Path.Combine (folder, "saves");
		// The catalogs are built once a process: back to what a new player has.
		foreach (TileSet t in TileSets.AllSets)
			t.IsUnlocked = t.Name == "Outline";
		foreach (ColorSet c in ColorSets.AllSets)
			c.IsUnlocked = c.Name == "Default";
		foreach (GameAchievement a in AchievementsSets.AllAchievements)
			a.IsUnlocked = a.Achieved = false;
		PlayGamesPlatform play = PlayGamesPlatform.Instance;
		play.SignOut ();
		play.RefuseSignIn = false;
		play.UnlockedAchievements.Clear ();
		play.Scores.Clear ();
		play.RealTime.LeaveRoom ();
		play.RealTime.Sent.Clear ();
		AdRequest.NoFill = false;
		UnityEngine.Random.InitState (11);
		Scenes.Register (false);
	}

	public void Dispose ()
	{
		Directory.Delete (folder, true);
		Assert.True (Engine.Errors.Count == 0, string.Join ("\n", Engine.Errors));
	}

	protected static void Load (string scene)
	{
		Engine.LoadNow (scene);
		Engine.Frame ();
	}

	protected static void Wait (float seconds)
	{
		Engine.Run (seconds);
	}

	protected static GameObject Find (string name)
	{
		return Engine.SceneObjects.LastOrDefault (o => o.name == name && o.activeInHierarchy);
	}

	protected static T Get<T> () where T : Component
	{
		return Engine.SceneObjects.Select (o => o.GetComponent<T> ()).LastOrDefault (c => c != null);
	}

	protected static void Click (string name)
	{
		Button button = Find (name).GetComponent<Button> ();
		Assert.True (button.isActiveAndEnabled && button.interactable, name);
		button.onClick.Invoke ();
		Engine.Frame ();
	}

	protected static void Tap (GameObject o)
	{
		Input.SimulateTouch (o.transform.position);
		Engine.Frame ();
	}

	protected static List<string> Texts ()
	{
		return Engine.SceneObjects.Where (o => o.activeInHierarchy).Select (o => o.GetComponent<Text> ())
			.Where (t => t != null && t.isActiveAndEnabled).Select (t => t.text).ToList ();
	}

	protected static string Dialog ()
	{
		GameObject d = Find ("Tutorial Dialog") ?? Find ("General Dialog");
		return d == null ? null : d.transform.Find ("title").GetComponent<Text> ().text;
	}

	/// <summary>The tiles still to take that match the selector, as the player sees them.</summary>
	protected static List<GridTile> RightTiles ()
	{
		Selector s = Selector.instance;
		return Engine.SceneObjects.Where (o => o.activeInHierarchy).Select (o => o.GetComponent<GridTile> ())
			.Where (t => t != null && t.TileBoxCollider.enabled && t.ID != -1)
			.Where (t => s.WhichRound == GameConsts.RoundSelectorPattern ? s.Pattern [t.ID]
				: (s.Color == "" || t.Color == s.Color) && (s.Shape == "" || t.Shape == s.Shape)).ToList ();
	}

	protected static GridTile WrongTile ()
	{
		List<GridTile> right = RightTiles ();
		return Engine.SceneObjects.Where (o => o.activeInHierarchy).Select (o => o.GetComponent<GridTile> ())
			.First (t => t != null && t.TileBoxCollider.enabled && t.ID != -1 && !right.Contains (t));
	}

	/// <summary>Takes the selector's tiles one by one until the round is cleared.</summary>
	protected static void ClearRound ()
	{
		while (Selector.instance.IsReady && Grid.instance.IsReady && Selector.instance.Tries > 0)
			Tap (RightTiles ().First ().gameObject);
	}

	/// <summary>Clears a round, then lets the game timer run out while the next round is on.</summary>
	protected static void RunOutTheGameTimer ()
	{
		ClearRound ();
		Wait (0.5f);
		TotalTimer.instance.remainingTime = 0.1f;
		Wait (0.2f);
	}

	/// <summary>A new player who has had the tutorial starts a game on the board scene.</summary>
	protected static void StartBoard (string scene, int level)
	{
		PlayerPrefs.SetInt ("showTutorial", 0);
		PlayerPrefs.SetInt ("showComboTutorial", 0);
		Load (scene);
		if (scene.EndsWith ("Survival"))
			Get<SurvivalMenu> ().Play (level);
		else
			Get<TimeAttackMenu> ().Play (level);
		Wait (3.5f);
	}
}
