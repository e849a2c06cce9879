/*
 * Holds the static catalog of all 14 color sets and answers queries against it. Lookups by name or
 * index, counts of standard, special and unlocked sets, and the list of unlocked sets are all
 * derived by scanning the array on each call. The active set's name lives in PlayerPrefs, under
 * one key for single player and another for multiplayer. InitMPSet fills the multiplayer key by
 * picking at random from the sets currently unlocked.
 */
using UnityEngine;

public class ColorSets
{
    /// <summary>
    /// The declared size must match the 14 entries. Each colors array holds four tile colors, then
    /// the two selector colors. ColorSet.RandomColor depends on those two coming last. The first
    /// twelve use the standard constructor. Bubblegum and Orchard use the special one, so their
    /// Value is 0.
    /// </summary>
    private static ColorSet[] colorSets = new ColorSet[14] { 
        // name, difficulty multiplyer, unlock value, default unlocked state, array of possible tile colors (4), mark and inverted mark 
        new ColorSet("Default", 1, 0, true, new Color[6] { 
            new Color32(3, 169, 244, 255),  // light blue
            new Color32(244, 67, 54, 255),  // red
            new Color32(255, 235, 59, 255), // yellow
            new Color32(76, 175, 80, 255),   // green
            GameConsts.DefaultSelectorNeutral,
            GameConsts.DefaultSelectorDisabled
        }), 
        new ColorSet("Light Pastel", 1, 1, false, new Color[6] {
            new Color32(180, 218, 235, 255),  // light blue
            new Color32(251, 189, 201, 255),  // red
            new Color32(255, 248, 192, 255), // yellow
            new Color32(204, 247, 186, 255),   // green
            GameConsts.DefaultSelectorNeutral,
            GameConsts.DefaultSelectorDisabled
        }), 
        new ColorSet("Bright Pastel", 1, 1, false, new Color[6] {
            new Color32(90, 196, 242, 255),  // light blue
            new Color32(253, 87, 120, 255),  // red
            new Color32(255, 237, 88, 255), // yellow
            new Color32(135, 250, 86, 255),   // green
            GameConsts.DefaultSelectorNeutral,
            GameConsts.DefaultSelectorDisabled
        }), 
        new ColorSet("Full Color", 1, 1, false, new Color[6] {
            new Color32(0, 0, 255, 255),  // light blue
            new Color32(255, 0, 0, 255),  // red
            new Color32(255, 255, 0, 255), // yellow
            new Color32(0, 255, 0, 255),   // green
            GameConsts.DefaultSelectorNeutral,
            GameConsts.DefaultSelectorDisabled
        }), 
        new ColorSet("Neon", 1, 1, false, new Color[6] {
            new Color32(22, 255, 223, 255),  // light blue
            new Color32(255, 22, 88, 255),  // red
            new Color32(255, 255, 22, 255), // yellow
            new Color32(78, 255, 22, 255),   // green
            GameConsts.DefaultSelectorNeutral,
            GameConsts.DefaultSelectorDisabled
        }),
        new ColorSet("Dark", 1.1f, 2, false, new Color[6] {
            new Color32(9, 69, 95, 255),  // light blue
            new Color32(140, 8, 34, 255),  // red
            new Color32(151, 135, 8, 255), // yellow
            new Color32(43, 129, 7, 255),   // green
            GameConsts.DefaultSelectorNeutral,
            GameConsts.DefaultSelectorDisabled
        }),
        new ColorSet("Candy", 1.1f, 2, false, new Color[6] {
            new Color32(150, 200, 235, 255),  // light blue
            new Color32(238, 93, 136, 255),  // red
            new Color32(253, 245, 24, 255), // yellow
            new Color32(204, 152, 139, 255),   // green
            GameConsts.DefaultSelectorNeutral,
            GameConsts.DefaultSelectorDisabled
        }),
        new ColorSet("Autumn", 1.1f, 2, false, new Color[6] {
            new Color32(90, 26, 116, 255),  // light blue
            new Color32(165, 14, 25, 255),  // red
            new Color32(255, 255, 199, 255), // yellow
            new Color32(248, 116, 1, 255),   // green
            GameConsts.DefaultSelectorNeutral,
            GameConsts.DefaultSelectorDisabled
        }),
        new ColorSet("Grumpy", 1.2f, 3, false, new Color[6] {
            new Color32(198, 201, 208, 255),  // light blue
            new Color32(103, 131, 47, 255),  // red
            new Color32(159, 40, 32, 255), // yellow
            new Color32(71, 188, 133, 255),   // green
            GameConsts.DefaultSelectorNeutral,
            GameConsts.DefaultSelectorDisabled
        }),
        new ColorSet("Gummy", 1.2f, 3, false, new Color[6] {
            new Color32(129, 84, 81, 255),  // light blue
            new Color32(246, 237, 110, 255), // red
            new Color32(230, 154, 156, 255), // yellow
            new Color32(67, 85, 193, 255),   // green
            GameConsts.DefaultSelectorNeutral,
            GameConsts.DefaultSelectorDisabled
        }),
        new ColorSet("Sand and Sea", 1.2f, 3, false, new Color[6] {
            new Color32(109, 105, 5, 255),  // light blue
            new Color32(200, 183, 105, 255),  // red
            new Color32(54, 177, 192, 255), // yellow
            new Color32(173, 244, 214, 255),   // green
            GameConsts.DefaultSelectorNeutral,
            GameConsts.DefaultSelectorDisabled
        }),
        new ColorSet("Surfing", 1.2f, 3, false, new Color[6] {
            new Color32(104, 130, 163, 255),  // light blue
            new Color32(75, 191, 191, 255),  // red
            new Color32(246, 237, 110, 255), // yellow
            new Color32(254, 104, 71, 255),   // green
            GameConsts.DefaultSelectorNeutral,
            GameConsts.DefaultSelectorDisabled
        }),
        new ColorSet("Bubblegum", 1.5f, false, true, new Color[6] {
            new Color32(0, 100, 228, 255),  // light blue
            new Color32(250, 251, 147, 255),  // red
            new Color32(144, 201, 132, 255), // yellow
            new Color32(255, 88, 176, 255),   // green
            GameConsts.DefaultSelectorNeutral,
            GameConsts.DefaultSelectorDisabled
        }),
        new ColorSet("Orchard", 1.5f, false, true, new Color[6] {
            new Color32(249, 172, 116, 255),  // light blue
            new Color32(146, 159, 176, 255),  // red
            new Color32(103, 131, 47, 255), // yellow
            new Color32(175, 124, 77, 255),   // green
            GameConsts.DefaultSelectorNeutral,
            GameConsts.DefaultSelectorDisabled
        }),
    };

