/*
 * Holds inspector settings for a panel transition, such as next panel, prefab, level name and
 * music fade, and clears its references when destroyed.
 */
using UnityEngine;

public class PanelButtonTransition : MonoBehaviour
{
	public UIPanel nextPanel;

	public UIPanel[] OptionalDismissPanels;

	public GameObject transitionPrefab;

	public string LevelToLoad;

	public bool fadeMusic;

	public AudioClip nextTrack;

	public float fadeOutTime;

	private Transition transition;

	private void OnDestroy()
	{
		this.nextPanel = null;
		this.OptionalDismissPanels = null;
		this.transitionPrefab = null;
		this.nextTrack = null;
		this.transition = null;
	}
}
