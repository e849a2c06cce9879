/*
 * Runs the tutorial scene as a stage machine driven by GameControls.TutorialStage. Awake registers
 * the objects and the mode, and Start builds the selector tile pool and hides the objects. Each
 * frame in which no dialog is showing, Update initialises the grid or selector for the current
 * stage, then shows that stage's dialog unless the stage waits for player input. Touches and
 * clicks reach GameControls.HandleTouch as they do in the board scenes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class TutorialController : MonoBehaviour {

	public static TutorialController instance;
	public List<GameObject> sceneObjects;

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
		GameControls.SceneObjects = sceneObjects;
		GameControls.ResetControlls();

		GameControls.GameMode = GameControls.GameModes.Tutorial;

	}
	
	void Start() {
	
		GameSettings.instance.DestroyAds();
		
		if (!GameSettings.instance.DEBUG) {
			GameSettings.instance.showAd();
		}

		// The tile pool is built before the objects are hidden and before any stage initialises
		// the selector.
		SelectorPattern.instance.initTilePool();
		GameControls.ActivateObjects(false, sceneObjects);
	}
	
	// Update is called once per frame
	void Update()
	{	
		// This block runs on every frame with no dialog, so a stage's initialisation repeats on
		// each such frame until the stage or DialogShowing changes.
		if (!GameControls.DialogShowing) {
			
			switch (GameControls.TutorialStage) {
				
				case 1:
					Grid.instance.gameObject.SetActive(true);
					Grid.instance.initGrid();
					break;
				case 2:
					Selector.instance.gameObject.SetActive(true);
					Selector.instance.initSelector(true, 4);					
					break;
				case 7:
					Selector.instance.initSelector(true, 1);			
					break;
				case 9:	
					Selector.instance.initSelector(true, 3);					
					break;
				case 12:					
					Selector.instance.initSelector(true, 2);					
					break;
				// Stage 100 only logs; no initialisation happens for it.
				case 100:
					Debug.Log("Skipping");
					break;
				default:
					break;
					
			}

			// The dialog is chosen by the current stage number. Stages that wait for player input
			// skip it.
			if (!GameControls.TutorialInteract) {
				GameMessages.instance.showDialog(0, GameControls.TutorialStage);
			}
		}

		
		//Mouse handler
		if (Input.GetMouseButtonDown(0) || Input.touchCount > 0) {
			
			// There is no Escape handler here, so the back button does not leave the tutorial.
			RaycastHit2D hit = new RaycastHit2D();
			
			if(Input.touchCount > 0) {
				
				for(int i=0; i< Input.touchCount; i++) {
					
					// Unlike the board scenes, moved touches also count, so dragging across tiles
					// sends a hit on every frame; the pause button takes only a new touch.
					if (Input.GetTouch(i).phase.Equals(TouchPhase.Began) || Input.GetTouch(i).phase.Equals(TouchPhase.Moved)) {
					
						hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint((Vector3)Input.GetTouch(i).position), Vector2.zero);
						
						if(hit) {					
							if(hit.transform.name.Equals("Pause Button")) {
								
								if(Input.GetTouch(i).phase.Equals(TouchPhase.Began))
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
