/*
 * Scares the linked fish when a collider carrying a Lure enters, unless the fish is already hooked
 * or caught.
 */
using UnityEngine;

public class ScareFish : MonoBehaviour {

    public Fish fish;
    private void OnTriggerEnter(Collider other)
    {
        if(fish.state != Fish.eState.Hooked 
            && fish.state != Fish.eState.Caught
            && other.GetComponent<Lure>())
        {
            fish.Scare();
        }
    }
}
