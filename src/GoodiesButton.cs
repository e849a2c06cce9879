/*
 * On start, makes the Goodies button bounce and shows an alert about unspent coins when the player
 * has coins and GoodiesReminder is 0 or a multiple of 10.
 */
using UnityEngine;

public class GoodiesButton : MonoBehaviour {
	public Animator Bounce;

	void Start () {
		if(CoinSystem.instance.Coins > 0 && (GameSettings.instance.GoodiesReminder == 0 || GameSettings.instance.GoodiesReminder % 10 == 0)){
			Bounce.enabled = true;
			GameMessages.instance.ShowAlert("You have unspent Coins", "Open the Goodies Menu, to unlock new items!");
		}else{
			Bounce.enabled = false;
		}
		// While the player has coins, the counter rises on each start, so 9 becomes 10 and the
		// alert shows next time. Once all standard sets are unlocked, the counter is pinned to 1,
		// which does not trigger the alert.
		if (TileSets.AllStandardUnlocked && ColorSets.AllStandardUnlocked) {
			GameSettings.instance.GoodiesReminder = 1;
		} else if (CoinSystem.instance.Coins > 0) {
			GameSettings.instance.GoodiesReminder = GameSettings.instance.GoodiesReminder + 1;
		}
	}
}
