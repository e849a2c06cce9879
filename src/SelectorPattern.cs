/*
 * Displays the pattern target as a small grid of pooled tiles, colored ON where the pattern is
 * true and OFF elsewhere. initTilePool builds the pool once for the level's grid size and then
 * deactivates the object. Each later activation picks a pattern through SelectorPatternSets, or
 * takes the multiplayer round's pattern, and draws it. Returning from a pause only reshows the
 * pool without picking again, and disabling hides every tile.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SelectorPattern : MonoBehaviour
{
	public static SelectorPattern instance;

	public GameObject tilePrefab;
	public Sprite patternTile;

	public Color ON;
	public Color OFF;

	public GridLayoutGroup gridLayout;
	public RectTransform rectTransform;

	public int gridSize;
	public bool[]touchPattern;

	private int activeTiles;
	private SelectorPatternSets patternSets;

	private List<GameObject> patternTiles = new List<GameObject> ();
	private int maxTilePool;
    /// <summary>
    /// Index of the next pattern in testing mode; SelectorPatternSets reads and advances it.
    /// </summary>
    public int currentPatern = 0;


    public bool ready = false;
	void Awake ()
	{
		instance = this;
		transform.name = "Pattern";
		patternSets = new SelectorPatternSets ();
	}

	// Use this for initialization
	void Start ()
	{
	}

	void OnEnable ()
	{

		// ready stays false until initTilePool has built the pool, so activations before that pick
		// nothing.
		if (ready && !Grid.instance.WasPaused) {
			gridSize = Grid.instance.GridSize;
			patternSets.SetPatternByGridSize (gridSize);

			if (GameControls.MultiPlayer) {
				touchPattern = GameSettings.instance.CurrentMPround.TouchPattern;
				activeTiles = GameSettings.instance.CurrentMPround.SelectorQuantity;
			} else {
				touchPattern = patternSets.TouchPattern;
				activeTiles = patternSets.ActiveTiles;
			}

			drawPattern ();
		} else if (Grid.instance != null && Grid.instance.WasPaused) {

			for (int i = 0; i < maxTilePool; i++) {
				patternTiles [i].SetActive (true);
			}

		}

	}

	void OnDisable ()
	{
		for (int i = 0; i < maxTilePool; i++) {
			patternTiles [i].SetActive (false);
		}
	}

	public void initTilePool ()
	{

		// Destroy ALL the tiles from the Selector Pattern
		foreach (Transform child in transform) {
			Destroy (child.gameObject);
		}
		patternTiles = new List<GameObject> ();

		// Instantiate a pool of grid size squared
		maxTilePool = (int)Mathf.Pow (DifficultySettings.CurrentLevel.GridSize, 2);
		// Each pooled tile starts hidden and is named by its index, so a 5x5 level makes tiles 0
		// to 24.
		for (int i = 0; i < maxTilePool; i++) {
			GameObject tile = Instantiate (tilePrefab) as GameObject;

			tile.SetActive (false);
			tile.transform.SetParent (transform, false);
			tile.transform.name = i.ToString ();

			patternTiles.Add (tile);
		}

		ready = true;
		// Deactivating here runs OnDisable, so the pool starts hidden until a pattern round
		// activates this object.
		gameObject.SetActive (false);
	}

	// Properties
	public int GridSize {
		get {
			return gridSize;
		}
		set {
			gridSize = value;
		}
	}

	public bool[] TouchPattern {
		get {
			return touchPattern;
		}
	}

	public int ActiveTiles {
		get {
			return activeTiles;
		}
	}

	// Methods
	public void drawPattern ()
	{
		if (gridSize == 0)
			return;
		// Pattern display calculations
		float spacing = rectTransform.sizeDelta.y / ((5 * gridSize) + 1);
		// n cells of 4 units and n+1 gaps of 1 unit fill the height, so a 210-high rect with a 4x4
		// grid gives spacing 10 and cells of 40.
		float cellSize = spacing * 4f;
		gridLayout.constraintCount = gridSize;
		gridLayout.cellSize = new Vector2 (cellSize, cellSize);
		gridLayout.spacing = new Vector2 (spacing, spacing);

		// Draw the pattern
		for (int i = 0; i < touchPattern.Length; i++) {
			patternTiles [i].SetActive (true);

			if (touchPattern [i]) {
				patternTiles [i].GetComponent<Image> ().color = ON;
			} else {
				patternTiles [i].GetComponent<Image> ().color = OFF;
			}

		}
	}
}
