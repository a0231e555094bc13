/*
 * Holds the achievement definitions and shows one unlock popup at a time for achievements, cars
 * and skins. A QueuePopup call shows the popup at once when nothing is current or queued here and
 * SkullInfo reports none; otherwise it adds the value to a mixed queue of boxed enum values.
 * TriggerNextPopup shows the next queued item. When the queue is empty, it clears the current
 * markers and passes control to SkullInfo's queue. Unlocks.Instance is set in Awake and cleared in
 * OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Inspector-edited data for one achievement; AchID links it to the enum used by the lookups in
/// Unlocks.
/// </summary>
[System.Serializable]
public class Chevy
{
    public enum eTrophy
    {
        None,
        Bronze,
        Silver,
        Gold,
    }

    public string achievementName;
    public string description;
    public Texture2D texture;
    public int frame;
    public int points;
    public eTrophy trophy;
    public string author;
    public int goal;

    public AchievementManager.EAchievementNames AchID;
}

public class Unlocks : MonoBehaviour
{
    public GameObject achievementPopup;
    public Chevy[] List;

    private static Unlocks _instance;
    public static Unlocks Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// The MAX values mark that no popup of that kind is current; NoPopups needs all three at MAX
    /// and an empty queue.
    /// </summary>
    AchievementManager.EAchievementNames CurrentAchievement = AchievementManager.EAchievementNames.ACH_Max;
    eCar currentCar = eCar.MAX;
    eSkin currentSkin = eSkin.MAX;
    /// <summary>
    /// Untyped so achievements, cars and skins share one first-in, first-out order; created on
    /// first use.
    /// </summary>
    System.Collections.ArrayList QueuedPopups;

    private void OnDestroy()
    {
        _instance = null;
        achievementPopup = null;
        List = null;
    }

    void Awake()
    {
        _instance = this;
    }

    public int GetAchievementGoal(AchievementManager.EAchievementNames name)
    {
        foreach (Chevy chevy in List)
        {
            if (name == chevy.AchID)
            {
                return chevy.goal;
            }
        }

        // Returns 0 when no entry has that ID.
        return 0;
    }

    public void QueuePopup(AchievementManager.EAchievementNames eName)
    {
        if (NoPopups() && SkullInfo.Instance.NoPopups())
        {
            CurrentAchievement = eName;
            Popup(CurrentAchievement);
        }
        else
        {
            // Only the popup currently showing of the same kind is skipped; an equal value already
            // waiting in the queue is added again.
            if (CurrentAchievement != eName)
            {
                if (QueuedPopups == null)
                {
                    QueuedPopups = new System.Collections.ArrayList();
                }
                QueuedPopups.Add(eName);
            }
        }
    }

    public void QueuePopup(eCar car)
    {
        if (NoPopups() && SkullInfo.Instance.NoPopups())
        {
            currentCar = car;
            Popup(currentCar);
        }
        else
        {
            if (currentCar != car)
            {
                if (QueuedPopups == null)
                {
                    QueuedPopups = new System.Collections.ArrayList();
                }
                QueuedPopups.Add(car);
            }
        }
    }

    public void QueuePopup(eSkin skin)
    {
        if (NoPopups() && SkullInfo.Instance.NoPopups())
        {
            currentSkin = skin;
            Popup(currentSkin);
        }
        else
        {
            if (currentSkin != skin)
            {
                if (QueuedPopups == null)
                {
                    QueuedPopups = new System.Collections.ArrayList();
                }
                QueuedPopups.Add(skin);
            }
        }
    }

    public void TriggerNextPopup()
    {
        if (QueuedPopups != null && QueuedPopups.Count > 0)
        {
            // The boxed value's runtime type tells the three enums apart before it is cast back
            // and removed from the front.
            if (QueuedPopups[0].GetType() == typeof(AchievementManager.EAchievementNames))
            {
                CurrentAchievement = (AchievementManager.EAchievementNames)(int)QueuedPopups[0];
                QueuedPopups.RemoveAt(0);
                Popup(CurrentAchievement);
            }
            else if (QueuedPopups[0].GetType() == typeof(eCar))
            {
                currentCar = (eCar)(int)QueuedPopups[0];
                QueuedPopups.RemoveAt(0);
                Popup(currentCar);
            }
            else if (QueuedPopups[0].GetType() == typeof(eSkin))
            {
                currentSkin = (eSkin)(int)QueuedPopups[0];
                QueuedPopups.RemoveAt(0);
                Popup(currentSkin);
            }
        }
        else
        {
            // The markers are reset only here, so they stay set while further queued items are
            // shown.
            CurrentAchievement = AchievementManager.EAchievementNames.ACH_Max;
            currentCar = eCar.MAX;
            currentSkin = eSkin.MAX;
            SkullInfo.Instance.TriggerNextPopup();
        }
    }

    public void Popup(AchievementManager.EAchievementNames eName)
    {
        Chevy newChevy = null;
        foreach (Chevy chvy in List)
        {
            if (chvy.AchID == eName)
            {
                newChevy = chvy;
                break;
            }
        }

        // When nothing matches, an error is logged and the popup is still created with null.
        if (newChevy == null)
        {
            Debug.LogError("Something went terribly wrong with the acheivement popup!");
        }

        GameObject popup = (GameObject)Instantiate(achievementPopup);
        popup.GetComponent<AchievementPopup>().Init(newChevy);
    }

    public void Popup(eCar car)
    {
        GameObject popup = (GameObject)Instantiate(achievementPopup);
        popup.GetComponent<AchievementPopup>().Init(car);
    }

    public void Popup(eSkin skin)
    {
        GameObject popup = (GameObject)Instantiate(achievementPopup);
        popup.GetComponent<AchievementPopup>().Init(skin);
    }

    public bool NoPopups()
    {
        return (CurrentAchievement == AchievementManager.EAchievementNames.ACH_Max) && (currentCar == eCar.MAX) && (currentSkin == eSkin.MAX) && (QueuedPopups == null || QueuedPopups.Count == 0);
    }
}
