/*
 * Runs a per-selection countdown in FixedUpdate and fills a UI image as time drains. Play and
 * Pause gate the countdown, Reset restores full time, and the static instance lets other
 * components reach it. On expiry, a tutorial round starts a new selection, while other modes cost
 * a life, clear the perfect-game flag and either move on or end the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectorTimer : MonoBehaviour
{
	public static SelectorTimer instance;
	public float totalTime = 3;
	public Image timerImage;
	public float remainingTime;
	private bool countingDown = false;
	private bool timeOver = false;
	private bool tutorial = false;
	
	void Awake(){
		Reset ();
		instance = this;
	}

	void Start(){
		// Awake runs first, so the Reset there filled remainingTime from the inspector value, not
		// this one.
		totalTime = DifficultySettings.CurrentLevel.SelectorTimer;
	}
	
	void FixedUpdate(){
		if (GameControls.PatternTesting) {
			return;
		} else if (tutorial) {
			remainingTime -= Time.deltaTime;
			if (remainingTime > 0) {
				FillTime ();
			} else {
				End ();
				Selector.instance.newSelection (true);
			}
		} else if (GameControls.GameMode == GameControls.GameModes.Survival) {
			// With no overall timer to pause, a help dialog holds the round itself.
			if (countingDown && !GameControls.DialogShowing) {
				remainingTime -= Time.deltaTime;
				if (remainingTime > 0) {
					FillTime ();
				} else {
					End ();
					Lives.instance.SubtractLife ();
					if (!GameControls.MultiPlayer) {
						Combo.instance.resetCombMult ();
					}
					GameControls.PerfectGame = false;
					StartCoroutine (Selector.instance.newSelection ());
				}
			}
		} else {
			if (!TotalTimer.instance.IsPaused && countingDown) {
				remainingTime -= Time.deltaTime;
				if (remainingTime > 0) {
					FillTime ();
				} else {
					End ();
					Lives.instance.SubtractLife ();
					if (!GameControls.MultiPlayer) {
						Combo.instance.resetCombMult ();
					}
					GameControls.PerfectGame = false;
					// A new selection starts only while the overall timer runs; once it has run
					// out, this miss ends the game.
					if (TotalTimer.instance.IsCountingDown) {
						StartCoroutine (Selector.instance.newSelection ());
					} else if (TotalTimer.instance.IsTimeOver) {
						GameControls.GameOver = true;
					}
				}
			}
		}
	}

	public float RemainingTime{
		get{ return remainingTime; }
	}

	public bool TimeOver{
		get{ return timeOver; }
	}

	public float TotalTime {
		get { return totalTime; }
		set { totalTime = value;}
	}
	
	public void Pause(){
		countingDown = false;
	}
	
	public void Play(){
		countingDown = true;
	}
	
	public void FillTime(){
		// The fill grows as time drains: with totalTime 3 and 1.5 seconds left, fillAmount is 0.5.
		timerImage.fillAmount = 1 - remainingTime / totalTime;
	}
	
	public void Reset(){
		Reset (false);
	}
	
	/// <summary>
	/// The countdown stays stopped after a reset, so modes other than the tutorial need Play before
	/// it decrements.
	/// </summary>
	public void Reset(bool enableTutorial){
		tutorial = enableTutorial;
		countingDown = false;
		timeOver = false;
		remainingTime = totalTime;
		timerImage.fillAmount = 0;
	}

	public void End(){
		countingDown = false;
		timeOver = true;
		remainingTime = 0;
		timerImage.fillAmount = 1;
	}

	public bool IsCountingDown{
		get { return countingDown; }
	}

	public bool IsTimeOver{
		get { return timeOver;}
	}
}
