/*
 * On its first frame, it moves straight on to the Combat scene.
 */
using UnityEngine;

public class CombatLoadBuffer : MonoBehaviour
{
    void Start()
    {
        GameManager.Transition("Combat", true);
    }
}
