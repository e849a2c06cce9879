/*
 * Keeps a combo meter from 0 to 100 and a count of consecutive combos, and drives the on-screen
 * bar, text, particles and selector button for both. fireCombo is the entry point: it turns a
 * combo name into a message, a sound and a stats increment. It then either drains the meter or
 * fills it and raises the multiplier. addCombo and subCombo clamp the meter, redraw the bar and
 * call toggleCombo, which arms the selector only when the meter is full. When a TotalTimer exists
 * and is not counting down, meter changes are refused unless a tutorial is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class Combo : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so other scripts reach the component that woke last through it.
	/// </summary>
	public static Combo instance;
	public Scrollbar scroller;
	
	public Image ComboIndicator;
	public Text ComboText;
	public Text ComboMessage;
	public Text ComboMultMessage;

	public Animator TextAnimator;
	public Animator MessageAnimator;
	public Animator BarAnimator;
	public Animator ComboTextAnimator;
	public RectTransform TextRect;
	public RectTransform BarRect;
	
	public Gradient comboBarTransition;
	
	public Animator SelectorAnimator;
	public ParticleSystem SelectorParticles;
	public ParticleSystem SelectorParticlesRing;
	public ParticleSystem MaxComboParticles;
	public Button SelectorButton;
	
	public Color TextColor;
	public Color MessageColor;

    private float currentCombo;
    private int consecutiveCombo;
    /// <summary>
    /// Set in OnEnable when either tutorial preference is 1, and never cleared here. While true,
    /// the meter keeps changing even when the timer is stopped.
    /// </summary>
    private bool tutorial;

	void Awake(){
		Reset ();
		instance = this;
	}

	void OnEnable(){
		if(PlayerPrefs.GetInt("showTutorial") == 1 || PlayerPrefs.GetInt("showComboTutorial") == 1)
			tutorial = true;
	}
	
	void Start(){
		ComboMultMessage.text = "x" + 0.ToString();
	}
	
	public void Reset(){
		currentCombo = 0;
	}

    public float CurrentCombo
    {
        get { return currentCombo; }
    }

    public int ConsecutiveCombo
    {
        get { return consecutiveCombo; }
        // Also rewrites the multiplier label, but unlike addCombMult it leaves
        // GameControls.MaxCombo and the stored high combo untouched.
        set { consecutiveCombo = value;
        ComboMultMessage.text = "x" + consecutiveCombo.ToString();
        }
    }
	
	
	public void updateComboBar()
	{
		// The meter maps to a 0–1 fraction for both the gradient and the scrollbar; a meter of 40
		// gives 0.4.
		ComboIndicator.color = comboBarTransition.Evaluate( currentCombo / 100 );
		scroller.size = currentCombo / 100;
			
	}
	
	public void addCombo(float c, string comboMessage)
	{
		if(TotalTimer.instance != null && !TotalTimer.instance.IsCountingDown &&
			!tutorial)
		{
			resetComboText();
			return;
		}
		
		// Rounding up means 12.2 adds 13. The clamp below then caps the total, so 95 plus 13 is
		// stored as 100.
		c = Mathf.Ceil(c);
		currentCombo += c;
		if(currentCombo > 100)
			currentCombo = 100;
		
		// The message shows only strictly between the limits, so reaching 100 shows the MAX text
		// from toggleCombo instead.
		if(currentCombo > 0 && currentCombo < 100)
			showComboMessage(comboMessage, "addCombo");
		
		
		updateComboBar();
		ComboTextAnimator.SetBool("scoreFinal", true);
		toggleCombo();
	}
	
	public void subCombo(float c, string comboMessage)
	{
		if(TotalTimer.instance != null && !TotalTimer.instance.IsCountingDown &&
			!tutorial)
		{
			resetComboText();
			return;
		}
		
		c = Mathf.Ceil(c);
		currentCombo -= c;
		// fireCombo passes 100 here, which always empties the meter. No message follows, because
		// the meter is no longer above 0.
		if(currentCombo < 0)
			currentCombo = 0;
		
		if(currentCombo > 0)
			showComboMessage(comboMessage, "subCombo");
		
		updateComboBar();
		ComboTextAnimator.SetBool("scoreBad", true);
		toggleCombo();
	}
	
	void toggleCombo()
	{
		// Exact equality holds because addCombo clamps overflow to exactly 100.
		if(currentCombo == 100)
		{
			animateComboText();
			
			SelectorButton.enabled = true;
			SelectorAnimator.enabled = true;
			SelectorAnimator.Play("activateCombo");			//ACTIVATE COMBO TEXT TO INDICATE COMBO IS ACTIVE
			SelectorParticles.Play();						//ACTIVATE COMBO COLOR PARTICLES
			SelectorParticlesRing.Play();					//ACTIVATE COMBO RING PARTICLES
			MaxComboParticles.Play();						//ACTIVATE COMBO EFFECT
		}
		else
		{
			// Any value below 100 disables the button and resets the Selector, even if it was
			// already inactive.
			resetComboText();
			
			SelectorButton.enabled = false;
			Selector.instance.resetSelector();
		}
	}
	
	public void fireCombo(string combo, float c)
	{
		if(TotalTimer.instance != null && !TotalTimer.instance.IsCountingDown &&
			!tutorial)
		{
			return;
		}
		
		BarAnimator.enabled = true;
		// Plays the animator state named after the combo string, restarted from its beginning.
		BarAnimator.Play( combo, -1, 0f );
		
		string comboMessage = string.Empty;
		
		// A name matched by no case keeps an empty message and still falls to the final else, so
		// it adds to the meter.
		switch(combo)
		{
			case "masterCombo":
				comboMessage = "Master!!!";
				GameSettings.instance.IncremetTotalMasterCombo();
				AudioSystem.instance.PlayAudio( AudioSystem.instance.masterCombo, 1.8f );
				break;
			case "perfectCombo":
				comboMessage = "Perfect!!";
				GameSettings.instance.IncremetTotalPerfectCombo();
				AudioSystem.instance.PlayAudio( AudioSystem.instance.masterCombo, 1.2f );
				break;		
			case "goodCombo":
				comboMessage = "Good!";
				GameSettings.instance.IncremetTotalGoodCombo();
				AudioSystem.instance.PlayAudio( AudioSystem.instance.masterCombo, 0.6f );
				break;
			case "comboBreaker":
				AudioSystem.instance.PlayAudio( AudioSystem.instance.comboBreaker );
				comboMessage = "Bad!!";
				break;
			case "useCombo":
				comboMessage = string.Empty;
				break;
		}
		
		GameSettings.instance.CheckRcurringAchievements("combos"); // checks the combos on achievements
			
			
		if( combo == "comboBreaker" )
		{	
			resetCombMult();			// resets the combo multiplier to 0
			subCombo(100, comboMessage);
		}
		else if( combo == "useCombo")
		{
			subCombo(100, comboMessage);
			GameSettings.instance.IncremetTotalComboFired();
		}
		else{
			addCombo(c, comboMessage);
			addCombMult();				// increaments the combo multiplier
			GameSettings.instance.IncremetTotalCombo();
			
		}
		
		// The combo tutorial dialog opens once, on the first fire after three combos in total, and
		// the flag is cleared.
		if(GameSettings.instance.PlayComboTutorial && GameSettings.instance.TotalCombo >=3)
		{
			GameSettings.instance.PlayComboTutorial = false;
			GameMessages.instance.showDialog(1,0);
		}

	}
	
	public void fireCombo(string combo)
	{
		// At 20 points per fire, five fires take an empty meter to 100.
		fireCombo(combo, 20f);
	}
	
	void resetComboText()
	{
		TextAnimator.enabled = false;
		ComboText.text = "Combo";
		ComboText.color = TextColor;
		TextRect.localScale = new Vector3(1,1,1);
	}
	
	void resetComboBar()
	{
		BarAnimator.enabled = false;
		BarRect.rotation = new Quaternion(0,0,0,0);
		BarRect.pivot = new Vector2(0.5f,1f);
		BarRect.anchoredPosition = new Vector2(0,-162);
		BarRect.localScale = Vector3.zero;
	}
	
	void resetComboBarAndScore()
	{
		BarAnimator.enabled = false;
		TextAnimator.enabled = false;
		resetComboBar();
	}
	
	void animateComboText()
	{
		TextAnimator.enabled = true;
		ComboText.text = "MAX";
	}
	
	void showComboMessage(string s, string stateName)
	{
		ComboMessage.text = s;
		MessageAnimator.enabled = true;
		MessageAnimator.Play(stateName, -1, 0);
	}
	
	public void disableMessageAnimator()
	{
		MessageAnimator.enabled = false;
	}
	
	/// <summary>
	/// The new streak is written to GameControls.MaxCombo and then checked against the stored high
	/// combo.
	/// </summary>
	public void addCombMult(){
		consecutiveCombo++;
        GameControls.MaxCombo = consecutiveCombo;
		ComboMultMessage.text = "x" + consecutiveCombo.ToString();
		updateHiCombo();
	}
	
	public void resetCombMult(){
		// The high combo is checked before zeroing, so the streak that just ended is recorded.
		updateHiCombo();
		consecutiveCombo = 0;
		ComboMultMessage.text = "x0";
	}

	void updateHiCombo(){
		// The key is per level name. A missing key reads as 0, so any positive streak is stored
		// the first time.
		if(PlayerPrefs.GetInt("High Combo " + DifficultySettings.CurrentLevel.Name) < consecutiveCombo)
			PlayerPrefs.SetInt("High Combo " + DifficultySettings.CurrentLevel.Name, consecutiveCombo);
	}
}
