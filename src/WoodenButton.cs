/*
 * A selectable jump button whose texture follows its state. InputManager selects and resets it
 * directly, a leap deactivates every button that is not selected, and ActivateButtons returns all
 * of them to Normal.
 */
using UnityEngine;

public class WoodenButton : MonoBehaviour
{
    int textureIndex;

    GameButtonStates _state;

    public int ForceIndex;

    [SerializeField] private Texture[] textures;

    Color white = Color.white;

    public GameButtonStates State
    {
        get { return _state; }
        set
        {
            // The texture is swapped only when the state actually changes.
            if (_state != value)
            {
                _state = value;

                UpdateTextures();
            } // if statement
        } // set function
    } // State

    public bool IsSelected
    {
        get { return State == GameButtonStates.Selected;}
    } // IsSelected 

    void Awake()
    {
        State = GameButtonStates.Normal;
    } // Awake

    void Update()
    {

    } // Update

    void UpdateTextures()
    {
        textureIndex = (int)State;
        // Enum values 0 and 1 index the texture array directly; any higher value falls back to
        // texture 0, so textures needs at least two entries.
        textureIndex = textureIndex < 2 ? textureIndex : 0;

        this.GetComponent<Renderer>().material.SetTexture("_MainTex", textures[textureIndex]);
    } // UpdateTextures

    public void MakeSelected()
    {
        State = GameButtonStates.Selected;
    } // MakeSelected
    
    public void Reset()
    {
        State = GameButtonStates.Normal; 
    } // Reset

    void OnEnable()
    {
        InputManager.UpdateLeapEvent += HandleUpdateLeapEvent;

        InputManager.ActivateButtons += HandleActivateButtons;
    }

    void OnDisable()
    {
        InputManager.UpdateLeapEvent -= HandleUpdateLeapEvent;

        InputManager.ActivateButtons -= HandleActivateButtons;
    }

    void HandleUpdateLeapEvent()
    {
        // On a leap the selected button keeps its state; every other button becomes Deactivated.
        if (this.State != GameButtonStates.Selected)
        {
            State = GameButtonStates.Deactivated;
        }
    } // HandleUpdateLeapEvent

    void HandleActivateButtons()
    {
        State = GameButtonStates.Normal;
    }
    
} // Class Ends
