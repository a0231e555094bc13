/*
 * Shows the arrival screen for a town or city and handles leaving it. VisitCity and
 * VisitEndlessCity are coroutines that bring this panel in, wait one frame, fill in the
 * endless-mode label and picture, count the visit once per arrival and load the market. Close
 * either launches a combat for the location named Safe Haven or returns to the menu panel.
 */
using UnityEngine;
using System.Collections;

public class CityPanel : MonoBehaviour
{
    public PackedSprite image;  

    public SpriteText locationText;
    public BetterPanelManager PanelManager;
    public GameObject menuPanel;

    public SpriteText endlessCityText;
    public SpriteText endlessTownText;

    public IEnumerator VisitCity(string text, int spriteIndex)
    {
        // A null name ends the coroutine before the panel is shown.
        if (text == null)
            yield break;

        Debug.Log("Visit City!");

        locationText.Text = text;
        PanelManager.BringIn(gameObject);

        endlessCityText.gameObject.SetActive(false);
        endlessTownText.gameObject.SetActive(false);

        // The endless labels and the picture are set only after one frame, once the panel has been
        // brought in.
        yield return null;

        if (Stats.Endless)
        {
            if (Stats.EndlessCity)
            {
                endlessCityText.gameObject.SetActive(true);

                endlessCityText.Text = text;
            }
            else
            {
                endlessTownText.gameObject.SetActive(true);

                endlessTownText.Text = text;
            }
        }

        image.PlayAnim(spriteIndex);

        Debug.Log(Stats.LocationState.ToString());
        // Moving LocationState on to ArrivedAndAfterMessages makes the visit count run once per
        // arrival, even if the panel is shown again.
        if (Stats.LocationState == eLocationState.Arrived)
        {
            Stats.LocationState = eLocationState.ArrivedAndAfterMessages;

            // increment on arrival while NOT in the middle of the journey
            if (Stats.Distance != 0)
            {
                SkullInfo.Instance.Increment(eSkull.Visit_Towns, true);
            }
        }

        Market.Load();
    }

    public IEnumerator VisitEndlessCity()
    {
        locationText.Text = string.Empty;
        PanelManager.BringIn(gameObject);

        endlessCityText.gameObject.SetActive(false);
        endlessTownText.gameObject.SetActive(false);

        yield return null;
        Debug.Log("Endless Loc Name: " + Stats.EndlessLocationName);

        if (Stats.EndlessCity)
        {
            endlessCityText.gameObject.SetActive(true);
            endlessCityText.Text = Stats.EndlessLocationName;

            // Day runs from just after hour 6 up to and including hour 18: Time 6 gives night, 7
            // and 18 give day, and 19 gives night.
            if (Stats.Time > 6 && Stats.Time <= 18)
            {
                image.PlayAnim("EndlessCityDay");
            }
            else
            {
                image.PlayAnim("EndlessCityNight");
            }
        }
        else
        {
            endlessTownText.gameObject.SetActive(true);
            endlessTownText.Text = Stats.EndlessLocationName;

            if (Stats.Time > 6 && Stats.Time <= 18)
            {
                image.PlayAnim("EndlessTownDay");
            }
            else
            {
                image.PlayAnim("EndlessTownNight");
            }
        }

        Debug.Log(Stats.LocationState.ToString());
        if (Stats.LocationState == eLocationState.Arrived)
        {
            Stats.LocationState = eLocationState.ArrivedAndAfterMessages;

            // increment on arrival while NOT in the middle of the journey
            if (Stats.Distance != 0)
            {
                SkullInfo.Instance.Increment(eSkull.Visit_Towns, true);
            }
        }

        Market.Load();
    }

    public void Close()
    {
        // The location is recognised by its displayed text, so this branch runs only when
        // locationText is exactly that string.
        if (locationText.Text == "Safe Haven")
        {
            Stats.LaunchCombat(Stats.CombatTemplate.CollectTemplate(0.0f, 8, 20, 900, 0.1f, 0.0f, 0.0f, 0.0f, 2.5f, Stats.LocationType.LOC_City, "CollectTemplate"));
        }
        // standard state arrival
        else
        {
            GameManager.Transition(PanelManager, menuPanel);
            GameManager.SetTown = true;
        }
    }
}
