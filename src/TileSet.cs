/*
 * One tile style: a name, a difficulty multiplier, a value, a special flag, and the sprites loaded
 * from Resources under "Shape_" plus the name. Its unlocked state is saved in the PlayerPrefs key
 * "active_tileset_" plus the name. Each constructor calls setPref, which seeds that key from the
 * given default only if it is absent and then reads the saved value back, so saved progress
 * overrides the default.
 */
using UnityEngine;

public class TileSet
{
	private string name;
	private float difficultyMultiplier;
	private int value;
    private bool unlocked;
    private bool unlockCondition;
    private bool special;
    private Sprite[] sprites;

    public TileSet(string setName, float setDifficultyMultiplier, int setValue, bool isUnlocked, bool isSpecial)
    {
       name = setName; difficultyMultiplier = setDifficultyMultiplier; value = setValue; unlocked = isUnlocked; special = isSpecial;
       sprites = Resources.LoadAll<Sprite>("Shape_" + name);
       setPref();
    }
    
    public TileSet(string setName, float setDifficultyMultiplier, int setValue, bool isUnlocked)
    {
       name = setName; difficultyMultiplier = setDifficultyMultiplier; value = setValue; unlocked = isUnlocked;
       sprites = Resources.LoadAll<Sprite>("Shape_" + name);
       setPref();
    }
	
	/// <summary>
	/// Leaves unlocked and special false, so the seeded default is locked.
	/// </summary>
	public TileSet(string n, float dM, int v)
	{
        name = n; difficultyMultiplier = dM; value = v; sprites = Resources.LoadAll<Sprite>("Shape_" + name);
        setPref();
	}

    private void setPref()
    {
        // Seeds the key only when it is absent; if 1 is already stored, a set declared locked
        // still loads as unlocked.
        if (!PlayerPrefs.HasKey("active_tileset_" + name))
        {
            PlayerPrefs.SetInt("active_tileset_" + name, unlocked ? 1 : 0);
        }

        unlocked = PlayerPrefs.GetInt("active_tileset_" + name) == 1;
    }

    /// <summary>
    /// Plays the unlock sound through AudioSystem.instance, so that instance must already be set.
    /// </summary>
    public void Unlock()
    {
        AudioSystem.instance.PlayAudio(AudioSystem.instance.unlockTileSet);
        PlayerPrefs.SetInt("active_tileset_" + name, 1);
        unlocked = true;
    }

    public void Lock()
    {
        PlayerPrefs.SetInt("active_tileset_" + name, 0);
        unlocked = false;
    }
	
	public string Name
	{
		get {return this.name;}
	}
	
	public float DifficultyMultiplier
	{
		get {return this.difficultyMultiplier;}
	}
	
	public int Value
	{
		get {return this.value;}
	}
	
	public bool IsUnlocked
	{
		get {return this.unlocked;}
        // The setter changes only memory, not the saved key; Unlock and Lock update both.
        set { this.unlocked = value; }
	}

    public bool IsSpecial
    {
        get { return this.special; }
    }

    public Sprite RandomSprite
    {
        // Integer Random.Range leaves out the upper bound, so each sprite can be picked; an empty
        // array has no valid index.
        get { return this.sprites[Random.Range(0, sprites.Length)]; }
    }

    public Sprite[] Sprites
    {
        get { return this.sprites;}
    }
}
