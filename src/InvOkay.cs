/*
 * Gates the confirm button of a resource-allocation screen and, when pressed, copies each
 * ResourceBar's chosen amount into the global Stats before leaving the scene. Update greys out and
 * disables the button until every hour in the shared ResourceManager pool is spent, so
 * InitTransition can only be triggered by the button with a full allocation. InitTransition reads
 * all objects tagged "ResourceBar", logs the raw counts, stores the scaled amounts, sets starting
 * flags and saves, then routes to the title or road scene depending on the tutorial state.
 */
using UnityEngine;

public class InvOkay : MonoBehaviour
{
    public ResourceManager _resourceManager;

    void OnDestroy()
    {
        _resourceManager = null;
    }

    void Start()
    {
        // Falls back to a scene lookup only when the field wasn't assigned; Start runs before the
        // first Update, which dereferences it.
        if (_resourceManager == null)
        {
            _resourceManager = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();
        }
    }

    void Update()
    {
        // The button is usable only once CurrentHours has reached TotalHours; with 12 total hours
        // and 11 spent it stays disabled and grey.
        if (_resourceManager.CurrentHours < _resourceManager.TotalHours)
        {
            GetComponent<UIButton>().controlIsEnabled = false;
            GetComponentInChildren<SpriteText>().Color = new Color(0.5686275f, 0.5686275f, 0.5686275f);
        }
        else
        {
            GetComponent<UIButton>().controlIsEnabled = true;
            GetComponentInChildren<SpriteText>().Color = Color.white;
        }
    }

    public void InitTransition()
    {
        GameObject[] resourceBars = GameObject.FindGameObjectsWithTag("ResourceBar");

        foreach (GameObject bar in resourceBars)
        {
            ResourceBar resourceBar = bar.GetComponent<ResourceBar>();

            // Bars whose type has no case here are ignored in both passes.
            switch (resourceBar._resourceType)
            {
                case eResource.Fuel:
                    Stats.Fuel = resourceBar.number;
                    break;
                case eResource.Food:
                    Stats.Food = resourceBar.number;
                    break;
                case eResource.Medkit:
                    Stats.Medkit = resourceBar.number;
                    break;
                case eResource.Muffler:
                    Stats.Muffler = resourceBar.number;
                    break;
                case eResource.Battery:
                    Stats.Battery = resourceBar.number;
                    break;
                case eResource.Tire:
                    Stats.Tire = resourceBar.number;
                    break;
                case eResource.Ammo:
                    Stats.Ammo = resourceBar.number;
                    break;
                case eResource.Money:
                    Stats.Money = resourceBar.number;
                    break;
            }
        }

        // The first pass stores unscaled counts so this log records them; the second pass then
        // overwrites each stat with count times numScale, so a bar at 3 with numScale 10 is logged
        // as 3 and saved as 30.
        Stats.LogPlayerStats(Stats.PlayerStatLogType.LOG_GameStartResources);

        foreach (GameObject bar2 in resourceBars)
        {
            ResourceBar resourceBar2 = bar2.GetComponent<ResourceBar>();

            switch (resourceBar2._resourceType)
            {
                case eResource.Fuel:
                    Stats.Fuel = resourceBar2.number * resourceBar2.numScale;
                    break;
                case eResource.Food:
                    Stats.Food = resourceBar2.number * resourceBar2.numScale;
                    break;
                case eResource.Medkit:
                    Stats.Medkit = resourceBar2.number * resourceBar2.numScale;
                    break;
                case eResource.Muffler:
                    Stats.Muffler = resourceBar2.number * resourceBar2.numScale;
                    break;
                case eResource.Battery:
                    Stats.Battery = resourceBar2.number * resourceBar2.numScale;
                    break;
                case eResource.Tire:
                    Stats.Tire = resourceBar2.number * resourceBar2.numScale;
                    break;
                case eResource.Ammo:
                    Stats.Ammo = resourceBar2.number * resourceBar2.numScale;
                    break;
                case eResource.Money:
                    Stats.Money = resourceBar2.number * resourceBar2.numScale;
                    break;
            }
        }

        Stats.Scrap = 10;

        // These flags are only cleared here, never set, so a zero amount leaves whatever value
        // Stats already held.
        if (Stats.Money > 0)
        {
            Stats.NoMoney = false;
        }

        if (Stats.Food > 0)
        {
            Stats.NoFood = false;
        }

        // Any state other than 100, the value the skip paths set, stores 15 and returns to the
        // title; state 100 turns the tutorial off, resets distance and starts on the road.
        if (Stats.TutorialState != 100)
        {
            Stats.TutorialState = 15;
            Stats.Save(true, true);
            GameManager.Transition("Title");
        }
        else
        {
            Stats.bTutorial = false;
            Stats.Distance = 0;
            Stats.Save(true, true);
            GameManager.Transition("Road");
        }
    }
}
