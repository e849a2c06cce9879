/*
 * Handlers for debug buttons on the main screen that change saved progress directly: coins, tile
 * and color set locks, achievements, stats and high scores, tutorial flags, a pattern-test toggle,
 * and cloud save or load. Most of them write PlayerPrefs keys or call Lock on the set and
 * achievement lists. The cloud actions start a login instead when the local user is not
 * authenticated.
 */
using UnityEngine.UI;
using UnityEngine;

public class DebugButtonsMainScreen : MonoBehaviour {

    /// <summary>
    /// Index into AchievementsSets.AllAchievements, used by TestAch and PassAch.
    /// </summary>
    public int ach;

	void Start () {
	
	}

    public void AddCoins(int c)
    {
        CoinSystem.instance.Add(c);
    }

    public void SubCoins(int c)
    {
        CoinSystem.instance.Subtract(c);
    }

    public void ResetTileSetsUnlock()
    {
        foreach(TileSet tileSet in TileSets.AllSets)
        {
            tileSet.Lock();
        }
        
        // Resets the chosen style to Outline, the first entry in the TileSets array.
        GameSettings.instance.TileStyle = "Outline";
    }

    public void ResetColorSetsUnlock()
    {
        foreach (ColorSet colorSet in ColorSets.AllSets)
        {
            colorSet.Lock();
        }
        
        PlayerPrefs.SetString("ColorsStyle", "Default");
    }

    public void ResetAchievements()
    {
        foreach(GameAchievement achievement in AchievementsSets.AllAchievements)
        {
            achievement.Lock();
        }
    }

    public void ResetStats()
    {
        GameSettings.instance.resetStats();

        // Clears three per-level keys for each name in DifficultySettings.LevelNames.
        foreach (string level in DifficultySettings.LevelNames)
        {
            PlayerPrefs.SetInt("High Score " + level, 0);
            PlayerPrefs.SetInt("Raw High Score " + level, 0);
            PlayerPrefs.SetInt("High Combo " + level, 0);
        }
    }

    public void ResetAll()
    {
        // Wipes every saved preference. The achievements are then locked so their in-memory state
        // matches, and the main menu is reloaded.
        PlayerPrefs.DeleteAll();

		for(int i = 0; i < AchievementsSets.Count; i++){
			AchievementsSets.AllAchievements[i].Lock();
		}
        Application.LoadLevel("Main Menu");
    }

    public void PassTutorial()
    {
        PlayerPrefs.SetInt("showTutorial", 0);
        PlayerPrefs.SetInt("tutorialPassed", 1);
    }

    public void TestPatterns()
    {
        // Flips the stored flag: 0 becomes 1 and any other value becomes 0. The object named "Test
        // Patterns" turns green when the flag is on and red when it is off.
        int a = PlayerPrefs.GetInt("TestPatterns") == 0 ? 1 : 0;
        PlayerPrefs.SetInt("TestPatterns", a);

        if (a == 0)
        {
            GameObject.Find("Test Patterns").transform.GetComponent<Image>().color = Color.red;
        }
        else
        {
            GameObject.Find("Test Patterns").transform.GetComponent<Image>().color = Color.green;
        }
        
    }

    public void TestAch()
    {
        GameMessages.instance.ShowAchievementMessage(AchievementsSets.AllAchievements[ach]);
    }

    public void CheckAch()
    {
        GameSettings.instance.CheckAchievements();
    }

    public void PassAch()
    {
        // Writes the achievement's goal into its own progress key, so a later check sees the goal
        // as reached.
        PlayerPrefs.SetInt(
            AchievementsSets.AllAchievements[ach].Preference, 
            AchievementsSets.AllAchievements[ach].Goal
        );
    }

    public void PassAllAch()
    {
        for (int i = 0; i < AchievementsSets.AllAchievements.Length; i++)
        {
            PlayerPrefs.SetInt(
                AchievementsSets.AllAchievements[i].Preference, 
                AchievementsSets.AllAchievements[i].Goal
            );
            
        }
    }
    
    public void SaveGame()
    {
        // Cloud save and load need an authenticated Social user; otherwise a login is started and
        // nothing is saved on this call.
        if(Social.localUser.authenticated){
            GameSettings.instance.SaveToCloud("Save_01");
        }
        else{
            GameSettings.instance.PlayLogin();
        }
    }
    
    public void LoadGame()
    {
        if(Social.localUser.authenticated){
            GameSettings.instance.LoadFromCloud();
        }
        else{
            GameSettings.instance.PlayLogin();
        }
    }
}
