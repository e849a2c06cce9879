/*
 * Runs the time-attack board scene. Awake registers the scene objects and the mode with
 * GameControls before any Start, and Start hides the objects. Update polls readiness each frame.
 * When the countdown has finished and neither Grid nor Selector is ready, it activates the
 * objects, initialises both and starts the total timer and the selector timer. Raycast hits from
 * new touches or mouse clicks go to the pause button or to GameControls.HandleTouch.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeAttackController : MonoBehaviour {
	
	public static TimeAttackController instance;

	public List<GameObject> sceneObjects;
	
	public GameObject DebugButtons;

	private void setHelpFlags(bool reset) {
		
		if (reset) {
			PlayerPrefs.DeleteKey("showTutorial");
		}
		
		setHelpFlags(true);		
		
	}
	
	// Use this for initialization
	void Awake() {

		instance = this;
		Application.targetFrameRate = 60;
		// SceneObjects is assigned before ResetControlls runs, and TimeAttackMenu later passes
		// these same objects to StartTimeAttackGame or StartTutorial.
		GameControls.SceneObjects = sceneObjects;
		// A missing TestPatterns key reads as 0, so pattern testing stays off.
		GameControls.PatternTesting = (PlayerPrefs.GetInt("TestPatterns") == 0) ? false : true;
		GameControls.ResetControlls();

		GameControls.GameMode = GameControls.GameModes.TimeAttack;
	
	}
	
	void Start() {

		GameSettings.instance.DestroyAds();

		if (!GameSettings.instance.DEBUG) {
			GameSettings.instance.showAd();
			DebugButtons.SetActive(false);
		}

		// Objects stay hidden until Update finds the start conditions met.
		GameControls.ActivateObjects(false, sceneObjects);
	}
	
	// Update is called once per frame
	void Update() {
		
		// The game-over message is requested on every frame while the flag stays set.
		if (GameControls.GameOver) {
			GameMessages.instance.showGameOver();
		}
	
		// Both timers start in the same frame as the grid and selector initialisation; survival
		// starts only the selector timer.
		if (GameControls.Ready && !GameMessages.instance.IsCountingDown && !Grid.instance.IsReady && !Selector.instance.IsReady && !GameControls.GameOver) {

			GameControls.ActivateObjects(true, sceneObjects);

			Grid.instance.initGrid();
			Selector.instance.initSelector();

			TotalTimer.instance.Play();
			SelectorTimer.instance.Play();
		} 
		else if (!Grid.instance.IsReady && !Selector.instance.IsReady && Grid.instance.gameObject.activeSelf) {
			GameControls.ActivateObjects(false, sceneObjects);
		}



		
		// Escape, which is the Android back button, leaves the round at once and returns to the
		// main menu.
		if (Input.GetKeyDown(KeyCode.Escape))		
			Application.LoadLevel("Main Menu");
		
		//Mouse handler
		if(Input.GetMouseButtonDown(0) || Input.touchCount > 0) {
			
			// With touches present, each touch that began this frame is raycast at its own point.
			// The mouse is read only when there are no touches.
			RaycastHit2D hit = new RaycastHit2D();
			
			if(Input.touchCount > 0) {
				
				for(int i=0; i< Input.touchCount; i++) {
				
					if(Input.GetTouch(i).phase.Equals(TouchPhase.Began)) {
						
						hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint((Vector3)Input.GetTouch(i).position), Vector2.zero);
							
						if(hit) {					
							if(hit.transform.name.Equals("Pause Button")) {
								
								Pause.instance.TogglePause();
							
							}						
							else {								
								GameControls.HandleTouch(hit.transform);								
							}
						}
					}				
				}
								
			}
			else {
				
				hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
				
				if(hit) {
					if(hit.transform.name.Equals("Pause Button"))
						Pause.instance.TogglePause();
					else
						GameControls.HandleTouch(hit.transform);
				}
			}
		}		
	}
}
