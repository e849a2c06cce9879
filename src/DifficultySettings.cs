/*
 * Holds a fixed table of five difficulty levels and the combo and round scoring arrays, and
 * answers lookups against them from anywhere in the game. A level can be found three ways: by
 * table index, by display name, or by grid size, and each field has a getter for each of those
 * keys. Index getters return a default when the index is past the table's end, while name and grid
 * getters return a default when their GetLevel search finds nothing. CurrentLevel reads the chosen
 * index from the multiplayer or the single-player saved preference.
 */
using System.Collections;
using UnityEngine;

public class DifficultySettings {

	/// <summary>
	/// Table order is the index used by GetLevel(int), GetName(int) and the saved difficulty prefs:
	/// 0 is "Noob", 2 is "Normal" and 4 is "Crazy". Crazy is the only entry whose last constructor
	/// argument is true.
	/// </summary>
	private static LevelSettings[] settings = new LevelSettings[] { new LevelSettings("Noob", 3, 5, 2, 5, 5, 10, 2, 0.25f, 7, 0.2f, 1.2f, 1.0f, 0.1f, 0.5f, false),
																	new LevelSettings("Easy", 4, 5, 3, 8, 6, 5f, 2.5f, 0.2f, 9, 0.8f, 1f, 1f, 0.5f, 0.5f, false), 
																	new LevelSettings("Normal", 5, 3, 4, 12, 7, 4, 3f, 0.1f, 10, 1.0f, 1f, 1.2f, 0.8f, 0.6f, false), 
																	new LevelSettings("Hard", 6, 3, 4, 18, 8, 4, 3.5f, 0.1f, 10, 1.2f, 1.2f, 1.5f, 1.0f, 1f, false), 
																	new LevelSettings("Crazy", 6, 3, 3, 18, 8, 4f, 4f, 0f, 0, 1.5f, 1.5f, 2f, 1.0f, 1f, true) };

    /// <summary>
    /// Static initializers copy the array references from GameConsts when the class is first used;
    /// the properties below hand out these same arrays, so a caller that writes into an element
    /// changes the value every later reader sees.
    /// </summary>
    private static float[] baseCombo = GameConsts.BaseComboValue;
    private static float[] comboTimeBaseMultiplier = GameConsts.BaseComboTimeMultiplier;
    private static float[] roundMultiplier = GameConsts.BaseRoundScoreMultiplier;
    private static float[] comboTimeRatios = GameConsts.ComboTimeRatios;

    public static float[] ComboTimeBaseMultiplier
    {
        get
        {
            return comboTimeBaseMultiplier;
        }
    }

    public static float[] ComboTimeRatios
    {
        get
        {
            return comboTimeRatios;
        }
    }

    public static float[] BaseCombo
    {
        get
        {
            return baseCombo;
        }
    }

    public static float[] RoundMultiplier
    {
        get
        {
            return roundMultiplier;
        }
    }

	/// <summary>
	/// Reads the saved index under "MPDifficulty" in multiplayer and "Difficulty" otherwise;
	/// PlayerPrefs.GetInt yields 0 for an absent key, so with nothing saved this returns "Noob".
	/// The index goes straight to GetLevel(int), which does not range-check.
	/// </summary>
	public static LevelSettings CurrentLevel
	{
		get{
			if(GameControls.MultiPlayer)
				return GetLevel(PlayerPrefs.GetInt("MPDifficulty"));
			else
				return GetLevel(PlayerPrefs.GetInt("Difficulty"));
		}
	}

	/// <summary>
	/// Builds a new ArrayList on each read, with names in table order, so position i in the list
	/// matches GetLevel(i).
	/// </summary>
	public static ArrayList LevelNames
	{
		get{
			ArrayList list = new ArrayList();
			foreach(LevelSettings level in settings)
			{
				list.Add(level.Name);
			}
			return list;
		}
	}

	/// <summary>
	/// Indexes the array directly, so an ID outside 0 to 4 throws IndexOutOfRangeException rather
	/// than returning null.
	/// </summary>
	public static LevelSettings GetLevel(int ID) { return DifficultySettings.settings[ID]; }