    /// <summary>
    /// Picks the PlayerPrefs key based on GameControls.MultiPlayer. If the key was never written,
    /// Unity's GetString returns an empty string.
    /// </summary>
    public static string CurrentSetName
    {
        get {
            if (GameControls.MultiPlayer)
            {
                return PlayerPrefs.GetString("MPColorsStyle");
            }
            else
            {
                return PlayerPrefs.GetString("ColorsStyle");
            }
        }
    }

    /// <summary>
    /// The int Random.Range excludes its upper bound. With 3 unlocked sets, for example, it picks
    /// index 0, 1 or 2 of UnlockedSets. At least one set must be unlocked, or indexing the empty
    /// array throws.
    /// </summary>
    public static void InitMPSet()
    {
        string randomSet = UnlockedSets[UnityEngine.Random.Range(0, CountUnlocked)].Name;
        PlayerPrefs.SetString("MPColorsStyle", randomSet);
    }

    /// <summary>
    /// Always reads the single-player key, even while GameControls.MultiPlayer is true. This is
    /// unlike CurrentSetName.
    /// </summary>
    public static int CurrentSetIndex
    {
        get { return ColorSets.GetIndex(PlayerPrefs.GetString("ColorsStyle")); }
    }
    public static ColorSet[] AllSets
    {
        get { return colorSets; }
    }
    public static int Count
    {
        get { return colorSets.Length; }
    }

    /// <summary>
    /// Gives 12 with the current catalog: every set except Bubblegum and Orchard.
    /// </summary>
    public static int CountStandard
    {
        get {
            int count = 0;
            for (int i = 0; i < Count; i++)
            {
                if (!colorSets[i].IsSpecial)
                {
                    count += 1;
                }
            }
            return count;
        }
    }

    /// <summary>
    /// Gives 2 with the current catalog: Bubblegum and Orchard.
    /// </summary>
    public static int CountSpecial
    {
        get
        {
            int count = 0;
            for (int i = 0; i < Count; i++)
            {
                if (colorSets[i].IsSpecial)
                {
                    count += 1;
                }
            }
            return count;
        }
    }

