/*
 * On-screen multiplayer debug panel. Every period seconds it copies state from MPManager and
 * GameControls into its Text fields. AddMessage logs a line and also appends it to DebugContainer
 * as a new Text object.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

public class DebugMP : MonoBehaviour {

    public static DebugMP instance;

    public GameObject DebugContainer; 
    public Text IsMasterText, MasterText, IndexOfText, RoundSentText, RoundReceivedText;
    public Text CurrentRoundText;
    private float nextActionTime = 0.0F;
    public float period = 0.5F;

	// Use this for initialization
	void Start () {
        // Set in Start, not Awake, so a caller running in another script's Awake may find it
        // unset.
        instance = this;
	}

    void Update()
    {
        if (Time.time > nextActionTime)
        {
            // Advancing by period rather than from the current time keeps a fixed schedule; after
            // a long stall it catches up one step per frame.
            nextActionTime += period;
            if(MPManager.Instance != null)
            {
                IsMasterText.text = MPManager.Instance.MasterPlayer.ToString();
                MasterText.text = MPManager.Instance.MasterID.ToString();
                IndexOfText.text = MPManager.Instance.Players.IndexOf(MPManager.Instance.GetSelf()).ToString();

                RoundSentText.text = MPManager.Instance.RoundsSent.ToString();
                RoundReceivedText.text = MPManager.Instance.RoundsReceived.ToString();
            }
            // The round counter is shown even when no MPManager exists.
            CurrentRoundText.text = GameControls.MPCurrentRound.ToString();
        }

        
    }

    public void AddMessage(string msg)
    {
        Debug.Log(msg);
        GameObject tmp = new GameObject();
        Text c = tmp.AddComponent<Text>();
        // Uses Unity's built-in Arial font, because a newly added Text has no font.
        c.font = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
        c.name = "Debug";
        c.color = Color.black;
        c.text = msg;
        // Passing false keeps the object's local transform instead of preserving its world
        // position.
        tmp.transform.SetParent(DebugContainer.transform, false);
    }
	
}
