/*
 * Keeps the player's coin total in the PlayerPrefs key "Coins" and refreshes every tagged
 * CoinsText after each change. The Coins setter refreshes the text plainly. The CoinsAnim setter,
 * which Add uses, also starts the counter animation, and Add plays the coin sound.
 */
using UnityEngine;

public class CoinSystem : MonoBehaviour {

    public static CoinSystem instance;

    public string coinTag;
    public GameObject[] coinObjects;

	void Awake () {

        instance = this;
	
	}

    public int Coins
    {
        // Returns 0 when the key has never been set.
        get { return PlayerPrefs.GetInt("Coins"); }
        set { PlayerPrefs.SetInt("Coins", value); UpdateCoinText(); }
    }

    public int CoinsAnim
    {
        get { return PlayerPrefs.GetInt("Coins"); }
        set { PlayerPrefs.SetInt("Coins", value); UpdateCoinTextAnimation(); }
    }

    public void Add(int c)
    {
        CoinsAnim += c;
        AudioSystem.instance.PlayAudio(AudioSystem.instance.coin);
    }

    public void Subtract(int c)
    {
        // Clamps at zero: 5 coins minus 8 stores 0 instead of -3.
        if (Coins - c >= 0)
        {
            Coins -= c;
        }
        else
        {
            Coins = 0;
        }
    }

    public void UpdateCoinText()
    {
        // Searched again on each call so that counters enabled since the last update are included;
        // each tagged object is expected to carry a CoinsText.
        coinObjects = GameObject.FindGameObjectsWithTag(coinTag);

        foreach (GameObject coinObject in coinObjects)
        {
            coinObject.GetComponent<CoinsText>().updateText();
        }
    }

    public void UpdateCoinTextAnimation()
    {
        coinObjects = GameObject.FindGameObjectsWithTag(coinTag);

        foreach (GameObject coinObject in coinObjects)
        {
            coinObject.GetComponent<CoinsText>().updateTextAnim();
        }
    }
}
