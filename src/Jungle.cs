/*
 * Keeps jungle segments cycling forward: when a segment's world x drops below 0, the segment
 * linked as its PreviousJungle jumps two slots ahead to local x 20 times its new index and becomes
 * the one watching. ResetGame restores the index, link, flag and position captured in Awake.
 */
using UnityEngine;

public class Jungle : MonoBehaviour
{
    public int JungleIndex;

    public Jungle PreviousJungle;

    public bool CheckPos;

    private int initialJungleIndex;

    private Jungle initialPreviousJungle;

    private bool initialCheckPos;

    private bool isResetting;

    private Vector3 pos;

    private float swapDistance = 20f;

    private void Awake()
    {
        name = "Jungle" + JungleIndex;

        initialJungleIndex  = JungleIndex;

        initialPreviousJungle = PreviousJungle;

        initialCheckPos = CheckPos;
    }

    void Update()
    {
        if (isResetting)
        {
            return;
        }

        if (transform.position.x < 0 && PreviousJungle && CheckPos)
        {
            CheckPos = false;

            // Example: with Jungle1 watching and Jungle0 as its previous, Jungle0 becomes index 2
            // at local x 40 and links back to Jungle1, whose own link is cleared so it cannot
            // trigger again.
            PreviousJungle.SwapPosition(this);
        }
    }

    public void SwapPosition(Jungle CurrentJungle)
    {

        JungleIndex += 2;

        PreviousJungle = CurrentJungle;

        pos = CurrentJungle.transform.localPosition;

        pos.x = swapDistance * JungleIndex;

        transform.localPosition = pos;

        CheckPos = true;

        name = "Jungle" + JungleIndex;
    
        CurrentJungle.PreviousJungle = null;
    } // SwapPosition ends
    
    

    void OnEnable()
    {
        InputManager.ResetGame += HandleResetGame;
    }

    void OnDisable()
    {
        InputManager.ResetGame -= HandleResetGame;
    }

    void HandleResetGame()
    {
        isResetting = true;
        
        JungleIndex = initialJungleIndex;

        PreviousJungle = initialPreviousJungle;

        CheckPos = initialCheckPos;
    
        name = "Jungle" + JungleIndex;

        // Rebuilds the position from the starting index rather than a saved vector, so y and z
        // return to 0.
        transform.localPosition =  new Vector3(initialJungleIndex * swapDistance , 0 , 0);

        isResetting = false;
    }
} // Class Ends
