/*
 * Slides the bus in from beyond the right side of the screen to a fixed spot near the right edge,
 * easing by a fraction of the remaining distance each physics step and stopping once it is within
 * 5 units.
 */
using UnityEngine;


public class BanditBus : MonoBehaviour
{
    public GameObject bus;

    Vector3 busGoal;
    public float slideSpeed;
    void Awake()
    {
        bus.transform.position = new Vector3(LevelManager.GetScreenWidth() + 750, 0, 0);
        busGoal = new Vector3(LevelManager.GetScreenWidth() - 138, 0, 0);
    }

    bool inPosition;
    public GameObject playerPos;

    void FixedUpdate()
    {
        if (!inPosition)
        {
            // Start and goal are 888 units apart; with slideSpeed 0.1 the first step covers 88.8
            // units, and each later step covers 10% of what remains.
            bus.transform.position = Vector3.Lerp(bus.transform.position, busGoal, slideSpeed);

            if (Vector3.Distance(bus.transform.position, busGoal) < 5)
            {
                inPosition = true;
            }
        }
    }
}
