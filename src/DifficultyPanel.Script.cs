/*
 * Each difficulty button applies one of four Stats difficulty settings and then brings in the skin
 * panel. The panel itself stores nothing, so the choice lives only in Stats.
 */
using UnityEngine;

public class DifficultyPanel : MonoBehaviour
{
#pragma warning disable 649
	public BetterPanelManager PanelManager;

	public GameObject skinPanel;
#pragma warning restore 649

	public void Easy()
	{
		Stats.SetDifficultyEasy();

		LoadNext();
	}

	public void Normal()
	{
		Stats.SetDifficultyMedium();

		LoadNext();
	}

	public void Difficult()
	{
		Stats.SetDifficultyHard();

		LoadNext();
	}

	public void Suicide()
	{
		Stats.SetDifficultyHarder();

		LoadNext();
	}

	public void LoadNext()
	{
		PanelManager.BringIn( skinPanel );
	}
}
