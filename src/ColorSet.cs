/*
 * Represents one selectable palette and keeps its unlocked flag in PlayerPrefs under the key
 * "active_colorset_" plus the set name. Both constructors store their arguments and then call
 * setPref. setPref seeds the stored flag only when it is missing, so a saved state overrides the
 * default passed in. Unlock and Lock write the flag and update the field together. Set names must
 * be unique, or two sets share one key.
 */
using UnityEngine;
using System;

public class ColorSet
{
    private string name;
    private float difficultyMultiplier;
    private int value;
    private bool unlocked;
    private bool special;
    private bool unlockCondition;
    private Color[] colors;

    /// <summary>
    /// This overload leaves special false, so it builds standard sets.
    /// </summary>
    public ColorSet(string setName, float setDifficultyMultiplier, int setValue, bool setUnlocked, Color[] setColors)
    {
        name = setName;
        difficultyMultiplier = setDifficultyMultiplier;
        value = setValue;
        unlocked = setUnlocked;
        colors = setColors;

        setPref();
    }

    /// <summary>
    /// This overload leaves value at 0 and lets the caller mark the set as special.
    /// </summary>
    public ColorSet(string setName, float setDifficultyMultiplier, bool setUnlocked, bool isSpecial, Color[] setColors)
    {
        name = setName;
        difficultyMultiplier = setDifficultyMultiplier;
        special = isSpecial;
        unlocked = setUnlocked;
        colors = setColors;

        setPref();
    }

    /// <summary>
    /// Example: a new install with unlocked false stores 0 and reads back false. If a 1 was saved
    /// earlier, the read gives true even when the constructor argument was false.
    /// </summary>
    private void setPref()
    {
        if (!PlayerPrefs.HasKey("active_colorset_" + name))
        {
            PlayerPrefs.SetInt("active_colorset_" + name, unlocked ? 1 : 0);
        }

        unlocked = PlayerPrefs.GetInt("active_colorset_" + name) == 1 ? true : false;
    }

    /// <summary>
    /// Requires AudioSystem.instance to exist; the sound plays before the flag is persisted.
    /// </summary>
    public void Unlock()
    {
        AudioSystem.instance.PlayAudio(AudioSystem.instance.unlockColorSet);

        PlayerPrefs.SetInt("active_colorset_" + name, 1);
        unlocked = true;
    }

    /// <summary>
    /// Persists 0 with no sound, so the set stays locked the next time it is constructed.
    /// </summary>
    public void Lock()
    {
        PlayerPrefs.SetInt("active_colorset_" + name, 0);
        unlocked = false;
    }

    public string Name
    {
        get { return name; }
    }
    public float DifficultyMultiplier
    {
        get { return difficultyMultiplier; }
    }
    public int Value
    {
        get { return value; }
    }
    public bool IsSpecial
    {
        get { return special; }
    }
    public bool IsUnlocked
    {
        // The setter changes only the in-memory flag. The stored value is untouched, so on the
        // next run setPref restores the saved state.
        set { unlocked = value; }
        get { return unlocked; }
    }
    public Color RandomColor
    {
        // Random.Range with int arguments excludes the upper bound, so only the tile colours are
        // picked, never the two selector colours at the end.
        get { return colors[UnityEngine.Random.Range(0,colors.Length - 2)]; }
    }
    public Color[] Colors
    {
        get { return colors; }
    }
}
