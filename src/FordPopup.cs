/*
 * Result popup that plays its sound on Awake; Okay returns to the Road scene, marks the location
 * left and saves.
 */
using UnityEngine;

public class FordPopup : MonoBehaviour
{
    public AudioClip sound;

    void OnDestroy()
    {
        sound = null; 
    }

    private void Awake()
    {
        AudioManager.Instance.PlaySoundEffect(sound);
    }

    public void Okay()
    {
        GameManager.Transition("Road");
        Stats.LocationState = eLocationState.Left;
        Stats.Save();
    }
}
