/*
 * Holds a player-position object reference, cleared on destroy.
 */
using UnityEngine;

public class Motorcycle : MonoBehaviour {

    public GameObject playerPos;

    void OnDestroy() {
        playerPos = null;
    }
}
