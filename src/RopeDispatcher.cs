/*
 * Builds the rope as a chain of RopeItem copies of a wood or spark template, spaced 1.6 apart
 * along x under this object and linked through Prev and Next. PlaceDefaults lays out the opening
 * stretch at start and after each reset, and each NewRopeItem event appends one item after Last. A
 * pending banana flag from Chimp is spent on the first new wood item.
 */
using System;
using UnityEngine;

public class RopeDispatcher : MonoBehaviour
{
    [SerializeField]
    Transform SparkItemRef;
    [SerializeField]
    Transform WoodItemRef;

    RopeItem Last;
    RopeItem TestItem;
    float delta = 1.6f;

    int[] tutorialSequence = new int[] { 0, 0, 0, 1, 0, 1, 0, 0, 1 };
    bool isTutorial = false;

    void Start()
    {
        PlaceDefaults();
    }

    void Update()
    {

    }

    /// <summary>
    /// Places 21 items from index -1 to 19; index -1, where the chimp starts, is always wood, and
    /// index 0 too outside the tutorial.
    /// </summary>
    void PlaceDefaults()
    {
        int i = 0;
        Transform curr = null;
        // A player with no recorded game over gets the fixed tutorial layout, where 1 in
        // tutorialSequence means wood and 0 means spark.
        isTutorial = PlayerPrefs.GetInt("GameOverCount", 0) == 0;
        for (i = -1; i < 20; i++)
        {
            if (isTutorial && i < tutorialSequence.Length && i > -1)
            {
                curr = tutorialSequence[i] == 1 ? WoodItemRef : SparkItemRef;
                JumpButtons.TutorialButtonIndex = 0;
            }
            else
            {
                curr = i <= 0 ? WoodItemRef : GetRandomRefItem();
            }
            GenrateNextItem(curr, i);
        }
    }

    Transform GetRandomRefItem()
    {       
        // After three sparks in a row the next item is wood, so random placement never yields
        // four. Otherwise Range(0, 11) gives 0 to 10, six of which are even, so wood comes up 6
        // times in 11.
        if (Last != null && Last.Prev != null && Last.Prev.Prev != null &&
            Last.IsSpark && Last.Prev.IsSpark && Last.Prev.Prev.IsSpark)
        {
            return WoodItemRef;
        }
        else
        {
            return (UnityEngine.Random.Range(0, 11) % 2 == 0) ? WoodItemRef : SparkItemRef;
        }
    }

    /// <summary>
    /// Without a template it picks one at random and continues numbering from Last, which must
    /// exist; x follows the index, so index 5 sits at 8.
    /// </summary>
    void GenrateNextItem(Transform RefItem = null, int i = -1)
    {
        if (RefItem == null)
        {
            RefItem = GetRandomRefItem();
            i = Last.index + 1;
        }

        TestItem = Instantiate(RefItem).GetComponent<RopeItem>();

        if (TestItem.Type == RopeItemType.Wood && Chimp.BANANAISAVAILABLE)
        {
            Chimp.BANANAISAVAILABLE = false;
            TestItem.PlaceBanana();
        }

        TestItem.transform.parent = this.transform;
        TestItem.transform.localPosition = new Vector3(i * delta, 0, 0);
        TestItem.index = i;

        // Items -1 and 0 are not linked to each other, so the chain starts at index 0 with no
        // Prev.
        if (i > 0)
        {
            Last.Next = TestItem;
            TestItem.Prev = Last;
        }

        Last = TestItem;
    }

    void OnEnable()
    {
        InputManager.NewRopeItem += HandleNewRopeItem;
        InputManager.ResetGame += HandleResetGame;
    }

    void OnDisable()
    {
        InputManager.NewRopeItem -= HandleNewRopeItem;
        InputManager.ResetGame -= HandleResetGame;
    }

    /// <summary>
    /// Destroys every rope item, forgets Last so the new layout starts a fresh chain, drops any
    /// pending banana and rebuilds.
    /// </summary>
    void HandleResetGame()
    {
        var collection = transform.GetComponentsInChildren<RopeItem>();
        foreach (var item in collection)
            Destroy(item.gameObject);
        Last = null;
        Chimp.BANANAISAVAILABLE = false;

        PlaceDefaults();
    }

    void HandleNewRopeItem()
    {
        GenrateNextItem();
    }

}
