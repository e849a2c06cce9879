/*
 * Keeps the player's settings, counters and progress in PlayerPrefs and is the gateway to Google
 * Play Games, saved games and AdMob for the other scripts. Awake fills first-run defaults,
 * activates the Play Games platform and registers the invitation callback. An accepted invitation
 * waits in the static pendingInvitation until Update sees an active multiplayer lobby. Counters
 * raised during play feed the checks in CheckAchievements and CheckRcurringAchievements.
 * SaveToCloud writes every key from progressKeys as tab-separated text, and LoadFromCloud parses
 * it back and refreshes the unlocked flags of the sets and achievements held in memory. Banner and
 * interstitial are static, so DestroyAds is called before loading another scene.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GoogleMobileAds.Api;
using MatchItGame;

/// <summary>
/// One in each scene: the player's settings and progress (kept in PlayerPrefs), achievements,
/// multiplayer settings and rounds, sign-in, cloud saves and ads.
/// </summary>
public class GameSettings : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so the most recently awakened object is the one other scripts reach through
	/// GameSettings.instance.
	/// </summary>
	public static GameSettings instance;
	public bool DEBUG = false;

	const string BannerAdUnitId = "<BANNER_AD_UNIT_ID>";
	const string InterstitialAdUnitId = "<INTERSTITIAL_AD_UNIT_ID>";
	// Ads outlive the scene that made them, as the plug-in's do: the next scene's DestroyAds takes
	// them away.
	static BannerView banner;
	static InterstitialAd interstitial;

	/// <summary>
	/// An invitation accepted outside the multiplayer lobby, taken up once the lobby is open.
	/// </summary>
	static string pendingInvitation;

	/// <summary>
	/// Fixed at 600 slots, so AddMPRound only accepts indexes 0 to 599; slots stay null until a
	/// round is added.
	/// </summary>
	MPRound[] multyPlayerRounds = new MPRound[600];

	/// <summary>
	/// Single-player keys are the bare level name and "Combo " plus the level name, as UIGameOver
	/// looks them up; a missing key throws KeyNotFoundException.
	/// </summary>
	public Dictionary<string, string> LeaderboardID = new Dictionary<string, string>() {
		{"MPTotal", GPGSIds.leaderboard_total__multi_player_wins},
		{"MPNoob", GPGSIds.leaderboard_noob__multi_player_wins},
		{"MPEasy", GPGSIds.leaderboard_easy__multi_player_wins},
		{"MPNormal", GPGSIds.leaderboard_normal__multi_player_wins},
		{"MPHard", GPGSIds.leaderboard_hard__multi_player_wins},
		{"MPCrazy", GPGSIds.leaderboard_crazy__multi_player_wins},
		{"Noob", GPGSIds.leaderboard_noob__hi_scores},
		{"Easy", GPGSIds.leaderboard_easy__hi_scores},
		{"Normal", GPGSIds.leaderboard_normal__hi_scores},
		{"Hard", GPGSIds.leaderboard_hard__hi_scores},
		{"Crazy", GPGSIds.leaderboard_crazy__hi_scores},
		{"Combo Noob", GPGSIds.leaderboard_noob__hi_combos},
		{"Combo Easy", GPGSIds.leaderboard_easy__hi_combos},
		{"Combo Normal", GPGSIds.leaderboard_normal__hi_combos},
		{"Combo Hard", GPGSIds.leaderboard_hard__hi_combos},
		{"Combo Crazy", GPGSIds.leaderboard_crazy__hi_combos}
	};

	/// <summary>
	/// The counters shown in the stats and cleared by resetStats.
	/// </summary>
	static readonly string[] statKeys = new string[] { "TotalGames", "TotalCorrectTiles", "TotalWrongTiles", "TotalCorrectRounds",
		"TotalCorrectSequenceRounds", "TotalAllRounds", "TotalPatternRounds", "TotalSequenceRounds", "TotalPoints", "TotalCombo",
		"TotalMasterCombo", "TotalPerfectCombo", "TotalGoodCombo", "TotalComboFired", "TotalMPgames", "TotalMPwin", "TotalMPLost", "TotalMPDraw" };

	/// <summary>
	/// Defaults are written only when a key is absent, so choices the player has already made
	/// survive every scene load.
	/// </summary>
	void Awake () {
		instance = this;

		// First run defaults
		if (!PlayerPrefs.HasKey ("ColorsStyle")) PlayerPrefs.SetString ("ColorsStyle", "Default");
		if (!PlayerPrefs.HasKey ("TileStyle")) PlayerPrefs.SetString ("TileStyle", "Outline");
		if (!PlayerPrefs.HasKey ("showTutorial")) PlayerPrefs.SetInt ("showTutorial", 1);
		if (!PlayerPrefs.HasKey ("showComboTutorial")) PlayerPrefs.SetInt ("showComboTutorial", 1);

		// Activate makes Play Games the Social platform, which the later
		// Social.localUser.Authenticate and Social.ReportScore calls go through.
		PlayGamesPlatform.Activate ();
		PlayGamesPlatform.Instance.RegisterInvitationDelegate (OnInvitationReceived);
	}

	/// <summary>
	/// Polls every frame, so an invitation accepted from another scene is taken up on the first
	/// frame the lobby is active.
	/// </summary>
	void Update () {
		if (pendingInvitation != null && MPMenu.instance != null && MPMenu.instance.IsActive) {
			string invitationId = pendingInvitation;
			// Cleared before the call, so the same invitation is never accepted twice on later
			// frames.
			pendingInvitation = null;
			MPManager.AcceptInvitation (invitationId);
		}
	}

	#region Settings

	/// <summary>
	/// PlayerPrefs returns 0 for a missing key, but Awake seeds 1, so the tutorial shows on first
	/// run.
	/// </summary>
	public bool PlayTutorial {
		get { return PlayerPrefs.GetInt ("showTutorial") == 1; }
		set { PlayerPrefs.SetInt ("showTutorial", value ? 1 : 0); }
	}

	public bool PlayComboTutorial {
		get { return PlayerPrefs.GetInt ("showComboTutorial") == 1; }
		set { PlayerPrefs.SetInt ("showComboTutorial", value ? 1 : 0); }
	}

	public string ColorsStyle {
		get { return PlayerPrefs.GetString ("ColorsStyle"); }
		set { PlayerPrefs.SetString ("ColorsStyle", value); }
	}

	public string TileStyle {
		get { return PlayerPrefs.GetString ("TileStyle"); }
		set { PlayerPrefs.SetString ("TileStyle", value); }
	}

	/// <summary>
	/// No default is seeded, so a new player reads 0.
	/// </summary>
	public int GoodiesReminder {
		get { return PlayerPrefs.GetInt ("GoodiesReminder"); }
		set { PlayerPrefs.SetInt ("GoodiesReminder", value); }
	}

	/// <summary>
	/// Written by PlayLogin from the authentication result; a failed attempt stores 0.
	/// </summary>
	public bool IsLoggedIn {
		get { return PlayerPrefs.GetInt ("IsLoggedIn") == 1; }
		set { PlayerPrefs.SetInt ("IsLoggedIn", value ? 1 : 0); }
	}

	/// <summary>
	/// Crazy mode opens with 3 tile sets and 3 colour sets unlocked.
	/// </summary>
	public bool IsCrazyUnlocked {
		get { return TileSets.CountUnlocked >= 3 && ColorSets.CountUnlocked >= 3; }
	}

	/// <summary>
	/// Weighted pick: returns an index with a chance proportional to its weight; a zero weight is
	/// never picked.
	/// </summary>
	public int Choose (float[] probs) {
		// Trace with {1, 0, 3}: total 4; a point of 2.5 is not below 1, becomes 1.5, skips the
		// zero weight, and is below 3, so index 2 is returned.
		float total = 0;
		foreach (float p in probs)
			total += p;
		float point = UnityEngine.Random.value * total;
		int last = 0;
		for (int i = 0; i < probs.Length; i++) {
			if (probs[i] <= 0)
				continue;
			if (point < probs[i])
				return i;
			point -= probs[i];
			last = i;
		}
		// Reached only when the point equals the total (Random.value can return 1), and it gives
		// the last positive weight; with every weight zero or an empty array it gives 0.
		return last;
	}

	#endregion

	#region Counters

	/// <summary>
	/// A missing key reads as 0, so a counter starts from the first amount added.
	/// </summary>
	void Add (string key, int amount) {
		PlayerPrefs.SetInt (key, PlayerPrefs.GetInt (key) + amount);
	}

	// Each counter also feeds the recurring achievement counter of its kind.
	public void IncremetTotalGames () { Add ("TotalGames", 1); Add ("acGames", 1); }
	/// <summary>
	/// These tile and round counters, like the next few, raise no achievement counter; only calls
	/// that also add an "ac" key do.
	/// </summary>
	public void IncremetTotalCorrectTiles (int n) { Add ("TotalCorrectTiles", n); }
	public void IncremetTotalWrongTiles (int n) { Add ("TotalWrongTiles", n); }
	public void IncremetTotalCorrectRounds (int n) { Add ("TotalCorrectRounds", n); Add ("acRounds", n); }
	public void IncremetTotalCorrectSequenceRounds (int n) { Add ("TotalCorrectSequenceRounds", n); }
	public void IncremetTotalAllRounds (int n) { Add ("TotalAllRounds", n); }
	public void IncremetTotalPatternRounds (int n) { Add ("TotalPatternRounds", n); }
	public void IncremetTotalSequenceRounds (int n) { Add ("TotalSequenceRounds", n); }
	public void IncremetTotalPoints (int n) { Add ("TotalPoints", n); Add ("acSingleGamePoints", n); }
	public void IncremetTotalCombo () { Add ("TotalCombo", 1); Add ("acSingleGameCombos", 1); }
	public void IncremetTotalMasterCombo () { Add ("TotalMasterCombo", 1); Add ("acMasterCombo", 1); }
	public void IncremetTotalPerfectCombo () { Add ("TotalPerfectCombo", 1); Add ("acPerfectCombo", 1); }
	public void IncremetTotalGoodCombo () { Add ("TotalGoodCombo", 1); Add ("acGoodCombo", 1); }
	public void IncremetTotalComboFired () { Add ("TotalComboFired", 1); }
	/// <summary>
	/// Each multiplayer result also raises TotalMPgames, so that counter grows with wins, losses
	/// and draws alike.
	/// </summary>
	public void IncremetTotalMPWin () { Add ("TotalMPwin", 1); Add ("TotalMPgames", 1); }
	public void IncremetTotalMPLost () { Add ("TotalMPLost", 1); Add ("TotalMPgames", 1); }
	public void IncremetTotalMPDraw () { Add ("TotalMPDraw", 1); Add ("TotalMPgames", 1); }

	/// <summary>
	/// Kept as a float, which is why SaveToCloud writes this key with the "f" type.
	/// </summary>
	public void IncremetTotalPlayTime (float seconds) {
		PlayerPrefs.SetFloat ("TotalPlayTime", PlayerPrefs.GetFloat ("TotalPlayTime") + seconds);
	}

	/// <summary>
	/// The key is "MPWin" followed by the name DifficultySettings.GetName gives, the same prefix
	/// progressKeys joins to each level name for cloud saves.
	/// </summary>
	public void IncrementMultyPlayerWinByDifficulty (int difficulty, int n) {
		Add ("MPWin" + DifficultySettings.GetName (difficulty), n);
	}

	public int GetMultyPlayerWinByDifficulty (int difficulty) {
		return PlayerPrefs.GetInt ("MPWin" + DifficultySettings.GetName (difficulty));
	}

	public int TotalCombo { get { return PlayerPrefs.GetInt ("TotalCombo"); } }
	public int TotalMPwin { get { return PlayerPrefs.GetInt ("TotalMPwin"); } }

	/// <summary>
	/// Only the listed stats and play time are cleared; coins, high scores, "ac" counters, MPWin
	/// keys and achievement flags keep their values.
	/// </summary>
	public void resetStats () {
		foreach (string key in statKeys)
			PlayerPrefs.SetInt (key, 0);
		PlayerPrefs.SetFloat ("TotalPlayTime", 0);
	}

	#endregion

	#region Achievements

	/// <summary>
	/// Marks every achievement whose goal is met as achieved, reports it and shows its message; the
	/// player unlocks it (and takes the reward) from the achievements menu.
	/// </summary>
	public void CheckAchievements () {
		// An achievement is skipped once achieved or unlocked, so the repeated calls from
		// UIGameOver report and announce each one only once.
		foreach (GameAchievement a in AchievementsSets.AllAchievements) {
			if (a.Achieved || a.IsUnlocked || PlayerPrefs.GetInt (a.Preference) < a.Goal)
				continue;
			a.Achieved = true;
			a.UnlockPlayServices ();
			GameMessages.instance.ShowAchievementMessage (a);
		}
	}

	/// <summary>
	/// Each recurring achievement of the kind whose counter reached its goal pays its coins and
	/// starts counting again.
	/// </summary>
	public void CheckRcurringAchievements (string key) {
		// An unknown key leaves everything unchanged.
		RecurringAchievement[] list;
		if (!AchievementsSets.AllRecurringAchievements.TryGetValue (key, out list))
			return;
		foreach (RecurringAchievement a in list) {
			int count = PlayerPrefs.GetInt (a.Preference);
			if (count < a.Goal)
				continue;
			// Subtracting the goal keeps the overshoot: with goal 10 and count 23 the counter
			// becomes 13 and pays once, and the next call pays again.
			PlayerPrefs.SetInt (a.Preference, count - a.Goal);
			CoinSystem.instance.Add (a.Reward);
			GameMessages.instance.ShowInGameAchievementMessage (a);
		}
	}

	#endregion

	#region Multiplayer

	/// <summary>
	/// No default is seeded, so difficulty 0 is used until one is chosen.
	/// </summary>
	public int MultyPlayerDifficulty {
		get { return PlayerPrefs.GetInt ("MPDifficulty"); }
		set { PlayerPrefs.SetInt ("MPDifficulty", value); }
	}

	/// <summary>
	/// Game time in minutes.
	/// </summary>
	public int MultyPlayerTime {
		// Falls back to 1 minute when the key has never been set.
		get { return PlayerPrefs.GetInt ("MPTime", 1); }
		set { PlayerPrefs.SetInt ("MPTime", value); }
	}

	public string MultyPlayerTileSet {
		get { return PlayerPrefs.GetString ("MPTileStyle"); }
		set { PlayerPrefs.SetString ("MPTileStyle", value); }
	}

	public string MultyPlayerColorSet {
		get { return PlayerPrefs.GetString ("MPColorsStyle"); }
		set { PlayerPrefs.SetString ("MPColorsStyle", value); }
	}

	public string MultyPlayerDifficultyString {
		get { return DifficultySettings.GetName (MultyPlayerDifficulty); }
	}

	public MPRound[] MultyPlayerRounds {
		get { return multyPlayerRounds; }
	}

	/// <summary>
	/// The string is handed to the MPRound constructor, which builds the round from it.
	/// </summary>
	public void AddMPRound (int index, string round) {
		multyPlayerRounds[index] = new MPRound (round);
	}

	public MPRound CurrentMPround {
		// Returns null when no round has been added at the current index.
		get { return multyPlayerRounds[GameControls.MPCurrentRound]; }
	}

	/// <summary>
	/// Shows a dialog; Accept only stores the invitation id, and Update accepts it once the lobby
	/// is active, loading the multiplayer scene first when no lobby exists.
	/// </summary>
	void OnInvitationReceived (Invitation invitation, bool shouldAutoAccept) {
		UnityAction yes = delegate {
			AudioSystem.instance.clickButton ();
			GameMessages.instance.closeDialog ();
			pendingInvitation = invitation.InvitationId;
			if (MPMenu.instance == null) {
				// Ads are static and outlive the scene, so they are removed before the level
				// changes.
				DestroyAds ();
				Application.LoadLevel ("Game Board MultiPlayer");
			}
		};
		UnityAction no = delegate {
			AudioSystem.instance.clickButton ();
			GameMessages.instance.closeDialog ();
		};
		GameMessages.instance.showGeneralDialog ("Invitation", invitation.Inviter.DisplayName + " invites you to a Multi Player game!", "Accept", "Decline", yes, no);
	}

	#endregion

	#region Play Services

	public void PlayLogin () {
		PlayLogin (null);
	}

	/// <summary>
	/// On success the cloud save is loaded quietly and then the callback runs; on failure the
	/// callback is never called.
	/// </summary>
	public void PlayLogin (UnityAction callback) {
		Social.localUser.Authenticate (success => {
			IsLoggedIn = success;
			if (success) {
				LoadFromCloud ("Save_01", false);
				if (callback != null) callback ();
			} else {
				GameMessages.instance.ShowAlert ("Warning!", "Authentication failed!");
			}
		});
	}

	/// <summary>
	/// Every preference that makes up the player's progress.
	/// </summary>
	List<string> progressKeys () {
		// Rebuilt on each call from the current sets, achievements and level names, so new entries
		// there are saved without changing this list.
		List<string> keys = new List<string> (statKeys) { "Coins", "tutorialPassed", "totalTutorial", "HitMeBaby", "EarlyBird",
			"MuchFast", "Score1979", "MP4Game", "MPLB1", "GoodiesReminder", "ColorsStyle", "TileStyle", "TotalPlayTime" };
		foreach (TileSet t in TileSets.AllSets) keys.Add ("active_tileset_" + t.Name);
		foreach (ColorSet c in ColorSets.AllSets) keys.Add ("active_colorset_" + c.Name);
		foreach (GameAchievement a in AchievementsSets.AllAchievements) {
			keys.Add ("achievement_unlocked_" + a.Code);
			keys.Add ("achievement_achieved_" + a.Code);
		}
		foreach (RecurringAchievement[] list in AchievementsSets.AllRecurringAchievements.Values)
			foreach (RecurringAchievement a in list) keys.Add (a.Preference);
		foreach (string level in DifficultySettings.LevelNames) {
			keys.Add ("High Score " + level);
			keys.Add ("High Combo " + level);
			keys.Add ("MPWin" + level);
		}
		return keys;
	}

	/// <summary>
	/// Writes the progress to the saved game as lines of "type, key, value".
	/// </summary>
	public void SaveToCloud (string name) {
		// Each line is a type letter, a tab, the key, a tab and the value, e.g. "i", "Coins",
		// "250"; keys never set are left out, so a load does not overwrite them.
		StringBuilder data = new StringBuilder ();
		foreach (string key in progressKeys ()) {
			if (!PlayerPrefs.HasKey (key))
				continue;
			// TotalPlayTime is the only float and the two style keys the only strings; every other
			// key is saved as an int. The float uses the invariant culture so a comma decimal
			// separator cannot get into the text.
			if (key == "TotalPlayTime")
				data.Append ("f\t" + key + "\t" + PlayerPrefs.GetFloat (key).ToString (CultureInfo.InvariantCulture) + "\n");
			else if (key == "ColorsStyle" || key == "TileStyle")
				data.Append ("s\t" + key + "\t" + PlayerPrefs.GetString (key) + "\n");
			else
				data.Append ("i\t" + key + "\t" + PlayerPrefs.GetInt (key) + "\n");
		}
		// The outcome is only logged; nothing is retried.
		PlayGamesPlatform.Instance.SavedGame.WriteBinaryData (name, Encoding.UTF8.GetBytes (data.ToString ()), success => {
			Debug.Log (success ? "Progress saved to " + name : "Progress not saved");
		});
	}

	public void LoadFromCloud () {
		LoadFromCloud ("Save_01");
	}

	public void LoadFromCloud (string name) {
		LoadFromCloud (name, true);
	}

	/// <summary>
	/// Restores the saved progress into PlayerPrefs and the sets and achievements in memory;
	/// quietly when showMessage is false.
	/// </summary>
	public void LoadFromCloud (string name, bool showMessage) {
		// ReadCacheOrNetwork lets a cached copy answer before the network is asked.
		PlayGamesPlatform.Instance.SavedGame.ReadBinaryData (name, DataSource.ReadCacheOrNetwork, (success, bytes) => {
			if (!success) {
				if (showMessage) GameMessages.instance.ShowAlert ("Warning!", "No saved progress found!");
				return;
			}
			// The trailing newline leaves an empty last piece, which splits into one field and is
			// skipped by the length check.
			foreach (string line in Encoding.UTF8.GetString (bytes).Split ('\n')) {
				string[] entry = line.Split ('\t');
				if (entry.Length != 3)
					continue;
				// Any type letter other than "f" or "s" is read as an int; a value int.Parse
				// cannot read throws FormatException and ends the callback before the sets are
				// refreshed.
				if (entry[0] == "f")
					PlayerPrefs.SetFloat (entry[1], float.Parse (entry[2], CultureInfo.InvariantCulture));
				else if (entry[0] == "s")
					PlayerPrefs.SetString (entry[1], entry[2]);
				else
					PlayerPrefs.SetInt (entry[1], int.Parse (entry[2]));
			}
			// The sets and achievements hold their own flags in memory, so they are refreshed from
			// the restored preferences; otherwise menus would show the old state.
			foreach (TileSet t in TileSets.AllSets)
				t.IsUnlocked = PlayerPrefs.GetInt ("active_tileset_" + t.Name) == 1;
			foreach (ColorSet c in ColorSets.AllSets)
				c.IsUnlocked = PlayerPrefs.GetInt ("active_colorset_" + c.Name) == 1;
			foreach (GameAchievement a in AchievementsSets.AllAchievements) {
				a.IsUnlocked = a.CheckAchievement ();
				a.Achieved = a.CheckAchievementAchieved ();
			}
			// Coins may have changed, so the displayed amount is redrawn.
			CoinSystem.instance.UpdateCoinText ();
			if (showMessage) GameMessages.instance.ShowAlert ("Progress Restored!");
		});
	}

	#endregion

	#region Ads

	/// <summary>
	/// Nulling after Destroy lets a second call, or a later scene, see that no ad remains.
	/// </summary>
	public void DestroyAds () {
		if (banner != null) banner.Destroy ();
		if (interstitial != null) interstitial.Destroy ();
		banner = null;
		interstitial = null;
	}

	/// <summary>
	/// A bottom smart banner with no event handlers; nothing waits on it loading.
	/// </summary>
	public void showAd () {
		banner = new BannerView (BannerAdUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		banner.LoadAd (new AdRequest.Builder ().Build ());
	}

	/// <summary>
	/// The main menu shows once the banner has loaded, or failed to.
	/// </summary>
	public void showAdMainMenu () {
		banner = new BannerView (BannerAdUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		banner.OnAdLoaded += (sender, args) => SceneMainMenu.instance.AdLoaded ();
		banner.OnAdFailedToLoad += (sender, args) => SceneMainMenu.instance.AdLoaded ();
		banner.LoadAd (new AdRequest.Builder ().Build ());
	}

	/// <summary>
	/// The mode menu opens when the interstitial is closed, or could not be loaded.
	/// </summary>
	public void showInterstitialMainMenu () {
		interstitial = new InterstitialAd (InterstitialAdUnitId);
		// The interstitial is shown as soon as it loads, and closing it, like a failed load, moves
		// the main menu on to the mode menu.
		interstitial.OnAdLoaded += (sender, args) => interstitial.Show ();
		interstitial.OnAdClosed += (sender, args) => SceneMainMenu.instance.ModeMenu ();
		interstitial.OnAdFailedToLoad += (sender, args) => SceneMainMenu.instance.ModeMenu ();
		interstitial.LoadAd (new AdRequest.Builder ().Build ());
	}

	#endregion
}
