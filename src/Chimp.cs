/*
 * Drives the player character as a frame-by-frame state machine. Tick runs on an InvokeRepeating
 * schedule at TickSpeed and dispatches on State to a per-state method, which picks an animation
 * range and advances it through CommonTicker; Tick then swaps which child frame object is active.
 * InputManager events supply a force value and then a leap trigger, moving the chimp from hanging
 * to before-leaping, leaping and after-leaping, and a finished leap shifts it inside ForestParent
 * by a whole number of rope-item spacings. Each hanging tick raycasts ahead: a spark kills the
 * chimp unless gloves absorb it, and a banana grants gloves. Update turns forest position into
 * distance covered, raising forest speed at set distances and flagging when RopeDispatcher should
 * put a banana on the next wood block.
 */
using System;
using UnityEngine;
using System.Collections;

public class Chimp : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; ChimpFrame and RopeItem reach this instance through it.
    /// </summary>
    public static Chimp INST = null;
    /// <summary>
    /// Shared with RopeDispatcher: set here when a banana is due, cleared there once one is placed
    /// on a new wood block, and cleared again by MakeBananaAvailable and both resets.
    /// </summary>
    public static bool BANANAISAVAILABLE = false;

    [SerializeField]
    Transform ForestParent;

    [SerializeField]
    Transform[] Forces;

    [SerializeField]
    Transform SparkFinder;

    [SerializeField]
    AudioSource Sound;

    [SerializeField]
    AudioClip SwingSound;

    [SerializeField]
    AudioClip ShockSound;

    [SerializeField]
    AudioClip GloveSound;

    [SerializeField]
    ParticleSystem SparkSystem;

    [SerializeField]
    ParticleSystem SmokeSystem;


    [SerializeField]
    float GlovesLastsFor = 7f;

    /// <summary>
    /// One lookup per entry in Forces, filled in Awake with each child frame object keyed by its
    /// name; Tick indexes it by CurrentForce and then by the frame number as a string.
    /// </summary>
    Hashtable[] Frames = new Hashtable[] { new Hashtable(), new Hashtable(), new Hashtable(), new Hashtable(), new Hashtable() };

    private int _currentForce = 5;
    float _distanceCovered;
    ChimpState _state = ChimpState.HangingFront;
    bool _hasGloves;

    /// <summary>
    /// Seconds between Tick calls: 0.06 during play, and 0.08 once FryChimp switches to the death
    /// animation.
    /// </summary>
    float InitialTickSpeed = 0.06f;
    float GameOverTickSpeed = 0.08f;
    float TickSpeed;

    //For particle effects
    GameObject smokeParticles;

    Vector3 initialPos = new Vector3(-1.6f, 0.9f, -2);
    /// <summary>
    /// Distance step between forest speed-ups; with SpeedIncreaseUntilMts at 40, Update speeds up
    /// past 20 and past 40, then stops because the next threshold, 60, exceeds 40.
    /// </summary>
    float SpeedIncreaseInterval = 20;

    /// <summary>
    /// Distance at which the next banana is flagged; each flag moves it 200 further, so 80, 280,
    /// 480.
    /// </summary>
    float NextBananaPosition = 80; //initial
    float SpeedIncreaseUntilMts = 40;
    float NextThresholdDistance;

    public float DistanceCovered {
        get { return _distanceCovered > 0 ? _distanceCovered : 0; }
        set { _distanceCovered = value > 0 ? value : 0; }
    }

    /// <summary>
    /// Returns 0 in the before-leaping, after-leaping, electrocution and dead states, so Tick takes
    /// those frames from the first frame set whatever force was chosen.
    /// </summary>
    public int CurrentForce { get { if (State == ChimpState.BeforeLeapingFront || State == ChimpState.BeforeLeapingBack ||
                                        State == ChimpState.AfterLeapingFront || State == ChimpState.AfterLeapingBack ||
                                        State == ChimpState.ElectrocutionFront || State == ChimpState.ElectrocutionBack ||
                                        State == ChimpState.Dead)
            {
                return 0;
            } else
                return _currentForce; }
        set { _currentForce = value; } }
    public ChimpState State
    {
        get { return _state;
        }
        // Setting a hanging or after-leaping state clears the stored force, so a new force must
        // arrive before the next leap; other states leave it.
        set
        {
            _state = value;
            if (_state == ChimpState.HangingFront ||
                _state == ChimpState.HangingBack ||
                _state == ChimpState.AfterLeapingFront ||
                _state == ChimpState.AfterLeapingBack )
            {
                _currentForce = 0;
            }
        }
    }
    public bool HasGloves { get { return _hasGloves; } }
    /// <summary>
    /// Leap length per force, in steps of 1.6, the same spacing RopeDispatcher uses between rope
    /// items, so force n lands n items ahead.
    /// </summary>
    float[] LeapDistance = new float[]  {0f, 1.6f, 3.2f, 4.8f, 6.4f, 8f};
    int[] CheckFramesFront = new int[]  {0, 11, 11, 11,  8, 8};
    int[] CheckFramesBack = new int[] { 0, 26, 26, 26, 8, 8 };

    private int currentFrameIndex = 0;
    private GameObject currentFrame = null;
    private GameObject gloveFrame = null;

    /// <summary>
    /// Pose frames held during the before-leaping states (the front one defaults to 0), and the
    /// frame held once dead.
    /// </summary>
    private int hangingFrontFrameIndex;
    private int hangingBackFrameIndex = 17;
    private int deadFrameIndex = 221;

    #region ANIMATION_SPECIFIC

    /// <summary>
    /// Remaining rewinds of the electrocution loop; FryChimp sets it to 2.
    /// </summary>
    private int interLoopCount = 0;

    StartEndObj hangingFront;
    StartEndObj hanginBack;

    StartEndObj currentObj;

    StartEndObj leapingFront;
    StartEndObj afterLeapingFront;
    StartEndObj electrocuteFront;

    StartEndObj leapingBack;
    StartEndObj afterLeapingBack;
    StartEndObj electrocuteBack;

    /// <summary>
    /// Set by CommonTicker when a leap animation ends; Tick then applies the leap offset before
    /// showing the next frame.
    /// </summary>
    bool shouldLeapNow = false;
    /// <summary>
    /// Set on each animation change and by FryChimp; Tick then restarts its own schedule and leaves
    /// the shown frame unchanged for that call.
    /// </summary>
    bool shouldSkipTick = false;

    #endregion

    bool isElectrocutionSure = false;
    bool isBananaSure = false;

    /// <summary>
    /// Blocks a new banana while false. It is cleared when a banana is flagged, and set again when
    /// gloves are removed or when a banana scrolls away uncollected while the chimp has no gloves.
    /// </summary>
    bool glovesUsed = true;

    /// <summary>
    /// Request flag consumed at the end of CommonTicker, so the spark and banana raycasts run at
    /// most once per tick.
    /// </summary>
    private bool CheckForElectrocution = false;
    /// <summary>
    /// Set by a force update and cleared by the leap event and on death; a leap event only starts a
    /// leap while it is true.
    /// </summary>
    private bool WaitingForLeapEvent = false;

    Vector3 pos;
    RaycastHit spark;
    RaycastHit banana;

    private int playCount = 0;

    /// <summary>
    /// Protection hits counted while gloved; once the count reaches glovesProtectLimit, the gloves
    /// are dropped at the start of the next leap.
    /// </summary>
    int glovesProtectCount = 0;
    int glovesProtectLimit = 1;

    void Awake()
    {
        INST = this;
        int index = 0;
        // Forces is paired with Frames by position, so more than five entries would index past the
        // end of Frames.
        foreach (var forceObj in Forces)
        {
            var ht = Frames[index];
            foreach (Transform fr in forceObj)
            {
                // Hashtable.Add throws on a duplicate key, so the frame children under one force
                // object need distinct names.
                ht.Add(fr.name, fr.gameObject);
            }
            index++;
        } 
       

        // Frame numbers in these ranges are frame object names; hanging ranges loop, and the
        // others run once and then hand over to nextState.
        hangingFront            = new StartEndObj();
        hangingFront.start      = 100;
        hangingFront.end        = 107;
        hangingFront.isLoop     = true;

        leapingFront            = new StartEndObj();
        leapingFront.start      = 5;
        leapingFront.end        = 11;
        leapingFront.nextState  = ChimpState.AfterLeapingFront;
        leapingFront.isLoop     = false;
        leapingFront.audio      = SwingSound;

        afterLeapingFront       = new StartEndObj();
        afterLeapingFront.start = 12;
        afterLeapingFront.end   = 17;
        afterLeapingFront.nextState = ChimpState.HangingBack;
        afterLeapingFront.isLoop = false;

        electrocuteFront        = new StartEndObj();
        electrocuteFront.start  = 200;
        electrocuteFront.end    = 210;
        electrocuteFront.nextState  = ChimpState.Dead;
        electrocuteFront.isLoop = false;
        electrocuteFront.audio  = ShockSound;

        
        
        hanginBack              = new StartEndObj();
        hanginBack.start        = 170;
        hanginBack.end          = 177;
        hanginBack.isLoop       = true;

        leapingBack             = new StartEndObj();
        leapingBack.start       = 22;
        leapingBack.end         = 28;
        leapingBack.nextState   = ChimpState.AfterLeapingBack;
        leapingBack.isLoop      = false;
        leapingBack.audio       = SwingSound;

        afterLeapingBack        = new StartEndObj();
        afterLeapingBack.start  = 29;
        afterLeapingBack.end    = 34;
        afterLeapingBack.nextState = ChimpState.HangingFront;
        afterLeapingBack.isLoop = false;

        // Only this range sets interLoop: frames 200 to 205 repeat while interLoopCount lasts,
        // then the sequence runs on to 221, deadFrameIndex. FryChimp uses this back animation
        // whichever side the chimp hung from.
        electrocuteBack         = new StartEndObj();
        electrocuteBack.start   = 200;
        electrocuteBack.end     = 221;
        electrocuteBack.interLoop = 205;
        electrocuteBack.nextState   = ChimpState.Dead;
        electrocuteBack.isLoop  = false;
        electrocuteBack.audio   = ShockSound;
    }


    /// <summary>
    /// Flags a banana once distance passes NextBananaPosition, provided none is pending and
    /// glovesUsed allows it; at distance 81 against position 80, the flag is set and the next
    /// position becomes 280.
    /// </summary>
    void CalculateNextBananaPosition()
    {
        if (!BANANAISAVAILABLE && _distanceCovered > NextBananaPosition && glovesUsed)
        {
            NextBananaPosition += 200;
            BANANAISAVAILABLE = true;
            glovesUsed = false;
        }
    }

    /// <summary>
    /// Called by a rope item when a banana block scrolls away still carrying its banana. It clears
    /// the flag and, unless the chimp already has gloves, allows another banana.
    /// </summary>
    public void MakeBananaAvailable()
    {
        BANANAISAVAILABLE = false;
        if (!HasGloves)
            glovesUsed = true;
    }

    void Update()
    {
        Sound.mute = GD.IsMute;
        // While unparented the chimp stays put and the forest moves left, so distance is the gap
        // between the left bound and the forest's x, clamped at 0; while parented, CommonTicker
        // sets it instead.
        if (this.transform.parent == null)
        {
            _distanceCovered = Mathf.Max(0, ChimpLocaltor.Left - ForestParent.position.x);
        }

        HudManager.INST.DistanceCovered = DistanceCovered;

        if(NextThresholdDistance <= SpeedIncreaseUntilMts && _distanceCovered > NextThresholdDistance)
        {
            NextThresholdDistance += SpeedIncreaseInterval;
            InputManager.IncreaseForestSpeed();
        }
        CalculateNextBananaPosition();
    }

    /// <summary>
    /// The missed-spark check runs first, so a chimp that drifted past the left bound dies before
    /// its state's logic runs.
    /// </summary>
    void Tick()
    {
        CheckIfMissedFixedSpark();
        switch (State)
        {
            case ChimpState.HangingFront:
                TickHangingFront();
                break;
            case ChimpState.BeforeLeapingFront:
                TickBeforeLeapingFront();
                break;
            case ChimpState.LeapingFront:
                TickLeapingFront();
                break;
            case ChimpState.AfterLeapingFront:
                TickAfterLeapingFront();
                break;
            case ChimpState.ElectrocutionFront:
                TickElectrocuteFront();
                break;
            case ChimpState.HangingBack:
                TickHangingBack();
                break;
            case ChimpState.BeforeLeapingBack:
                TickBeforeLeapingBack();
                break;
            case ChimpState.LeapingBack:
                TickLeapingBack();
                break;
            case ChimpState.AfterLeapingBack:
                TickAfterLeapingBack();
                break;
            case ChimpState.ElectrocutionBack:
                TickElectrocuteBack();
                break;
            case ChimpState.Dead:
                TickDead();
                break;
            default:
                break;
        }

        // A skipped tick only restarts the schedule at once with the current TickSpeed, which
        // after FryChimp is the slower game-over rate; no frame is swapped.
        if (shouldSkipTick)
        {
            shouldSkipTick = false;
            CancelInvoke("Tick");
            InvokeRepeating("Tick", 0, TickSpeed);

        }
        else
        {
            if (currentFrame)
            {
                currentFrame.SetActive(false);
            }
            // After a leap the chimp moves by the leap length inside ForestParent, so it keeps its
            // landing spot as the forest scrolls.
            if (shouldLeapNow)
            {
                pos = this.transform.localPosition;
                pos.x += afterLeapingFront.nextPos;
                this.transform.localPosition = pos;
                this.transform.parent = ForestParent;
                shouldLeapNow = false;
            }

            // A frame number with no matching child name yields null from the Hashtable, and then
            // no frame is shown.
            currentFrame = Frames[CurrentForce][currentFrameIndex.ToString()] as GameObject;
            if (currentFrame)
            {
                currentFrame.SetActive(true);
            }


            // Once dead the schedule stops, and the dead frame stays active.
            if (State == ChimpState.Dead)
            {
                CancelInvoke("Tick");
            }
        }
    }

    /// <summary>
    /// Kills the chimp if its world x is left of the left bound while it is hanging or waiting to
    /// leap, and publishes the result through InputManager.CHIMPISOUTSIDE; leaping, electrocuted or
    /// dead chimps are not caught here.
    /// </summary>
    void CheckIfMissedFixedSpark()
    {
        if (this.transform.position.x < ChimpLocaltor.Left &&
            (State == ChimpState.HangingFront || State == ChimpState.HangingBack || State == ChimpState.BeforeLeapingFront || State == ChimpState.BeforeLeapingBack))
        {
            InputManager.CHIMPISOUTSIDE = true;
            FryChimp();
        }
        else
        {
            InputManager.CHIMPISOUTSIDE = false;
        }
    }

    /// <summary>
    /// Advances currentFrameIndex through currentObj's start-to-end range. An index below start
    /// jumps to start, so a new animation begins at its first frame: from 0, hangingFront gives 99
    /// then 100. Past the end, a looping range wraps to start; any other range stays on its last
    /// frame and switches to nextState, requesting a skipped tick and, when the new state is
    /// after-leaping, the leap offset.
    /// </summary>
    void CommonTicker()
    {
        if(currentFrameIndex < currentObj.start)
        {
            currentFrameIndex = currentObj.start - 1;
        }
        currentFrameIndex++;
        if (currentFrameIndex > currentObj.end)
        {
            if (currentObj.isLoop)
            {
                currentFrameIndex = currentObj.start;
            }
            else
            {
                currentFrameIndex = currentObj.end;
                State = currentObj.nextState;
                shouldLeapNow = State == ChimpState.AfterLeapingFront || State == ChimpState.AfterLeapingBack;
                shouldSkipTick = true;
                ChimpLocaltor.CANCHECKPOS = true;
                // Resets the audio counter so the next animation plays its clip once.
                playCount = 0;
            }
        }
        else
        {
            if(State == ChimpState.LeapingFront || State == ChimpState.LeapingBack)
            {
                // The leap ranges span seven frames (5 to 11, 22 to 28), so seven steps of a
                // seventh add the full leap; force 3 adds 4.8 in steps of about 0.686.
                _distanceCovered += afterLeapingFront.nextPos/7;
            }

            else if(State == ChimpState.ElectrocutionFront || State == ChimpState.ElectrocutionBack)
            {
                // With rewinds left, reaching 206 jumps back to 200, so with 2 rewinds frames 200
                // to 205 show three times before the run continues to 221.
                if(interLoopCount > 0)
                {
                    if(currentFrameIndex == currentObj.interLoop+1)
                    {
                        interLoopCount--;
                        currentFrameIndex = currentObj.start;
                    }
                }
                else
                {
                    // In these states, distance follows the chimp's local x inside ForestParent.
                    _distanceCovered = this.transform.localPosition.x;
                }
            }
            else
            {
                _distanceCovered = this.transform.localPosition.x;
            }

            // playCount limits the clip to one play per animation; only the leap and shock ranges
            // have clips.
            if (currentObj.audio != null && playCount == 0)
            {
                playCount++;
                Sound.clip = currentObj.audio;
                Sound.Play();
            }
        }
        // The deferred raycasts run after the frame step, so each requesting tick checks ahead
        // once.
        if (CheckForElectrocution)
        {
            CheckForElectrocution = false;
            CheckWillGetElectrocuted();
        }
    }



    /// <summary>
    /// Hanging restores control, re-activating InputManager buttons only on the first tick after
    /// control was off, and requests a spark check every tick.
    /// </summary>
    void TickHangingFront()
    {
        if (!InputManager.CANCONTROLCHIMP)
        {
            InputManager.ActivateAllButtons();
        }
        InputManager.CANCONTROLCHIMP = true;
        CheckForElectrocution = true;
        currentObj = hangingFront;
        CommonTicker();
    }
    /// <summary>
    /// Holds a fixed pose until the leap event. Only when unparented does it advance the last-set
    /// animation and re-run the spark check, because the rope then keeps scrolling past a chimp
    /// that stays in place.
    /// </summary>
    void TickBeforeLeapingFront()
    {
        currentFrameIndex = hangingFrontFrameIndex;
        CheckEletrocutionWhenNoParent();
    }
    /// <summary>
    /// Starting a leap drops spent gloves, takes control away and parents the chimp to the forest
    /// so it moves with it during the jump.
    /// </summary>
    void TickLeapingFront()
    {
        CheckAndRemoveGloves();
        InputManager.CANCONTROLCHIMP = false;
        this.transform.parent = ForestParent;
        currentObj = leapingFront;
        CommonTicker();
    }
    void TickAfterLeapingFront()
    {
        currentObj = afterLeapingFront;
        CommonTicker();
    }
    void TickElectrocuteFront()
    {
        currentObj = electrocuteFront;
        CommonTicker();
    }

    /// <summary>
    /// Back-side counterpart of TickHangingFront.
    /// </summary>
    void TickHangingBack()
    {
        if (!InputManager.CANCONTROLCHIMP)
        {
            InputManager.ActivateAllButtons();
        }
        InputManager.CANCONTROLCHIMP = true;
        CheckForElectrocution = true;

        currentObj = hanginBack;
        CommonTicker();
    }
    void TickBeforeLeapingBack()
    {
        currentFrameIndex = hangingBackFrameIndex;
        CheckEletrocutionWhenNoParent();
    }
    void TickLeapingBack()
    {
        CheckAndRemoveGloves();
        InputManager.CANCONTROLCHIMP = false;
        this.transform.parent = ForestParent;
        currentObj = leapingBack;
        CommonTicker();
    }
    void TickAfterLeapingBack()
    {
        currentObj = afterLeapingBack;
        CommonTicker();
    }
    /// <summary>
    /// Sparks and an untracked smoke puff start on the first electrocution tick only, since later
    /// ticks find the spark system already playing.
    /// </summary>
    void TickElectrocuteBack()
    {
        if(!SparkSystem.isPlaying)
        {
            SparkSystem.Play();
            PlaceSmoke(true);
        }
        currentObj = electrocuteBack;
        CommonTicker();
    }

    /// <summary>
    /// Gloves are dropped only here, at the start of a leap, once enough protection hits have
    /// counted.
    /// </summary>
    void CheckAndRemoveGloves()
    {
        if (glovesProtectCount >= glovesProtectLimit && HasGloves)
        {
            RemoveGloves();
        }
    }

    void CheckEletrocutionWhenNoParent()
    {
        if (this.transform.parent == null)
        {
            CheckForElectrocution = true;
            CommonTicker();
        }
    }

    /// <summary>
    /// Casts 20 units along SparkFinder's forward on layer 8. A hit named with FixedSpark kills
    /// even a gloved chimp, and any other hit kills only without gloves. With gloves, each hanging
    /// tick over a spark counts one hit, and the first since the last leap event counts a second
    /// and places smoke, so at limit 1 a single protected hang costs the gloves at the next leap.
    /// With no spark, a layer 11 cast picks up a banana, restarting the hit count.
    /// </summary>
    void CheckWillGetElectrocuted()
    {
        isElectrocutionSure = false;
        isElectrocutionSure = Physics.Raycast(SparkFinder.transform.position, SparkFinder.transform.forward, out spark, 20f, 1 << 8);
        if (isElectrocutionSure  && spark.transform.name.Contains("FixedSpark"))
        {
            //Spark is Detected
            FryChimp();
        }
        else
        if (isElectrocutionSure && !HasGloves)
        {
            FryChimp();
        }
        else 
        if (isElectrocutionSure && HasGloves)
        {
            if (State == ChimpState.HangingFront || State == ChimpState.HangingBack)
            {
                glovesProtectCount++;
                if (smokeParticles == null)
                {
                    glovesProtectCount++;
                    PlaceSmoke();
                }
            }
        }

        if (!isElectrocutionSure)
        {
            isBananaSure = false;
            isBananaSure = Physics.Raycast(SparkFinder.transform.position, SparkFinder.transform.forward, out banana, 20f, 1 << 11);

            if (isBananaSure)
            {
                glovesProtectCount = 0;
                _hasGloves = true;
                // The banana collider's parent must carry a WoodenBlock.
                banana.transform.parent.GetComponent<WoodenBlock>().RemoveBanana();
                PlayGotGovesSound();

            }
        }

    }

    void PlayGotGovesSound()
    {
        Sound.clip = GloveSound;
        Sound.Play();
    }

    /// <summary>
    /// Switches to the back electrocution animation with two rewinds, tells InputManager the chimp
    /// is dead, and restarts Tick at the 0.08 game-over rate.
    /// </summary>
    void FryChimp(){
        State = ChimpState.ElectrocutionBack;
        interLoopCount = 2;
        shouldSkipTick = true;

        InputManager.NoifyChimpIsDead();
        CancelInvoke("Tick");
        TickSpeed = GameOverTickSpeed;
        InvokeRepeating("Tick", 0, TickSpeed);
    }

    /// <summary>
    /// Copies the smoke template under ForestParent at the template's position so it scrolls with
    /// the forest. With shouldNullify the copy is not kept in smokeParticles, so the gloved-spark
    /// check still sees no smoke.
    /// </summary>
    void PlaceSmoke(bool shouldNullify = false)
    {
        smokeParticles = Instantiate(SmokeSystem.gameObject);
        smokeParticles.transform.parent = ForestParent;
        smokeParticles.transform.position = SmokeSystem.transform.position;
        smokeParticles.SetActive(true);
        if (shouldNullify)
            smokeParticles = null;
    }

    /// <summary>
    /// Setting glovesUsed lets a new banana be flagged.
    /// </summary>
    void RemoveGloves()
    {
        glovesProtectCount = 0;
        glovesUsed = true;
        _hasGloves = false;
    }


    /// <summary>
    /// Stops the sparks, holds frame 221 and drops any pending leap; Tick stops the schedule after
    /// showing the frame.
    /// </summary>
    void TickDead()
    {
        SparkSystem.Stop();
        currentFrameIndex = deadFrameIndex;
        WaitingForLeapEvent = false;
    }

    /// <summary>
    /// Start-of-run reset called by HandleStartGame. Besides the values HandleResetGame restores,
    /// it stops pending Tick calls and coroutines, clears the pending leap and sets the first
    /// speed-up at distance 20. Unity also calls a method named Reset in the editor when the
    /// component is added or reset.
    /// </summary>
    void Reset()
    {
        BANANAISAVAILABLE = false;
        TickSpeed = InitialTickSpeed;
        glovesUsed = true;
        glovesProtectCount = 0;
        NextBananaPosition = 80;
        StopAllCoroutines();
        CancelInvoke("Tick");
        State = ChimpState.HangingFront;
        _distanceCovered = 0;
        WaitingForLeapEvent = false;
        _hasGloves = false;
        NextThresholdDistance = _distanceCovered + SpeedIncreaseInterval;
    }

    /// <summary>
    /// Each subscription is removed in OnDisable, so a disabled chimp ignores input events.
    /// </summary>
    void OnEnable()
    {
        InputManager.UpdateForceEvent += HandleUpdateForceEvent;
        InputManager.UpdateLeapEvent += HandleUpdateLeapEvent;

        InputManager.StartGame += HandleStartGame;
        InputManager.ResetGame += HandleResetGame;
    }

    void OnDisable()
    {
        InputManager.UpdateForceEvent -= HandleUpdateForceEvent;
        InputManager.UpdateLeapEvent -= HandleUpdateLeapEvent;
        InputManager.StartGame -= HandleStartGame;
        InputManager.ResetGame -= HandleResetGame;
    }

    /// <summary>
    /// Restores gameplay values and puts the chimp back at initialPos inside ForestParent; it does
    /// not stop Tick, which HandleStartGame restarts through Reset.
    /// </summary>
    void HandleResetGame()
    {
        BANANAISAVAILABLE = false;
        TickSpeed = InitialTickSpeed;
        glovesUsed = true;
        glovesProtectCount = 0;
        NextBananaPosition = 80;
        _hasGloves = false;
        _distanceCovered = 0;
        _currentForce = 0;
        State = ChimpState.HangingFront;
        this.transform.parent = ForestParent;
        this.transform.localPosition = initialPos;
    }

    /// <summary>
    /// Records the chosen force and, from a hanging state, moves to before-leaping. The leap length
    /// is stored on afterLeapingFront.nextPos for either side, because Tick and CommonTicker read
    /// it there. Force 0 leaves the state alone but still arms the leap event, with a zero-length
    /// leap.
    /// </summary>
    void HandleUpdateForceEvent()
    {        
        CurrentForce = InputManager.INST.CurrentForce;
        if (CurrentForce != 0)
        {
            if (State == ChimpState.HangingFront)
            {
                State = ChimpState.BeforeLeapingFront;
            }
            else if (State == ChimpState.HangingBack)
            {
                State = ChimpState.BeforeLeapingBack;
            }
        }
        afterLeapingFront.nextPos = LeapDistance[_currentForce];
        WaitingForLeapEvent = true;
        //Wait for LeapEvent to Occur
    }
    /// <summary>
    /// Resets the frame index so the leap range starts at its first frame, and clears the smoke
    /// reference so glove hits count afresh. A leap starts on the side the chimp hangs from only if
    /// a force arrived first; the sparks stop either way.
    /// </summary>
    void HandleUpdateLeapEvent()
    {
        
        currentFrameIndex = 0;
        smokeParticles = null;
        if (WaitingForLeapEvent)
        {
            if (State == ChimpState.HangingFront || State == ChimpState.BeforeLeapingFront)
            {
                currentFrameIndex = 0;
                State = ChimpState.LeapingFront;
            }
            else if (State == ChimpState.HangingBack || State == ChimpState.BeforeLeapingBack)
            {
                currentFrameIndex = 0;
                State = ChimpState.LeapingBack;
            }
        }
        WaitingForLeapEvent = false;
        SparkSystem.Stop();
    }



    /// <summary>
    /// Resets, then starts the Tick schedule at once at the initial 0.06 rate.
    /// </summary>
    void HandleStartGame()
    {
        Reset();
        InvokeRepeating("Tick", 0, TickSpeed);
    }
}

/// <summary>
/// One animation as a range of frame numbers, with looping, an optional rewind point, a follow-on
/// state and a clip; nextPos is filled only on afterLeapingFront, where it holds the current leap
/// length.
/// </summary>
public class StartEndObj
{
    public bool isLoop;
    public int start;
    public int end;
    public int interLoop;
    public float nextPos = 0;
    public ChimpState nextState;
    public AudioClip audio;
}
