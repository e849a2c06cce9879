/*
 * Fills the in-game achievement banner from the achievement field that matches Type. Type must be
 * set before Display runs; None leaves the texts unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameAchievementMessage : MonoBehaviour {

	public Text Message;
	public Text CoinsText;

	public RecurringAchievement CurrentRecurringAchievement;
	public GameAchievement CurrentAchievement;

	public ArchType Type;

	public enum ArchType {
		None = 0,
		Normal = 1,
		Recurring = 2
	}

	void Start () {
	
	}
	
	public void Display () {
		if(Type == ArchType.Recurring){
			this.gameObject.name ="Achievement " + CurrentRecurringAchievement.Code;
			// Goal and description are joined by a space, so a goal of 100 shows as "100 "
			// followed by the description.
			this.Message.text = CurrentRecurringAchievement.Goal +" "+ CurrentRecurringAchievement.Description;
			this.CoinsText.text = "+" + CurrentRecurringAchievement.Reward.ToString ();
		}else if(Type == ArchType.Normal){
			this.gameObject.name ="Achievement " + CurrentAchievement.Code;
			// The name is followed directly by a size-13 coloured "Achievement Unlocked!" in Unity
			// rich text.
			this.Message.text = CurrentAchievement.Name + "<size=13><color=#F77B37>Achievement Unlocked!</color></size>";
			this.CoinsText.text = "+" + CurrentAchievement.Reward.ToString ();
		}
	}
}
