/*
 * Handlers for the skip-or-play tutorial prompt: Skip sets tutorial state 100 and shows the names
 * panel, while Tutorial launches the same tutorial combat SkinPanel starts for first-time players.
 */
using UnityEngine;

public class SkipTutorial : MonoBehaviour
{
    public BetterPanelManager panelManager;
    public GameObject namesPanel;

    public void Skip()
    {
        Stats.TutorialState = 100;
        panelManager.BringIn(namesPanel);
    }

    public void Tutorial()
    {
        AudioManager.Instance.FadeOutMusic(0.8f, 0);
        Stats.LaunchCombat(Stats.CombatTemplate.TutorialDefendTemplate(0,0,0,0,0,0,0,0,1, Stats.LocationType.LOC_NoOverride, "TutorialDefendTemplate"));
    }
}
