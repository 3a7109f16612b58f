/*
 * Central input and event hub: each frame it reads taps or holds according to the current screen
 * mode and turns them into static events that other components, among them the HUD, jump buttons,
 * jungle segments, milestones and wooden buttons, subscribe to. Menu-like screens use single taps
 * on named objects found by raycast, while gameplay uses press-and-hold on the wooden buttons to
 * pick a force and release to leap. The static methods that change screen set GameScreen before
 * raising their events, so Update uses the new mode from the next frame. They rely on INST, which
 * Awake assigns and OnDisable clears.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputManager : MonoBehaviour
{
    /// <summary>
    /// Gameplay input is read only while this is true; CHIMPISOUTSIDE skips gameplay input
    /// altogether.
    /// </summary>
    public static bool CANCONTROLCHIMP;
    public static bool CANCONTROLCHIMPFROMRIGHT;
    public static bool CHIMPISOUTSIDE;
        
    /// <summary>
    /// Parameterless signature shared by every event below.
    /// </summary>
    public delegate void UpdateType();
	
    public static InputManager INST;

    public static event UpdateType UpdateForceEvent;

    public static event UpdateType UpdateLeapEvent;

    public static event UpdateType StopForest;

    public static event UpdateType StartForest;

    public static event UpdateType JumpStartForest;

    public static event UpdateType NewRopeItem;

    public static event UpdateType ActivateButtons;

    public static event UpdateType StartGame;

    public static event UpdateType ChimpIsDead;

    public static event UpdateType ShowMainMenu;

    public static event UpdateType ResetGame;

    public static event UpdateType ShowSettings;

    public static event UpdateType ToggleGameSound;

    public static event UpdateType ShowPause;

    public static event UpdateType HidePause;

    public static event UpdateType IncreaseSpeed;

    public static event UpdateType ShakeCamera;

    public static event UpdateType ShowTutorial;

    /// <summary>
    /// Set before UpdateForceEvent is raised, so handlers see the new value; 0 when the pointer is
    /// held off every button.
    /// </summary>
    public int CurrentForce;

    private GameScreenType _gameScreen;

    public GameScreenType GameScreen
    {
        get
        {
            return _gameScreen;
        } // get function
        set
        {
            _gameScreen = value;

        } // set function
    } // GameScreen

    float sTime;

    float delta = 0.15f;


    float cTime;

    float duration;

    bool isMouseDown;

    bool isMouseUp;
    
    GameInputType GameControlInputType;

    Camera Cam;

    RaycastHit buttonHit;

    WoodenButton buttonRef;

    [SerializeField] WoodenButton[] gameButtons;
	
	void Awake()
	{
        INST = this;
        GameScreen = GameScreenType.MainMenu;

        // Needs a scene object named "Cam" carrying a Camera, or GetComponent fails here.
        Cam = GameObject.Find("Cam").GetComponent<Camera>();
    } // Awake function

    // Update is called once per frame
    void Update()
    {
        // GameOver, MainMenu, Settings and Pause share the tap handling; any other mode reads no
        // input.
        switch(GameScreen)
        {
            case GameScreenType.GamePlay:
                if (!CHIMPISOUTSIDE)
                {
                    GamePlayCheckInput();
                }
                break;
            case GameScreenType.GameOver:
            case GameScreenType.MainMenu:
            case GameScreenType.Settings:
            case GameScreenType.Pause:
                SimpleButtonControl();
                break;
        } // switch statement ends
        
    } // Update function

    void SimpleButtonControl()
    {

        // Acts on release only, when the purchase flag is false and a ray of up to 20 units hits
        // layer 10 (mask 1024 = 1 << 10); the hit object's name picks the action, so renaming a
        // button object breaks its case.
        if (Input.GetMouseButtonUp(0) && !GD.IsPurchaseInProgress && Physics.Raycast(Cam.ScreenPointToRay(Input.mousePosition), out buttonHit, 20f, 1024))
        {
            SoundManager.INST.PlayButtonSound();

            switch (buttonHit.transform.name)
            {
                case "MainMenuBtn":
                case "CloseBtn":
                    // Both buttons return to the menu through the static method, which also sets
                    // the time scale back to 1.
                    GlideToMainMenu();
                    break;

                case "RestartBtn":
                case "PlayBtn":
                    StartGamePlay();
                    break;

                case "GameCenterBtn":
                    Prime31.PlayGameServices.showLeaderboard(GD.PlayGameLeaderBoardId);
                    break;

                case "ShareBtn":

                    Dictionary<string, object> options = new Dictionary<string, object>();
                    options.Add("link", GD.APPGOOGLEURL);
                    options.Add("name", GD.APPNAME);
                    options.Add("caption", GD.APPNAME);
                    options.Add("description", "Poor Mommy is trying to escape from the deadly electric wave, Play \"Mommy Long Hands\" to rescue her.\n");
                    options.Add("picture", GD.APPFBIMAGEURL);

                    // Shares a fixed message with the store link appended through the Android
                    // share intent.
                    Prime31.EtceteraAndroid.shareWithNativeShareIntent("Poor Mommy is trying to escape from the deadly electric wave, Play \"Mommy Long Hands\" to rescue her.\n\n" + GD.APPGOOGLEURL, GD.APPNAME, null, null);
                    break;

                case "SettingsBtn":
                    GlideInSettings();
                    break;

                case "SoundOnBtn":
                case "SoundOffBtn":
                case "SoundOnBtn2":
                case "SoundOffBtn2":
                    ToggleSound();
                    break;

                case "ResumeBtn":
                    // Resuming goes through GlideOutPause, which sets GameScreen back to GamePlay
                    // before the HUD slides the panel away.
                    GlideOutPause();
                    break;

                case "RestoreBtn":
                    InAppManager.INST.RestorePurchase();
                    break;

                case "RemoveAdsBtn":
                    InAppManager.INST.PurchaseItem(InAppManager.INST.RemoveAdsId);
                    break;

            } // switch statement ends
        } // if statement

    } // SimpleButtonControl

    /// <summary>
    /// Only the Button input type is handled; any other value reads nothing.
    /// </summary>
    void GamePlayCheckInput()
    {
        switch (GameControlInputType)
        {
            case GameInputType.Button : 
                ButtonControl(); break;
        }
    } // GamePlayCheckInput

    /// <summary>
    /// Holding picks a force and releasing over the picked button leaps; both checks run in the
    /// same frame when their conditions hold.
    /// </summary>
    void ButtonControl()
    {
        if (CANCONTROLCHIMP)
        {
            if (Input.GetMouseButton(0))
            {
                // Ray against layer 9 (mask 512), up to 20 units.
                if (Physics.Raycast(Cam.ScreenPointToRay(Input.mousePosition), out buttonHit, 20f, 512))
                {
                    if (buttonHit.transform.name.Contains("PauseBtn"))
                    {

                        // The pause button is ignored while held and handled on release below.
                        return;
                    }

                    buttonRef = buttonHit.transform.GetComponent<WoodenButton>();
                    // Selecting only an unselected button means UpdateForceEvent fires once per
                    // newly picked button, not on every frame of the hold.
                    if (!buttonRef.IsSelected)
                    {
                        buttonRef.MakeSelected();

                        CurrentForce = buttonRef.ForceIndex;
                       
                        UpdateForceEvent();
                    } // if statement
                } else
                {
                    // Holding off every button sets the force to 0, raises UpdateForceEvent and
                    // returns each button to Normal; the event is raised once per entry in
                    // gameButtons.
                    foreach (WoodenButton b in gameButtons)
                    {
                        CurrentForce = 0;
                       
                        UpdateForceEvent();

                        b.Reset();
                    } // for each
                } // else block

            } // if statement
            if (Input.GetMouseButtonUp(0))
            {
                if (Physics.Raycast(Cam.ScreenPointToRay(Input.mousePosition), out buttonHit, 20f, 512))
                {
                    if (buttonHit.transform.name.Contains("PauseBtn"))
                    {
                        SoundManager.INST.PlayButtonSound();

                        GlideInPause();

                        return;
                    }

                    buttonRef = buttonHit.transform.GetComponent<WoodenButton>();
                    if (buttonRef.IsSelected)
                    {
                        SoundManager.INST.PlayButtonSound();
                        // Order matters: the forest is jump-started, then UpdateLeapEvent
                        // deactivates every button except the selected one, then ShowTutorial lets
                        // JumpButtons move its arrow to the next step.
                        JumpStartForest();
                        UpdateLeapEvent();

                        NotifyShowTutorial();
                    }
                    else
                    {
                        // Releasing over an unselected button just resets it; a release that hits
                        // nothing changes nothing.
                        buttonRef.Reset();
                    }
                    
                } // if statement
            } // if statement

        } // if statement

    } // ButtonControl

    /// <summary>
    /// These helpers raise their event only when it has a subscriber, so no call is made on a null
    /// delegate.
    /// </summary>
    public static void ActivateForest()
    {
        if (StartForest != null)
        {
            StartForest();
        } // if statement
    } // ActivateForest

    public static void DeactivateForest()
    {
        if (StopForest != null)
        {
            StopForest();
        } // if statement
    } // DeactivateForest

    public static void PlaceNewRopeItem()
    {
        if (NewRopeItem != null) 
        { 
            NewRopeItem();
        } // if statement
    } // PlaceNewRopeItem

    public static void ActivateAllButtons()
    {
        if (ActivateButtons != null)
        {
            ActivateButtons();
        } // if statement
    } // ActivateAllButtons

    /// <summary>
    /// Switches to GameOver so Update starts reading menu taps, then raises the death, camera shake
    /// and forest stop events in that order.
    /// </summary>
    public static void NoifyChimpIsDead()
    {
        if (ChimpIsDead != null)
        {
            INST.GameScreen = GameScreenType.GameOver;
            ChimpIsDead();
            ShakeCamera();
            DeactivateForest();
        } // if statement
    } // NotifyChimpIsDead

    public static void GlideToMainMenu()
    {
        if (ShowMainMenu != null)
        {
            // Restores normal time first, since the menu can be reached from pause, where the
            // scale is 0.
            Time.timeScale = 1f;
            INST.GameScreen = GameScreenType.MainMenu;
            ShowMainMenu();
            DeactivateForest();
        }
    } // GlideToMainMenu

    public static void StartGamePlay()
    {
        if (StartGame != null)
        {
            INST.GameScreen = GameScreenType.GamePlay;

            // ResetGame is raised before StartGame, so jungle segments and milestones are back at
            // their start positions when the HUD and jump buttons react.
            ResetGame();

            StartGame();
        } // if statement
    }

    public static void GlideInSettings()
    {
        if (ShowSettings != null)
        {
            INST.GameScreen = GameScreenType.Settings;
            ShowSettings();
        } // if statement
    } // GlideInSettings

    public static void ToggleSound()
    {
        if (ToggleGameSound != null)
        {
            ToggleGameSound();
        } // if statement
    } // ToggleSound

    public static void GlideInPause()
    {
        if (ShowPause != null)
        {
            // GameScreen becomes Pause so Update switches from hold input to tap input;
            // GlideOutPause sets it back to GamePlay.
            INST.GameScreen = GameScreenType.Pause;
            ShowPause();
        } // if statement
    } // GlideInPause

    public static void GlideOutPause()
    {
        if (HidePause != null)
        {
            INST.GameScreen = GameScreenType.GamePlay;
            HidePause();
        } // if state,emt
    } // GlideOutPause

    public static void IncreaseForestSpeed()
    {
        if (IncreaseSpeed != null)
        {
            IncreaseSpeed();
        } // if statment
    } // IncreaseForestSpeed

    public static void NotifyShowTutorial()
    {
        if (ShowTutorial != null)
        {
            ShowTutorial();
        } // if statement
    } // NotifyShowTutorial

    /// <summary>
    /// Clears the singleton so the static methods that use INST do not reach a disabled instance.
    /// </summary>
    void OnDisable()
    {
        INST = null;
    }
} // class ends
