/*
 * Controls the row of jump buttons shown during play: spreads them evenly across the camera width,
 * slides the row in and out with the game, and runs a tutorial. The tutorial shows only while the
 * stored game-over count is 0; a bouncing arrow and a glowing overlay point to buttons in a fixed
 * order and advance each time a leap raises ShowTutorial. Any other case drops the arrow out of
 * the way.
 */
using UnityEngine;

public class JumpButtons : MonoBehaviour
{
    /// <summary>
    /// Current tutorial step: -1 until a game starts, 0 at start, then one higher after each leap.
    /// </summary>
    public static int TutorialButtonIndex = -1;

    [SerializeField] private Camera Cam;

    [SerializeField] private Transform[] buttons;

    [SerializeField] private WoodenButton[] wbuttons;

    [SerializeField] private GameObject Arrow;

    [SerializeField] private GameObject ArrowImage;

    [SerializeField] private GameObject Glowing;

    [SerializeField] private Texture[] GlowingButtonTextures;

    Vector3 inPos = new Vector3(0, -4.14f, 3);

    Vector3 outPos = new Vector3(0, -6f, 3);

    /// <summary>
    /// Tutorial order: step 0 points at buttons[3], step 1 at buttons[1], step 2 at buttons[2], so
    /// buttons needs at least four entries.
    /// </summary>
    int[] tutorialButtonSeq = new int[] { 3, 1, 2 };

    private void Awake()
    {
        TutorialButtonIndex = -1;
        RepositionButtons();
        transform.localPosition = outPos;
    } // Awake 

    void RepositionButtons()
    {
        // Splits the viewport into buttons.Length + 1 equal gaps; with 4 buttons they land at
        // viewport x 0.2, 0.4, 0.6 and 0.8, keeping their own y and z.
        float vr = 1f / (buttons.Length + 1);
        Vector3 nPos = Vector3.zero;
        int index = 0;
        foreach (Transform b in buttons)
        {
            nPos = b.transform.position;
            nPos.x = Cam.ViewportToWorldPoint(new Vector3((++index) * vr, 0f, 0f)).x;
            b.transform.position = nPos;
        }
    } // RepositionButtons function

    public void ResetButtons()
    {
        foreach (WoodenButton ch in wbuttons)
        {
            ch.Reset();
        }

    } // ResetButtons
	
    public void GlideIn()
    {
        ResetButtons();
        iTween.MoveTo(this.gameObject, iTween.Hash("position", inPos, "time", 0.3f, "isLocal", true, "easeType", iTween.EaseType.easeInOutQuad));
           
    } // GlideIn function

    public void GlideOut()
    {
        ResetButtons();
        iTween.MoveTo(this.gameObject, iTween.Hash("position", outPos, "time", 0.3f, "isLocal", true, "easeType", iTween.EaseType.easeInOutQuad));
    } // GlideOut

    void OnEnable()
    {
        InputManager.StartGame += HandleStartGame;
        InputManager.ChimpIsDead += HandleChimpIsDead;
        InputManager.ShowMainMenu += HandleShowMainMenu;
        InputManager.ShowTutorial += HandleShowTutorial;
    }

    void OnDisable()
    {
        InputManager.StartGame -= HandleStartGame;
        InputManager.ChimpIsDead -= HandleChimpIsDead;
        InputManager.ShowMainMenu -= HandleShowMainMenu;
        InputManager.ShowTutorial -= HandleShowTutorial;
    }

    void HandleStartGame()
    {
        TutorialButtonIndex = 0;

        if (PlayerPrefs.GetInt("GameOverCount", 0) == 0)
        {
            // The glow texture is chosen by step, not by button, so GlowingButtonTextures needs
            // one entry per step.
            Arrow.transform.localPosition = buttons[tutorialButtonSeq[TutorialButtonIndex] ].transform.localPosition;

            Glowing.GetComponent<Renderer>().material.SetTexture("_MainTex",  GlowingButtonTextures[TutorialButtonIndex]) ;

            // Starts the arrow bounce loop, which BounceUp and BounceDown keep running by naming
            // each other as their completion callback.
            BounceUp();
        } else
        {
            MoveOutArrow();
        }

        GlideIn();
    } // HandleStartGame
    
    void HandleChimpIsDead()
    {
        MoveOutArrow();

        GlideOut();
    } // HandleChimpIsDead
    
    void HandleShowMainMenu()
    {
        GlideOut();
    }// HandleShowMainMenu

    void MoveOutArrow()
        {
            // Moves only y, to local -10, keeping the arrow's x and z.
            Arrow.transform.localPosition = new Vector3(Arrow.transform.localPosition.x, -10, Arrow.transform.localPosition.z);

        }
    void HandleShowTutorial()
    {
        if (PlayerPrefs.GetInt("GameOverCount", 0) == 0)
        {
            TutorialButtonIndex++;

            // After the third leap the index reaches 3, past the end of the sequence, and the
            // arrow is moved out.
            if (TutorialButtonIndex < tutorialButtonSeq.Length)
            {
                Glowing.GetComponent<Renderer>().material.SetTexture("_MainTex", GlowingButtonTextures[TutorialButtonIndex]);

                Arrow.transform.localPosition = buttons[tutorialButtonSeq[TutorialButtonIndex] ].transform.localPosition;
            } else
            {
                MoveOutArrow();
            }

        } else
        {
            MoveOutArrow();
        }
    } // HandleShowTutorial

    void BounceDown()
    {
        iTween.MoveTo(ArrowImage, iTween.Hash("y", 1.5f, "isLocal", true, "time", 0.5f, "easeType", iTween.EaseType.easeInOutCubic , "onComplete" , "BounceUp" , "onCompleteTarget", this.gameObject));
        iTween.ColorTo(Glowing, iTween.Hash("a", 1, "time", 0.5f, "easeType", iTween.EaseType.easeInOutCubic));
    
        } // BounceDown

    void BounceUp()
    {
        // Lifts the arrow image to local y 2.5 while fading the glow out; BounceDown brings it to
        // 1.5 and fades the glow back in, each over 0.5 s.
        iTween.MoveTo(ArrowImage, iTween.Hash("y", 2.5f, "isLocal", true, "time", 0.5f, "easeType", iTween.EaseType.easeInOutCubic, "onComplete", "BounceDown", "onCompleteTarget", this.gameObject));
        iTween.ColorTo(Glowing, iTween.Hash("a", 0, "time", 0.5f, "easeType", iTween.EaseType.easeInOutCubic));

    } // BounceUp
} // class ends
