/*
 * Shows the horde before the crossing and takes the player's choice. OnEnable fills the labels
 * from FordingState, shows the merc button only when hasMercs is set, and rewrites the sneak or
 * fight caption when the matching car part is fitted. Wait opens a time popup, and Update rerolls
 * the horde once it closes. Sneak and Fight store the approach in FordingState for DrivingPanel
 * and bring in the driving panel.
 */
using UnityEngine;

public class FordingPanel : MonoBehaviour
{
    public FordingState fordingState;
    public SpriteText sizeText;
    public SpriteText dispositionText;
    public GameObject mercButton;
    public SpriteText sneakText;
    public SpriteText fightText;
    public bool waitingOnTimePopup;
    public BetterPanelManager fordingPanelManager;
    public GameObject drivingPanel;

    void OnDestroy()
    {
        fordingState = null;
        sizeText = null;
        dispositionText = null;
        mercButton = null;
        sneakText = null;
        fightText = null;
        fordingPanelManager = null;
        drivingPanel = null;
    }

    private void OnEnable()
    {
        sizeText.Text = fordingState.hordeSize.ToString();
        dispositionText.Text = fordingState.hordeDisposition.ToString();
        mercButton.SetActive(fordingState.hasMercs);
        if (Stats.BackCarPart != null && Stats.BackCarPart.name == "Ninja Muffler")
        {
            sneakText.Text = "Automatically sneak through";
        }
        if (Stats.TopCarPart != null && Stats.TopCarPart.name == "Chainsaw Windows")
        {
            fightText.Text = "Automatically fight through";
        }
    }

    public void Wait()
    {
        GameManager.TimePopup(1, eTimeChange.City);
        // Update polls this flag, because the popup closes on a later frame.
        waitingOnTimePopup = true;
    }

    private void Update()
    {
        if(waitingOnTimePopup && !GameManager.bTimePopup)
        {
            waitingOnTimePopup = false;
            // The horde is rerolled once per Wait, after the popup has closed.
            fordingState.CalculateHorde();
            sizeText.Text = fordingState.hordeSize.ToString();
            dispositionText.Text = fordingState.hordeDisposition.ToString();
        }
    }

    public void Sneak()
    {
        // Sneaking resets the no-prisoners achievement, while Fight increments it.
        CoreStuff.Instance.ResetAchievement(AchievementManager.EAchievementNames.ACH_TakeNoPrisoners);
        fordingState.hordeApproach = eHordeApproach.Sneak;
        fordingPanelManager.BringIn(drivingPanel);
    }
    public void Fight()
    {
        CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_TakeNoPrisoners);
        fordingState.hordeApproach = eHordeApproach.Fight;
        fordingPanelManager.BringIn(drivingPanel);
    }
}
