/*
 * Fixed settings for one difficulty level. They are filled by a single constructor and read
 * through getters: grid size, survival lives, the selector's minimum, maximum and limit, the
 * selector timer with its minimum, step and decrease tries, the score and combo multipliers, the
 * time increment per tile, and whether the grid is random. No fields change after construction,
 * and there is no logic here; how each value is used is up to the callers.
 */
using UnityEngine;

public class LevelSettings
{
    private string name;
    private int gridSize;
    
    private int survivalLives;
    
    private int minSelector;
	private int maxSelector;
    private int limitSelector;
    private int selectorDecreaseTries;
    
    private float selectorTimer;
    private float scoreMultiplier;
    private float comboMultiplier;
    private float comboTimeLimitMultiplier;
    private float comboIncrementalMultiplier;
    private float timeIncrementByTile;
    private float minSelectorTimer;
    private float selectorTimeStep;
	
    private bool randomGrid;

    /// <summary>
    /// Arguments are positional and many share a type, so swapped ints or floats still compile. The
    /// order is: name, grid size, lives, minimum, maximum and limit selector, selector timer, its
    /// minimum and step, decrease tries, then the score, combo, combo time limit and combo
    /// incremental multipliers, the time increment, and random grid. This order differs from the
    /// field declarations.
    /// </summary>
    public LevelSettings(string name, int gridSize, int survivalLives, int minSelector, int maxSelector, int limitSelector, float selectorTimer,
        float minSelectorTimer, float selectorTimeStep, int selectorDecreaseTries ,float scoreMultiplier, float comboMultiplier, float comboTimeLimitMultiplier, float comboIncrementalMultiplier, 
        float timeIncrement, bool randomGrid)
    {
        this.name = name;

        this.gridSize = gridSize;

        this.survivalLives = survivalLives;

        this.minSelector = minSelector;
        this.maxSelector = maxSelector;
        
        this.limitSelector = limitSelector;
        this.selectorTimer = selectorTimer;

        this.scoreMultiplier = scoreMultiplier;

        this.comboMultiplier = comboMultiplier;

        this.comboTimeLimitMultiplier = comboTimeLimitMultiplier;

        this.comboIncrementalMultiplier = comboIncrementalMultiplier;

        // The parameter timeIncrement is stored as timeIncrementByTile and read back through
        // TimeIncrement.
        this.timeIncrementByTile = timeIncrement;

        this.randomGrid = randomGrid;

        this.minSelectorTimer = minSelectorTimer;
        this.selectorTimeStep = selectorTimeStep;
        this.selectorDecreaseTries = selectorDecreaseTries;
    }

    public string Name
    {
        get { return this.name; }
    }

    public int GridSize
    {
        get { return this.gridSize; }
    }

    /// <summary>
    /// Exposes survivalLives under the shorter name Lives.
    /// </summary>
    public int Lives
    {
        get { return this.survivalLives; }
    }

    public int MinSelector
    {
        get { return this.minSelector; }
    }

    public int MaxSelector
    {
        get { return this.maxSelector; }
    }

    public float SelectorTimer
    {
        get { return this.selectorTimer; }
    }

    public float ScoreMultiplier
    {
        get { return this.scoreMultiplier; }
    }

    public float ComboMultiplier
    {
        get { return this.comboMultiplier; }
    }

    public float ComboTimeLimitMultiplier
    {
        get { return this.comboTimeLimitMultiplier; }
    }

    public float ComboIncrementalMultiplier
    {
        get { return this.comboIncrementalMultiplier; }
    }

    public bool RandomGrid
    {
        get { return this.randomGrid; }
    }

    public float TimeIncrement
    {
        get { return this.timeIncrementByTile; }
    }

    /// <summary>
    /// The int field is widened to float on return, so callers receive the limit as a float.
    /// </summary>
    public float LimitSelector
    {
        get { return this.limitSelector; }
    }
    
    public float MinSelectorTimer
    {
        get { return this.minSelectorTimer; }
    }
    
    public float SelectorTimeStep
    {
        get { return this.selectorTimeStep; }
    }
    
    public int SelectorDecreaseTries
    {
        get { return this.selectorDecreaseTries; }
    }
}
