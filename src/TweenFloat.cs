/*
 * Animates percent between 0 and 1 over a set time measured in GameManager.GameTime, for other
 * code to read each frame. CountUp and CountDown restart from an end, while the Relative versions
 * continue from the current percent. With bPingPong set, the tween reverses at each end with the
 * same duration.
 */
using UnityEngine;

public class TweenFloat : MonoBehaviour
{
    float time;
    float startTime;

    public bool bGrowing;
    public bool bShrinking;

    public bool bPingPong;

    public float percent = 1.0f;

    public void Update()
    {
        if (bGrowing)
        {
            // Clamped at 1, so the equality test below is reached exactly when the time is up.
            percent = Mathf.Min(1, (GameManager.GameTime - startTime) / time);

            if (percent == 1.0f)
            {
                if (bPingPong)
                {
                    CountDown(time);
                }

                bGrowing = false;
            }
        }
        else if (bShrinking)
        {
            percent = Mathf.Max(0, 1 - (GameManager.GameTime - startTime) / time);

            if (percent == 0.0f)
            {
                if (bPingPong)
                {
                    CountUp(time);
                }

                bShrinking = false;
            }
        }
    }

    public void CountUp(float inTime)
    {
        percent = 0.0f;
        time = inTime;
        startTime = GameManager.GameTime;

        bGrowing = true;
        bShrinking = false;
    }

    /// <summary>
    /// Unlike CountUp, percent is not reset here. The clock is offset so growth continues from the
    /// current percent.
    /// </summary>
    public void CountUpRelative(float inTime)
    {
        time = inTime;
        startTime = GameManager.GameTime - percent * inTime;

        bGrowing = true;
        bShrinking = false;
    }

    public void CountDown(float inTime)
    {
        percent = 1.0f;
        time = inTime;
        startTime = GameManager.GameTime;

        bShrinking = true;
        bGrowing = false;
    }

    public void CountDownRelative(float inTime)
    {
        time = inTime;
        // Backdates the start so the next value equals the current percent, e.g. percent 0.75 with
        // inTime 2 gives startTime = now - 0.5, and 1 - 0.5/2 = 0.75.
        startTime = GameManager.GameTime - (1.0f - percent) * inTime;

        bShrinking = true;
        bGrowing = false;
    }
}
