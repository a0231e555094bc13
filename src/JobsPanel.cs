/*
 * Lists up to two market jobs on buttons, starts the chosen job's combat, and pays its reward the
 * next time the panel is enabled. StartJob records the job's payment in Market.JobResource and
 * JobAmount, removes the job and saves. OnEnable then sees a value other than Random, grants it
 * with a popup, resets the pair and saves again. For Shootout and Defense, AmmoPopup hands out
 * ammo and StartJob waits on the shared popup field before launching combat.
 */
using UnityEngine;
using System.Collections;

public class JobsPanel : MonoBehaviour
{
	public GameObject menuPanel;
	public UIButton[] buttons;
	public GameObject noMore;

    public GameObject popUpPrefab;
    public GameObject popup;
	
	/// <summary>
	/// Set by AmmoPopup and cleared by StartJob once it stops waiting for the ammo popup.
	/// </summary>
	private bool bHandingAmmo;
	
	void OnEnable()
	{
		if (Market.Jobs != null)
		{
			// Random marks that no reward is pending. Nothing means the reward is a car repair, so
			// JobAmount is added to car health instead of being given as a resource.
			if (Market.JobResource != eResource.Random)
			{
                popup = (GameObject)Instantiate(popUpPrefab);
				if (Market.JobResource == eResource.Nothing)
				{
					Stats.CarHealth += Market.JobAmount;
					popup.GetComponentInChildren<BTButton>().Text = "The " + CarTypeInfo.Name + " gets a tune up.";
				}
				else
				{			
					Stats.GiveResource(Market.JobResource, Market.JobAmount, true);
					popup.GetComponentInChildren<BTButton>().Text = "You earned " + Market.JobAmount + " " + Stats.GetResourceString(Market.JobResource, Market.JobAmount) + "."; 
				}
				// The reward is cleared and saved at once, so it is not paid again on the next
				// enable.
				Market.JobResource = eResource.Random;
				Market.JobAmount = 0;
				Market.Save(true);
			}
			// With no jobs left, only the first two buttons are hidden and the noMore message is
			// shown.
			if (Market.Jobs.Count == 0)
			{
				noMore.SetActive(true);
				buttons[0].gameObject.SetActive(false);
				buttons[1].gameObject.SetActive(false);
			}
			else
			{
				noMore.SetActive(false);
				for (int x = 0; x < buttons.Length; x++)
				{
					// Buttons past the last job are hidden; with one job, button 1 is hidden.
					if (x > Market.Jobs.Count - 1)
					{
						buttons[x].gameObject.SetActive(false);
					}
					else
					{
						buttons[x].gameObject.SetActive(true);
						// This text stays if the difficulty is outside 1 to 3.
						string buttonDiff = "I AM ERROR";
						switch (Market.Jobs[x].difficulty)
						{
						case 1:
							buttonDiff = "Normal";
							break;
						case 2:
							buttonDiff = "Dangerous";
							break;
						case 3:
							buttonDiff = "Suicide";
							break;
						}
						// Hit-and-run jobs show only their title and description, without
						// difficulty or payment.
						if (Market.Jobs[x].combat == "HitAndRun" )
						{
							buttons[x].Text = Market.Jobs[x].title + "\n\n" + Market.Jobs[x].description;							
						}
						else
						{	
							buttons[x].Text = Market.Jobs[x].title + "\n\n" + Market.Jobs[x].description + "\n\nDifficulty:\n" + buttonDiff + "\n\nPayment:\n" + Market.Jobs[x].amount + " " + Stats.GetResourceString(Market.Jobs[x].payment, Market.Jobs[x].amount);
						}
					}
				}
			}
		}
	}
	
	public void Job1()
	{
		StartCoroutine(StartJob(0));
	}
	
	public void Job2()
	{
		StartCoroutine(StartJob(1));
	}

