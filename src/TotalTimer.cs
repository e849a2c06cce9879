/*
 * Runs the round countdown each physics step and draws it as text, a colored bar and a scrollbar.
 * paused and timeOver control the clock. countingDown is derived from them and read by Combo
 * through IsCountingDown. addTime and subtractTime adjust the time and flash a message. When time
 * runs out, End latches timeOver and records the SelectorTimer's time in GameControls.OverTime if
 * none is set yet.
 */
using UnityEngine;
using UnityEngine.UI;

public class TotalTimer : MonoBehaviour {

	public static TotalTimer instance;
	public Scrollbar scroller;
	public Image TimerBar;
	public Text TimerText;
	public Text TimerMessage;
	
	public Animator TextAnimator;
	public Animator MessageAnimator;
	public Animator BarAnimator;
	
	public RectTransform TextRect;
	
	public Gradient timeBarTransition;
	public Color TextColor;
	public Color MessageColor;
	
	public float totalTime;
	public float remainingTime;
	private bool countingDown;
	private bool timeOver;
	bool paused = true;
	
	/// <summary>
	/// Grows only while counting down and is never reset here, so it totals running time across
	/// resets.
	/// </summary>
	float eTime; // Effective game time
	

	void Awake()
	{
		Reset();
		instance = this;
	}
	
	void Start(){
		if(GameControls.MultiPlayer && !MPManager.Instance.quickGame)
		{
			// MultyPlayerTime is multiplied by 60, so a value of 2 gives 120 seconds.
			totalTime = 60*GameSettings.instance.MultyPlayerTime;
			Debug.Log("TOTAL TIME: " + totalTime);
			remainingTime = totalTime;
		}
		else
		{
			totalTime = 60;
		}
	}

	void FixedUpdate() {
		if (GameControls.PatternTesting) {
			return;
		}
		// paused and timeOver decide whether the clock runs: countingDown is rewritten from them
		// every step, and a clock that has ended stays at zero.
		countingDown = !paused && !timeOver;
		if(countingDown)
		{
			remainingTime -= Time.deltaTime;
			eTime += Time.deltaTime;
			if(remainingTime > 0)
			{
				TextTimer = remainingTime;
				// Inside the last ten seconds the text animator runs; above that, the text layout
				// is restored on every step.
				if(remainingTime <= 10)
				{
					TextAnimator.enabled = true;
				}
				else{
					defaultTimerText();
				}
			}
			else
			{
					// Only the first recorded value is kept, because later steps find OverTime
					// non-zero.
					if(GameControls.OverTime == 0)
						GameControls.OverTime = SelectorTimer.instance.remainingTime;
					End();
			}
		}
	}
	
	public void addTime(float seconds)
	{
		if(!timeOver){
		string s = seconds.ToString();
		remainingTime += seconds;
		
		if(remainingTime > totalTime)
		{
			// The message shows the time actually added. With 55 remaining, a total of 60 and 10
			// added, 65 is over by 5, so it shows 5.0 and remaining becomes 60.
			s = ( seconds - ( remainingTime - totalTime ) ).ToString("F1");
			remainingTime = totalTime;
		}
		
		s = "+" + s +"s";
		
		showTimerMessage(s, "addTime");
		}
	}
	
	public void subtractTime(float seconds)
	{
		if(!timeOver){
		string s = seconds.ToString("F1");
		
		// No lower clamp is applied. The next running step finds the time at or below 0 and calls
		// End.
		remainingTime -= seconds;
		
		s = "-" + s +"s";
		
		showTimerMessage(s, "subTime");
		}
	}
		
    public float RemainingTime
    {
		get { return remainingTime; }
	}
	
	public bool IsTimeOver
	{
		get{ return timeOver;}
	}
	
	public float TotalTime{
		get{return totalTime;}
		set{totalTime = value;}
	}
	
	public float TextTimer{
		set
		{
			// Two integer digits and two decimals, so 7.5 shows as 07.50.
			TimerText.text = string.Format("{0:00.00}",(value));
			// The fraction of total time picks the color and the bar size; 30 of 60 gives 0.5.
			TimerBar.color = timeBarTransition.Evaluate( value / totalTime );
			scroller.size = value / totalTime;
		}
	}

	public string TimerToText{
		get
		{
			return string.Format("{0:00.00}",(remainingTime));
		}
	}
	
	public void Pause(){
		countingDown = false;
		paused = true;
	}
	public void Play(){
		countingDown = true;
		paused = false;
	}
	
	public void Reset(){
		countingDown = false;
		paused = true;
		timeOver = false;
		remainingTime = totalTime;
		TextTimer = remainingTime;
		defaultTimerText();
	}
	
	public void Reset(bool autoStart){
		Reset();
		// With autoStart true, the clock resumes on the next physics step after the reset.
		countingDown = autoStart;
		paused = !autoStart;
	}
	
	public void End(){
		countingDown = false;
		// paused is cleared, so timeOver alone keeps the clock stopped until Reset clears it.
		paused = false;
		timeOver = true;
		remainingTime = 0;
		TextTimer = 0;
		defaultTimerText();
	}
	
	void showTimerMessage(string s, string stateName)
	{
		TimerMessage.text = s;
		MessageAnimator.enabled = true;
		MessageAnimator.Play(stateName, -1, 0);
		BarAnimator.enabled = true;
		BarAnimator.Play(stateName, -1, 0);
	}
	
	void defaultTimerText()
	{
		TextAnimator.enabled = false;
		TextRect.localScale = new Vector3(1,1);
		TextRect.pivot = new Vector2(1f,0.5f);
		TextRect.anchorMin = new Vector2(1,0);
		TextRect.anchorMax = new Vector2(1,1);
		TextRect.anchoredPosition = new Vector3(-15,0,0);
		TimerText.color = TextColor;
	}

	public bool IsCountingDown
    {
        get {return countingDown;}
    }

    public bool IsPaused
    {
        get { return paused; }
        set { paused = value; }
    }

    public float EffectiveTime
    {
        get { return eTime; }
    }
}
