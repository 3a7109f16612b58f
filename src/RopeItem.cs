/*
 * Base for one rope position, which is wood, wood carrying a banana, or a spark, kept in a doubly
 * linked chain by RopeDispatcher. Subclasses call ProxyUpdate each frame to remove the item once
 * it passes the left bound and to ask for a replacement; removal unlinks it so neighbours stop
 * pointing at it. Banana placement only switches a wood item's type, which WoodenBlock reads for
 * display.
 */
using System;
using UnityEngine;

public class RopeItem : MonoBehaviour
{
    [SerializeField]
    RopeItemType _type;

    public RopeItem Prev;
    public RopeItem Next;
    public RopeItemType Type { get { return _type; } }

    private bool _isAccesible;

    public int index;

    bool[] AccesibilePos = new bool[] { false, false, false, false, false };
    RopeItem item;
    int counter = 4;

    public bool IsAccesible()
    {
        return _isAccesible;
    }

    public bool IsSpark { get { return Type == RopeItemType.Spark; } }
    public bool IsWood { get { return Type == RopeItemType.Wood; } }

    //Available paths:
    //Chimp Landing is 0
    // Chimp Can Jump to X = 1,2,3,4
    public void UpdateAccesibility(bool isTest)
    {
        //reset
        _isAccesible = false;

        //go back 4 times check our spark
        counter = 4;

        // Walks back up to four predecessors; any non-spark among them makes this item reachable.
        // Outside a test, that predecessor is marked at slot counter, 4 for the nearest down to 1,
        // so a spark followed by wood further back sets the wood's slot 3. A missing predecessor
        // ends the walk.
        item = this;
        while (counter > 0)
        {
            item = item.Prev;

            if (item == null)
            {
                counter = 1;
            }
            else
            {
                if (!item.IsSpark)
                {
                    _isAccesible = true;
                    if(!isTest)
                    {
                        item.SetAccesibiltiyPos(counter, true);
                    }
                }
            }
            counter--;
        }
    }

    void SetAccesibiltiyPos(int index, bool value)
    {
        AccesibilePos[index] = value;
    }

    public void ProxyUpdate()
    {
        if (this.transform.position.x < ChimpLocaltor.Left - 1)
        {
            // An item that still carries its banana tells Chimp, so another banana can be flagged.
            if(_type == RopeItemType.WoodWithBanana)
            {
                Chimp.INST.MakeBananaAvailable();
            }
            InputManager.PlaceNewRopeItem();
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        // Clearing Next.Prev stops backward walks such as UpdateAccesibility from reaching a
        // destroyed item.
        Prev = null;
        if (Next != null)
        {
            Next.Prev = null;
        }
        Next = null;
    }

    public void PlaceBanana()
    {
        if (Type == RopeItemType.Wood)
            _type = RopeItemType.WoodWithBanana;
    }

    public void RemoveBanana()
    {
        if (Type == RopeItemType.WoodWithBanana)
            _type = RopeItemType.Wood;
    }
}
