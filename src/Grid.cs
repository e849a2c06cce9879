/*
 * Builds and manages the square grid of pooled tiles for each round, and tracks how many tiles
 * carry each color, shape and color-shape pair. Start fills the color and shape lookups from the
 * current sets, seeds the counters and creates the pool. initGrid then chooses the sets and grid
 * size for the mode, recomputes tile dimensions, resets the counters and reactivates the first
 * gridSize² pooled tiles. Activating a tile runs GridTile.OnEnable, which reads colorDict and
 * shapeDict back through this singleton, so those lookups must be current before drawTiles runs.
 * Query methods then hand out tiles by color, shape or at random.
 */
using System.Collections.Generic;
using UnityEngine;

public class Grid : MonoBehaviour
{
    // Singleton
    public static Grid instance;
    /// <summary>
    /// Each pooled copy is expected to carry GridTile and BoxCollider2D components, since both are
    /// fetched with GetComponent without null checks.
    /// </summary>
    public GameObject tilePrefab;
    /// <summary>
    /// Keys are always "color_0" to "color_3" whichever set is active, so the counters seeded from
    /// these keys stay valid when the set changes.
    /// </summary>
    public Dictionary<string, Color> colorDict = new Dictionary<string, Color>();

    public Dictionary<string, Sprite> shapeDict = new Dictionary<string, Sprite>();

    /// <summary>
    /// Per-round tallies filled by countTiles; initDict seeds every color and shape key at zero so
    /// the ++ in countTiles never hits a missing key.
    /// </summary>
    public Dictionary<string, int> tilesByColor = new Dictionary<string, int>();
    public Dictionary<string, int> tilesByShape = new Dictionary<string, int>();
    /// <summary>
    /// Keyed by color and shape joined with "__", e.g. "color_1__shape_3"; entries are added on
    /// first sight rather than seeded.
    /// </summary>
    public Dictionary<string, int> tilesByColorShape = new Dictionary<string, int>();

    /// <summary>
    /// Active tiles of the current round, in grid order; cleared in clearDict and refilled by
    /// drawTiles.
    /// </summary>
    public List<GameObject> tiles = new List<GameObject>();
    /// <summary>
    /// Working copy that getRandomTile shrinks, so each tile is drawn at most once per round.
    /// </summary>
    public List<GameObject> tilesCopy = new List<GameObject>();

    public ColorSet[] UnlockedColorSets;
    public TileSet[] UnlockedTileSets;

    /// <summary>
    /// Set by initGrid and cleared by disableGrid; FixedUpdate uses it so the game-over greying
    /// runs once.
    /// </summary>
    bool ready = false;
    int gridSize;
    float tileSize;
    float tileMargin;
    /// <summary>
    /// Size of the pool, fixed at level GridSize² when the pool is built.
    /// </summary>
    int maxTilePool;

    // Object pool
    private List<GameObject> tilesPool = new List<GameObject>();

    // For random grid
    int RandomTileSet;
    int RandomColorSet;

    /// <summary>
    /// In random-grid mode these return the set picked by RandomizeSets through the indices above;
    /// otherwise they return the globally selected set.
    /// </summary>
    public TileSet CurrentTileSet { get { return (DifficultySettings.CurrentLevel.RandomGrid) ? UnlockedTileSets[RandomTileSet] : TileSets.CurrentSet; } }
    public ColorSet CurrentColorsSet { get { return (DifficultySettings.CurrentLevel.RandomGrid) ? UnlockedColorSets[RandomColorSet] : ColorSets.CurrentSet; } }

    bool wasPaused = false;
    /// <summary>
    /// While true, re-enabled tiles keep their color and shape instead of rolling new ones;
    /// initGrid clears it so a fresh grid rerolls.
    /// </summary>
    public bool WasPaused { get { return wasPaused; } set { wasPaused = value; } }

    public bool IsReady { get { return ready; } }
    public int GridSize { get { return gridSize; } }

