/*
 * Shows survival hearts and mirrors the life count in GameControls.SurvivalLives. Start fills as
 * many hearts as the level grants and hides the others. fisrtEmptyIndex marks the next heart to
 * fill: SubtractLife moves it down, AddLife moves it up, and AddFill tops up that heart until a
 * full one becomes a life. Dropping to zero lives sets GameControls.GameOver.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Lives : MonoBehaviour {
	
	public static Lives instance;
	
	public List<SurvivalLife> Hearts;
	public Color32 Standard;
	public Color32 Additional;
	
	/// <summary>
	/// Equals the number of full hearts; with 3 lives, hearts 0 to 2 are full and this is 3.
	/// </summary>
	public int fisrtEmptyIndex;
	public float heartFill;
	
	void Start(){
		instance = this;
		
		for(int i = 0; i < Hearts.Count; i++)
		{
			if(i < DifficultySettings.CurrentLevel.Lives)
			{
				Hearts[i].Full.color = Standard;
				Hearts[i].Full.fillAmount = 1;
			}
			else
			{
				Hearts[i].Full.color = Additional;
				Hearts[i].gameObject.SetActive(false);
			}
			fisrtEmptyIndex = DifficultySettings.CurrentLevel.Lives;
			GameControls.SurvivalLives = DifficultySettings.CurrentLevel.Lives;
		}
	}
	
	public void SubtractLife(){
		// A lost heart beyond the level's starting count is hidden, but only on levels with fewer
		// than 5 lives.
		if(fisrtEmptyIndex > DifficultySettings.CurrentLevel.Lives && DifficultySettings.CurrentLevel.Lives < 5)
		{
			Hearts[fisrtEmptyIndex - 1].gameObject.SetActive(false);
		}
		// The index minus one is the last full heart, which is emptied.
		Hearts[fisrtEmptyIndex - 1].Full.fillAmount = 0;
		fisrtEmptyIndex--;
		
		GameControls.SurvivalLives--;
		Debug.Log("Lives: " + GameControls.SurvivalLives);
		if(GameControls.SurvivalLives == 0)
			GameControls.GameOver = true;
	}
	
	public void AddLife(){
		// Five is the ceiling, and returning here keeps the index from reading past the fifth
		// heart.
		if(fisrtEmptyIndex == 5)
			return;
		float fillX = Hearts[fisrtEmptyIndex].Full.fillAmount;
		Hearts[fisrtEmptyIndex].gameObject.SetActive(true);
		Hearts[fisrtEmptyIndex].Full.fillAmount = 1;
		
		
		fisrtEmptyIndex++;
		
		GameControls.SurvivalLives++;
	}
	
	public void AddFill(float amount){
		// Only hearts below the level's starting count can be refilled this way.
		if(fisrtEmptyIndex >= DifficultySettings.CurrentLevel.Lives)
			return;
		Hearts[fisrtEmptyIndex].gameObject.SetActive(false);
		Hearts[fisrtEmptyIndex].Full.fillAmount += amount;
		// When the fill reaches 1, AddLife sets it to exactly 1 and advances the index.
		if(Hearts[fisrtEmptyIndex].Full.fillAmount >= 1)
			AddLife();
	}
}
