/*
 * Controls the in-game menu's tabs and its back button. On enable, it uses city and landmark
 * status, location state and distance to decide whether the town tab is shown and whether the back
 * button reads Back or Leave. With the town tab showing, the back button becomes a leave-town
 * action, gated on fuel and car condition and confirmed by a prompt. Otherwise it returns to the
 * road panel.
 */
using UnityEngine;

public class MenuPanel : MonoBehaviour
{
    public BetterPanelManager _mainPanelManager;
    public GameObject _roadPanel;
    public GameObject _menuPanel;
    public BetterPanelManager _menuPanelManager;
    public GameObject _travelPanel;
    public GameObject townPanel;
    public GameObject townTab;
    public GameObject partyPanel;
    public SpriteText backText;
    public GameObject leaveTownPrompt;

    public GameObject skullButton;


    private void OnEnable()
    {
        // The skull button is only switched off here, never back on.
        if (!Stats.Endless)
        {
            skullButton.SetActive(false);
        }
        if (GPS.Instance != null)
        {
            // && binds tighter than ||, so this reads as (not at a city, not in a landmark, and
            // not Left) or Distance == 0. At distance 0 the first branch is always taken.
            if ((!GameManager.AtCity && !GPS.Instance.AtAndInLandmark()) && Stats.LocationState != eLocationState.Left || Stats.Distance == 0)
            {
                // Moves away from the town panel so the manager is not left showing it once its
                // tab is hidden.
                if (_menuPanelManager.activePanel == townPanel)
                {
                    _menuPanelManager.BringIn(partyPanel);
                }
                Debug.Log("First case, turn off town tab");
                townTab.SetActive(false);
                backText.Text = "Back";
            }
            else if (GameManager.SetTown)
            {
                Debug.Log("At City? " + GameManager.AtCity + ", turning town tab on");
                // SetTown acts as a one-shot flag: clearing it means the next enable does not
                // bring in the town panel again.
                GameManager.SetTown = false;
                townTab.SetActive(true);
                _menuPanelManager.BringIn(townPanel);
                backText.Text = "Leave";
            }
            else if (!GameManager.AtCity)
            {
                Debug.Log("TURN TOWN TAB OFF!");
                townTab.SetActive(false);
            }
        }
    }

    public void TabBack()
    {
        if (townTab.activeInHierarchy == true)
        {
            // A top car part named exactly Solar Panel lets the party leave with zero fuel. The
            // broken-car check still applies.
            bool bIgnoreFuel = false;
            if (Stats.TopCarPart != null && Stats.TopCarPart.name == "Solar Panel")
            {
                bIgnoreFuel = true;
            }
            if (Stats.Fuel == 0 && !bIgnoreFuel)
            {
                GameManager.MenuMessagePopup("You can't leave town without fuel.");
            }
            else if (Stats.CarHealth == 0 || Stats.BrokenCarParts())
            {
                GameManager.MenuMessagePopup("You can't leave town while the car is broken.");
            }
            else
            {
                // The party leaves only after YesLeave handles the prompt.
                leaveTownPrompt.SetActive(true);
            }
        }
        else
        {
            _mainPanelManager.BringIn(_roadPanel);
        }
    }

    public void SkullButton()
    {
        GameManager.skullPanel.SetActive(true);
    }

    public void YesLeave()
    {
        leaveTownPrompt.SetActive(false);
        GameManager.AtCity = false;
        if (Stats.Endless)
        {
            // In endless mode, the saved TravelEndless entry for the current slot is removed and
            // the save flushed before the travel panel comes in.
            WelmeRa.SaveSystem.DeleteKey("TravelEndless" + Stats.CurrentSaveSlot);
            WelmeRa.SaveSystem.Flush(true);
        }
        _menuPanelManager.BringIn(_travelPanel);
    }

    public void NoLeave()
    {
        leaveTownPrompt.SetActive(false);
    }
}
