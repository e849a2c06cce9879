/*
 * Fills the achievement popup from CurrentAchievement, which must be set before Display runs. When
 * the user is signed in and PlayGamesPlatform reports the achievement as not unlocked, the text
 * container is hidden. Otherwise the name and description are written, with the name "???" shown
 * as "Secret!". The reward part runs in both cases: an ordinary achievement shows its coin reward,
 * and a secret one shows and unlocks its reward tile set or colour set.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.UI;

public class AchievementMessage : MonoBehaviour {

	public GameObject MessageContainer;
	public Text Title;
	public Text Name;
	public Text Description;
	public GameObject CoinsContainer;
	public Text CoinsText;
	public GameObject SetsContainer;
	public Image Tile1;
	public Image Tile2;
	public Image Tile3;
	public Image Tile4;
	public Image Shape1;
	public Image Shape2;
	public Image Shape3;
	public Image Shape4;

	public GameAchievement CurrentAchievement;

	void Start () {
	
	}
	
	public void Display () {
		if(Social.localUser.authenticated && !PlayGamesPlatform.Instance.GetAchievement (CurrentAchievement.SocialID).IsUnlocked){
			MessageContainer.SetActive (false);
		}else{
			this.gameObject.name ="Achievement " + CurrentAchievement.Code;
			this.Name.text = (CurrentAchievement.Name != "???") ? CurrentAchievement.Name : "Secret!";
			this.Description.text = CurrentAchievement.Description;
		}

		if (!CurrentAchievement.IsSecret) {
			CoinsContainer.SetActive (true);
			this.CoinsText.text = "+" + CurrentAchievement.Reward.ToString ();
		} else {
			SetsContainer.SetActive(true);
			// Indexes 0 to 3 are read, so the reward set needs at least four sprites or colours.
			// Displaying this popup is also the step that unlocks the set.
			if(CurrentAchievement.IsRewardTileSet){
				Shape1.sprite = CurrentAchievement.RewardTileSet.Sprites[0];
				Shape2.sprite = CurrentAchievement.RewardTileSet.Sprites[1];
				Shape3.sprite = CurrentAchievement.RewardTileSet.Sprites[2];
				Shape4.sprite = CurrentAchievement.RewardTileSet.Sprites[3];
				Shape1.gameObject.SetActive (true);
				Shape2.gameObject.SetActive (true);
				Shape3.gameObject.SetActive (true);
				Shape4.gameObject.SetActive (true);
				CurrentAchievement.RewardTileSet.Unlock();
			}else if(CurrentAchievement.IsRewardColorSet){
				Tile1.color = CurrentAchievement.RewardColorSet.Colors[0];
				Tile2.color = CurrentAchievement.RewardColorSet.Colors[1];
				Tile3.color = CurrentAchievement.RewardColorSet.Colors[2];
				Tile4.color = CurrentAchievement.RewardColorSet.Colors[3];
				CurrentAchievement.RewardColorSet.Unlock();
			}
		}
	}
}
