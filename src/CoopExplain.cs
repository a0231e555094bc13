/*
 * Shows a fixed explanation of drop-in co-op when the panel starts, and LoadNext hands control to
 * the skin panel through the panel manager.
 */
using UnityEngine;

public class CoopExplain : MonoBehaviour
{
	public SpriteText text;
	public BetterPanelManager PanelManager;
	public GameObject skinPanel;

	private void Start()
	{
		text.Text = "A second controller can be used for drop in co-op during most combat scenarios (after your party joins you.)\n\nYou can find more information in the help files located in the pause menu.";
	}

	public void LoadNext()
	{
		PanelManager.BringIn( skinPanel );
	}
}
