/*
 * Hook trigger on a fish. A lure that touches it hooks the fish, unless the fish is already hooked
 * or scared, and only if the lure's controller accepts it through Hooked.
 */
using UnityEngine;

public class CatchFish : MonoBehaviour
{
    #region Public Members
    public Fish fish;
    #endregion

    #region Private Methods
    void OnTriggerEnter(Collider other)
    {
        if( fish.state != Fish.eState.Hooked && fish.state != Fish.eState.Scared && other.GetComponent<Lure>() && other.GetComponent<Lure>().fc.Hooked(fish) )
        {
            fish.Hook(other.gameObject);
        }
    }
    #endregion
}
