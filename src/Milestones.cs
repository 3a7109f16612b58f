/*
 * Builds five milestone markers from a template in Awake with values 0, 10, 20, 30 and 40, and
 * links them into a ring through Prev and Next so each marker can recycle itself ahead of the one
 * before it. ResetGame sets the same starting values again.
 */
using UnityEngine;

public class Milestones : MonoBehaviour
{
	[SerializeField] private Transform MilestoneRef;

    private Milestone[] MilestoneSet = new Milestone[5];

	private void Awake()
	{
		PlaceDefaults();
	} // Awake function

	// Place the defaults items in their respectives positions and values
	private void PlaceDefaults()
	{
		for (int i = 0; i < MilestoneSet.Length; i++)
		{
			Transform MileTransform = Instantiate( MilestoneRef);
            MileTransform.parent = transform;

            MilestoneSet[i] = MileTransform.GetComponent<Milestone>();
            // The Value setter also updates the label and moves the marker to local x equal to the
            // value.
            MilestoneSet[i].Value = i * Milestone.DELTA;

                if (i > 0)
            {
                MilestoneSet[i - 1].Next = MilestoneSet[i];
                MilestoneSet[i].Prev = MilestoneSet[i - 1];
            } // if statement
        } // for loop

        // Closes the ring: marker 0 follows marker 4, so when it recycles it takes 40 + 10 = 50.
        MilestoneSet[4].Next = MilestoneSet[0];
        MilestoneSet[0].Prev = MilestoneSet[4];
    } // PlaceDefaults function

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
        for (int i = 0; i < MilestoneSet.Length; i++)
        {
            MilestoneSet[i].Value = i * Milestone.DELTA;
        } // for loop

    } // HandleResetGame
} // class ends
