/*
 * Sight trigger for a fish. A lure entering makes a neutral fish curious, and a lure leaving, or
 * one already holding a different fish, returns a curious fish to neutral.
 */
using UnityEngine;

public class FishVision : MonoBehaviour
{
    #region Public Members
    public Fish fish;
    #endregion

    #region Private Methods
    void OnTriggerEnter(Collider other)
    {
        if( fish.state == Fish.eState.Neutral && other.GetComponent<Lure>() )
        {
            fish.SeeHook(other.gameObject);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // While the lure already holds another fish, a curious fish loses interest.
        if (fish.state == Fish.eState.Curious && other.GetComponent<Lure>() && other.GetComponent<Lure>().fc.hookedFish && other.GetComponent<Lure>().fc.hookedFish != fish)
        {
            fish.UnSeeHook();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (fish.state == Fish.eState.Curious && other.GetComponent<Lure>() )
        {
            fish.UnSeeHook();
        }
    }
    #endregion
}
