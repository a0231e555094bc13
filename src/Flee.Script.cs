/*
 * Continues from this panel. Final Cut owners see the car picker, whose LoadNext does the routing.
 * Other players are routed right here to Road, Inventory or a tutorial combat, and their stats are
 * saved.
 */
using UnityEngine;

public class Flee : MonoBehaviour
{
	public BetterPanelManager mainPanelManager;
	public GameObject carPanel;

	public void Next()
	{
		if( Stats.bOwnsFinalCut )
		{
			mainPanelManager.BringIn( carPanel );	
		}
		else
		{
			// The same three routes as CarPickPanel.LoadNext, without the immediate flag.
			if( Stats.Endless )
			{
				GameManager.Transition ("Road");
			}
			else if( Stats.TutorialState == 100 )
			{
				GameManager.Transition( "Inventory" );
			}
			else
			{
				Stats.TutorialState = 81;
				Stats.CurrentCombatTemplate = Stats.CombatTemplate.TutorialTravelTemplate( 0f, 0, 12, 0, 0f, 0f, 5f, 35f, 1.5f, Stats.LocationType.LOC_City, "TutorialTravelTemplate");
				GameManager.Transition( "CombatLoadTest" );
			}

			Stats.Save();

		}

	}

}
