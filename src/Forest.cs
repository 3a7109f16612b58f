/*
 * Scrolls the forest left at SPEED times a multiplier once the first jump-start event arrives,
 * driven entirely by InputManager events. The multiplier starts at 1.8, giving 5.4 units per
 * second, and each speed increase adds 0.11 up to 2.5, so 1.91 gives about 5.73 and the cap gives
 * 7.5. Stopping sets the speed to 0, starting restores it from the multiplier, and a reset returns
 * to the origin, restores 1.8 and waits for the next jump-start.
 */
using UnityEngine;

public class Forest : MonoBehaviour
{
    public static float SPEED = 3;

    float actualSpeed = 0;
    float deltaSpeed = 0.11f;
    float maxSpeed = 2.5f;
    float threshold = 1.8f;

    bool waitingForFirstMovement = true;

    void Awake()
    {
    }

    void Update()
    {
        // Before the first jump-start the forest stays put, even if a start event has set a speed.
        if (waitingForFirstMovement)
            return;
        transform.Translate(Vector3.left * actualSpeed * Time.deltaTime);
    }

    void OnEnable()
    {
        InputManager.StartForest += HandleStartForest;
        InputManager.StopForest += HandleStopForest;
        InputManager.ResetGame += HandleResetGame;
        InputManager.JumpStartForest += HandleJumpStartForest;
        InputManager.IncreaseSpeed += HandleIncreaseSpeed;
    }

    void OnDisable()
    {
        InputManager.StartForest -= HandleStartForest;
        InputManager.StopForest -= HandleStopForest;
        InputManager.ResetGame -= HandleResetGame;
        InputManager.JumpStartForest -= HandleJumpStartForest;
        InputManager.IncreaseSpeed -= HandleIncreaseSpeed;
    }

    void HandleResetGame()
    {
        transform.position = Vector3.zero;
        waitingForFirstMovement = true;
        threshold = 1.8f;
    }

    void HandleStopForest()
    {
        actualSpeed = 0;
    }

    void HandleStartForest()
    {
        actualSpeed = SPEED * threshold;
    }

    void HandleJumpStartForest()
    {
        waitingForFirstMovement = false;
        HandleStartForest();
    }

    void HandleIncreaseSpeed()
    {
        threshold += deltaSpeed;
        threshold = threshold >= maxSpeed ? maxSpeed : threshold;
        HandleStartForest();
    }
}
