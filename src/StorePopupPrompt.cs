/*
 * Waiting popup for a store purchase: plays a sound when shown and animates "Waiting for response
 * from store" with a growing row of dots until Cancel hides it.
 */
using UnityEngine;

public class StorePopupPrompt : MonoBehaviour
{
    public AudioClip openSound;
    public SpriteText text;

    private string dots = string.Empty;
    private float dotDelay = 0.5f;
    private float lastDotTime = 0.0f;

    void OnDestroy()
    {
        openSound = null;
    }

    void OnEnable()
    {
        AudioManager.Instance.PlaySoundEffect(openSound);
        dots = string.Empty;
        lastDotTime = 0.0f;
    }

    void Update()
    {
        // Real time keeps the dots moving even when Time.timeScale is 0; every 0.5 s the text
        // cycles through zero to four dots, then starts over.
        if ((lastDotTime + dotDelay) < Time.realtimeSinceStartup)
        {
            if (dots == "....")
            {
                dots = string.Empty;
            }
            else
            {
                dots = dots + ".";
            }

            text.Text = "Waiting for response from store" + dots;
            lastDotTime = Time.realtimeSinceStartup;
        }
    }

    public void Cancel()
    {
        gameObject.SetActive(false);
    }
}
