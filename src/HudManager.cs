/*
 * Drives the on-screen HUD and menu panels, sliding them in and out with iTween in response to the
 * static events raised by InputManager, which it subscribes to while enabled. Handlers combine
 * several glide calls, so one event such as StartGame hides the main menu, pans the camera and
 * shows the distance readout together. Pausing stops game time, so the pause and tint tweens
 * ignore the time scale, and the scale is restored only when the pause panel finishes sliding out.
 * On death it stores the best distance, submits it to the leaderboard, counts up the final
 * distance on screen and schedules an interstitial ad.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HudManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach the single HUD instance.
    /// </summary>
    public static HudManager INST;

    [SerializeField] private TextMesh CurrentDistance;
    
    [SerializeField] private TextMesh FinalDistanceTxt;

    [SerializeField] private TextMesh BestTxt;

    [SerializeField] private GameObject PauseDistance;

    [SerializeField] private GameObject GameOverScreen;

    [SerializeField] private GameObject SettingsScreen;

    [SerializeField] private GameObject MainMenuButtons;

    [SerializeField] private GameObject ChimpLogo;

    [SerializeField] private GameObject PauseScreen;

    [SerializeField] private GameObject MainMenuContainer;

    [SerializeField] private GameObject BlackTint;

    [SerializeField] private Camera cam;

    private float _distanceCovered;

    int gameOverCount;

    /// <summary>
    /// Reading adds deadOffest once the chimp is dead and some distance has been covered; e.g. a
    /// stored 10 reads as 13.6 after death, while a stored 0 stays 0.
    /// </summary>
    public float DistanceCovered
    { get
        { if (Chimp.INST.State >= ChimpState.Dead && _distanceCovered > 0)
            {
                return _distanceCovered + deadOffest;
            }
            else
            {
                return _distanceCovered;
            }
        } // get function
      // The label is built from the getter, not the raw value, so setting 5 after death shows
      // "8.60M".
      set { _distanceCovered = value; CurrentDistance.text = DistanceCovered.ToString("F2") + "M"; } // set function

    }
    
    public float ForestSpeed;

    /// <summary>
    /// Each In/Out pair holds the two local positions a panel tweens between; only the listed axis
    /// or vector is moved.
    /// </summary>
    Vector3 pauseDistInPos = new Vector3(0, 0, 1);

    Vector3 pauseDistOutPos = new Vector3(0, 1, 1);

    Vector3 gameOverInPos = new Vector3(0, 0, 3);

    Vector3 gameOverOutPos = new Vector3(0, 10, 3);

    float chimpLogoInPos = -3.28f;

    float chimpLogoOutPos = -15f;

    /// <summary>
    /// Nothing here assigns this, so the buttons glide back to local y 0.
    /// </summary>
    float mainMenuButtonsInPos;

    float mainMenuButtonsOutPos = -5;


    /// <summary>
    /// Metres added to the reported distance after death, as described on DistanceCovered.
    /// </summary>
    float deadOffest = 3.6f;

    int afterXGO = 3;


    void Awake()
    {
        INST = this;
    }

    // Update is called once per frame
    void Update()
    {

    } // Update 


    public void GlideInPauseDistance()
    {
        iTween.MoveTo(PauseDistance, iTween.Hash("position", pauseDistInPos, "time", 0.3f, "isLocal", true, "easeType", iTween.EaseType.easeInOutQuad));
    } // GlideInPauseDistance

    public void GlideOutPauseDistance()
    {
        iTween.MoveTo(PauseDistance, iTween.Hash("position", pauseDistOutPos, "time", 0.3f, "isLocal", true, "easeType", iTween.EaseType.easeInOutQuad));
    } // GlideOutPauseDistance

    public void GlideInGameOverScreen()
    {
        // The tint fades in after 1 s, in step with the 1 s delays on the panel and the counter
        // below.
        ShowBlackTint(1f);
        // Snaps the panel to its raised start so it always slides down from the same point,
        // wherever an earlier tween left it.
        GameOverScreen.transform.localPosition = gameOverOutPos;
        iTween.MoveTo(GameOverScreen, iTween.Hash("position", gameOverInPos, "time", 0.3f, "isLocal", true, "easeType", iTween.EaseType.easeInOutQuad , "delay" , 1f));
        
        // Tweens a number from 0 to the final distance over 1 s and passes each value to
        // animateDistance, so the label counts up; UpdateGameOverValues has already cleared the
        // text.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", DistanceCovered, "time", 1f, "easeType", iTween.EaseType.easeInOutQuad, "delay" , 1f  , "onupdate", "animateDistance"));
  
        StartCoroutine(WaitAndShowAds());
    } // GlideInGameOverScreen

    /// <summary>
    /// Waits 2.5 s, after the delayed 0.3 s panel slide has ended, then bumps the persistent
    /// game-over counter, shows an ad and queues the next interstitial request.
    /// </summary>
    IEnumerator WaitAndShowAds()
    {

        yield return new WaitForSeconds(2.5f);

        gameOverCount = PlayerPrefs.GetInt("GameOverCount", 0);
        // Both branches add one: 0 becomes 1 and 4 becomes 5. JumpButtons shows its tutorial only
        // while this stored count is 0.
        gameOverCount = gameOverCount == 0 ? 1 : gameOverCount + 1;
        PlayerPrefs.SetInt("GameOverCount", gameOverCount);

        CBManager.ShowAds();

        StartCoroutine( RequestNewAd() );

     } // WaitAndShowAds

        IEnumerator RequestNewAd()
        {
            // Half-second gap after ShowAds before the next interstitial is requested.
            yield return new WaitForSeconds(0.5f);

            Prime31.AdMobAndroid.requestInterstitial(GD.AdmobADId);
        } // RequestNewAd


    public void GlideOutGameOverScreen()
    {
        iTween.MoveTo(GameOverScreen, iTween.Hash("position", gameOverOutPos, "time", 0.3f, "isLocal", true, "easeType", iTween.EaseType.easeInOutQuad));
    }

    
    public void GlideToMainMenu()
    {
        // Pans the camera to world x -20 for the menu; GlideToGamePlay pans it back to 0. Only x
        // is tweened.
        iTween.MoveTo(cam.gameObject, iTween.Hash("x", -20, "time", 0.2f, "isLocal", false, "easeType", iTween.EaseType.easeInOutQuad));
    } // GlideToMainMenu
    
    public void GlideToGamePlay()
    {
        iTween.MoveTo(cam.gameObject, iTween.Hash("x", 0, "time", 0.2f, "isLocal", false, "easeType", iTween.EaseType.easeInOutQuad));
    } // GlideToGamePlay

    public void GlideInSettings()
    {
        ShowBlackTint();
        // The settings and pause panels reuse the game-over in and out positions.
        SettingsScreen.transform.localPosition = gameOverOutPos;
        iTween.MoveTo(SettingsScreen, iTween.Hash("position", gameOverInPos, "time", 0.3f, "isLocal", true, "easeType", iTween.EaseType.easeInOutQuad));
    } // GlideInSettings

    public void GlideOutSettings()
    {
        iTween.MoveTo(SettingsScreen, iTween.Hash("position", gameOverOutPos, "time", 0.3f, "isLocal", true, "easeType", iTween.EaseType.easeInOutQuad));
    } // GlideOutSettings

    public void GlideInChimpLogo()
    {
        iTween.MoveTo(ChimpLogo, iTween.Hash("x", chimpLogoInPos, "time", 0.3f, "isLocal", true, "easeType", iTween.EaseType.easeInOutQuad));
    } // GlideInChimpLogo

    public void GlideOutChimpLogo()
    {
        iTween.MoveTo(ChimpLogo, iTween.Hash("x", chimpLogoOutPos, "time", 0.3f, "isLocal", true, "easeType", iTween.EaseType.easeInOutQuad));
    } // GlideOutChimpLogo

    public void GlideInMainMenuButtons()
    {
        iTween.MoveTo(MainMenuButtons, iTween.Hash("y", mainMenuButtonsInPos, "time", 0.3f, "isLocal", true, "easeType", iTween.EaseType.easeInOutQuad));
    } // GlideInMainMenuButtons
    
    public void GlideOutMainMenuButtons()
    {
        iTween.MoveTo(MainMenuButtons, iTween.Hash("y", mainMenuButtonsOutPos, "time", 0.3f, "isLocal", true, "easeType", iTween.EaseType.easeInOutQuad));
    } // GlideOutMainMenuButtons

    public void GlideInPause()
    {
        ShowBlackTint();
        // Game time stops here; the panel tween passes ignoretimescale, otherwise it would not
        // advance while the scale is 0.
        Time.timeScale = 0f;
        PauseScreen.transform.localPosition = gameOverOutPos;
        iTween.MoveTo(PauseScreen, iTween.Hash("position", gameOverInPos, "time", 0.3f, "isLocal", true, "easeType", iTween.EaseType.easeInOutQuad , "ignoretimescale" , true ));
    } // GlideInPause

    public void GlideOutPause()
    {
        HideBlackTint();
        // The time scale is restored only in ResetTimeScale, called when this slide completes, so
        // gameplay resumes after the panel has left.
        iTween.MoveTo(PauseScreen, iTween.Hash("position", gameOverOutPos, "time", 0.3f, "isLocal", true, "easeType", iTween.EaseType.easeInOutQuad , "ignoretimescale", true , "oncompletetarget" , this.gameObject , "oncomplete" , "ResetTimeScale"));
    } // GlideOutPause

    public void GlideInMainMenuContainer()
    {
        iTween.MoveTo(MainMenuContainer, iTween.Hash("x", 0f, "time", 0.3f, "isLocal", true, "easeType", iTween.EaseType.easeInOutQuad));
    }
    
    public void GlideOutMainMenuContainer()
    {
        iTween.MoveTo(MainMenuContainer, iTween.Hash("x", -20f, "time", 0.3f, "isLocal", true, "easeType", iTween.EaseType.easeInOutQuad));
    }

    /// <summary>
    /// Fades the tint to alpha 0.5 after an optional delay; ignoring the time scale lets it run
    /// while paused.
    /// </summary>
    public void ShowBlackTint(float delaySec = 0)
    {
        iTween.ColorTo(BlackTint, iTween.Hash("a", 0.5f, "time", 0.3f, "easeType", iTween.EaseType.easeInOutQuad , "delay" , delaySec, "ignoretimescale", true));
    } // ShowBlackTint

    public void HideBlackTint()
    {
        iTween.ColorTo(BlackTint, iTween.Hash("a", 0f, "time", 0.3f, "easeType", iTween.EaseType.easeInOutQuad , "ignoretimescale", true));
    } // HideBlackTint

    void ResetTimeScale()
    {
        Time.timeScale = 1f;
      } //  ResetTimeScale
    
    void animateDistance(float val)
    {
        // Callback named in the ValueTo hash by string, so renaming it stops the count-up.
        FinalDistanceTxt.text = val.ToString("F2") + "<color=#fcf93a>M</color>";
    } // animateDistance

    /// <summary>
    /// Saves the distance rounded to two decimals when it beats the stored best; the leaderboard
    /// gets hundredths as a whole number, e.g. 13.6 becomes 1360.
    /// </summary>
    void UpdateGameOverValues()
    {
        if (PlayerPrefs.GetFloat("BestDistance", 0f) < DistanceCovered)
        {
            PlayerPrefs.SetFloat("BestDistance", float.Parse(DistanceCovered.ToString("F2")));

            float PlaceCount = float.Parse(DistanceCovered.ToString("F2"));
            PlaceCount *= 100;
            Prime31.PlayGameServices.submitScore(GD.PlayGameLeaderBoardId, (long)Mathf.Round(PlaceCount));
        }

        // Cleared so the previous run's value does not show before the counter starts after its 1
        // s delay.
        FinalDistanceTxt.text = string.Empty;
        BestTxt.text = PlayerPrefs.GetFloat("BestDistance", 0f).ToString("F2");
    } // UpdateGameOverValues

    /// <summary>
    /// Subscribes while enabled and unsubscribes in OnDisable, so the static events keep no handler
    /// of a disabled HUD.
    /// </summary>
    void OnEnable()
    {
        InputManager.StartGame += HandleStartGame;
        InputManager.ChimpIsDead += HandleChimpIsDead;
        InputManager.ShowMainMenu += HandleShowMainMenu;
        InputManager.ShowSettings += HandleShowSettings;
        InputManager.ShowPause += HandleShowPause;
        InputManager.HidePause += HandleHidePause;
    }

    void OnDisable()
    {
        InputManager.StartGame -= HandleStartGame;
        InputManager.ChimpIsDead -= HandleChimpIsDead;
        InputManager.ShowMainMenu -= HandleShowMainMenu;
        InputManager.ShowSettings -= HandleShowSettings;
        InputManager.ShowPause -= HandleShowPause;
        InputManager.HidePause -= HandleHidePause;
    }

    /// <summary>
    /// Returns every panel to the menu arrangement whatever screen was showing, so it works from
    /// game over, settings or pause alike; GlideOutPause here also queues ResetTimeScale.
    /// </summary>
    void HandleShowMainMenu()
    {
        HideBlackTint();
        GlideInMainMenuContainer();
        GlideInChimpLogo();
        GlideInMainMenuButtons();
        GlideToMainMenu();
        GlideOutGameOverScreen();
        GlideOutSettings();
        GlideOutPause();
        GlideOutPauseDistance();
    }

    void HandleStartGame()
    {
        HideBlackTint();
        GlideOutMainMenuContainer();
        GlideToGamePlay();
        GlideInPauseDistance();
        GlideOutGameOverScreen();
    } // HandleStartGame

    void HandleChimpIsDead()
    {

        // The best distance is recorded before the panel and counter start.
        UpdateGameOverValues();

        GlideOutPauseDistance();

        GlideInGameOverScreen();

    } // HandleChimpIsDead

    void HandleShowSettings()
    {
        GlideOutChimpLogo();
        GlideOutMainMenuButtons();
        GlideInSettings();
    } // HandleShowSettings

    void HandleHidePause()
    {
        GlideOutPause();
    } // HandleHidePause

    void HandleShowPause()
    {
        GlideInPause();
    } // HandleShowPause

} // Class Ends
