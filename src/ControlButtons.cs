/*
 * Forwards on-screen left and right button presses to the car's CarControls, which treats each
 * press as a push for one physics step.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class ControlButtons : MonoBehaviour
{
    public GameObject car;

    private CarControls carControls;

    void Start()
    {
        carControls = car.GetComponent<CarControls>();
    }

    public void PressLeft() {
        carControls.PressLeft();
    }

    public void PressRight() {
        carControls.PressRight();
    }

}
