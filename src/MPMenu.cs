/*
 * Runs the multiplayer setup menu. Sliders for game time, difficulty, tile set and color set are
 * echoed into text labels and saved to GameSettings.instance. The panels switch through the
 * Animator parameters "mainMenu", "startMode" and "transition". QuickGame, Invite and Inbox record
 * a GameType and show or hide the option containers. StartMP then calls MPManager according to
 * that type, and Back reverts the panels, re-enables the start button and calls CleanUp on
 * MPManager.Instance when it exists.
 */
using UnityEngine;

public class MPMenu : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it stays null until this component's Start has run.
    /// </summary>
    public static MPMenu instance;

    public Animator ContainerAnimator;
    public GameObject GameBoardContainer;
    public GameObject GameTimeContainer;
    public GameObject TileContainer;
    public GameObject ColorContainer;
    public GameObject InfoContainer;
    public UnityEngine.UI.Slider GameTimeSlider;
    public UnityEngine.UI.Text GameTimeText;
    public UnityEngine.UI.Slider DifficultySlider;
    public UnityEngine.UI.Text DifficultyText;
    public UnityEngine.UI.Slider TileSetSlider;
    public UnityEngine.UI.Text TileSetSliderText;
    public UnityEngine.UI.Slider ColorSetSlider;
    public UnityEngine.UI.Text ColorSetSliderText;
    public UnityEngine.UI.Text TileSetText;
    public UnityEngine.UI.Text ColorSetText;
    public UnityEngine.UI.Text Participants;
    public UnityEngine.UI.Button MPStartButton;
    public UnityEngine.UI.Text MPStartText;
    bool isactive = false;

    public enum GameType
    {
        None,
        QuickMatch,
        Invitation,
        Invited
    }

    /// <summary>
    /// Defaults to None until QuickGame, Invite or Inbox sets it; StartMP acts only on QuickMatch
    /// and Invitation.
    /// </summary>
    GameType mGameType;

    // Use this for initialization
    void Start()
    {
        instance = this;
        isactive = true;
        ContainerAnimator.SetBool("adReady", true);
        GameControls.MultiPlayer = true;
        GameBoardContainer.SetActive(false);
        TileSetSlider.maxValue = TileSets.UnlockedSets.Length - 1;
        ColorSetSlider.maxValue = ColorSets.UnlockedSets.Length - 1;
        // Restoring the saved values before SetTime and SetDiff makes the labels match them; those
        // calls also write the same values back to GameSettings.
        GameTimeSlider.value = GameSettings.instance.MultyPlayerTime;
        SetTime();
        DifficultySlider.value = GameSettings.instance.MultyPlayerDifficulty;
        SetDiff();
        // The sliders are reset to 0 without calling SetTileSet or SetColorSet, so only the labels
        // are set here and the saved tile and color set names are left as they were.
        TileSetSlider.value = 0;
        ColorSetSlider.value = 0;
        TileSetSliderText.text = "Tile Set:\n" + TileSets.GetSet(0).Name;
        ColorSetSliderText.text = "Color Set:\n" + ColorSets.GetSet(0).Name;
        // These values replace the ranges set a few lines above; with 3 unlocked sets, for
        // example, the slider spans 0 to 2.
        TileSetSlider.maxValue = TileSets.CountUnlocked - 1;
        ColorSetSlider.maxValue = ColorSets.CountUnlocked - 1;
    }

    public bool IsActive
    {
        get { return isactive; }
        set { isactive = value; }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void MainMenu()
    {
        AudioSystem.instance.clickButton();
        Application.LoadLevel("Main Menu");
    }

    public void QuickGame()
    {
        AudioSystem.instance.clickButton();
        mGameType = GameType.QuickMatch;
        // mGameType must be set before SetDiff, because SetDiff writes the random tile and color
        // labels only for QuickMatch.
        SetDiff();
        GameTimeContainer.SetActive(false);
        TileContainer.SetActive(false);
        ColorContainer.SetActive(false);
        ContainerAnimator.SetBool("mainMenu", false);
        ContainerAnimator.SetInteger("transition", 1);
    }
    public void Invite()
    {
        AudioSystem.instance.clickButton();
        mGameType = GameType.Invitation;
        SetTileSet();
        SetColorSet();
        SetDiff();
        SetTime();
        GameTimeContainer.SetActive(true);
        TileContainer.SetActive(true);
        ColorContainer.SetActive(true);
        InfoContainer.SetActive(false);
        ContainerAnimator.SetBool("mainMenu", false);
        ContainerAnimator.SetInteger("transition", 1);
    }

    public void Back()
    {
        AudioSystem.instance.clickButton();
        GameTimeContainer.SetActive(false);
        TileContainer.SetActive(false);
        ColorContainer.SetActive(false);
        InfoContainer.SetActive(true);
        if (MPManager.Instance != null)
        {
            MPManager.Instance.CleanUp();
        }
        // Returning the Animator to the main panel with transition 0 undoes the QuickGame, Invite
        // or Inbox transition, and the start button is restored from its "Connecting..." state.
        ContainerAnimator.SetBool("mainMenu", true);
        ContainerAnimator.SetBool("startMode", false);
        ContainerAnimator.SetInteger("transition", 0);
        MPStartButton.interactable = true;
        MPStartText.text = "Start";
    }

    public void SetDiff()
    {
        // For QuickMatch the labels default to "Single Random", and case 4 overrides them; a
        // slider value of 4 gives "Crazy" plus "Multiple Random".
        if(mGameType == GameType.QuickMatch)
        {
            TileSetText.text = "Tile Set:\nSingle Random";
            ColorSetText.text = "Color Set:\nSingle Random";
        }
        // The slider value is truncated to int. Values outside 0 to 4 leave the label unchanged
        // but are still saved below.
        switch ((int)(DifficultySlider.value))
        {
            case 0:
                DifficultyText.text = "Difficulty:\n" + "Noob";
                break;
            case 1:
                DifficultyText.text = "Difficulty:\n" + "Easy";
                break;
            case 2:
                DifficultyText.text = "Difficulty:\n" + "Normal";
                break;
            case 3:
                DifficultyText.text = "Difficulty:\n" + "Hard";
                break;
            case 4:
                DifficultyText.text = "Difficulty:\n" + "Crazy";
                if (mGameType == GameType.QuickMatch)
                {
                    TileSetText.text = "Tile Set:\nMultiple Random";
                    ColorSetText.text = "Color Set:\nMultiple Random";
                }
                break;
            default:
                break;
        }
        GameSettings.instance.MultyPlayerDifficulty = (int)DifficultySlider.value;
    }
    public void SetTime()
    {
        // Values 1 to 3 map to 60, 120 and 180 seconds, which is value × 60. Any other value keeps
        // the old label but is still stored.
        switch ((int)(GameTimeSlider.value))
        {
            case 1:
                GameTimeText.text = "Game Time:\n" + "60s";
                break;
            case 2:
                GameTimeText.text = "Game Time:\n" + "120s";
                break;
            case 3:
                GameTimeText.text = "Game Time:\n" + "180s";
                break;
            default:
                break;
        }
        GameSettings.instance.MultyPlayerTime = (int)GameTimeSlider.value;
    }
    public void SetTileSet()
    {
        // The truncated slider value indexes UnlockedSets directly. The setting stores the set's
        // Name, not the index.
        TileSetText.text = "Tile Set:\n" + TileSets.UnlockedSets[(int)TileSetSlider.value].Name;
        TileSetSliderText.text = "Tile Set:\n" + TileSets.UnlockedSets[(int)TileSetSlider.value].Name;
        GameSettings.instance.MultyPlayerTileSet = TileSets.UnlockedSets[(int)TileSetSlider.value].Name;
    }
    public void SetColorSet()
    {
        ColorSetText.text = "Color Set:\n" + ColorSets.UnlockedSets[(int)ColorSetSlider.value].Name;
        ColorSetSliderText.text = "Color Set:\n" + ColorSets.UnlockedSets[(int)ColorSetSlider.value].Name;
        GameSettings.instance.MultyPlayerColorSet = ColorSets.UnlockedSets[(int)ColorSetSlider.value].Name;
    }
    
   
    public void StartMP()
    {
        // QuickMatch prepares the multiplayer tile and color sets before creating the game, and
        // passes the saved difficulty as a uint.
        if (mGameType == GameType.QuickMatch)
        {
            TileSets.InitMPSet();
            ColorSets.InitMPSet();
            MPManager.CreateQuickGame((uint)GameSettings.instance.MultyPlayerDifficulty);
            // The button stays disabled and shows "Connecting..." until Back re-enables it.
            MPStartButton.interactable = false;
            MPStartText.text = "Connecting...";
        }
        else if (mGameType == GameType.Invitation)
        {
            MPStartButton.interactable = false;
            MPStartText.text = "Connecting...";
            // The Invitation path does not call InitMPSet and always passes 0.
            MPManager.CreateWithInvitationScreen(0);
        }
    }

    public void Inbox()
    {
        GameTimeContainer.SetActive(false);
        TileContainer.SetActive(false);
        ColorContainer.SetActive(false);
        InfoContainer.SetActive(true);
        // The start button is disabled here because StartMP does nothing for the Invited type.
        MPManager.AcceptFromInbox();
        MPStartButton.interactable = false;
        AudioSystem.instance.clickButton();
        mGameType = GameType.Invited;
        ContainerAnimator.SetBool("mainMenu", false);
        ContainerAnimator.SetInteger("transition", 1); 
    }

    public void Hide()
    {
        // Only the GameObject is deactivated; the IsActive flag keeps its value.
        gameObject.SetActive(false);
    }
}
