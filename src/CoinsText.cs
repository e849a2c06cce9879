/*
 * Shows the stored coin count in a Text, refreshing on enable and whenever CoinSystem asks.
 */
using UnityEngine.UI;
using UnityEngine;

public class CoinsText : MonoBehaviour {

    public Text coinText;
    public Animator textAnimator;

    void OnEnable()
    {
        updateText();
    }

    public void updateText()
    {
        coinText.text = PlayerPrefs.GetInt("Coins").ToString();
    }

    public void updateTextAnim()
    {
        updateText();
        // Sets the animator's scoreUp flag after the number has already been updated.
        textAnimator.SetBool("scoreUp", true);
    }

}
