/*
 * Serves as the scene's central point for on-screen messages. Awake stores this component in the
 * static instance field and assembles the tutorial script. The show methods instantiate prefabs
 * either under MessageParent or under its parent. Pause, game-over and dialog screens share the
 * overlayScreen reference, so resumeGame destroys whichever of them was created last; the two
 * dialog methods also record CurrentDialog for closeDialog. Alerts, achievement popups and the
 * privacy screen are created and left alone: no reference to them is kept.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using GooglePlayGames;
public class GameMessages : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so the last GameMessages to wake is the one that every
	/// GameMessages.instance call reaches, including showDialog's own DialogCover lookup.
	/// </summary>
	public static GameMessages instance;

	//Prefabs
	public GameObject MessageParent;
	/// <summary>
	/// The MP variants replace gameOver and pause whenever GameControls.MultiPlayer is true.
	/// </summary>
	public GameObject gameOver;
	public GameObject countDown;
	public GameObject pause;
	public GameObject dialog;
	public GameObject generalDialog;
	public GameObject tutorialScoreContainer;
	public GameObject alert;
	public GameObject achievementMessage;
	public GameObject inGameAchievementMessage;
	public GameObject privacyPolicy;
	public GameObject MPgameOver;
	public GameObject MPpause;
	public GameObject DialogCover;
	public GameObject TileShower;
	public Text tutorialScore;

	/// <summary>
	/// Set by showDialog and showGeneralDialog, and cleared by closeDialog and resumeGame. Alerts
	/// and achievement popups do not change it.
	/// </summary>
	bool dialogShowing;
	/// <summary>
	/// Holds the most recent pause, game-over or dialog instance. Each show method overwrites it
	/// without destroying the previous one.
	/// </summary>
	GameObject overlayScreen = null;
	/// <summary>
	/// The dialog that closeDialog animates closed. showDialog or showGeneralDialog must have run
	/// first, because it starts unset.
	/// </summary>
	GameObject CurrentDialog;
	/// <summary>
	/// Raised by showCountDown. Within this class, only the IsCountingDown setter lowers it.
	/// </summary>
	bool countingDown = false;
	/// <summary>
	/// Latches on the first showGameOver and is never reset in this class, so each instance makes
	/// at most one game-over screen.
	/// </summary>
	bool isOver = false;

	//Messages
	List<string[]> helpMessages;
	/// <summary>
	/// Indexed in Awake by the clamped tutorial count, from 0 up to 3. Every tutorial entry in
	/// these lists is three strings: a heading that may be empty, a button label, and a body using
	/// Unity rich-text size and color tags.
	/// </summary>
	List<string[]> welcomeMessages = new List<string[]>() { 
		new string[] {"Welcome to Match It!", "Next", "A fast paced matching game where you have to clear the <size=27><color=#FFEB3B>Grid</color></size> before the time runs out!"},
		new string[] {"Welcome to Match It!", "Next", "Hey There, you're back!\n\nNeed a refresher or looking for something \"Special\"?"},
		new string[] {"Welcome to Match It!", "Next", "You Again!!\n\nMaybe this time will be the one!"},
	    new string[] {"Welcome to Match It!", "Next", "Maybe you like this tutorial more than the game... "}
	};

	/// <summary>
	/// Uses the same index as welcomeMessages, so a count of 1 opens with the "you're back" text
	/// and ends with the apology that gives no coins.
	/// </summary>
	List<string[]> endMessages = new List<string[]>() { 
		new string[] {"Good Luck!", "Finish", "And sorry for the long tutorial, here's 2 free coins!"},
		new string[] {"Good Luck!", "Finish", "And sorry for the long tutorial..."},
		new string[] {"Good Luck!", "Finish", "You went through all of this 3 time! Perseverance is the key!\nHere's something special for you!"},
		new string[] {"Good Luck!", "Finish", "You got your reward, now go and look for more Secrets somehwere else!"}
	};

	/// <summary>
	/// Awake draws one of these at random for each of the three practice steps, so the same praise
	/// can appear more than once in one tutorial.
	/// </summary>
	List<string[]> wellDoneMessages = new List<string[]>() { 
		new string[] {string.Empty, "Next", "Well Done!\n\nLooks like you got it!."},
		new string[] {string.Empty, "Next", "Great!\n\nThat's how you do it!"},
		new string[] {string.Empty, "Next", "Smashing!\n\nI couldn't have done better!"},
		new string[] {string.Empty, "Next", "Good!\n\nYou are getting the hang of it!"}
	};

	/// <summary>
	/// A separate combo lesson, read through HelpComboMessages. Its last entry uses "Try!", like
	/// the practice steps in helpMessages.
	/// </summary>
	List<string[]> helpComboMessages = new List<string[]>() { 
		new string[] {"Combos", "Next", "You just executed a couple of <size=27><color=#FFEB3B>Combo</color></size>.\nYou can trigger <size=27><color=#FFEB3B>Combos</color></size> when the <size=27><color=#FFEB3B>Round</color></size> is cleared <size=27><color=#FFEB3B>Super Fast</color></size>!"},
		new string[] {string.Empty, "Next", "<size=27><color=#FFEB3B>Combos</color></size> increase the score multiplier and can add time to the <size=27><color=#FFEB3B>Game Timer</color></size>."},
		new string[] {"The Combo Bar", "Next", "The <size=27><color=#FFEB3B>Combo Bar</color></size> fills with every <size=27><color=#FFEB3B>Combo</color></size> and resets when you make mistakes."},
		new string[] {string.Empty, "Try!", "When it reaches <size=27><color=#FFEB3B>Max</color></size> touch the <size=27><color=#FFEB3B>Selector</color></size> to clear the <size=27><color=#FFEB3B>Round</color></size>."}
									};
	
	/// <summary>
	/// Retry texts, one for each kind of Selector described, read through StandardRoundMessages.
	/// </summary>
	List<string[]> standardRoundMessages = new List<string[]>() { 
		new string[] {"Let's try again!", "Try!", "A <size=27><color=#FFEB3B>Selector</color></size> with a single shape and color means:\nTouch only <size=27><color=#FFEB3B>Tiles</color></size> identical to the selector."},
		new string[] {"Let's try again!", "Try!", "An empty <size=27><color=#FFEB3B>Selector</color></size> of a single color means:\nTouch any <size=27><color=#FFEB3B>Tile</color></size> of that color."},
		new string[] {"Let's try again!", "Try!", "A multicolored <size=27><color=#FFEB3B>Selector</color></size> with a single shape means:\nTouch any <size=27><color=#FFEB3B>Tile</color></size> with that shape."}
	};

	List<string[]> skipMessages = new List<string[]>() { 
		new string[] {"No Tutorial?", "Finish", "No Problem!\nYou can replay the Tutorial from the settings menu!\n\nEnjoy!"}
	};
	
	/// <summary>
	/// Tips read through OneLiners. These are plain strings, not three-string entries.
	/// </summary>
	private string[] oneLiners = new string[]{"Unlock Tiles and Color Sets from the Goodies Menu", "Coins can be used to unlock stuff from the Goodies Menu", "You can replay the Tutorial from the Settings Menu", "Tiles and Color Sets have different Score Multipliers", "Unlock Achievements to earn Coins", "Each Tiles Set has a different Score Multiplier", "Each Color Set has a different Score Multiplier", "The Game State is saved every time you finish a game", "You can save and restore your progress in the Settings menu", "You can definitely multitouch!", "You should definitely multitouch!", "You can touch multiple tiles at once!", "You can get 1 coin for every 60 combos in a row in a single game", "You can get 1 coin for every 3500 points in a row in a single game", "You can get 2 coins for every 150 Master combos", "You can get 1 coin for every 200 Perfect combos", "You can get 1 coin for every 300 Good combos", "You can get 4 coins for every 100 games played", "You can get 2 coin for every 500 rounds played", "When the Combo Bar is filled, touch the Selector to clear the round", "When the Selector bounces you can clear the round by tapping it!", "A selector without number indicates a Sequence Round", "Sequence, All and Patetrn Round end instantly if you make mistakes", "The Round Timer depends on the amount of tiles to clear", "Crazy Mode is Mental...", "Execute Master Combos to add time to your game", "Some set can be only unlocked via Achievements", "There are 4 secret achievements to unlock", "Don't be affraid to raplay the Tutorial...", "An early Game might bring a reward...", "Did you ever completed a Perfect Game?", "Something other than Buttons can be touched..."};

	public bool IsCountingDown { get { return countingDown; } set { countingDown = value; } }
	public bool IsDialogVisible { get { return dialogShowing; } }

	void Awake () {
		GameMessages.instance = this;
		// PlayerPrefs.GetInt returns 0 when the key is missing, so a first run uses the first
		// welcome and end entries.
		int ct = PlayerPrefs.GetInt("totalTutorial");
		// Clamped to 3 because welcomeMessages and endMessages each have four entries; a stored 7
		// becomes 3.
		ct = (ct<3)? ct : 3;

		// The tutorial follows this fixed order of 15 entries. The three random praise picks are
		// made once here, so they stay the same for the life of this component. Random.Range with
		// int bounds excludes the upper bound, so picks run from 0 to 3.
		helpMessages = new List<string[]>(){welcomeMessages[ct],
									new string[] {"The Grid", "Next", "This is the <size=27><color=#FFEB3B>Grid</color></size>.\nIt is made of <size=27><color=#FFEB3B>Tiles</color></size> of different colors and shapes."},
									new string[] {"The Selector", "Next", "This is the <size=27><color=#FFEB3B>Selector</color></size>.\nIt tells you what to do and how long each round lasts."}, 
									new string[] {"Standard Rounds", "Try!", "Normally the <size=27><color=#FFEB3B>Selector</color></size> shows the type and number of tiles to clear to score maximum points."},
									wellDoneMessages[UnityEngine.Random.Range(0, wellDoneMessages.Count)],
									new string[] {"Bonus Rounds", "Next", "There are also 3 types of <size=27><color=#FFEB3B>Bonus Rounds</color></size>: <size=27><color=#FFEB3B>All</color></size>, <size=27><color=#FFEB3B>Sequence</color></size>, <size=27><color=#FFEB3B>Pattern</color></size>"},
									new string[] {string.Empty, "Next", "If you make mistakes the <size=27><color=#FFEB3B>Bonus Round</color></size> ends <size=27><color=#FFEB3B>immediately</color></size>."},
									new string[] {"Touch All", "Try!", "When the <size=27><color=#FFEB3B>Selector</color></size> shows <size=27><color=#FFEB3B>\"All\"</color></size>, try to clear all the <size=27><color=#FFEB3B>Tiles</color></size> that match the <size=27><color=#FFEB3B>Selector</color></size>."},
									wellDoneMessages[UnityEngine.Random.Range(0, wellDoneMessages.Count)],
									new string[] {"Touch Sequence", "Next", "When the <size=27><color=#FFEB3B>Selector</color></size> shows a <size=27><color=#FFEB3B>Tile</color></size> with <size=27><color=#FFEB3B>No Text</color></size> you have to clear the <size=27><color=#FFEB3B>Grid</color></size> in <size=27><color=#FFEB3B>Sequence</color></size>."},
									new string[] {"Touch Sequence", "Try!", "The <size=27><color=#FFEB3B>Selector</color></size> shows a new <size=27><color=#FFEB3B>Tile</color></size> after each correct touch."},
									wellDoneMessages[UnityEngine.Random.Range(0, wellDoneMessages.Count)],
									new string[] {"Touch Pattern", "Try!", "When the <size=27><color=#FFEB3B>Selector</color></size> shows a <size=27><color=#FFEB3B>Mini Grid</color></size> you have to clear the <size=27><color=#FFEB3B>Pattern in Orange</color></size>."},
									new string[] {"Awesome!", "Next", "That was Easy!\nYou are ready for prime time!"},
									endMessages[ct]};


	}

	/// <summary>
	/// Starts a fresh countdown rather than one that resumes a paused game.
	/// </summary>
	public void showCountDown() {
		showCountDown(false);
	}
	/// <summary>
	/// Raises countingDown and adds a countdown under MessageParent. Its name ends in True or
	/// False, from bool.ToString.
	/// </summary>
	public void showCountDown(bool unpause) {
		countingDown = true;
		GameObject count = Instantiate(countDown) as GameObject;
		count.name = "CountDown " + unpause.ToString();
		count.transform.SetParent(MessageParent.transform, false);
		if(unpause){
			// Only the resume case uses the Counter child, so the prefab must have a child named
			// Counter that carries UICountDown.
			count.transform.FindChild("Counter").GetComponent<UICountDown>().resume = true;
		}
	}
	public void showGameOver() {
		if (!isOver) {
			isOver = true;
			if(GameControls.MultiPlayer){
				overlayScreen = Instantiate (MPgameOver) as GameObject;
			}else{
				overlayScreen = Instantiate (gameOver) as GameObject;
			}
			overlayScreen.transform.SetParent (MessageParent.transform, false);
			overlayScreen.name = "GameOverScreen";
			// Counting the game and checking the "games" recurring achievements both happen once
			// per instance, inside the isOver latch.
			GameSettings.instance.IncremetTotalGames ();
			GameSettings.instance.CheckRcurringAchievements("games");
		}
	}

	/// <summary>
	/// Each call adds another pause screen, and overlayScreen keeps only the newest.
	/// </summary>
	public void showPause() {
		if(GameControls.MultiPlayer){
			overlayScreen = Instantiate (MPpause) as GameObject;
		}else{
			overlayScreen = Instantiate (pause) as GameObject;
		}
		overlayScreen.transform.SetParent (MessageParent.transform, false);
		overlayScreen.name = "PauseScreen";
	}
	/// <summary>
	/// Destroys only the object in overlayScreen, then starts a resuming countdown. If a dialog was
	/// opened after the pause, that dialog is the one destroyed.
	/// </summary>
	public void resumeGame() {
		Destroy (overlayScreen);
		showCountDown(true);
		dialogShowing = false;
	}

	/// <summary>
	/// DialogCover is hidden, and stage and tutorial are set on UIHelpDialogs before the dialog is
	/// parented and shown.
	/// </summary>
	public void showDialog(int tutorial, int stage) {
		GameMessages.instance.DialogCover.SetActive (false);
		overlayScreen = Instantiate (dialog) as GameObject;
		overlayScreen.GetComponent<UIHelpDialogs> ().stage = stage;
		overlayScreen.GetComponent<UIHelpDialogs> ().tutorial = tutorial;
		overlayScreen.transform.SetParent (MessageParent.transform, false);
		overlayScreen.name = "Tutorial Dialog";
		dialogShowing = true;
		CurrentDialog = overlayScreen;
	}

	/// <summary>
	/// All six arguments are passed unchanged to UIGeneralDialog.init. ColorSetButton passes its
	/// Yes label and action as rBt and rBtA, and its No label and action as lBt and lBtA.
	/// </summary>
	public void showGeneralDialog(string t, string c, string rBt, string lBt, UnityEngine.Events.UnityAction rBtA, UnityEngine.Events.UnityAction lBtA) {
		overlayScreen = Instantiate (generalDialog) as GameObject;
		overlayScreen.name = "General Dialog";
		overlayScreen.transform.SetParent (MessageParent.transform, false);
		overlayScreen.GetComponent<UIGeneralDialog> ().init (t, c, rBt, lBt, rBtA, lBtA);
		dialogShowing = true;
		CurrentDialog = overlayScreen;
	}

	/// <summary>
	/// Sets the "close" flag on the first Animator under CurrentDialog instead of destroying the
	/// dialog, and clears both this class's flag and GameControls.DialogShowing. CurrentDialog
	/// keeps its value, so a second call sets the flag on the same dialog again.
	/// </summary>
	public void closeDialog() {
		dialogShowing = false;
		this.CurrentDialog.GetComponentInChildren<Animator>().SetBool("close", true);
		GameControls.DialogShowing = false;
	}

	/// <summary>
	/// Alerts are placed under MessageParent's parent, beside the message layer rather than inside
	/// it. speed scales the alert's Animator, so 0.5 plays it at half speed.
	/// </summary>
	public void ShowAlert(string title, string desc, float speed){
		GameObject msg = Instantiate (alert) as GameObject;
		msg.GetComponent<Animator>().speed = speed;
		msg.transform.SetParent (MessageParent.transform.parent, false);
		// An empty desc selects the title-only UIAlert.init, which is how the overloads without a
		// description get a title-only alert.
		if (desc == string.Empty) {
			msg.GetComponent<UIAlert> ().init (title);
		} else {
			msg.GetComponent<UIAlert> ().init (title, desc);
		}
	}

	/// <summary>
	/// Plays at the default Animator speed of 1.
	/// </summary>
	public void ShowAlert(string title, string desc){
		ShowAlert (title, desc, 1f);
	}
	
	public void ShowAlert(string title){
		ShowAlert (title, string.Empty, 1f);
	}
	
	public void ShowAlert(string title, float speed){
		ShowAlert (title, string.Empty, speed);
	}
	
	public void ShowPrivacyPolicy(){
		GameObject msg = Instantiate (privacyPolicy) as GameObject;
		msg.transform.SetParent (MessageParent.transform.parent, false);
	}

	/// <summary>
	/// The achievement is assigned before Display runs, because Display reads it straight away.
	/// </summary>
	public void ShowAchievementMessage(GameAchievement ach){
		GameObject msg = Instantiate (achievementMessage) as GameObject;
		msg.transform.SetParent (MessageParent.transform.parent, false);
		msg.GetComponent<AchievementMessage>().CurrentAchievement = ach;
		msg.GetComponent<AchievementMessage> ().Display ();
	}

	public void ShowInGameAchievementMessage(GameAchievement ach){
		GameObject msg = Instantiate (inGameAchievementMessage) as GameObject;
		msg.transform.SetParent (MessageParent.transform.parent, false);
		msg.GetComponent<InGameAchievementMessage>().CurrentAchievement = ach;
		msg.GetComponent<InGameAchievementMessage> ().Type = InGameAchievementMessage.ArchType.Normal;
		msg.GetComponent<InGameAchievementMessage> ().Display ();
	}
	/// <summary>
	/// Unlike the GameAchievement overload, this popup is parented under MessageParent itself.
	/// </summary>
	public void ShowInGameAchievementMessage(RecurringAchievement ach){
		GameObject msg = Instantiate (inGameAchievementMessage) as GameObject;
		msg.transform.SetParent (MessageParent.transform, false);
		msg.GetComponent<InGameAchievementMessage>().CurrentRecurringAchievement = ach;
		msg.GetComponent<InGameAchievementMessage> ().Type = InGameAchievementMessage.ArchType.Recurring;
		msg.GetComponent<InGameAchievementMessage> ().Display ();
	}

	public string[] OneLiners { get { return oneLiners; } }
	public List<string[]> HelpMessages { get { return helpMessages; } }
	public List<string[]> StandardRoundMessages { get { return standardRoundMessages; } }
	public List<string[]> SkipMessages { get { return skipMessages; } }
	public List<string[]> HelpComboMessages { get { return helpComboMessages; } }
}