    /// <summary>
    /// Indexes the raw Colors array of the active set, not the four-entry colorDict.
    /// </summary>
    public Color GetColor(int index)
    {
        return CurrentColorsSet.Colors[index];
    }

    /// <summary>
    /// Registers the singleton before any Start or OnEnable that reads Grid.instance.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Only acts in random-grid mode: picks one unlocked tile set and one unlocked color set,
    /// stores their indices for the Current* properties, and rebuilds both lookups from them.
    /// </summary>
    private void RandomizeSets()
    {
        if (DifficultySettings.CurrentLevel.RandomGrid)
        {
            // Integer Random.Range excludes the upper bound, so the index is always a valid array
            // position.
            RandomTileSet = Random.Range(0, UnlockedTileSets.Length);
            TileSet currentTileSet = UnlockedTileSets[RandomTileSet];
            shapeDict = new Dictionary<string, Sprite>()
            {
                {"shape_0", currentTileSet.Sprites[0]},
                {"shape_1", currentTileSet.Sprites[1]},
                {"shape_2", currentTileSet.Sprites[2]},
                {"shape_3", currentTileSet.Sprites[3]},
                {"shape_4", currentTileSet.Sprites[4]},
                {"shape_5", currentTileSet.Sprites[5]},
            };

            RandomColorSet = Random.Range(0, UnlockedColorSets.Length);
            ColorSet currentColorSet = UnlockedColorSets[RandomColorSet];
            colorDict = new Dictionary<string, Color>()
            {
                {"color_0", currentColorSet.Colors[0]},
                {"color_1", currentColorSet.Colors[1]},
                {"color_2", currentColorSet.Colors[2]},
                {"color_3", currentColorSet.Colors[3]},
            };
        }
    }

    /// <summary>
    /// In multiplayer, rebuilds both lookups from the current round's tile and color sets so every
    /// player's tiles resolve the same keys.
    /// </summary>
    void GetMPSets()
    {
        if (GameControls.MultiPlayer)
        {
            TileSet currentTileSet = GameSettings.instance.CurrentMPround.TileSet;
            shapeDict = new Dictionary<string, Sprite>()
            {
                {"shape_0", currentTileSet.Sprites[0]},
                {"shape_1", currentTileSet.Sprites[1]},
                {"shape_2", currentTileSet.Sprites[2]},
                {"shape_3", currentTileSet.Sprites[3]},
                {"shape_4", currentTileSet.Sprites[4]},
                {"shape_5", currentTileSet.Sprites[5]},
            };

            ColorSet currentColorSet = GameSettings.instance.CurrentMPround.ColorSet;
            colorDict = new Dictionary<string, Color>()
            {
                {"color_0", currentColorSet.Colors[0]},
                {"color_1", currentColorSet.Colors[1]},
                {"color_2", currentColorSet.Colors[2]},
                {"color_3", currentColorSet.Colors[3]},
            };
        }
    }

    /// <summary>
    /// The unlocked arrays feed RandomizeSets; the lookups here use the globally selected sets and
    /// are replaced later by initGrid in random or multiplayer mode.
    /// </summary>
    void Start()
    {
       UnlockedTileSets = TileSets.UnlockedSets;
       UnlockedColorSets = ColorSets.UnlockedSets;

       colorDict = new Dictionary<string, Color>()
       {
           {"color_0", ColorSets.CurrentSet.Colors[0]},
           {"color_1", ColorSets.CurrentSet.Colors[1]},
           {"color_2", ColorSets.CurrentSet.Colors[2]},
           {"color_3", ColorSets.CurrentSet.Colors[3]},
       };

       shapeDict = new Dictionary<string, Sprite>()
       {
           {"shape_0", TileSets.CurrentSet.Sprites[0]},
           {"shape_1", TileSets.CurrentSet.Sprites[1]},
           {"shape_2", TileSets.CurrentSet.Sprites[2]},
           {"shape_3", TileSets.CurrentSet.Sprites[3]},
           {"shape_4", TileSets.CurrentSet.Sprites[4]},
           {"shape_5", TileSets.CurrentSet.Sprites[5]},
       };

       // Counters are seeded from the lookup keys, so the lookups must be filled first.
       initDict();
       initTilePool();
    }

