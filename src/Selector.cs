/*
 * Chooses and shows the target for each round of tile touching: a color, a shape, both, a pattern
 * or a sequence, plus how many tiles to hit and how long the timer runs. A new selection starts in
 * newSelection or one of the newSelectionCR coroutines. These clear and rebuild the Grid and then
 * call initSelector, which routes to the multiplayer setup or to the single-player setup. The
 * multiplayer setup copies the current round from GameSettings. The single-player setup draws a
 * round type from lightningRoundProb and hands it to a round method. Round methods fill color,
 * shape, selectorPattern, quantity and tries through setColor, setShape and setQuantity, which
 * also update the selector UI, and they set the SelectorTimer total. Other code reads these
 * through the properties to judge touches, and TouchAll plays a whole round out by simulated
 * touches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class Selector : MonoBehaviour
{
	/// <summary>
	/// Weights per round type passed to GameSettings.Choose; OnEnable replaces them with the values
	/// for the current level.
	/// </summary>
	float[] lightningRoundProb = GameConsts.RoundProbablilityDefault;
	/// <summary>
	/// Single scene instance, set in Awake, through which the static methods and other classes
	/// reach this selector.
	/// </summary>
	public static Selector instance;
	/// <summary>
	/// 999 means no forced round: initSelector forces a type only when the round it receives
	/// differs from 999, and it stores whatever it receives here.
	/// </summary>
	int forcedRound = 999;

	// Selector setup
	public GameObject SelectorShape;
	public GameObject SelectorBody;
	public Text SelectorText;
	public Image SelectorShapeImage;
	public Image SelectorBodyImage;
	public Animator SelectorAnimator;
	public RectTransform SelectorRect;
	public GameObject SelectorPatternPrefab;
	public ParticleSystem MaxComboParticles;

	// Selection varables
	int roundType = 0;
	bool onLightningRound = false;
	/// <summary>
	/// Indexed by tile ID; SetTileIndicator and TouchAll treat a true entry as a tile to touch in
	/// pattern rounds.
	/// </summary>
	public bool[] selectorPattern = GameConsts.EmptySelectorPattern;
	public string color = "";
	public string shape = "";
	int quantity = 0;
	/// <summary>
	/// setQuantity sets this together with quantity, and the public setter lets other code change
	/// it during a round while quantity keeps the starting count.
	/// </summary>
	int tries = 0;
	/// <summary>
	/// True from the end of a completed round setup until disableSelector; FixedUpdate checks it so
	/// the game-over shutdown runs once.
	/// </summary>
	bool ready = false;

	// Game Object Management
	void Awake ()
	{
		instance = this;
	}

	void OnEnable ()
	{
		// Skipped while GameControls.SceneObjects is empty, which leaves the default weights in
		// place.
		if (GameControls.SceneObjects.Count == 0)
			return;

		lightningRoundProb = GameConsts.RoundProbability (DifficultySettings.CurrentLevel.Name);
		// Pattern testing replaces the level's weights with its own set, so it takes precedence
		// over the level.
		if (GameControls.PatternTesting)
			lightningRoundProb = GameConsts.RoundProbablilityTestingPattern;
	}

	/// <summary>
	/// Runs every physics step, but because disableSelector clears ready, the shutdown happens once
	/// after the game ends rather than on every step.
	/// </summary>
	void FixedUpdate ()
	{
		// Disable Selector
		if (GameControls.GameOver && ready)
			disableSelector ();
	}

	// Properties

	public bool IsReady {
		get {
			return ready;
		}
	}

	public int WhichRound {
		get {
			return roundType;
		}
	}

	/// <summary>
	/// Readable name of the current round type; any value outside the seven known types gives
	/// "none".
	/// </summary>
	public string WhichRoundString {
		get {
			if(roundType == GameConsts.RoundStandard) {
				return "Standard Random";
			} else if(roundType == GameConsts.RoundSelectorAll) {
				return "All";
			} else if(roundType == GameConsts.RoundSelectorPattern) {
				return "Pattern";
			} else if(roundType == GameConsts.RoundSelectorSequence) {
				return "Sequence";
			} else if(roundType == GameConsts.RoundStandardColorShape) {
				return "Standard Color Shape";
			} else if(roundType == GameConsts.RoundStandardColor) {
				return "Standard Color";
			} else if(roundType == GameConsts.RoundStandardShape) {
				return "Standard Shape";
			} else {
				return "none";
			}
		}
	}

	public bool[] Pattern {
		get {
			return selectorPattern;
		}
	}

	public string Color {
		get {
			return color;
		}
	}

	public string Shape {
		get {
			return shape;
		}
	}

	public int Quantity {
		get {
			return quantity;
		}
	}

	public int Tries {
		get {
			return tries;
		}
		set {
			tries = value;
		}
	}

	public bool OnLightningRound {
		get {
			return onLightningRound;
		}
		set {
			onLightningRound = value;
		}
	}

	public int ForcedRound {
		get {
			return forcedRound;
		}
		set {
			forcedRound = value;
		}
	}

	/// <summary>
	/// Starts the delayed coroutine by name on the shared instance, so callers need no reference to
	/// the selector.
	/// </summary>
	public static void DoNewSelection ()
	{
		instance.StartCoroutine ("newSelection");
	}

	/// <summary>
	/// Pauses the timer and counts one more multiplayer round before clearing the grid. The 0.4 s
	/// wait sits between disabling the old grid and building the new one, and initSelector runs
	/// last so it sees the rebuilt grid's tile counts.
	/// </summary>
	public IEnumerator newSelection ()
	{
		SelectorTimer.instance.Pause ();
		GameControls.MPCurrentRound++;
		Grid.instance.disableGrid (true);
		yield return new WaitForSeconds (0.4f);
		Grid.instance.initGrid ();
		initSelector ();
	}

	/// <summary>
	/// Same steps without the wait or the timer pause, using the forcedRound stored last.
	/// </summary>
	public void newSelection (bool forced)
	{
		Grid.instance.disableGrid (true);
		Grid.instance.initGrid ();
		initSelector (forced, forcedRound);
	}

	public static void DoNewSelectionCR ()
	{
		instance.StartCoroutine ("newSelectionCR");
	}

	/// <summary>
	/// Delayed rebuild that always forces the stored forcedRound; the overloads below also take the
	/// forced flag, and then the round.
	/// </summary>
	public IEnumerator newSelectionCR ()
	{
		Grid.instance.disableGrid (true);
		yield return new WaitForSeconds (0.4f);
		Grid.instance.initGrid ();
		initSelector (true, forcedRound);
	}

	public IEnumerator newSelectionCR (bool forced)
	{
		Grid.instance.disableGrid (true);
		yield return new WaitForSeconds (0.4f);
		Grid.instance.initGrid ();
		initSelector (forced, forcedRound);
	}

	public IEnumerator newSelectionCR (bool forced, int round)
	{
		Grid.instance.disableGrid (true);
		yield return new WaitForSeconds (0.4f);
		Grid.instance.initGrid ();
		initSelector (forced, round);
	}

	// Round modifiers

	public ArrayList getHighestTiles ()
	{
		// Builds a three-item list of [key, count] pairs: the most common color, shape and
		// color-shape combination on the grid, in that order. roundSelectAll and roundStandard use
		// each item's index as its type constant, so this order has to match TypeColor, TypeShape
		// and TypeColorAndShape.
		ArrayList allHighest = new ArrayList ();

		allHighest.Add (getHighest (Grid.instance.tilesByColor));
		allHighest.Add (getHighest (Grid.instance.tilesByShape));
		allHighest.Add (getHighest (Grid.instance.tilesByColorShape));

		return allHighest;

	}

	// Rounds
	public void roundSelectAll (ArrayList r, bool forced = false)
	{
		// Counts the round, then picks the category whose best key covers the most tiles. The
		// strict greater-than keeps the earlier category on a tie, and the target count is every
		// tile of that key.
		GameSettings.instance.IncremetTotalAllRounds (1);

		int type = 0;
		int total = 0;
		ArrayList highest;

		// Get the highest number
		for (int i = 0; i < r.Count; i++) {
			highest = (ArrayList)r [i];
			if ((int)highest [1] > total) {
				total = (int)highest [1];
				type = i;
			}
		}

		highest = (ArrayList)r [type];

		switch (type) {
		case GameConsts.TypeColor:
			setColor ((string)highest [0]);
			clearShape ();
			break;
		case GameConsts.TypeShape:
			clearColor ();
			setShape ((string)highest [0]);
			break;
		case GameConsts.TypeColorAndShape:
			// Combined keys join color and shape with a double underscore, so a key "a__b" gives
			// color "a" and shape "b".
			string[] cas = System.Text.RegularExpressions.Regex.Split ((string)highest [0], "__");
			setColor (cas [0]);
			setShape (cas [1]);
			break;
		}
		setQuantity (total);

		if (!forced) {
			// Rounds above the level's limit get extra time for each tile over it. With limit 5, 9
			// tiles, increment 1.0 and base timer 10, the total is (9-5)*(1.0*0.4)+10 = 11.6 s.
			// Forced rounds get a flat 20 s.
			SelectorTimer.instance.TotalTime = 
				total > DifficultySettings.CurrentLevel.LimitSelector 
					? (total - DifficultySettings.CurrentLevel.LimitSelector) 
                        * (DifficultySettings.GetTimeIncrement (Grid.instance.GridSize, true) * 0.4f) 
                        + DifficultySettings.CurrentLevel.SelectorTimer 
					: DifficultySettings.CurrentLevel.SelectorTimer;
		} else {
			SelectorTimer.instance.TotalTime = 20f;
		}

		// Marks a lightning round; roundStandard clears this flag.
		onLightningRound = true;

		SelectorText.text = "All";

	}

	private void roundPattern (bool forced = false)
	{
		GameSettings.instance.IncremetTotalPatternRounds (1);
		// Activating the pattern object runs its OnEnable, which picks and draws a new pattern
		// once its pool is ready. Because that happens first, the ActiveTiles and TouchPattern
		// read below belong to this round.
		SelectorPattern.instance.gameObject.SetActive (true);

		SelectorShape.GetComponent<Image> ().enabled = false;
		SelectorShape.SetActive (true);

		clearColor ();

		int total = SelectorPattern.instance.ActiveTiles;
		selectorPattern = SelectorPattern.instance.TouchPattern;

		if (!forced) {
			// Same time formula as roundSelectAll, using the pattern's lit tile count as the
			// total.
			SelectorTimer.instance.TotalTime =
				total > DifficultySettings.CurrentLevel.LimitSelector 
					? (total - DifficultySettings.CurrentLevel.LimitSelector) 
                        * (DifficultySettings.GetTimeIncrement (Grid.instance.GridSize, true) * 0.4f) 
                        + DifficultySettings.CurrentLevel.SelectorTimer 
					: DifficultySettings.CurrentLevel.SelectorTimer;
		} else {
			SelectorTimer.instance.TotalTime = 20f;
		}

		setQuantity (total);

		onLightningRound = true;
		SelectorText.text = string.Empty;
	}

	private void roundSequence (bool forced = false)
	{
		GameSettings.instance.IncremetTotalSequenceRounds (1);
		// Every tile on the grid has to be cleared, e.g. 16 on a 4x4 grid. The timer is that count
		// times the time increment, or the grid's selector timer if that is longer, and forced
		// rounds get 20 s.
		int total = Grid.instance.GridSize * Grid.instance.GridSize;

		if (!forced) {
			float adjTotal = total * (DifficultySettings.GetTimeIncrement (Grid.instance.GridSize, true) 
				* 1f);
			SelectorTimer.instance.TotalTime = adjTotal > DifficultySettings.GetSelectorTimer (Grid.instance.GridSize, true) 
				? adjTotal
				: DifficultySettings.GetSelectorTimer (Grid.instance.GridSize, true);
		} else {
			SelectorTimer.instance.TotalTime = 20f;
		}

		setQuantity (total);
		onLightningRound = true;
		setSequenceSelector ();
	}

	public void setSequenceSelector ()
	{
		// Takes the color and shape of a random grid tile as the next target, so both keys are set
		// and the count text stays hidden.
		GridTile tile = Grid.instance.getRandomTile ();
		setColor (tile.Color);
		setShape (tile.Shape);
		SelectorText.text = string.Empty;
	}

	private void roundStandard (ArrayList r, bool forceRound = false, int roundType = 0)
	{
		// The roundType parameter hides the field. When forceRound is true, it names the category
		// (a Type constant) and R starts there; unforced rounds overwrite R in the loop below.
		int R = forceRound ? roundType : 0;
		int max = DifficultySettings.CurrentLevel.MaxSelector;
		int min = DifficultySettings.CurrentLevel.MinSelector;
		SelectorTimer.instance.TotalTime = DifficultySettings.CurrentLevel.SelectorTimer;

		// Random-grid levels take their bounds from the current grid size instead of the level
		// settings.
		if (DifficultySettings.CurrentLevel.RandomGrid) {
			min = DifficultySettings.GetMinSelector (Grid.instance.GridSize, true);
			max = DifficultySettings.GetMaxSelector (Grid.instance.GridSize, true);
		}

		string selected = string.Empty;
		if (!forceRound) {
			// Picks random categories until one has at least min tiles; R then becomes the pick's
			// type, its place in the full list. Each failed pick is removed, so the loop ends. If
			// the list runs out, "purple" is used as the key while R still holds the last index.
			ArrayList types = new ArrayList (r);
			while (selected == string.Empty) {
				R = UnityEngine.Random.Range (0, r.Count);
				ArrayList pick = (ArrayList)r [R];
				if ((int)pick [1] >= min) {
					// When the pick has fewer tiles than the level maximum, its count becomes the
					// upper bound.
					if ((int)pick [1] < DifficultySettings.CurrentLevel.MaxSelector) {
						max = (int)pick [1];
					}
					selected = (string)pick [0];
					R = types.IndexOf (pick);
					break;
				}

				r.RemoveAt (R);
				if (r.Count == 0) {
					Debug.Log ("Oh Snap!");
					selected = "purple";
				}
			}
		} else {
			// Forced rounds use the top key of the requested category and its full count as max.
			ArrayList pick = (ArrayList)r [R];
			selected = (string)pick [0];
			max = (int)pick [1];
		}

		switch (R) {
		case GameConsts.TypeColor:
			setColor (selected);
			clearShape ();
			break;
		case GameConsts.TypeShape:
			clearColor ();
			setShape (selected);
			break;
		case GameConsts.TypeColorAndShape:
			string[] separator = System.Text.RegularExpressions.Regex.Split (selected, "__");
			setColor (separator [0]);
			setShape (separator [1]);
			break;
		}

		// Integer Random.Range excludes max, so with min 3 and max 7 the quantity is 3 to 6.
		// Forced rounds ignore this value and show max.
		int quantity = UnityEngine.Random.Range (min, max);

		// Extra time for each tile above the grid's limit, at half the increment: limit 5,
		// quantity 8, increment 2 and base 10 give (8-5)*(2*0.5)+10 = 13 s.
		SelectorTimer.instance.TotalTime = 
			quantity > DifficultySettings.GetLimitSelector (Grid.instance.GridSize, true) 
				? (quantity - DifficultySettings.GetLimitSelector (Grid.instance.GridSize, true)) 
					* (DifficultySettings.GetTimeIncrement (Grid.instance.GridSize, true) * 0.5f)
						+ DifficultySettings.CurrentLevel.SelectorTimer 
				: DifficultySettings.CurrentLevel.SelectorTimer;

		onLightningRound = false;

		if (!forceRound) {
			setQuantity (quantity);
		} else {
			setQuantity (max);
		}

	}

	// MP Rounds

	private void MProundStandardAll ()
	{
		// Applies the round received from GameSettings. Only the All type counts as a lightning
		// round, and an empty color or shape in the round data clears that part of the target.
		int roundType = GameSettings.instance.CurrentMPround.RoundType;

		if (roundType == GameConsts.RoundSelectorAll) {
			GameSettings.instance.IncremetTotalAllRounds (1);

			onLightningRound = true;

			SelectorText.text = "All";

		} else {
			onLightningRound = false;
		}

		if (GameSettings.instance.CurrentMPround.SelectorColor.Equals (string.Empty)) {
			clearColor ();
		} else {
			setColor (GameSettings.instance.CurrentMPround.SelectorColor);
		}

		if (GameSettings.instance.CurrentMPround.SelectorShape.Equals (string.Empty)) {
			clearShape ();
		} else {
			setShape (GameSettings.instance.CurrentMPround.SelectorShape);
		}

		// Quantity and timer come from the round data as given, without the difficulty formulas
		// used in single player.
		setQuantity (GameSettings.instance.CurrentMPround.SelectorQuantity);

		SelectorTimer.instance.TotalTime = GameSettings.instance.CurrentMPround.SelectorTimer;

	}

	private void MProundPattern ()
	{
		GameSettings.instance.IncremetTotalPatternRounds (1);
		SelectorPattern.instance.gameObject.SetActive (true);

		SelectorShape.GetComponent<Image> ().enabled = false;
		SelectorShape.SetActive (true);

		clearColor ();

		// The pattern comes from the round data; SelectorPattern's OnEnable, run by the activation
		// above, loads the same multiplayer pattern for display.
		selectorPattern = GameSettings.instance.CurrentMPround.TouchPattern;

		setQuantity (GameSettings.instance.CurrentMPround.SelectorQuantity);

		SelectorTimer.instance.TotalTime = GameSettings.instance.CurrentMPround.SelectorTimer;

		onLightningRound = true;

        SelectorText.text = string.Empty;
    }

    // Selection methods
    public void initSelector ()
	{
		// Clears the previous target on both paths; the single-player path passes 999 so no round
		// is forced.
		color = string.Empty;
		shape = string.Empty;

		if (GameControls.MultiPlayer) {
			initMPSelector ();
		} else {
			initSelector (false, 999);
		}
	}

	private void initMPSelector ()
	{
		// Returns without setting up a round while GameMessages.countDown is false or the game is
		// over, so ready and the timer stay as they were.
		if (!GameMessages.instance.countDown)
			return;	

		if (GameControls.GameOver)
			return;

		// Hides a pattern left from the previous round; MProundPattern turns it back on when
		// needed.
		if (SelectorPattern.instance.isActiveAndEnabled)
			SelectorPattern.instance.gameObject.SetActive (false);

		Debug.Log ("\n****************************************************************************************" +
			"\n*     ROUND         : " + GameControls.MPCurrentRound +
			"\n*" +
			"\n*     Raw Round     : " + GameSettings.instance.CurrentMPround.rawRound +
			"\n*" +
			"\n*     Round Type    : " + GameSettings.instance.CurrentMPround.RoundType +
			"\n*     Grid Size     : " + GameSettings.instance.CurrentMPround.GridSize +
			"\n*" +
			"\n*     Selector Qty  : " + GameSettings.instance.CurrentMPround.SelectorQuantity +
			"\n*     Selector Color: " + GameSettings.instance.CurrentMPround.SelectorColor +
			"\n*     Selector Shape: " + GameSettings.instance.CurrentMPround.SelectorShape +
			"\n*     Selector Time : " + GameSettings.instance.CurrentMPround.SelectorTimer +
			"\n****************************************************************************************");

		roundType = GameSettings.instance.CurrentMPround.RoundType;

		// The four listed types share MProundStandardAll. Any other type leaves the target as it
		// was, but the selector is still marked ready and the timer restarted.
		switch (roundType) {
		case GameConsts.RoundSelectorAll:
		case GameConsts.RoundStandardColorShape:
		case GameConsts.RoundStandardColor:
		case GameConsts.RoundStandardShape:
			MProundStandardAll ();
			break;
		case GameConsts.RoundSelectorPattern:
			MProundPattern ();
			break;

		// Should not have reached here
		default:
			break;
		}
		// Resets the hit counter, marks the selector ready and restarts the timer for the new
		// round.
		GameControls.CorrectHits = 0;

		ready = true;
		SelectorTimer.instance.Reset ();
		SelectorTimer.instance.Play ();
	}

	public void initSelector (bool forceRound, int round)
	{
		// Stored before the early returns, so ForcedRound holds the requested round even when no
		// round starts.
		forcedRound = round;
		onLightningRound = false;

		if (!GameMessages.instance.countDown)
			return;

		if (GameControls.GameOver)
			return;

		if (SelectorPattern.instance.isActiveAndEnabled)
			SelectorPattern.instance.gameObject.SetActive (false);

		// Get Round
		if (forceRound && round != 999) {
			roundType = round;
		} else {
			// Draws a round type using the weights in lightningRoundProb. Only the three lightning
			// types are kept; any other draw, including the standard color or shape types, becomes
			// a plain standard round.
			roundType = GameSettings.instance.Choose (lightningRoundProb);
			roundType = new[]{ GameConsts.RoundSelectorAll, 
				GameConsts.RoundSelectorPattern, 
				GameConsts.RoundSelectorSequence }.Contains (instance.WhichRound) 
					? roundType : GameConsts.RoundStandard;
		}

		//Picks round type
		switch (roundType) {
		// roundType is already set at this point, so setQuantity inside each round method shows
		// the right text. The color, shape and color-shape types force roundStandard onto one
		// category.
		case GameConsts.RoundStandard:
			roundStandard (getHighestTiles ());
			break;
		case GameConsts.RoundSelectorAll:
			roundSelectAll (getHighestTiles (), forceRound);
			break;
		case GameConsts.RoundSelectorPattern:
			roundPattern (forceRound);
			break;
		case GameConsts.RoundSelectorSequence:
			roundSequence (forceRound);
			break;
		case GameConsts.RoundStandardColorShape:
			roundStandard (getHighestTiles (), true, GameConsts.TypeColorAndShape);
			break;
		case GameConsts.RoundStandardColor:
			roundStandard (getHighestTiles (), true, GameConsts.TypeColor);
			break;
		case GameConsts.RoundStandardShape:
			roundStandard (getHighestTiles (), true, GameConsts.TypeShape);
			break;
		}
		GameControls.CorrectHits = 0;

		ready = true;
		SelectorTimer.instance.Reset (forceRound);
		SelectorTimer.instance.Play ();
	}

	// Tile indicator
	public void SetTileIndicator ()
	{
		// Colors each tile's indicator green if the tile would count as a hit and red otherwise.
		// An empty color matches by shape, an empty shape matches by color, and otherwise both
		// must match. In pattern rounds, a tile whose ID is not -1 also matches when its pattern
		// entry is true.
		foreach (var gameObject in Grid.instance.tiles) {

			GridTile gridTile = gameObject.transform.GetComponent<GridTile> ();

			// Standard..
			if (((color == string.Empty 
			      && gridTile.Shape == shape) 
			    || (shape == string.Empty 
			        && gridTile.Color == color) 
			    || (gridTile.Shape == shape 
			        && gridTile.Color == color) 
			    || (WhichRound == GameConsts.RoundSelectorPattern 
			        && gridTile.ID != -1 && Pattern [gridTile.ID]))) {
				gridTile.IndicatorColor.color = UnityEngine.Color.green;
			} else {
				gridTile.IndicatorColor.color = UnityEngine.Color.red;
			}
		}
	}

	// Get highest count
	public ArrayList getHighest (Dictionary<string, int> dict)
	{
		// Returns [key, count] for the largest count, picking at random among tied keys, e.g.
		// {red:4, blue:4, green:2} gives red or blue with 4. Because highest starts at 0, keys
		// with count 0 tie with it, so an all-zero dictionary yields a random key with count 0.
		int highest = 0;
		ArrayList keys = new ArrayList ();
		ArrayList selected = new ArrayList ();

		foreach (string key in dict.Keys) {
			if (dict [key] > highest) {
				highest = dict [key];
				keys.Clear ();
				keys.Add (key);
			} else if (dict [key] == highest) {
				keys.Add (key);
			}
		}

		if (keys.Count > 1) {
			selected.Add (keys [UnityEngine.Random.Range (0, keys.Count)]);
			selected.Add (highest);
		} else {
			selected.Add (keys [0]);
			selected.Add (highest);
		}

		return selected;
	}
    
	// Methods

	// Set the selector's color
	public void setColor (string col)
	{
		// Stores the key and shows the grid's matching color in the selector UI.
		color = col;

		SelectorColor.instance.SetColor (Grid.instance.getColor (color));
	}

	// Clear color
	public void clearColor ()
	{
		color = string.Empty;
		SelectorColor.instance.ClearColor ();
	}

	// Set the selector's shape
	public void setShape (string s)
	{
		shape = s;
		// Re-enables the image, which clearShape and pattern rounds turn off, and shows this key's
		// sprite from the grid.
		SelectorShapeImage.enabled = true;
		SelectorShapeImage.sprite = Grid.instance.getShape (shape);

		if (!SelectorShape.activeSelf) {
			SelectorShape.SetActive (true);
		}

	}

	// Clear shape
	public void clearShape ()
	{
		// The image is disabled only when the shape object was active; the key is cleared either
		// way.
		if (SelectorShape.activeSelf) {
			SelectorShape.SetActive (false);
			SelectorShapeImage.enabled = false;
		}
		shape = string.Empty;
	}

	// Set the tries
	public void setQuantity (int t)
	{
		// Sets remaining tries to the same count. The text follows the current roundType: blank in
		// sequence rounds, "All" in all rounds, and the number otherwise.
		quantity = t;
		tries = t;

		if (roundType == GameConsts.RoundSelectorSequence) {
			SelectorText.text = string.Empty;
		} else if (roundType == GameConsts.RoundSelectorAll) {
			SelectorText.text = "All";
		} else {
			SelectorText.text = t.ToString ();
		}

	}

	// Set the text
	public void setText (int t)
	{
		// Unlike setQuantity, this shows the number in all rounds as well; only sequence rounds
		// stay blank.
		if (roundType == GameConsts.RoundSelectorSequence) {
			SelectorText.text = string.Empty;
		} else {
			SelectorText.text = t.ToString ();
		}
	}

	// Clear the quantity
	public void clearQuantity ()
	{
		quantity = 0;
		tries = 0;

		SelectorText.text = string.Empty;
	}

	/// <summary>
	/// Called from FixedUpdate once the game is over; it resets the selector's color and text and
	/// clears ready so it is not called again.
	/// </summary>
	public void disableSelector ()
	{
		
		SelectorColor.instance.SetColor (Grid.instance.GetColor (5));
		SelectorText.text = string.Empty;

		ready = false;
	}

	// Selector animations
	public void resetSelector ()
	{
		// Stops the combo effect only while the animator is in its "activateCombo" state, then
		// restores the normal scale.
		if (SelectorAnimator.GetCurrentAnimatorStateInfo (0).IsName ("activateCombo")) {
			SelectorAnimator.enabled = false;
			MaxComboParticles.Stop ();
		}

		SelectorRect.localScale = new Vector3 (1, 1, 1);
	}

	// Select all from current selection
	public void fireCombo ()
	{
		// Re-enables the animator, which resetSelector may have turned off, before playing the
		// combo animation.
		SelectorAnimator.enabled = true;
		SelectorAnimator.Play ("fireCombo");
		MaxComboParticles.Stop ();
	}

	// Touch all from current selection
	public void TouchAll ()
	{
		// Turns off the selector button, then plays the round out through simulated touches.
		SelectorBody.GetComponent<Button> ().enabled = false;

		AudioSystem.instance.PlayAudio (AudioSystem.instance.fireCombo);

		if (instance.WhichRound == GameConsts.RoundStandard || 
            instance.WhichRound == GameConsts.RoundSelectorAll) {

			// One touch per remaining try; this loop variable hides the tries field. Each pass
			// asks Grid for a tile matching the target and disables that tile before touching it.
			for (int tries = instance.Tries; tries > 0; tries--) {
				int theTilePositionToTouch;
				if (instance.Color == string.Empty) {
					theTilePositionToTouch = Grid.instance.GetTileByShape (instance.Shape);
				} else if (instance.Shape == string.Empty) {
					theTilePositionToTouch = Grid.instance.GetTileByColor (instance.Color);
				} else {
					theTilePositionToTouch = Grid.instance.GetTileByColorAndShape (instance.Color, instance.Shape);
				}

				Grid.instance.tiles [theTilePositionToTouch].GetComponent<GridTile> ().disableTile ();
				RaycastHit2D hit = new RaycastHit2D ();

				// A zero-direction 2D raycast from the tile's position finds the collider there,
				// which goes to the normal touch handler as if the player had tapped it.
				hit = Physics2D.Raycast (new Vector2 (Grid.instance.tiles [theTilePositionToTouch].transform.position.x, 
					Grid.instance.tiles [theTilePositionToTouch].transform.position.y), Vector2.zero);
				GameControls.HandleTouch (hit.transform);
			}
		} else if (instance.WhichRound == GameConsts.RoundSelectorPattern) {
			// Touches every tile whose pattern entry is true, skipping tiles with ID -1.
			for (int i = 0; i < instance.Pattern.Length; i++) {
				if (instance.Pattern [i] && Grid.instance.tiles [i].GetComponent<GridTile> ().ID != -1) {
					RaycastHit2D hit = new RaycastHit2D ();

					hit = Physics2D.Raycast (new Vector2 (Grid.instance.tiles [i].transform.position.x, 
						Grid.instance.tiles [i].transform.position.y), Vector2.zero);
					GameControls.HandleTouch (hit.transform);
				}
			}
		} else if (instance.WhichRound == GameConsts.RoundSelectorSequence) {
			List<GameObject> tilesLeft = Grid.instance.tiles;

			// One touch for each tile still to clear, as touched tiles stay in the list. The
			// extra true argument marks these as sequence touches.
			for (int tries = instance.Tries; tries > 0; tries--) {
				int theTilePositionToTouch = Grid.instance.GetTileByColorAndShape (instance.Color, instance.Shape);
				RaycastHit2D hit = new RaycastHit2D ();

				hit = Physics2D.Raycast (new Vector2 (Grid.instance.tiles [theTilePositionToTouch].transform.position.x, 
					Grid.instance.tiles [theTilePositionToTouch].transform.position.y), Vector2.zero);
				GameControls.HandleTouch (hit.transform, true);
			}
		}

		// In single player, Combo also runs its "useCombo" step.
		if (!GameControls.MultiPlayer) {
			Combo.instance.fireCombo ("useCombo");
		}

		// Select Animation
		instance.fireCombo ();
	}
}
