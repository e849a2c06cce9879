/*
 * Static catalog of all tile sets, built once by the array initializer, which runs each TileSet
 * constructor and so reads PlayerPrefs and loads sprites. It offers lookups by name or index,
 * counts of all, standard, special and unlocked sets, and the current set. Single-player reads the
 * current set from "TileStyle" and multiplayer from "MPTileStyle", which InitMPSet fills with a
 * random unlocked set. Name lookups scan in order and return the first match, or -1, 0 or null
 * when nothing matches. The index overloads do not check bounds.
 */
using UnityEngine;

public class TileSets
{
    /// <summary>
    /// This order fixes every index returned here. The last two entries are the special sets, made
    /// with the five-argument constructor and a value of 0.
    /// </summary>
    private static TileSet[] tileSets = { 
                                            new TileSet("Outline", 1f, 0, true),
                                            new TileSet("Transparent", 1.0f, 1, false),
                                            new TileSet("Solid", 1.0f, 1, false),
                                            new TileSet("Gems", 1.0f, 2, false), 
                                            new TileSet("Animals", 1.1f, 5, false),
                                            new TileSet("3D", 1.1f, 5, false),
                                            new TileSet("Invaders", 1.1f, 5, false), 
                                            new TileSet("Blinds", 1.2f, 7, false), 
                                            new TileSet("Dots", 1.2f, 7, false), 
                                            new TileSet("Flags", 1.2f, 7, false),
                                            new TileSet("Fruits", 1.3f, 8, false), 
                                            new TileSet("Classics", 1.3f, 8, false), 
                                            new TileSet("Animals 2", 1.3f, 8, false), 
                                            new TileSet("Drinks", 1.3f, 8, false), 
                                            new TileSet("Vehicles HD", 1.3f, 8, false), 
                                            new TileSet("Jerseys", 1.3f, 8, false),
                                            new TileSet("Computer", 1.4f, 10, false), 
                                            new TileSet("Vheicles", 1.4f, 10, false),
                                            new TileSet("Landmarks", 1.4f, 18, false), 
                                            new TileSet("Runes", 1.5f, 15, false), 
                                            new TileSet("Dice", 1.5f, 15, false), 
                                            new TileSet("Cupcakes", 1.5f, 15, false), 
                                            new TileSet("Cards", 1.6f, 20, false),
                                            new TileSet("Chakras", 1.2f, 0, false, true),
                                            new TileSet("Spooky", 1.8f, 0, false, true)
	};
	
    /// <summary>
    /// Returns the stored name as is; CurrentSetIndex and CurrentSet depend on it naming a set in
    /// the array.
    /// </summary>
    public static string CurrentSetName
    {
        get {
            if (GameControls.MultiPlayer)
            {
                return PlayerPrefs.GetString("MPTileStyle");
            }
            else
            {
                return PlayerPrefs.GetString("TileStyle");
            }
        }
    }

    /**
     * Initialize multiplayer set at random
     * */
    public static void InitMPSet()
    {
        // Needs at least one unlocked set, because the range's upper bound is CountUnlocked;
        // UnlockedSets is rebuilt by scanning on each access.
        string randomSetName = UnlockedSets[Random.Range(0, CountUnlocked)].Name;
        PlayerPrefs.SetString("MPTileStyle", randomSetName);
    }

    /// <summary>
    /// -1 when the stored name matches no set.
    /// </summary>
    public static int CurrentSetIndex
    {
        get { return GetIndex(CurrentSetName); }
    }
	
	public static TileSet[] AllSets
	{
		get {return tileSets;}
	}
	
	public static int Count
	{
		get {return tileSets.Length;}
	}

    /// <summary>
    /// Counts entries that are not special; with the array above this gives 23, and CountSpecial
    /// gives 2, summing to Count.
    /// </summary>
    public static int CountStandard
    {
        get {

            int count = 0;
            for(int i = 0; i < Count; i++)
            {
                if (!tileSets[i].IsSpecial)
                {
                    count++;
                }
            }

            return count;
        }
    }

    public static int CountSpecial
    {
        get
        {

            int count = 0;
            for (int i = 0; i < Count; i++)
            {
                if (tileSets[i].IsSpecial)
                {
                    count++;
                }
            }

            return count;
        }
    }