    void FixedUpdate()
    {
        // disableGrid clears ready, so this branch fires on the first step after game over and not
        // again.
        if (GameControls.GameOver && ready)
        {
            disableGrid(true);
        }
        // Runs every fixed step while a dialog is open, keeping colliders off even if something
        // re-enables them.
        if (GameControls.DialogShowing)
        {
            disableGridBox();
        }
    }

    /// <summary>
    /// Creates inactive tile instances parented to this object.
    /// </summary>
    public void initTilePool()
    {
        tilesPool = new List<GameObject>();
        // With a level GridSize of 4 this makes 16 tiles.
        maxTilePool = (int)Mathf.Pow(DifficultySettings.CurrentLevel.GridSize, 2);
        for (int i = 0; i < maxTilePool; i++)
        {
            GameObject tileObj = Instantiate(tilePrefab) as GameObject;
            tileObj.SetActive(false);
            tileObj.transform.SetParent(transform);
            tileObj.transform.name = "Tile_" + i;
            tileObj.GetComponent<GridTile>().ID = i;
            tilesPool.Add(tileObj);
        }
    }

    /// <summary>
    /// Restores IDs 0..maxTilePool-1, undoing the -1 markers left by the GetTileBy methods and
    /// disableTile.
    /// </summary>
    public void resetTilesID()
    {
        for (int i = 0; i < maxTilePool; i++)
        {
            tilesPool[i].GetComponent<GridTile>().ID = i;
        }
    }

    /// <summary>
    /// Order matters: the lookups must be updated before drawTiles activates tiles, and tiles must
    /// be deactivated first so SetActive(true) fires OnEnable again and rolls new values.
    /// </summary>
    public void initGrid()
    {
        // Returns without changing ready or the grid once the game is over.
        if (GameControls.GameOver) { return; }

        ready = true;
        wasPaused = false;
        if (GameControls.MultiPlayer)
        {
            GetMPSets();
            gridSize = GameSettings.instance.CurrentMPround.GridSize;
        }
        else
        {
            if (DifficultySettings.CurrentLevel.RandomGrid)
            {
                RandomizeSets();
                gridSize = GameSettings.instance.Choose(GameConsts.GridSizeProbabilities) + 3;
            }
            else
            {
                gridSize = DifficultySettings.CurrentLevel.GridSize;
            }
        }
        resetTilesID();
        calculateTileSize();
        // Resets counters and the tile list before drawTiles adds the new round's tiles and counts
        // them.
        clearDict();
        destroyGrid();
        drawTiles();
    }

