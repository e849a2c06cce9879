/*
 * Shows one colour-set row. init writes the set's name, score multiplier, four colours and price,
 * and greys out locked sets. setCurrentSet is bound to the row's button: it selects an unlocked
 * set, explains how special sets are unlocked, or offers to buy the set with coins. Selecting a
 * set stores its name in GameSettings.ColorsStyle and recolours every sibling row, so every child
 * of this row's parent must carry both ColorSetButton and Button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorSetButton : MonoBehaviour {

	public Text setName;
	public Text multiplier;
	public Text coins;
	public Image background;
	public GameObject coinContainer;
	public int id;
	public Color selectedColor;
	public Color defaultColor;
	public Color disabledColor;
	public Image color1;
	public Image color2;
	public Image color3;
	public Image color4;
	private ColorSet colorset;
	/// <summary>
	/// The text spans three lines and ends in x, so a multiplier of 2 reads "Score Mult. x2".
	/// </summary>
	private string multText = "Score\nMult.\nx";

	public ColorSet CurrentSet { get { return colorset; } set { colorset = value; } }

	public void init(){
		setName.text = colorset.Name;
		multiplier.text = multText + colorset.DifficultyMultiplier;

		color1.color = colorset.Colors[0];
		color2.color = colorset.Colors[1];
		color3.color = colorset.Colors[2];
		color4.color = colorset.Colors[3];

		if (colorset.IsUnlocked) {
			coinContainer.SetActive (false);
		}else{
			// Special sets show no price because they cannot be bought here.
			if(colorset.IsSpecial){
				coinContainer.SetActive(false);
			}else{
				coins.text = colorset.Value + "x";
			}
			background.color = disabledColor;
		}
	}

	void setBackground(){
		GameSettings.instance.ColorsStyle = colorset.Name;
		foreach (Transform child in transform.parent) {
			if( child.GetComponent<ColorSetButton>().CurrentSet.IsUnlocked){
				child.GetComponent<Button>().image.color = defaultColor;
			}else{
				child.GetComponent<Button>().image.color = disabledColor;
			}
		}
		background.color = selectedColor;
	}
	
	public void setCurrentSet(){
		AudioSystem.instance.clickButton ();
		if (colorset.IsUnlocked) {
			setBackground();
		} else if(colorset.IsSpecial){
			GameMessages.instance.ShowAlert("Locked!", "Find a way to unlock this color set.\nMaybe unlock a secret achievement...", 0.5f);
		} else {
			// Coins are checked when the dialog opens. Choosing Yes subtracts Value, so 30 coins
			// and a price of 25 leave 5.
			if(CoinSystem.instance.Coins >= colorset.Value){
				UnityEngine.Events.UnityAction yes = () => {
					CoinSystem.instance.Coins -= colorset.Value;
					colorset.Unlock();
					coinContainer.SetActive(false);
					setBackground();
					AudioSystem.instance.clickButton ();
					GameMessages.instance.closeDialog();
				};
				
				UnityEngine.Events.UnityAction no = () => {
					AudioSystem.instance.clickButton ();
					GameMessages.instance.closeDialog();
				};
				GameMessages.instance.showGeneralDialog("Unlock Color Set", "Do you really want to unlock the set\n<color=#FFEB3B>"+ colorset.Name +"</color>", "Yes", "No", yes, no);
			}else{
				GameMessages.instance.ShowAlert("Locked!", "Not Enough coins.");
			}
		}
	}
}