    public static bool HasSet(string name)
    {
        for(int i = 0; i < Count; i++)
        {
            if (tileSets[i].Name == name)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns null for an unknown name, while GetValue and GetIndex return -1 and
    /// GetDifficultyMultiplier returns 0; callers must test for the matching sentinel.
    /// </summary>
    public static TileSet GetSet(string name)
    {
        for (int i = 0; i < tileSets.Length; i++)
        {
            if (tileSets[i].Name == name)
            {
                return tileSets[i];
            }
        }

        return null;
    }

    /// <summary>
    /// No bounds check; index must fall in 0 to Count - 1.
    /// </summary>
    public static TileSet GetSet(int index)
    {
        return tileSets[index];
    }
	
	public static int GetValue(string name)
	{
		for(int i = 0; i < Count; i++)
		{
			if (tileSets[i].Name == name)
			{
				return tileSets[i].Value;
			}
		}
		
		return -1;
	}

    public static int GetValue(int index)
    {
        return tileSets[index].Value;
    }
	
	public static float GetDifficultyMultiplier(string name)
	{
		for(int i = 0; i < Count; i++)
		{
			if (tileSets[i].Name == name)
			{
				return tileSets[i].DifficultyMultiplier;
			}
		}
		
		return 0;
	}

    public static float GetDifficultyMultiplier(int index)
    {
        return tileSets[index].DifficultyMultiplier;
    }
	
	public static int GetIndex(string name)
	{
		for(int i = 0; i < Count; i++)
		{
			if (tileSets[i].Name == name)
			{
				return i;
			}
		}
		
		return -1;
	}

    public static TileSet CurrentSet
    {
        // Indexes with CurrentSetIndex directly, so the stored style must name a set in the array.
        get { return tileSets[CurrentSetIndex];}
    }

    public static int CountUnlocked
    {
        get { 
            
            int u = 0;
            
            for(int i = 0; i < Count; i++)
            {
                if (tileSets[i].IsUnlocked)
                {
                    u++;
                }
            }

            return u;
        }
    }
    
    public static int CountStandardUnlocked
    {
        get { 
            
            int u = 0;
            
            for(int i = 0; i < Count; i++)
            {
                if (tileSets[i].IsUnlocked && !tileSets[i].IsSpecial)
                {
                    u++;
                }
            }

            return u;
        }
    }
    
    public static int CountSpecialUnlocked
    {
        get { 
            
            int u = 0;
            
            for(int i = 0; i < Count; i++)
            {
                if (tileSets[i].IsUnlocked && tileSets[i].IsSpecial)
                {
                    u++;
                }
            }

            return u;
        }
    }

    public static bool AllUnlocked
    {
        get
        {
            // True once the unlocked count equals the total; both counts are recomputed on each
            // call.
            if (CountUnlocked == Count)
            {
                return true;
            }

            return false;
        }
    }

    public static bool AllStandardUnlocked
    {
        get
        {
            if (CountStandardUnlocked == CountStandard)
            {
                return true;
            }

            return false;
        }
    }

    public static bool AllSpecialUnlocked
    {
        get
        {
            if (CountSpecialUnlocked == CountSpecial)
            {
                return true;
            }
            
            return false;
        }
    }

    public static TileSet[] UnlockedSets
    {
        get {
            
            // Sized by one scan and filled by a second scan that uses the same test, keeping
            // catalog order; with Outline and Gems unlocked the result is [Outline, Gems].
            TileSet[] sets = new TileSet[CountUnlocked];
            
            int u = 0;
            
            for(int i = 0; i < Count; i++)
            {
                if (tileSets[i].IsUnlocked)
                {
                    sets[u] = tileSets[i];
                    u++;
                }
            }
            
            return sets;
        }
    }

    /// <summary>
    /// Returns a position in the unlocked subset, not in AllSets: with Outline and Gems unlocked,
    /// Gems gives 1 here but 3 from GetIndex. UnlockedSets is rebuilt on each loop test and each
    /// comparison.
    /// </summary>
    public static int GetUnlockedIndex(string name)
    {
        for(int i = 0; i < UnlockedSets.Length; i++)
        {
            if (UnlockedSets[i].Name == name)
            {
                return i;
            }
        }

        return -1;
    }
}
