// The host example's part of the engine: the four scenes of the game, built as the Unity scenes
// would hold them (objects, components, prefabs and the references between them). Fields that a
// scene would fill with a child object of their own (texts, images, buttons, animators, ...) are
// filled by Wire with a child named after the field.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects by hand when Engine loads it: Common supplies the shared managers
/// and prefabs, and Wire fills whatever a builder leaves unset.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Copied into GameSettings.DEBUG each time Common runs, so every scene built afterwards sees
	/// it.
	/// </summary>
	public static bool Debug;

	/// <summary>
	/// The names are the ones scenes are loaded by, e.g. "Main Menu" in Program.Main, and each maps
	/// to the builder Engine runs for it.
	/// </summary>
	public static void Register (bool debug)
	{
		Debug = debug;
		Engine.AddScene ("Main Menu", MainMenu);
		Engine.AddScene ("Game Board Time Attack", TimeAttack);
		Engine.AddScene ("Game Board Survival", Survival);
		Engine.AddScene ("Game Board MultiPlayer", MultiPlayer);
	}

	#region Helpers

	/// <summary>
	/// The object is parented before it is activated or deactivated, so active=false gives an
	/// inactive child; SetParent with false keeps its local position and size.
	/// </summary>
	static GameObject Obj (string name, Transform parent = null, bool active = true)
	{
		GameObject o = new GameObject (name);
		if (parent != null)
			o.transform.SetParent (parent, false);
		o.SetActive (active);
		return o;
	}

	/// <summary>
	/// setup runs before Wire, so any field it sets is no longer null and Wire leaves it alone;
	/// only fields still empty become generated children.
	/// </summary>
	static T Add<T> (GameObject o, Action<T> setup = null) where T : Component, new()
	{
		T c = o.AddComponent<T> ();
		if (setup != null)
			setup (c);
		Wire (c);
		return c;
	}

	/// <summary>
	/// Each button gets an Image and a Label child whose text is the button's name, which is what
	/// the texts command prints; a null target, as for the help dialog's right button, leaves it
	/// with no listener.
	/// </summary>
	static Button Btn (string name, Transform parent, UnityEngine.Object target, string method, params object[] args)
	{
		Button b = Obj (name, parent).AddComponent<Button> ();
		b.gameObject.AddComponent<Image> ();
		Obj ("Label", b.transform).AddComponent<Text> ().text = name;
		if (target != null)
			b.onClick.AddPersistentListener (target, method, args);
		return b;
	}

	/// <summary>Fills the game script's empty public fields with child objects named after them.</summary>
	static void Wire (Component c)
	{
		// Fields declared in the engine's own assembly are skipped, so only the game scripts'
		// fields are filled.
		foreach (FieldInfo f in c.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
			if (f.DeclaringType.Assembly == typeof(GameObject).Assembly)
				continue;
			object value = f.GetValue (c);
			// For arrays created with empty slots, each null element gets a child named after the
			// field plus its index, e.g. Ranks0 to Ranks2 for a Text[3]; a null array field
			// instead reaches Part, which returns null for array types, so the field stays null.
			Array array = value as Array;
			if (array != null) {
				for (int i = 0; i < array.Length; i++)
					if (array.GetValue (i) == null)
						array.SetValue (Part (f.FieldType.GetElementType (), f.Name + i, c.transform), i);
			} else if (value == null) {
				// Non-null values, including lists a setup has made, are kept as they are.
				object part = Part (f.FieldType, f.Name, c.transform);
				if (part != null)
					f.SetValue (c, part);
			}
		}
	}

	static object Part (Type type, string name, Transform parent)
	{
		// Each case makes a new child under parent, named after the field; types not listed here
		// give null, and the field stays empty.
		if (type == typeof(GameObject))
			return Obj (name, parent);
		if (type == typeof(Transform) || type == typeof(RectTransform))
			return Obj (name, parent).transform;
		if (typeof(Component).IsAssignableFrom (type)) {
			Component c = Obj (name, parent).AddComponent (type);
			// Game scripts, and components that are not Behaviours, have their own empty fields
			// filled in turn, so a game script made as a part gets its parts too.
			if (!(c is Behaviour) || c.GetType ().Assembly != typeof(GameObject).Assembly)
				Wire (c);
			return c;
		}
		if (type == typeof(Sprite))
			return new Sprite { name = name };
		if (type == typeof(Gradient))
			return new Gradient ();
		return null;
	}

	/// <summary>A dialog or message that goes away when its animation ends, as its clip's event does.</summary>
	static void Animated (GameObject o, string parameter, float seconds, string method)
	{
		o.AddComponent<Animator> ().AddEvent (parameter, seconds, method);
		o.AddComponent<DialogAnimator> ();
	}

	static Slider Volume (string name, Transform parent, UnityEngine.Object target)
	{
		// UpdateSlider receives the slider itself as its argument; each pause prefab wires both of
		// its volume sliders this way.
		Slider s = Obj (name, parent).AddComponent<Slider> ();
		s.onValueChanged.AddPersistentListener (target, "UpdateSlider", s);
		return s;
	}

	#endregion

	#region Common objects and prefabs

	/// <summary>
	/// Every scene starts with these managers and the message prefabs; the returned canvas is where
	/// the scene's own UI goes, and its Messages child becomes GameMessages' MessageParent.
	/// </summary>
	static Transform Common ()
	{
		Add<GameSettings> (Obj ("GameSettings"), s => s.DEBUG = Debug);
		AudioSystem audio = Add<AudioSystem> (Obj ("AudioSystem"), a => {
			a.MusicClips.Add (new AudioClip { name = "Main Menu Theme" });
			a.GameBoardMusicClips.Add (new AudioClip { name = "Game Board Theme" });
		});
		// Each effect source plays a clip named after it.
		foreach (FieldInfo f in typeof(AudioSystem).GetFields ())
			if (f.FieldType == typeof(AudioSource) && f.Name != "music")
				((AudioSource)f.GetValue (audio)).clip = new AudioClip { name = f.Name };
		// The tag matches the one the main menu gives its Coins object.
		Add<CoinSystem> (Obj ("CoinSystem"), c => c.coinTag = "Coins");

		Transform canvas = Obj ("Canvas").transform;
		GameObject messages = Obj ("Messages", canvas);
		// Starts inactive; StartTutorial turns it on and sets its score text to 0.
		GameObject scoreContainer = Obj ("Tutorial Score", canvas, false);
		// Every prefab is assigned in setup, before Wire runs, so none of these fields is replaced
		// by a plain generated child.
		Add<GameMessages> (Obj ("GameMessages"), m => {
			m.MessageParent = messages;
			m.tutorialScoreContainer = scoreContainer;
			m.tutorialScore = Obj ("Score", scoreContainer.transform).AddComponent<Text> ();
			m.gameOver = GameOverPrefab ();
			m.countDown = CountDownPrefab ();
			m.pause = PausePrefab ();
			m.dialog = HelpDialogPrefab ();
			m.generalDialog = GeneralDialogPrefab ();
			m.alert = AlertPrefab ();
			m.achievementMessage = AchievementMessagePrefab ();
			m.inGameAchievementMessage = InGameAchievementMessagePrefab ();
			UIPrivacyStatement privacy = Add<UIPrivacyStatement> (Obj ("Privacy Policy"));
			Btn ("Close", privacy.transform, privacy, "close");
			// The privacy statement is built as a live object with its Close button, then made
			// into a prefab.
			m.privacyPolicy = Engine.MakePrefab (privacy.gameObject);
			m.MPgameOver = MPGameOverPrefab ();
			m.MPpause = MPPausePrefab ();
		});
		return canvas;
	}

	static GameObject CountDownPrefab ()
	{
		GameObject root = Obj ("CountDown");
		GameObject counter = Obj ("Counter", root.transform);
		// The counter script and its text share one object, so CounterText is set here rather than
		// left to a child made by Wire.
		Add<UICountDown> (counter, c => c.CounterText = counter.AddComponent<Text> ());
		return Engine.MakePrefab (root);
	}

	static GameObject GeneralDialogPrefab ()
	{
		GameObject root = Obj ("General Dialog");
		// The closing animation sits on the inner Dialog child and calls end after 0.3 seconds.
		Animated (Obj ("Dialog", root.transform), "close", 0.3f, "end");
		Add<UIGeneralDialog> (root);
		return Engine.MakePrefab (root);
	}

	static GameObject HelpDialogPrefab ()
	{
		GameObject root = Obj ("Tutorial Dialog");
		Animated (Obj ("Dialog", root.transform), "close", 0.3f, "end");
		Add<UIHelpDialogs> (root, d => {
			d.rightButtonObj = Obj ("Right", root.transform);
			// The right button gets no listener here; only the left one calls SkipTutorial.
			d.rightButton = Btn ("rightButton", d.rightButtonObj.transform, null, null);
			d.leftButtonObj = Obj ("Left", root.transform);
			d.leftButton = Btn ("leftButton", d.leftButtonObj.transform, d, "SkipTutorial");
		});
		return Engine.MakePrefab (root);
	}

	static GameObject AlertPrefab ()
	{
		GameObject root = Obj ("Alert");
		Animated (root, null, 2f, "destroyMessage");
		Add<UIAlert> (root);
		return Engine.MakePrefab (root);
	}

	static GameObject AchievementMessagePrefab ()
	{
		GameObject root = Obj ("Achievement Message");
		Animated (root, null, 3f, "destroyMessage");
		Add<AchievementMessage> (root, m => {
			m.CoinsContainer = Obj ("CoinsContainer", root.transform, false);
			m.SetsContainer = Obj ("SetsContainer", root.transform, false);
		});
		return Engine.MakePrefab (root);
	}

	static GameObject InGameAchievementMessagePrefab ()
	{
		GameObject root = Obj ("In Game Achievement");
		Animated (root, null, 2f, "destroyMessage");
		Add<InGameAchievementMessage> (root);
		return Engine.MakePrefab (root);
	}

	static GameObject GameOverPrefab ()
	{
		GameObject root = Obj ("Game Over");
		UIGameOver o = Add<UIGameOver> (root, g => g.NewHighScore = Obj ("New High Score", root.transform, false));
		Btn ("Restart", root.transform, o, "Restart");
		Btn ("Main Menu", root.transform, o, "MainMenu");
		return Engine.MakePrefab (root);
	}

	static GameObject PausePrefab ()
	{
		GameObject root = Obj ("Pause");
		// Both volume sliders call this pause script's UpdateSlider, and Resume calls TogglePause.
		UIPause p = Add<UIPause> (root, u => {
			u.audioVolume = Volume ("AudioVolume", root.transform, u);
			u.musicVolume = Volume ("MusicVolume", root.transform, u);
		});
		Btn ("Resume", root.transform, p, "TogglePause");
		Btn ("Restart", root.transform, p, "Restart");
		Btn ("Main Menu", root.transform, p, "MainMenu");
		return Engine.MakePrefab (root);
	}

	static GameObject MPGameOverPrefab ()
	{
		GameObject root = Obj ("MP Game Over");
		UIMPGameOver o = Add<UIMPGameOver> (root, g => {
			g.Win = Obj ("Win", root.transform, false);
			g.Draw = Obj ("Draw", root.transform, false);
			// Three player slots; the Ranks, Names and Scores arrays are created empty, so Wire,
			// which runs after this setup, fills each slot with a Text child.
			g.PContainers = new GameObject[3];
			for (int i = 0; i < 3; i++)
				g.PContainers [i] = Obj ("Player" + i, root.transform, false);
			g.Ranks = new Text[3];
			g.Names = new Text[3];
			g.Scores = new Text[3];
		});
		Btn ("Main Menu", root.transform, o, "MainMenu");
		return Engine.MakePrefab (root);
	}

	static GameObject MPPausePrefab ()
	{
		GameObject root = Obj ("MP Pause");
		// Unlike PausePrefab, the multiplayer pause has no Restart button.
		UIMPPause p = Add<UIMPPause> (root, u => {
			u.audioVolume = Volume ("AudioVolume", root.transform, u);
			u.musicVolume = Volume ("MusicVolume", root.transform, u);
		});
		Btn ("Resume", root.transform, p, "TogglePause");
		Btn ("Main Menu", root.transform, p, "MainMenu");
		return Engine.MakePrefab (root);
	}

	#endregion

	#region Main Menu

	/// <summary>
	/// SceneMainMenu is added without Add, so its containers and button lists are set first; Wire
	/// runs once near the end and fills only what is still empty, such as LoginText, whose text is
	/// set last.
	/// </summary>
	static void MainMenu ()
	{
		Transform canvas = Common ();
		GameObject menu = Obj ("Menu", canvas);
		SceneMainMenu scene = menu.AddComponent<SceneMainMenu> ();
		Transform t = menu.transform;

		scene.LogoContainer = Obj ("LogoContainer", t);
		Add<Logo> (scene.LogoContainer);
		scene.GameModeContainer = Obj ("GameModeContainer", t, false);
		Add<DifficultyMenu> (scene.GameModeContainer);
		Btn ("Time Attack", scene.GameModeContainer.transform, scene, "PlayTimeAttack");
		Btn ("Survival", scene.GameModeContainer.transform, scene, "PlaySurvival");
		Btn ("Multiplayer", scene.GameModeContainer.transform, scene, "StartMultiplayer");
		scene.GoodiesContainer = Obj ("GoodiesContainer", t, false);
		Add<ColorsSetsButton> (Obj ("Color Sets Preview", scene.GoodiesContainer.transform));
		Btn ("Color Sets", scene.GoodiesContainer.transform, scene, "ColorsSets");
		Btn ("Achievements", scene.GoodiesContainer.transform, scene, "AchievementsMenu");
		Btn ("Stats", scene.GoodiesContainer.transform, scene, "Stats");
		scene.SettingsContainer = Obj ("SettingsContainer", t, false);
		Btn ("Save Progress", scene.SettingsContainer.transform, scene, "SaveGame");
		Btn ("Restore Progress", scene.SettingsContainer.transform, scene, "LoadGame");
		Btn ("Help", scene.SettingsContainer.transform, scene, "Help");
		Btn ("Credits", scene.SettingsContainer.transform, scene, "Credits");
		// GameObject.Find reaches the GameMessages object that Common created just above for this
		// scene.
		Btn ("Privacy Policy", scene.SettingsContainer.transform, GameObject.Find ("GameMessages").GetComponent<GameMessages> (), "ShowPrivacyPolicy");
		scene.ColorSetsContainer = Obj ("ColorSetsContainer", t, false);
		Add<ColorSetsMenu> (scene.ColorSetsContainer, m => m.buttonPrefab = ColorSetButtonPrefab ());
		scene.AchievementsContainer = Obj ("AchievementsContainer", t, false);
		Add<AchievementsMenu> (scene.AchievementsContainer, m => m.buttonPrefab = AchievementButtonPrefab ());
		scene.DebugButtonsContainer = Obj ("DebugButtonsContainer", t);
		Add<DebugButtonsMainScreen> (scene.DebugButtonsContainer);
		Obj ("Test Patterns", scene.DebugButtonsContainer.transform).AddComponent<Image> ();
		// Five more hidden containers are set by field name; a name with no matching public field
		// makes GetField return null, and SetValue then throws.
		foreach (string name in new[] { "StatsContainer", "TilesSetsContainer", "HelpContainer", "CreditsContainer", "SecretContainer" })
			typeof(SceneMainMenu).GetField (name).SetValue (scene, Obj (name, t, false));
		scene.SecretText = Obj ("SecretText", scene.SecretContainer.transform).AddComponent<Text> ();

		// Index 1 is the Goodies button, which gets the GoodiesButton script below.
		scene.MainMenuButtons = new List<Button> {
			Btn ("Play", t, scene, "Play"),
			Btn ("Goodies", t, scene, "Options"),
			Btn ("Settings", t, scene, "Settings"),
			Btn ("Quit", t, scene, "Quit")
		};
		Add<GoodiesButton> (scene.MainMenuButtons [1].gameObject);
		scene.PlayServicesLoginButton = Btn ("Login", t, scene, "PlayLogin");
		scene.LeaderboardsButton = Btn ("Leaderboards", t, scene, "LeaderBoards");
		scene.MultiPlayerButton = Btn ("MultiPlayer", t, scene, "StartMultiplayer");
		Btn ("Play Achievements", t, scene, "PlayAchievements");
		Btn ("Back", t, scene, "Back");
		Btn ("Logo", t, scene, "HitMeBaby");
		Wire (scene);

		GameObject coins = Obj ("Coins", t);
		// This is the tag CoinSystem was given in Common.
		coins.tag = "Coins";
		Add<CoinsText> (coins);
		scene.LoginText.text = "Log In";
	}

	static GameObject ColorSetButtonPrefab ()
	{
		GameObject root = Obj ("Set");
		Button b = root.AddComponent<Button> ();
		ColorSetButton s = Add<ColorSetButton> (root, c => {
			c.coinContainer = Obj ("coinContainer", root.transform);
			c.coins = Obj ("coins", c.coinContainer.transform).AddComponent<Text> ();
			c.background = root.AddComponent<Image> ();
			c.selectedColor = new Color (1, 0.92f, 0.23f);
			c.defaultColor = Color.white;
			c.disabledColor = new Color (0.5f, 0.5f, 0.5f);
		});
		b.onClick.AddPersistentListener (s, "setCurrentSet");
		return Engine.MakePrefab (root);
	}

	static GameObject AchievementButtonPrefab ()
	{
		// Unlike the colour set prefab, the achievement root starts inactive, and its unlock parts
		// start hidden with the text "Tap to unlock!".
		GameObject root = Obj ("Achievement", null, false);
		Button b = root.AddComponent<Button> ();
		AchievementButton a = Add<AchievementButton> (root, c => {
			c.coinContainer = Obj ("coinContainer", root.transform);
			c.coins = Obj ("coins", c.coinContainer.transform).AddComponent<Text> ();
			c.unlockContainer = Obj ("unlockContainer", root.transform, false);
			c.unlockTextMask = Obj ("unlockTextMask", root.transform, false);
			c.unlockText = Obj ("unlockText", root.transform, false).AddComponent<Text> ();
			c.unlockText.text = "Tap to unlock!";
		});
		b.onClick.AddPersistentListener (a, "Unlock");
		return Engine.MakePrefab (root);
	}

	#endregion

	#region Game boards

	/// <summary>The board every game scene shares: grid, selector (with its timer), combo and lives.</summary>
	static List<GameObject> Board (Transform board, bool combo)
	{
		// Collects the objects a game controller switches on and off as a group; the selector
		// timer is a child of the selector, so it goes with it.
		List<GameObject> sceneObjects = new List<GameObject> ();

		GameObject gridObject = Obj ("Grid", board);
		gridObject.transform.sizeDelta = new Vector2 (430, 430);
		gridObject.AddComponent<GridLayoutGroup> ();
		Add<Grid> (gridObject, g => g.tilePrefab = TilePrefab ());
		sceneObjects.Add (gridObject);

		GameObject selectorObject = Obj ("Selector", board);
		selectorObject.transform.localPosition = new Vector3 (215, 120, 0);
		GameObject body = Obj ("SelectorBody", selectorObject.transform);
		Image bodyImage = body.AddComponent<Image> ();
		Button bodyButton = body.AddComponent<Button> ();
		// The selector body's button starts disabled; once enabled, its click calls
		// Selector.TouchAll.
		bodyButton.enabled = false;
		Add<SelectorColor> (body, c => c.SelectorImage = bodyImage);
		GameObject shape = Obj ("SelectorShape", selectorObject.transform);
		Image shapeImage = shape.AddComponent<Image> ();
		GameObject pattern = Obj ("Pattern", shape.transform);
		Add<SelectorPattern> (pattern, p => {
			p.gridLayout = pattern.AddComponent<GridLayoutGroup> ();
			p.rectTransform = pattern.transform;
			p.tilePrefab = Engine.MakePrefab (Obj ("Pattern Tile"));
			p.tilePrefab.AddComponent<Image> ();
			p.ON = new Color (1, 0.6f, 0.2f);
			p.OFF = new Color (0.3f, 0.3f, 0.3f);
		});
		Selector selector = Add<Selector> (selectorObject, s => {
			s.SelectorBody = body;
			s.SelectorBodyImage = bodyImage;
			s.SelectorShape = shape;
			s.SelectorShapeImage = shapeImage;
			s.SelectorAnimator = selectorObject.AddComponent<Animator> ();
			s.SelectorRect = selectorObject.transform;
			s.SelectorPatternPrefab = pattern;
		});
		bodyButton.onClick.AddPersistentListener (selector, "TouchAll");
		sceneObjects.Add (selectorObject);

		Add<SelectorTimer> (Obj ("SelectorTimer", selectorObject.transform));
		// Only Time Attack and Survival ask for a combo; multiplayer passes false, in line with
		// rightTouch and roundCleared leaving the combo out in multiplayer.
		if (combo) {
			sceneObjects.Add (Add<Combo> (Obj ("Combo", board), c => {
				// MaxComboParticles is read after Add<Selector> has wired it, so the combo shares
				// the selector's generated part.
				c.SelectorAnimator = selector.SelectorAnimator;
				c.SelectorButton = bodyButton;
				c.MaxComboParticles = selector.MaxComboParticles;
			}).gameObject);
		}
		// The hearts start inactive, so that they are set up for the level the game is played at.
		sceneObjects.Add (Add<Lives> (Obj ("Lives", board, false), l => {
			l.Hearts = new List<SurvivalLife> ();
			// Five heart slots are built whatever the level.
			for (int i = 0; i < 5; i++)
				l.Hearts.Add (Add<SurvivalLife> (Obj ("Heart" + i, l.transform)));
			l.Standard = new Color32 (244, 67, 54, 255);
			l.Additional = new Color32 (255, 235, 59, 255);
		}).gameObject);

		GameObject pauseButton = Obj ("Pause Button", board);
		// The pause button sits far outside the 430-unit grid and carries a collider and the Pause
		// script.
		pauseButton.transform.localPosition = new Vector3 (1000, 1000, 0);
		pauseButton.AddComponent<BoxCollider2D> ();
		pauseButton.AddComponent<Pause> ();
		sceneObjects.Add (pauseButton);
		return sceneObjects;
	}

	static GameObject TilePrefab ()
	{
		GameObject root = Obj ("Tile");
		root.AddComponent<BoxCollider2D> ();
		Add<GridTile> (root, t => {
			t.TileBoxCollider = root.GetComponent<BoxCollider2D> ();
			t.TileAnimator = root.AddComponent<Animator> ();
		});
		return Engine.MakePrefab (root);
	}

	static TotalTimer Timer (Transform board)
	{
		// Every timed game starts with 60 seconds.
		return Add<TotalTimer> (Obj ("TotalTimer", board), t => t.totalTime = 60);
	}

	/// <summary>A board scene's level menu: a button a level, and back to the main menu.</summary>
	static void LevelButtons (MonoBehaviour menu, GameObject container)
	{
		// Five levels, 0 to 4, each get a button named by DifficultySettings.GetName that calls
		// Play with its index; e.g. the third button calls Play(2).
		for (int level = 0; level < 5; level++)
			Btn (DifficultySettings.GetName (level), container.transform, menu, "Play", level);
		Btn ("Main Menu", container.transform, menu, "MainMenu");
	}

	static void TimeAttack ()
	{
		Transform canvas = Common ();
		GameObject board = Obj ("Game Board", canvas);
		List<GameObject> sceneObjects = Board (board.transform, true);
		sceneObjects.Add (Timer (board.transform).gameObject);

		// MenuContainer is created by Wire inside Add, which is why LevelButtons can use it right
		// after.
		TimeAttackMenu menu = Add<TimeAttackMenu> (Obj ("Time Attack Menu", canvas), m => m.GameBoardContainer = board);
		LevelButtons (menu, menu.MenuContainer);
		// The tutorial controller shares the Time Attack board but starts disabled; StartTutorial
		// swaps it in for the Time Attack controller.
		Add<TutorialController> (Obj ("TutorialController"), c => {
			c.sceneObjects = sceneObjects;
			c.enabled = false;
		});
		Add<TimeAttackController> (Obj ("TimeAttackController"), c => c.sceneObjects = sceneObjects);
	}

	static void Survival ()
	{
		Transform canvas = Common ();
		GameObject board = Obj ("Game Board", canvas);
		// Survival gets the combo board but no TotalTimer.
		List<GameObject> sceneObjects = Board (board.transform, true);

		SurvivalMenu menu = Add<SurvivalMenu> (Obj ("Survival Menu", canvas), m => m.GameBoardContainer = board);
		LevelButtons (menu, menu.MenuContainer);
		Add<SurvivalController> (Obj ("SurvivalController"), c => c.sceneObjects = sceneObjects);
	}

	/// <summary>
	/// The controller comes right after the board, so that its Awake has reset the controls before
	/// the scoreboard's OnEnable reads them; the timer and scoreboard come after the lobby, so they
	/// start with the match, once the lobby has made this a multiplayer game and the room exists.
	/// </summary>
	static void MultiPlayer ()
	{
		Transform canvas = Common ();
		GameObject board = Obj ("Game Board", canvas);
		List<GameObject> sceneObjects = Board (board.transform, false);
		Add<MultiPlayerController> (Obj ("MultiPlayerController"), c => c.sceneObjects = sceneObjects);

		GameObject lobby = Obj ("Lobby", canvas);
		MPMenu menu = lobby.AddComponent<MPMenu> ();
		// GameBoardContainer is set before Wire so the real board is kept; Wire then creates the
		// sliders, the start button and the texts used below.
		menu.GameBoardContainer = board;
		Wire (menu);
		menu.DifficultySlider.onValueChanged.AddPersistentListener (menu, "SetDiff");
		menu.GameTimeSlider.onValueChanged.AddPersistentListener (menu, "SetTime");
		menu.TileSetSlider.onValueChanged.AddPersistentListener (menu, "SetTileSet");
		menu.ColorSetSlider.onValueChanged.AddPersistentListener (menu, "SetColorSet");
		// Difficulty goes up to 4, one step for each of the five levels, and game time runs from 1
		// to 3.
		menu.DifficultySlider.maxValue = 4;
		menu.GameTimeSlider.minValue = 1;
		menu.GameTimeSlider.maxValue = 3;
		menu.MPStartButton.onClick.AddPersistentListener (menu, "StartMP");
		menu.MPStartText.text = "Start";
		menu.Participants.text = "You";
		Btn ("Quick Game", lobby.transform, menu, "QuickGame");
		Btn ("Invite", lobby.transform, menu, "Invite");
		Btn ("Inbox", lobby.transform, menu, "Inbox");
		Btn ("Back", lobby.transform, menu, "Back");
		Btn ("Main Menu", lobby.transform, menu, "MainMenu");

		sceneObjects.Add (Timer (board.transform).gameObject);
		// The scoreboard lays its rows out vertically.
		Add<MPScore> (Obj ("Scores", board.transform), s => s.gameObject.AddComponent<VerticalLayoutGroup> ());
		Add<DebugMP> (Obj ("DebugMP", board.transform));
	}

	#endregion
}