	/// <summary>
	/// Linear search with case-sensitive string equality; the first match wins, and an unknown or
	/// differently cased name gives null, which every name-based getter below turns into 0, false
	/// or an empty string.
	/// </summary>
	public static LevelSettings GetLevel(string name) 
	{
		foreach(LevelSettings level in settings)
		{
			if(level.Name == name)
				return level;
		}
		return null;
	}

    /// <summary>
    /// The byGrid flag is never read; it only gives this overload a signature distinct from
    /// GetLevel(int ID). If several levels share a grid size, the earliest in the table is
    /// returned, and no match gives null.
    /// </summary>
    public static LevelSettings GetLevel(int gridSize, bool byGrid)
    {
        foreach (LevelSettings level in settings)
        {
            if ( level.GridSize == gridSize)
                return level;
        }
        return null;
    }
	
	/// <summary>
	/// An ID equal to or past the table length returns an empty string instead of throwing; the
	/// same check in the index getters below returns 0 or false.
	/// </summary>
	public static string GetName(int ID) {
		if(ID >= settings.Length)
			return string.Empty;
		return DifficultySettings.settings[ID].Name; 
	}
	
	public static int GetGridSize(int ID) {
		if(ID >= settings.Length)
			return 0;
		return DifficultySettings.settings[ID].GridSize; }
	
	public static int GetLives(int ID) {
		if(ID >= settings.Length)
			return 0;
		return DifficultySettings.settings[ID].Lives; 
	}
	
	public static int GetMinSelector(int ID) { 

		if(ID >= settings.Length)
			return 0;
		return DifficultySettings.settings[ID].MinSelector; }
	
	public static int GetMaxSelector(int ID) {
		if(ID >= settings.Length)
			return 0;
		return DifficultySettings.settings[ID].MaxSelector; }
	
	public static float GetSelectorTimer(int ID) {
		if(ID >= settings.Length)
			return 0;
		return DifficultySettings.settings[ID].SelectorTimer;
	}
	
	public static float GetScoreMultiplier(int ID) {
		if(ID >= settings.Length)
			return 0;
		return DifficultySettings.settings[ID].ScoreMultiplier;
	}
	
	public static float GetComboMultiplier(int ID) {
		if(ID >= settings.Length)
			return 0;
		return DifficultySettings.settings[ID].ComboMultiplier; }
	
	public static float GetComboTimeLimitMultiplier(int ID) {
		if(ID >= settings.Length)
			return 0;
		return DifficultySettings.settings[ID].ComboTimeLimitMultiplier; }

    public static float GetComboIncrementalMultiplier(int ID)
    {
        if (ID >= settings.Length)
            return 0;
        return DifficultySettings.settings[ID].ComboIncrementalMultiplier;
    }

    public static bool GetRandomGrid(int ID)
    {
        if (ID >= settings.Length)
            return false;
        return DifficultySettings.settings[ID].RandomGrid;
    }

    public static float GetLimitSelector(int ID)
    {
        if (ID >= settings.Length)
            return 0;
        return DifficultySettings.settings[ID].LimitSelector;
    }

    public static float GetTimeIncrement(int ID)
    {
        if (ID >= settings.Length)
            return 0;
        return DifficultySettings.settings[ID].TimeIncrement;
    }
	
    /// <summary>
    /// Each name-keyed getter resolves the level once through GetLevel(string) and falls back to a
    /// default on null, so GetGridSize("Normal") reads index 2 while GetGridSize("normal") returns
    /// 0.
    /// </summary>
    public static int GetGridSize(string name){
        LevelSettings level = GetLevel(name);
        if (level == null)
            return 0;
        return level.GridSize;
    }

    public static int GetLives(string name)
    {
        LevelSettings level = GetLevel(name);
        if (level == null)
            return 0;
        return level.Lives;
    }

    public static int GetMinSelector(string name)
    {
        LevelSettings level = GetLevel(name);
        if (level == null)
            return 0;
        return level.MinSelector;
    }

    public static int GetMaxSelector(string name)
    {
        LevelSettings level = GetLevel(name);
        if (level == null)
            return 0;
        return level.MaxSelector;
    }

    public static float GetSelectorTimer(string name)
    {
        LevelSettings level = GetLevel(name);
        if (level == null)
            return 0;
        return level.SelectorTimer;
    }

