/*
 * Drives a multiplayer scene once per frame from a single MonoBehaviour. Awake registers the
 * static instance and hands the scene objects and the game mode to GameControls before any Start
 * runs. Start then handles ads and deactivates those objects. Each Update, unless the multiplayer
 * menu is open, does several things: it starts the grid, selector and timers once the game is
 * ready; it periodically broadcasts rounds and alive pings; it drops players whose last ping is
 * too old; and it routes taps or clicks either to the pause toggle or to GameControls.HandleTouch.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MultiPlayerController : MonoBehaviour
{
    public static MultiPlayerController instance;

    public List<GameObject> sceneObjects;

    /// <summary>
    /// Starts at zero, so the first Update broadcasts at once. After that it advances by
    /// BroadcastInterval seconds from its previous value, not from the current time.
    /// </summary>
    float NextBroadcast;
    float BroadcastInterval = 4.0f;

    void Awake()
    {
        instance = this;

        Application.targetFrameRate = 60;
        GameControls.SceneObjects = sceneObjects;
        GameControls.ResetControlls();
        GameControls.GameMode = GameControls.GameModes.MultiPlayer;
    }

    void Start()
    {
        GameSettings.instance.DestroyAds();

        if (!GameSettings.instance.DEBUG)
        {
            GameSettings.instance.showAd();
        }

        GameControls.ActivateObjects(false, sceneObjects);
    }

    void Update()
    {
        // Returning here also suspends broadcasts, pings and input handling while the menu is
        // shown.
        if (MPMenu.instance != null && MPMenu.instance.IsActive)
        {
            return;
        }

        if (GameControls.GameOver)
        {
            GameMessages.instance.showGameOver();
        }

        // Requires both the grid and the selector to report not ready, so this setup is skipped
        // once either of them reports ready.
        if (GameControls.Ready && !GameMessages.instance.IsCountingDown &&
            !Grid.instance.IsReady && !Selector.instance.IsReady && !GameControls.GameOver)
        {
            GameControls.ActivateObjects(true, sceneObjects);
            Grid.instance.initGrid();
            Selector.instance.initSelector();

            TotalTimer.instance.Play();
            SelectorTimer.instance.Play();
        }
        else if (!Grid.instance.IsReady && !Selector.instance.IsReady && Grid.instance.gameObject.activeSelf)
        {
            GameControls.ActivateObjects(false, sceneObjects);
        }


        if (Time.time >= NextBroadcast)
        {
            MPManager.Instance.BroadCastGamesRounds();
            NextBroadcast += BroadcastInterval;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("Main Menu");
        }

        if (GameControls.MPReady && Time.time > GameControls.NextPing)
        {
            GameControls.NextPing += GameControls.PingInterval;
            MPManager.Instance.BroadCastAlivePing();

            foreach (string key in GameControls.LastPing.Keys)
            {
                // A player counts as dead when its last ping is more than PingTimeOut seconds old.
                if (GameControls.LastPing[key] < Time.time - GameControls.PingTimeOut)
                {
                    GameControls.MPRemoveDeadPlayer(key);
                }
            }
        }


        if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
        {
            RaycastHit2D hit = new RaycastHit2D();
            // Touches take precedence: the mouse path runs only when no finger is down, and every
            // touch that began this frame is raycast separately.
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (Input.GetTouch(i).phase.Equals(TouchPhase.Began))
                    {
                        // A zero direction turns the ray into a point test at the touched world
                        // position.
                        hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position), Vector2.zero);
                        if (hit)
                        {
                            if (hit.transform.name == "Pause Button")
                            {
                                Pause.instance.TogglePause();
                            }
                            else
                            {
                                GameControls.HandleTouch(hit.transform);
                            }

                        }
                    }
                }
            }
            else
            {
                hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hit)
                {
                    if (hit.transform.name == "Pause Button")
                    {
                        Pause.instance.TogglePause();
                    }
                    else
                    {
                        GameControls.HandleTouch(hit.transform);
                    }
                }
            }
        }
    }
}
