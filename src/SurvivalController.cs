/*
 * Runs the survival board scene. Awake registers the scene objects and the game mode with the
 * static GameControls before any Start, and Start hides those objects. Each frame, Update polls
 * readiness flags from GameControls, GameMessages, Grid and Selector. Once the countdown has
 * finished, it shows the objects, initialises the grid and selector and starts the selector timer.
 * It also turns raycast hits from new touches or mouse clicks into pause toggles or
 * GameControls.HandleTouch calls.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class SurvivalController : MonoBehaviour {
	
	public static SurvivalController instance;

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
		
		Application.targetFrameRate = 60;
		instance = this;
		// Any non-zero TestPatterns value enables pattern testing; a missing key reads as 0, which
		// disables it.
		GameControls.PatternTesting = (PlayerPrefs.GetInt("TestPatterns") == 0) ? false : true;

		// Must be set in Awake: SurvivalMenu.StartGame later reads GameControls.SceneObjects to
		// start the round.
		GameControls.SceneObjects = sceneObjects;
		GameControls.ResetControlls();
		
		GameControls.GameMode = GameControls.GameModes.Survival;
		
	}
	
	void Start() {

		// Any ad from the previous scene is destroyed before a new one is requested outside debug
		// mode.
		GameSettings.instance.DestroyAds();

		if (!GameSettings.instance.DEBUG) {
			GameSettings.instance.showAd();
			DebugButtons.SetActive(false);
		}

		GameControls.ActivateObjects(false, sceneObjects);
	}
	
	// Update is called once per frame
	void Update() {
		
		// Called on every frame while GameOver stays true.
		if(GameControls.GameOver)
			GameMessages.instance.showGameOver();
		
		// A round starts only when no countdown is running and neither Grid nor Selector is ready
		// yet. Unlike time attack, only the selector timer is started.
		if (GameControls.Ready && !GameMessages.instance.IsCountingDown && !Grid.instance.IsReady && !Selector.instance.IsReady && !GameControls.GameOver) {
				
			GameControls.ActivateObjects(true, sceneObjects);
				
			Grid.instance.initGrid();
			Selector.instance.initSelector();
	
			SelectorTimer.instance.Play();
		} 
		else if (!Grid.instance.IsReady && !Selector.instance.IsReady && Grid.instance.gameObject.activeSelf) {
			GameControls.ActivateObjects(false, sceneObjects);
		}		
		
		if (Input.GetKeyDown(KeyCode.Escape))		
			SceneManager.LoadScene("Main Menu");
		
		//Mouse handler
		if(Input.GetMouseButtonDown(0) || Input.touchCount > 0) {
			
			// A raycast with a zero direction tests only the point under the finger. Each new
			// touch is handled on its own, and the mouse branch is skipped while any touch exists.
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
