/*
 * Drives the main menu scene. Each navigation handler records a section name, activates the
 * matching panel and sets the integer "transition" and bool "mainMenu" parameters on one shared
 * Animator, which moves the panels. Start sets up ads, timed achievement and sign-out checks, and
 * the login icons; Update re-activates the options panel whenever the animator still shows it.
 * Google Play sign-in goes through PlayLogin: it disables the social buttons until Authenticate
 * reports back, then updates the icons and GameSettings.IsLoggedIn and runs the caller's callback.
 * The achievement and leaderboard handlers pass themselves as that callback, and the save and load
 * handlers do the same through GameSettings.PlayLogin, so each retries once sign-in succeeds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using GooglePlayGames;

public class SceneMainMenu : MonoBehaviour {
 
	/// <summary>
	/// Set in Awake to the most recent menu instance; there is no duplicate check, so the last
	/// Awake wins.
	/// </summary>
	public static SceneMainMenu instance;
	public Animator ContainerAnimator;
	public GameObject GoodiesContainer;
	public GameObject GameModeContainer;
	public GameObject StatsContainer; 
	public GameObject SettingsContainer;
	public GameObject TilesSetsContainer;
	public GameObject ColorSetsContainer;
	public GameObject AchievementsContainer;
	public GameObject HelpContainer;
	public GameObject CreditsContainer;
	public GameObject LogoContainer;
	public GameObject DebugButtonsContainer;
	public GameObject SecretContainer;

	public Button MultiPlayerButton;

	/// <summary>
	/// Name of the panel last opened, written by the navigation handlers and compared as a plain
	/// string in enableSection, so a new section name needs a matching case label there.
	/// </summary>
	private string activeSection = "main";
	public Button PlayServicesLoginButton;
	public Button LeaderboardsButton;

	/// <summary>
	/// Tap count for HitMeBaby. It restarts at 0 on every scene load; only reaching 100 is
	/// persisted, in PlayerPrefs.
	/// </summary>
	private int hitMe = 0;

	public List<Button> MainMenuButtons;

	public Text LoginText;
	public Text SecretText;
	public Image LoginImage;
	public Image LeaderboardsImage;
	public Sprite LoggedOnIcon;
	public Sprite LoggedOffIcon;
	public Sprite LeaderboardsOnIcon;
	public Sprite LeaderboardsOffIcon;

	/// <summary>
	/// Runs before any Start, so the static instance and the reset GameControls state exist before
	/// other objects' Start methods use them.
	/// </summary>
	void Awake() {
		
		instance = this;
		Application.targetFrameRate = 60;
		QualitySettings.SetQualityLevel(0, true);

		GameControls.ResetControlls();
	}

	/// <summary>
	/// The panel is activated before the animator parameters change, so transition 1 has a visible
	/// panel to show; activeSection is left unchanged.
	/// </summary>
	public void ModeMenu() {

		GameModeContainer.SetActive(true);
		ContainerAnimator.SetBool("mainMenu", false);
		ContainerAnimator.SetInteger("transition", 1); 
	}

	/// <summary>
	/// GetComponent returns null if LogoContainer has no Logo component, and FadeOut would then
	/// throw.
	/// </summary>
	public void AdLoaded() {
		
		ContainerAnimator.SetBool("adReady", true);
		LogoContainer.GetComponent<Logo>().FadeOut();


	}

	/// <summary>
	/// Only buttons in MainMenuButtons are affected; with an empty list the call does nothing.
	/// </summary>
	public void DisableMainMenuButtons() {
		foreach (Button b in MainMenuButtons) {
			b.interactable = false;
		}
	}

	public void EnableMainMenuButtons() {
		foreach (Button b in MainMenuButtons) {
			b.interactable = true;
		}
	}



	/// <summary>
	/// Without a pending tutorial, this records "play" and asks GameSettings for the main-menu
	/// interstitial; no scene is loaded here. With a pending tutorial, the choice goes through a
	/// dialog first.
	/// </summary>
	public void Play() {
		if (!GameSettings.instance.PlayTutorial) {
			activeSection = "play";
			GameSettings.instance.showInterstitialMainMenu();			  
		} 
		else {

			// Yes loads the board at difficulty 0, which always passes the lock check in
			// Play(int). PlayTutorial stays true, so TimeAttackMenu.Start runs the tutorial
			// instead of the level menu.
			UnityAction yesCB = delegate {
				Play(0);
				GameMessages.instance.closeDialog();
			};

			// No clears PlayTutorial, so later Play calls skip this dialog and take the
			// interstitial path directly.
			UnityAction noCB = delegate {
				GameSettings.instance.PlayTutorial = false;
				activeSection = "play";
				GameSettings.instance.showInterstitialMainMenu();
				GameMessages.instance.closeDialog();
			};
		
			GameMessages.instance.showGeneralDialog("1st Game", "Do you want to play the tutorial?\n(You should...)", "Yes", "No", yesCB, noCB);
				
		}

	}

	/// <summary>
	/// Transition 2 is also one of the conditions Update checks before re-activating
	/// GoodiesContainer.
	/// </summary>
	public void Options() {
		activeSection = "options";
	
		GoodiesContainer.SetActive(true);
		ContainerAnimator.SetInteger("transition", 2); 
		ContainerAnimator.SetBool("mainMenu", false);
	}

	public void Settings() {
		activeSection = "settings";
		SettingsContainer.SetActive(true);
		ContainerAnimator.SetInteger("transition", 3);
		ContainerAnimator.SetBool("mainMenu", false);
	}

	public void Help() {
		activeSection = "help";
		HelpContainer.SetActive(true);
		ContainerAnimator.SetInteger("transition", 31);
		ContainerAnimator.SetBool("mainMenu", false);
	}

	public void Credits() {
		activeSection = "credits";
		CreditsContainer.SetActive(true);
		ContainerAnimator.SetInteger("transition", 32);
		ContainerAnimator.SetBool("mainMenu", false);
	}

	/// <summary>
	/// Uses the same transition value, 21, as ColorsSets and hides that panel, so the two panels
	/// swap in one slot; mainMenu is left as it is.
	/// </summary>
	public void Stats() {
		activeSection = "stats";
		ColorSetsContainer.SetActive(false);
		StatsContainer.SetActive(true);
		ContainerAnimator.SetInteger("transition", 21);

	}

	/// <summary>
	/// Yes sets the exit transition and then quits; Application.Quit has no effect in the Unity
	/// editor.
	/// </summary>
	public void Quit() {

		UnityAction yesCB = delegate {
			ContainerAnimator.SetInteger("transition", 10); 
			ContainerAnimator.SetBool("mainMenu", false);
			Application.Quit();			
		};

		UnityAction noCB =  delegate {
			AudioSystem.instance.clickButton();
			GameMessages.instance.closeDialog();
		};

		GameMessages.instance.showGeneralDialog("Quit", "Are you sure you want to quit?", "Yes", "No", yesCB, noCB);


	}

	/// <summary>
	/// Only the animator flags are reset; no panel is deactivated here.
	/// </summary>
	public void Back() {
		activeSection = "main";
		ContainerAnimator.SetBool("mainMenu", true);
		ContainerAnimator.SetBool("startMode", false);
		ContainerAnimator.SetInteger("transition", 0); 
	}

	/// <summary>
	/// The off-then-on toggle fires OnDisable and OnEnable on the panel's components, re-running
	/// anything they do there. TilesSets, ColorsSets and AchievementsMenu use the same toggle.
	/// </summary>
	public void BackOptions() {
		activeSection = "options";
		GoodiesContainer.SetActive(false);
		ContainerAnimator.SetInteger("transition", 2);
		GoodiesContainer.SetActive(true);
	}

	public void BackSettings() {

		activeSection = "settings";
		SettingsContainer.SetActive(true);
		ContainerAnimator.SetInteger("transition", 3);
	}

	public void TilesSets() {
		activeSection = "tilesets";

		TilesSetsContainer.SetActive(false);
		TilesSetsContainer.SetActive(true);
		ContainerAnimator.SetInteger("transition", 23);
	}

	public void ColorsSets() {
		activeSection = "colorsets";

		StatsContainer.SetActive(false);
		ColorSetsContainer.SetActive(false);
		ColorSetsContainer.SetActive(true);
		ContainerAnimator.SetInteger("transition", 21);
	}

	public void AchievementsMenu() {
		activeSection = "achievements";

		AchievementsContainer.SetActive(false);
		AchievementsContainer.SetActive(true);
		ContainerAnimator.SetInteger("transition", 22);
	}

    /// <summary>
    /// Generic handler for buttons that pass both parameters. A transition of 10 also quits after
    /// the animator is set, as the Yes path of Quit does.
    /// </summary>
    public void mainMenuButton(bool mainMenu, int transition) {

		ContainerAnimator.SetInteger("transition", transition);
		ContainerAnimator.SetBool("mainMenu", mainMenu);

		if (transition == 10) Application.Quit();
    }

	/// <summary>
	/// Levels below 4 are always allowed; 4 and above need IsCrazyUnlocked. For example, level 4
	/// while locked only shows the alert, and PlayerPrefs is left untouched. Ads are destroyed
	/// before the scene load.
	/// </summary>
	public void Play(int level) {

		if (level < 4 || GameSettings.instance.IsCrazyUnlocked) {

			PlayerPrefs.SetInt("Difficulty", level);
			PlayerPrefs.SetInt("StartMode", 0);
			GameSettings.instance.DestroyAds();
			SceneManager.LoadScene("Game Board Time Attack");
		} else {
			GameMessages.instance.ShowAlert("Locked!", "Unlock 3 Tile Sets and 3 Color Sets to play in Crazy Mode!", 0.5f);
		}

	}

	/// <summary>
	/// Unlike Play(int), this writes nothing to PlayerPrefs, so Difficulty and StartMode keep their
	/// last stored values.
	/// </summary>
	public void PlayTimeAttack() {

		GameSettings.instance.DestroyAds();
		SceneManager.LoadScene("Game Board Time Attack");
	}
	
	public void PlaySurvival() {
		
		GameSettings.instance.DestroyAds();
		SceneManager.LoadScene("Game Board Survival");
	}
	
	/// <summary>
	/// Hides only these three panels at Start; the others keep their state from the scene.
	/// </summary>
	void disableSections() {
		
		GoodiesContainer.SetActive(false);
		GameModeContainer.SetActive(false);
		SettingsContainer.SetActive(false);
	}
	
	void disableOptionMenu() {
			
		GoodiesContainer.SetActive(false);
	}
	
    /// <summary>
    /// When not signed in, this passes itself as the success callback, so after a successful
    /// sign-in the second call finds an authenticated user and opens the UI. On failure nothing
    /// more happens, because the fail callback is null.
    /// </summary>
    public void PlayAchievements() {

        if (!Social.localUser.authenticated) {
			UnityAction action = delegate {
				PlayAchievements();
			};

			PlayLogin(action, null);

		}
        else {
            Social.ShowAchievementsUI();
        }
    }

    public void LeaderBoards() {

        if (!Social.localUser.authenticated) {
			
			UnityAction action = delegate {
				LeaderBoards();
			};
			
			PlayLogin(action, null);
			
		}
        else {
            Social.ShowLeaderboardUI();
        }
    }
	
	/// <summary>
	/// Uses the slot name "Save_01", which is shared with LoadGame and with the silent load after
	/// sign-in. When not signed in, GameSettings.PlayLogin is used with this method as the retry.
	/// </summary>
	public void SaveGame() {
		
		if (Social.localUser.authenticated) {
			
			UnityAction yesCB  = delegate {
				AudioSystem.instance.clickButton();
				GameSettings.instance.SaveToCloud("Save_01");
				GameMessages.instance.closeDialog();
			};
			
			UnityAction noCB =  delegate {
				AudioSystem.instance.clickButton();
				GameMessages.instance.closeDialog();
			};
			
			GameMessages.instance.showGeneralDialog("Save Progress", "Do you want to save your game progress?", "Yes", "No", yesCB, noCB);
		} 
		else {

			UnityAction action = delegate {
				SaveGame();
			};
			
			GameSettings.instance.PlayLogin(action);

		}
		
	}
	
	/// <summary>
	/// Mirrors SaveGame and uses the same slot; nothing is restored unless the user confirms.
	/// </summary>
	public void LoadGame() {

		if (Social.localUser.authenticated) {
			
			UnityAction yesCB  = delegate {
				AudioSystem.instance.clickButton();
				GameSettings.instance.LoadFromCloud("Save_01");
				GameMessages.instance.closeDialog();
			};
			
			UnityAction noCB =  delegate {
				AudioSystem.instance.clickButton();
				GameMessages.instance.closeDialog();
			};
			
			GameMessages.instance.showGeneralDialog("Restore Progress", "Do you want to restore your saved progress?", "Yes", "No", yesCB, noCB);
		} 
		else {
			
			UnityAction action = delegate {
				LoadGame();					
			};
			
			GameSettings.instance.PlayLogin(action);
		}			
	}
	
	/// <summary>
	/// The Yes path signs in with no callback, so the multiplayer scene opens only when the button
	/// is pressed again after sign-in succeeds.
	/// </summary>
	public void StartMultiplayer() {

		if (!Social.localUser.authenticated) {
			
			UnityAction yesCB  = delegate {
				AudioSystem.instance.clickButton();
				PlayLogin();
				GameMessages.instance.closeDialog();
			};
			
			UnityAction noCB =  delegate {
				AudioSystem.instance.clickButton();
				GameMessages.instance.closeDialog();
			};
			
			GameMessages.instance.showGeneralDialog("Google Play Game Login", "Multipleayer Game requires to log in on Google Play Game. Do you want to log in?", 
				"Yes", "No", yesCB, noCB);
		} 
		else {
			
			GameSettings.instance.DestroyAds();
			Application.LoadLevel("Game Board MultiPlayer");
		}
		
	}
	
	/// <summary>
	/// Chooses the panel from the activeSection field. A name with no case label, such as "main",
	/// activates nothing.
	/// </summary>
	void enableSection(string section) {
		
		switch (activeSection) {
			
			case "achievements":
				AchievementsContainer.SetActive(true);
				break;
			
			case "options":
				GoodiesContainer.SetActive(true);
				break;
			
			case "help":
				HelpContainer.SetActive(true);
				break;
			
			case "credits":
				CreditsContainer.SetActive(true);
				break;
			
			case "settings":
				SettingsContainer.SetActive(true);
				break;
			
			case "stats":
				StatsContainer.SetActive(true);
				break;
	
			case "tileSets":
				TilesSetsContainer.SetActive(true);
				break;
			
			case "colorSets":
				ColorSetsContainer.SetActive(true);
				break;
			
			case "play":
				GameModeContainer.SetActive(true);
				break;
			
			default:
				break;
		}
	}
	
	  /// <summary>
	  /// Overload with no callbacks, used by Start and StartMultiplayer.
	  /// </summary>
	  public void PlayLogin() {
		PlayLogin(null, null);
	}

	/// <summary>
	/// The three social buttons are switched together. PlayLogin turns them off first and every
	/// outcome turns them back on.
	/// </summary>
	void ButtonInteract(bool i) {
		PlayServicesLoginButton.interactable = i;
		LeaderboardsButton.interactable = i;
		MultiPlayerButton.interactable = i;
	}

    /// <summary>
    /// Has two roles. When not signed in, it authenticates, and the callbacks run only from that
    /// path. When already signed in, it offers sign-out, and both callbacks are ignored.
    /// </summary>
    public void PlayLogin(UnityAction SuccessCallback, UnityAction FailCallback) {

		ButtonInteract(false);

		if (!Social.localUser.authenticated) {
			
			Social.localUser.Authenticate( success => {
				if (success) {

					Debug.Log("Welcome " + Social.localUser.userName);
					
					LoginImage.sprite = LoggedOnIcon;
					LeaderboardsImage.sprite = LeaderboardsOnIcon;
					LoginText.text = "Log Out";

					GameSettings.instance.IsLoggedIn = true;			
					ButtonInteract(true);
					// The silent cloud load is requested before SuccessCallback runs, so a retried
					// handler starts after the load was asked for.
					GameSettings.instance.LoadFromCloud("Save_01", false);

					if (SuccessCallback != null) SuccessCallback();
				} 
				else {

					Debug.Log("Authentication failed.");
					GameMessages.instance.ShowAlert("Warning!", "Authentication failed!");

					GameSettings.instance.IsLoggedIn = false;

					LoginImage.sprite = LoggedOffIcon;
					LeaderboardsImage.sprite = LeaderboardsOffIcon;
					LoginText.text = "Log In";
					ButtonInteract(true);

					if (FailCallback != null) FailCallback();

				}
			});
		}
		else{
		
			// Clearing IsLoggedIn keeps the next Start from signing in again automatically, and
			// keeps CheckForLogOff from repeating this reset.
			UnityAction logoutYes  = delegate {
				AudioSystem.instance.clickButton();
				
				GameMessages.instance.closeDialog();

				PlayGamesPlatform.Instance.SignOut();

				GameSettings.instance.IsLoggedIn = false;
				
				LoginImage.sprite = LoggedOffIcon;
				LeaderboardsImage.sprite = LeaderboardsOffIcon;
				GameMessages.instance.ShowAlert("Logged Out!");
				LoginText.text = "Log In";
				ButtonInteract(true);
				
			};
			
			// Re-enabling here matters: ButtonInteract(false) already ran at the top, and without
			// this call the buttons would stay disabled.
			UnityAction logoutNo =  delegate {
				AudioSystem.instance.clickButton();
				GameMessages.instance.closeDialog();
				ButtonInteract(true);
				
			};
			
			GameMessages.instance.showGeneralDialog("Log Off", "Do you want to log off Google Play Games?", "Yes", "No", logoutYes, logoutNo);
		}

		
    }

	// Use this for initialization
	void Start () {

		// Removes any ad left from the previous scene before the main-menu ad is requested.
		GameSettings.instance.DestroyAds();
		
		if (!GameSettings.instance.DEBUG) DebugButtonsContainer.SetActive(false);
		
		GameSettings.instance.showAdMainMenu();

		disableSections();
		
		// Achievement checks run 2 seconds after Start and then every 7 seconds while the menu is
		// loaded.
		InvokeRepeating("checkAchievements", 2, 7);
		
		// Uses local time, so any start between 4:00 and 4:59 sets the flag.
		if (System.DateTime.Now.Hour == 4) {
			PlayerPrefs.SetInt("EarlyBird", 1);
		}
					
		// Any stored value other than 100, including a partial count, is reset to 0; only a
		// completed count survives.
		if (PlayerPrefs.GetInt("HitMeBaby") != 100) PlayerPrefs.SetInt("HitMeBaby", 0);
		
		// There are three cases. A live session only refreshes the icons. A saved flag without a
		// live session tries to restore sign-in. Otherwise the buttons are simply enabled.
		if (Social.localUser.authenticated) {
			
			LoginImage.sprite = LoggedOnIcon;
			LeaderboardsImage.sprite = LeaderboardsOnIcon;
			LoginText.text = "Log Out";
			ButtonInteract(true);
			
		}
		else if (GameSettings.instance.IsLoggedIn) {
		
			PlayLogin();
		}
		else {
			
			ButtonInteract(true);
		}

		AudioSystem.instance.PlayMainMenuMusic();

		// Polls every half second, starting 5 seconds after Start.
		InvokeRepeating("CheckForLogOff", 5, .5f);
	}
	
	// Update is called once per frame
	void Update () {

		// On Android the back button arrives as Escape, so back on the main menu quits.
		if (Input.GetKeyDown(KeyCode.Escape)) {		
			Application.Quit();
		}

		// All five conditions must hold: the animator is on the options transition, outside the
		// main menu, with optionsMenu set and transitionOptions at 0. If the panel is inactive in
		// that state, it is switched back on.
		if (ContainerAnimator.GetInteger("transitionOptions") == 0 && ContainerAnimator.GetBool("optionsMenu")
		    && ContainerAnimator.GetInteger("transition") == 2 && !ContainerAnimator.GetBool("mainMenu") && !GoodiesContainer.activeInHierarchy) {
		
		    GoodiesContainer.SetActive(true);
		}	
	}
	
	/// <summary>
	/// Catches a session lost outside this menu, when the flag is true but no user is
	/// authenticated. The flag and icons are reset, and the buttons are left as they are.
	/// </summary>
	private void CheckForLogOff() {
		
		if (!Social.localUser.authenticated && GameSettings.instance.IsLoggedIn) {
			
			GameSettings.instance.IsLoggedIn = false;
			
			LoginImage.sprite = LoggedOffIcon;
			LeaderboardsImage.sprite = LeaderboardsOffIcon;
			LoginText.text = "Log In";
		}
	}
	
	void checkAchievements() {
		
		GameSettings.instance.CheckAchievements();
	}
	
	/// <summary>
	/// Each call adds one and shows the count. On the call that reaches 100, for example 99 to 100,
	/// the value is saved, and from then on every call returns at the first check, even in later
	/// sessions.
	/// </summary>
	public void HitMeBaby() {
		
		if (PlayerPrefs.GetInt("HitMeBaby") == 100) return;

		if (hitMe < 100) {
			hitMe++;
			SecretContainer.SetActive(true);
			SecretText.text = hitMe.ToString();
		}
		else {
			SecretContainer.SetActive(false);
		}
		
		if (hitMe == 100) {
			PlayerPrefs.SetInt("HitMeBaby", 100);
		}
	}
}
