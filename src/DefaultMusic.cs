/*
 * Starts background music through AudioManager when the scene starts, unless the tutorial is
 * active; it does nothing if no AudioManager exists.
 */
using UnityEngine;

public class DefaultMusic : MonoBehaviour
{
    #region Public Members
    public AudioClip musicTrack;
    public AudioClip[] musicTracks;
    public bool bImmediate;
    #endregion

    #region Private Methods
    void OnDestroy()
    {
        musicTrack = null;
        musicTracks = null;
    }

    void Start()
    {
        if (Stats.bTutorial == false)
        {
            if (AudioManager.Instance != null)
            {
                // A non-empty track array wins over the single track, and one is picked at random;
                // Random.Range's int maximum is exclusive.
                if (musicTracks.Length > 0)
                {
                    AudioManager.Instance.PlayMusic(musicTracks[Random.Range(0, musicTracks.Length)], bImmediate);
                }
                else if (musicTrack != null)
                {
                    AudioManager.Instance.PlayMusic(musicTrack, bImmediate);
                }
            }
        }
    }
    #endregion
}
