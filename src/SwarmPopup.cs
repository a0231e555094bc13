/*
 * Plays a sound when the popup appears, records a yes or no choice through Stats, then hides
 * itself.
 */
using UnityEngine;

public class SwarmPopup : MonoBehaviour {

	public AudioClip openSound;

	public TitlePanel titlePanel;

	public bool bNew = false;

	void OnDestroy()
	{
		openSound = null;

		titlePanel = null;
	}

	void Awake () 
	{
		AudioManager.Instance.PlaySoundEffect(openSound);
	}
	
	public void Yes()
	{
		Stats.SaveSwarm(true);

		// When bNew is set, the choice is saved first and the reset for a new game runs after it.
		if (bNew)
		{
			Stats.ResetForNewGame();
		}

		gameObject.SetActive(false);	
	}

	public void No()
	{
		Stats.SaveSwarm(false);

		if (bNew)
		{	
			Stats.ResetForNewGame();
		}

		gameObject.SetActive(false);
	}
}
