/*
 * On each enable, tints the crazy-mode button enabled or disabled according to
 * GameSettings.IsCrazyUnlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class DifficultyMenu : MonoBehaviour {

	public Image CrazyButton;
	public Color cDisabled;
	public Color cEnabled;

	void OnEnable () {
		if(GameSettings.instance.IsCrazyUnlocked){
			CrazyButton.color = cEnabled;
		}else{
			CrazyButton.color = cDisabled;
		}
	}
}