    public static float GetScoreMultiplier(string name)
    {
        LevelSettings level = GetLevel(name);
        if (level == null)
            return 0;
        return level.ScoreMultiplier;
    }

    public static float GetComboMultiplier(string name)
    {
        LevelSettings level = GetLevel(name);
        if (level == null)
            return 0f;
        return level.ComboMultiplier;
    }

    public static float GetComboTimeLimitMultiplier(string name)
    {
        LevelSettings level = GetLevel(name);
        if (level == null)
            return 0f;
        return level.ComboTimeLimitMultiplier;
    }

    public static float GetComboIncrementalMultiplier(string name)
    {
        LevelSettings level = GetLevel(name);
        if (level == null)
            return 0;
        return level.ComboIncrementalMultiplier;
    }

    public static bool GetRandomGrid(string name)
    {
        LevelSettings level = GetLevel(name);
        if (level == null)
            return false;
        return level.RandomGrid;
    }

    public static float GetLimitSelector(string name)
    {
        LevelSettings level = GetLevel(name);
        if (level == null)
            return 0;
        return level.LimitSelector;
    }

    public static float GetTimeIncrement(string name)
    {
        LevelSettings level = GetLevel(name);
        if (level == null)
            return 0;
        return level.TimeIncrement;
    }

    /// <summary>
    /// Grid-keyed getters resolve through GetLevel(gridSize, byGrid); the flag's value makes no
    /// difference, and a grid size no level uses returns an empty name here and 0 or false in the
    /// getters that follow.
    /// </summary>
    public static string GetName(int gridSize, bool byGrid)
    {
        LevelSettings level = GetLevel(gridSize, byGrid);
        if (level == null)
            return string.Empty;
        return level.Name;
    }

    public static int GetLives(int gridSize, bool byGrid)
    {
        LevelSettings level = GetLevel(gridSize, byGrid);
        if (level == null)
            return 0;
        return level.Lives;
    }

    public static int GetMinSelector(int gridSize, bool byGrid)
    {
        LevelSettings level = GetLevel(gridSize, byGrid);
        if (level == null)
            return 0;
        return level.MinSelector;
    }

    public static int GetMaxSelector(int gridSize, bool byGrid)
    {
        LevelSettings level = GetLevel(gridSize, byGrid);
        if (level == null)
            return 0;
        return level.MaxSelector;
    }

    public static float GetSelectorTimer(int gridSize, bool byGrid)
    {
        LevelSettings level = GetLevel(gridSize, byGrid);
        if (level == null)
            return 0;
        return level.SelectorTimer;
    }

    public static float GetScoreMultiplier(int gridSize, bool byGrid)
    {
        LevelSettings level = GetLevel(gridSize, byGrid);
        if (level == null)
            return 0;
        return level.ScoreMultiplier;
    }

    public static float GetComboMultiplier(int gridSize, bool byGrid)
    {
        LevelSettings level = GetLevel(gridSize, byGrid);
        if (level == null)
            return 0f;
        return level.ComboMultiplier;
    }

    public static float GetComboTimeLimitMultiplier(int gridSize, bool byGrid)
    {
        LevelSettings level = GetLevel(gridSize, byGrid);
        if (level == null)
            return 0f;
        return level.ComboTimeLimitMultiplier;
    }

    public static float GetComboIncrementalMultiplier(int gridSize, bool byGrid)
    {
        LevelSettings level = GetLevel(gridSize, byGrid);
        if (level == null)
            return 0;
        return level.ComboIncrementalMultiplier;
    }

    public static bool GetRandomGrid(int gridSize, bool byGrid)
    {
        LevelSettings level = GetLevel(gridSize, byGrid);
        if (level == null)
            return false;
        return level.RandomGrid;
    }

    public static float GetLimitSelector(int gridSize, bool byGrid)
    {
        LevelSettings level = GetLevel(gridSize, byGrid);
        if (level == null)
            return 0;
        return level.LimitSelector;
    }

    public static float GetTimeIncrement(int gridSize, bool byGrid)
    {
        LevelSettings level = GetLevel(gridSize, byGrid);
        if (level == null)
            return 0;
        return level.TimeIncrement;
    }

}