    /// <summary>
    /// Uses the same ordinal, case-sensitive name match as the other lookups below.
    /// </summary>
    public static bool HasSet(string name)
    {
        for (int i = 0; i < Count; i++)
        {
            if (colorSets[i].Name == name)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first set whose name matches, or null. AchievementsSets passes this result
    /// straight into its special entries.
    /// </summary>
    public static ColorSet GetSet(string name)
    {
        for (int i = 0; i < Count; i++)
        {
            if (colorSets[i].Name == name)
            {
                return colorSets[i];
            }
        }

        return null;
    }

    /// <summary>
    /// The int overloads do no bounds check, so an index outside 0 to 13 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static ColorSet GetSet(int index)
    {
        return colorSets[index];
    }

    /// <summary>
    /// Returns -1 on no match. That cannot clash with a real Value, since all listed values are
    /// between 0 and 3.
    /// </summary>
    public static int GetValue(string name)
    {
        for (int i = 0; i < Count; i++)
        {
            if (colorSets[i].Name == name)
            {
                return colorSets[i].Value;
            }
        }

        return -1;
    }

    public static int GetValue(int index)
    {
        return colorSets[index].Value;
    }
    
    /// <summary>
    /// Returns 0 on no match. A caller that multiplies by this result gets zero rather than an
    /// error.
    /// </summary>
    public static float GetDifficultyMultiplier(string name)
    {
        for (int i = 0; i < Count; i++)
        {
            if (colorSets[i].Name == name)
            {
                return colorSets[i].DifficultyMultiplier;
            }
        }

        return 0;
    }
    public static float GetDifficultyMultiplier(int index)
    {
        return colorSets[index].DifficultyMultiplier;
    }

    /// <summary>
    /// Returns the position in AllSets, which differs from the position GetUnlockedIndex returns.
    /// </summary>
    public static int GetIndex(string name)
    {
        for (int i = 0; i < Count; i++)
        {
            if (colorSets[i].Name == name)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// If the stored name is missing or unknown, CurrentSetIndex is -1 and this indexer throws.
    /// </summary>
    public static ColorSet CurrentSet
    {
        get { return colorSets[CurrentSetIndex]; }
    }

    public static int CountUnlocked
    {
        get
        {
            int count = 0;
            for (int i = 0; i < Count; i++)
            {
                if (colorSets[i].IsUnlocked)
                {
                    count += 1;
                }
            }
            return count;
        }
    }

    public static int CountStandardUnlocked
    {
        get
        {
            int count = 0;
            for (int i = 0; i < Count; i++)
            {
                if (colorSets[i].IsUnlocked && !colorSets[i].IsSpecial)
                {
                    count += 1;
                }
            }
            return count;
        }
    }

    public static int CountSpecialUnlocked
    {
        get
        {
            int count = 0;
            for (int i = 0; i < Count; i++)
            {
                if (colorSets[i].IsUnlocked && colorSets[i].IsSpecial)
                {
                    count += 1;
                }
            }
            return count;
        }
    }

    /// <summary>
    /// Compares counts rather than flags. It is true only when all 14 sets are unlocked.
    /// </summary>
    public static bool AllUnlocked
    {
        get
        {
            if (CountUnlocked == Count)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// True once all 12 standard sets are unlocked, whatever the state of the special ones.
    /// </summary>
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

    /// <summary>
    /// Builds a new array on every access, keeping the catalog order. key counts the slots already
    /// filled. Example: with only Default and Dark unlocked, the result holds Default at index 0
    /// and Dark at index 1.
    /// </summary>
    public static ColorSet[] UnlockedSets
    {
        get {
            ColorSet[] sets = new ColorSet[CountUnlocked];
            int key = 0;

            for (int i = 0; i < Count; i++)
            {
                if (colorSets[i].IsUnlocked)
                {
                    sets[key] = colorSets[i];
                    key += 1;
                }
            }

            return sets;
        }
    }

    /// <summary>
    /// Rebuilds UnlockedSets on each iteration and returns a position among the unlocked sets only.
    /// In the example above, Dark gives 1 here but 5 from GetIndex. It returns -1 for a locked or
    /// unknown name.
    /// </summary>
    public static int GetUnlockedIndex(string name)
    {
        for (int i = 0; i < UnlockedSets.Length; i++)
        {
            if (UnlockedSets[i].Name == name)
            {
                return i;
            }
        }

        return -1;
    }
}