	/// <summary>
	/// Runs as a coroutine so Shootout and Defense can wait frames for the ammo popup. Difficulty 1
	/// builds a template from explicit values, and 2 and 3 use preset templates. Any other
	/// difficulty or combat name launches nothing, but the payment is still recorded and the job
	/// removed.
	/// </summary>
	public IEnumerator StartJob(int i)	
	{
		switch (Market.Jobs[i].combat)
		{
            case "Travel":
                if (Market.Jobs[i].difficulty == 1)
                {
                    Stats.LaunchCombat(Stats.CombatTemplate.TravelTemplate(0, 0, 12, 30, 0.2f, 0f, 5f, 35f, 3, Stats.LocationType.LOC_NoOverride, "TravelTemplate"));
                }
                else if (Market.Jobs[i].difficulty == 2)
                {
                    Stats.LaunchCombat(Stats.CombatTemplate.MediumTravelTemplate());
                }
                else if (Market.Jobs[i].difficulty == 3)
                {
                    Stats.LaunchCombat(Stats.CombatTemplate.HardTravelTemplate());
                }
                
                break;
            case "Shootout":
				AmmoPopup(20);
                // Waits one frame at a time until the ammo popup has been destroyed.
                while (bHandingAmmo && popup != null)
				{
                	yield return null;
				}
				bHandingAmmo = false;
                if (Market.Jobs[i].difficulty == 1)
                {
                    Stats.LaunchCombat(Stats.CombatTemplate.ShootoutTemplate(0, 0, 0, 4, 0f, 0f, 5f, 35f, 1, Stats.LocationType.LOC_NoOverride, "ShootoutTemplate"));
                }
                else if (Market.Jobs[i].difficulty == 2)
                {
                    Stats.LaunchCombat(Stats.CombatTemplate.MediumShootoutTemplate());
                }
                else if (Market.Jobs[i].difficulty == 3)
                {
                    Stats.LaunchCombat(Stats.CombatTemplate.HardShootoutTemplate());
                }
				break;
            case "Defense":
				AmmoPopup(20);
                while (bHandingAmmo && popup != null)
				{
                	yield return null;
				}
				bHandingAmmo = false;
                if (Market.Jobs[i].difficulty == 1)
                {
                    Stats.LaunchCombat(Stats.CombatTemplate.DefendTemplate(0, 0, 0, 15, 0.2f, 0f, 0f, 0f, 1, Stats.LocationType.LOC_NoOverride, "DefendTemplate"));
                }
                else if (Market.Jobs[i].difficulty == 2)
                {
                    Stats.LaunchCombat(Stats.CombatTemplate.MediumDefendTemplate());
                }
                else if (Market.Jobs[i].difficulty == 3)
                {
                    Stats.LaunchCombat(Stats.CombatTemplate.HardDefendTemplate());
                }
                break;
            case "HitAndRun":
                Stats.LaunchCombat(Stats.CombatTemplate.HitAndRunTemplate(40f, 100, 0, 50, 0f, 0f, 5f, 35f, 1, Stats.LocationType.LOC_NoOverride, "HitAndRunTemplate"));
                break;
            case "Graveyard":
                Stats.LaunchCombat(Stats.CombatTemplate.GraveyardTemplate(0, 0, 0, 0, 0f, 0f, 0f, 0f, 1, Stats.LocationType.LOC_NoOverride, "GraveyardTemplate")); 
                break;
            default:
                break;
		}
		
		// Stored for OnEnable to pay out later. The job is then removed by index and the market
		// saved.
		Market.JobResource = Market.Jobs[i].payment;
		Market.JobAmount = Market.Jobs[i].amount;
		Market.Jobs.RemoveAt(i);
		Market.Save(true);
	}
	
	/// <summary>
	/// Grants the ammo immediately, before the popup is dismissed, and sets the flag that StartJob
	/// waits on.
	/// </summary>
	public void AmmoPopup(int amount)
	{
		bHandingAmmo = true;
		popup = (GameObject)Instantiate(popUpPrefab);
		Stats.GiveResource(eResource.Ammo, amount, true);
		popup.GetComponentInChildren<BTButton>().Text = "They hand you " + amount + " " + Stats.GetResourceString(eResource.Ammo, amount) + " before you head out.";
	}
}
