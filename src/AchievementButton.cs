/*
 * Fills one achievement row from the GameAchievement assigned through CurrentAchievement, and lets
 * the player claim it. init must run after that assignment. It sets the texts, the reward, the
 * lock sprite and the progress bar, and shows the claim prompt when progress is full but the
 * achievement is not yet unlocked. Unlock is bound to the row's button; it checks the claim
 * conditions again before switching the row to its unlocked look and calling the achievement's
 * Unlock.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AchievementButton : MonoBehaviour {

	public int id;
	public Text achName;
	public Text achDesc;
	public Text coins;
	public Image background;
	public Image progress;
	public GameObject coinContainer;
	public GameObject unlockContainer;
	public GameObject unlockTextMask;
	public Image lockImage;
	public Text unlockText;
	public Sprite locked;
	public Sprite unlocked;

	private GameAchievement achievement;

	public GameAchievement CurrentAchievement { get { return achievement; } set { achievement = value; } }

	public void init(){
		achName.text = CurrentAchievement.Name;
		achDesc.text = CurrentAchievement.Description;
		if(CurrentAchievement.Reward > 0) {
			coins.text = "+" + CurrentAchievement.Reward +"";
		}else{
			coinContainer.SetActive(false);
		}

		if (CurrentAchievement.IsUnlocked) {
			progress.fillAmount = 1;
			coinContainer.SetActive(false);
			unlockContainer.SetActive(true);
			lockImage.sprite = unlocked;
			// An unlocked achievement whose IsPlayUnlocked is 0 goes through UnlockPlayServices
			// each time its row is built.
			if(CurrentAchievement.IsPlayUnlocked == 0) {
				CurrentAchievement.UnlockPlayServices ();
			}
		}else if(CurrentAchievement.IsSecret){
			unlockContainer.SetActive(true);
			lockImage.sprite = locked;
		}
		progress.fillAmount = CurrentAchievement.Progress;

		// Progress must be exactly 1f, so a value of 0.99 keeps the claim prompt hidden.
		if(CurrentAchievement.Progress == 1f && !CurrentAchievement.IsUnlocked) {
			unlockText.gameObject.SetActive(true);
			unlockTextMask.gameObject.SetActive(true);
		}
	}

	public void Unlock() {
		AudioSystem.instance.clickButton();
		if( (!CurrentAchievement.IsUnlocked && CurrentAchievement.Progress == 1f && !CurrentAchievement.IsSecret) || CurrentAchievement.Achieved) {
			unlockText.gameObject.SetActive(false);
			unlockTextMask.gameObject.SetActive(false);
			coinContainer.SetActive(false);
			unlockContainer.SetActive(true);
			lockImage.sprite = unlocked;
			CurrentAchievement.Unlock();
		}
	}
}