    /// <summary>
    /// Deactivates every active pooled tile.
    /// </summary>
    public void destroyGrid()
    {
        for (int i = 0; i < tilesPool.Count; i++)
        {
            if (tilesPool[i].activeInHierarchy)
            {
                tilesPool[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Adds each current color and shape key with a zero count; callers must clear the counters
    /// first, as Add throws on an existing key.
    /// </summary>
    public void initDict()
    {
        foreach (string key in colorDict.Keys)
        {
            tilesByColor.Add(key, 0);
        }

        foreach (string key in shapeDict.Keys)
        {
            tilesByShape.Add(key, 0);
        }
    }

    public void clearDict()
    {
        tilesByColor.Clear();
        tilesByShape.Clear();
        tilesByColorShape.Clear();
        tiles.Clear();
        initDict();
    }

    /// <summary>
    /// Tallies each tile in tiles into the three counters, using the keys that OnEnable assigned.
    /// </summary>
    public void countTiles()
    {
        for (int i = 0; i < tiles.Count; i++)
        {
            string color, shape;
            color = tiles[i].GetComponent<GridTile>().Color;
            shape = tiles[i].GetComponent<GridTile>().Shape;
            tilesByColor[color]++;
            tilesByShape[shape]++;
            if (tilesByColorShape.ContainsKey(color + "__" + shape))
            {
                tilesByColorShape[color + "__" + shape] += 1;
            }
            else
            {
                tilesByColorShape.Add(color + "__" + shape, 1);
            }
        }
    }

    /// <summary>
    /// Lays out gridSize² tiles by driving the GridLayoutGroup: a fixed column count of gridSize
    /// with square cells and equal spacing.
    /// </summary>
    void drawTiles()
    {
       int arrLenght = (int)Mathf.Pow(gridSize, 2);

       var group = transform.GetComponent<UnityEngine.UI.GridLayoutGroup>();
       group.constraintCount = gridSize;
       group.cellSize = new Vector2(tileSize, tileSize);
       group.spacing = new Vector2(tileMargin, tileMargin);

        for (int i = 0; i < arrLenght; i++)
        {
            tilesPool[i].transform.localScale = new Vector3(tileSize, tileSize, tileSize);
            tilesPool[i].transform.localPosition = new Vector3(tilesPool[i].transform.localPosition.x, tilesPool[i].transform.localPosition.y, -1);
            // The ID must be set before activation because OnEnable uses it to index the
            // multiplayer round's tile data.
            tilesPool[i].GetComponent<GridTile>().ID = i;
            tiles.Add(tilesPool[i]);
            // Activation runs GridTile.OnEnable, which assigns color and shape and re-enables the
            // collider.
            tilesPool[i].SetActive(true);
            // Disable tiles if in Tutorial mode
            if (GameControls.Tutorial && !GameControls.TutorialInteract)
            {
                // This runs after SetActive because OnEnable turns the collider back on.
                tilesPool[i].GetComponent<BoxCollider2D>().enabled = false;
            }
        }
        // Fresh copy each round so getRandomTile starts from the full grid.
        tilesCopy = new List<GameObject>(tiles);
        // Count tiles if not Multiplayer
        if (!GameControls.MultiPlayer)
        {
            countTiles();
        }
    }

    /// <summary>
    /// Splits the width into gridSize tiles of ten margin-units each plus gridSize-1 gaps of one
    /// unit; with width 430 and gridSize 4, the margin is 430/43 = 10 and the tile is 100, and
    /// 4·100 + 3·10 = 430.
    /// </summary>
    void calculateTileSize()
    {
        tileMargin = transform.GetComponent<RectTransform>().rect.width / (10f * gridSize + (gridSize - 1f));
        tileSize = tileMargin * 10f;
    }

    public Color getColor(string colorName)
    {
        return colorDict[colorName];
    }

    /// <summary>
    /// Copies the keys to a list so a uniform random index can be picked; the string variants below
    /// return the key instead of the value.
    /// </summary>
    public Color getRndColor()
    {
        List<string> colorsList = new List<string>(colorDict.Keys);
        string colorName = colorsList[Random.Range(0, colorDict.Count)];
        return colorDict[colorName];
    }

    public string getRndColorString()
    {
        List<string> colorsList = new List<string>(colorDict.Keys);
        return colorsList[Random.Range(0, colorDict.Count)];
    }

    public Sprite getShape(string shapeName)
    {
        return shapeDict[shapeName];
    }

    public Sprite getRndShape()
    {
        List<string> shapesList = new List<string>(shapeDict.Keys);
        string shapeName = shapesList[Random.Range(0, shapeDict.Count)];
        return shapeDict[shapeName];
    }

    public string getRndShapeString()
    {
        List<string> shapesList = new List<string>(shapeDict.Keys);
        return shapesList[Random.Range(0, shapeDict.Count)];
    }

    /// <summary>
    /// Turns off every tile's collider, clears its touched flag and plays the "Tile Off" animation;
    /// with grey true the body takes the active set's color at index 5.
    /// </summary>
    public void disableGrid(bool grey)
    {
        foreach (GameObject tile in tiles)
        {
            GridTile tileScript = tile.GetComponent<GridTile>();
            tileScript.TileBoxCollider.enabled = false;
            tileScript.touched = false;
            if (grey)
            {
                tileScript.TileBody.color = CurrentColorsSet.Colors[5];
            }
            tileScript.TileAnimator.Play("Tile Off");
        }
        ready = false;
    }

    public void enableGrid()
    {
        foreach (GameObject tile in tiles)
        {
            tile.GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    public void disableGridBox()
    {
        foreach (GameObject tile in tiles)
        {
            tile.GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    /// <summary>
    /// Scans tiles in grid order and returns the ID of the first matching tile not yet handed out,
    /// marking it -1 so repeated calls return different tiles; returns -1 when none remain.
    /// </summary>
    public int GetTileByColor(string color)
    {
        for (int i = 0; i < tiles.Count; i++)
        {
            if (tiles[i].GetComponent<GridTile>().Color == color && tiles[i].GetComponent<GridTile>().ID != -1)
            {
                int id = tiles[i].GetComponent<GridTile>().ID;
                tiles[i].GetComponent<GridTile>().ID = -1;
                return id;
            }
        }
        return -1;
    }

    /// <summary>
    /// Same claim-and-mark scan as GetTileByColor, matching on shape.
    /// </summary>
    public int GetTileByShape(string shape)
    {
        for (int i = 0; i < tiles.Count; i++)
        {
            if (tiles[i].GetComponent<GridTile>().Shape == shape && tiles[i].GetComponent<GridTile>().ID != -1)
            {
                int id = tiles[i].GetComponent<GridTile>().ID;
                tiles[i].GetComponent<GridTile>().ID = -1;
                return id;
            }
        }
        return -1;
    }

    /// <summary>
    /// Same scan, requiring both color and shape to match.
    /// </summary>
    public int GetTileByColorAndShape(string color, string shape)
    {
        for (int i = 0; i < tiles.Count; i++)
        {
            if (
                tiles[i].GetComponent<GridTile>().Color == color &&
                tiles[i].GetComponent<GridTile>().Shape == shape &&
                tiles[i].GetComponent<GridTile>().ID != -1
            )
            {
                int id = tiles[i].GetComponent<GridTile>().ID;
                tiles[i].GetComponent<GridTile>().ID = -1;
                return id;
            }
        }
        return -1;
    }

    /// <summary>
    /// Removes the chosen tile from tilesCopy; callers must not exceed gridSize² calls per round,
    /// since an empty list makes tilesCopy[0] throw.
    /// </summary>
    public GridTile getRandomTile()
    {
        int rnd = Random.Range(0, tilesCopy.Count);
        GridTile tile = tilesCopy[rnd].GetComponent<GridTile>();
        tilesCopy.RemoveAt(rnd);
        return tile;
    }

    /// <summary>
    /// Logs the three counters as "key: count - " runs, separated by blank lines.
    /// </summary>
    void debugTiles()
    {
        string tilesDebug = string.Empty;
        foreach (string key in tilesByColor.Keys)
        {
            tilesDebug = tilesDebug + key + ": " + tilesByColor[key] + " - ";
        }
        tilesDebug = tilesDebug + "\n\n";
        foreach (string key in tilesByShape.Keys)
        {
            tilesDebug = tilesDebug + key + ": " + tilesByShape[key] + " - ";
        }
        tilesDebug = tilesDebug + "\n\n";
        foreach (string key in tilesByColorShape.Keys)
        {
            tilesDebug = tilesDebug + key + ": " + tilesByColorShape[key] + " - ";
        }
        Debug.Log(tilesDebug);
    }
}
