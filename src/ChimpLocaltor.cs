/*
 * Every 0.1 seconds, publishes the x of the left and right bound transforms to the static Left and
 * Right fields read by Chimp and rope items, and derives flags from this object's x. CANCHECKPOS
 * is cleared within 1 unit of the left bound, and Chimp sets it back at each animation change.
 * Right-side control is allowed beyond 4 units from the right bound, and OVERRIDEPOWERONE holds
 * within 6.
 */
using UnityEngine;

public class ChimpLocaltor : MonoBehaviour
{
    public static bool OVERRIDEPOWERONE = false;
    public static bool CANCHECKPOS = true;
    public static float Left;
    public static float Right;

    [SerializeField]
    Transform ForestParent;

    [SerializeField]
    Transform leftBound;

    [SerializeField]
    Transform rightbound;


    float leftDistance;
    float rightDistance;

    Vector3 pos;



    float leftThreshold = 1;
    float rightThreshold = 4;

    void Start()
    {
        InvokeRepeating("Tick", 0, 0.1f);
    }

    void Tick()
    {
        Left = leftBound.position.x;
        Right = rightbound.position.x;
        pos = transform.position;
        leftDistance = pos.x - Left;
        if(CANCHECKPOS && leftDistance < leftThreshold)
        {
            CANCHECKPOS = false;
        }

        rightDistance = Right - pos.x;
        InputManager.CANCONTROLCHIMPFROMRIGHT = rightDistance > rightThreshold;
        OVERRIDEPOWERONE = rightDistance < 6;
    }
}
