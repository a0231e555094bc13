/*
 * Lets the player buy the combat technique offered in Market.combatTech for a fixed $80 by putting
 * it into one of three slots. OnEnable shows either the offer or a refusal when the offered tech
 * is already on, fills the slot buttons from CombatTraining and shows the player's money.
 * ReplaceTech charges the player, turns the chosen slot's tech off and the offered one on, saves,
 * and calls OnEnable again to redraw.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombatTrainerPanel : MonoBehaviour
{
    public SpriteText offerText;

    public SpriteText yourMoney;

    public SpriteText newName;
    public SpriteText newDesc;

    public GameObject buyStuff;

    public BTButton tech1Button;
    public BTButton tech2Button;
    public BTButton tech3Button;

    CombatTraining combatTrainingInfo;

    void OnDestroy()
    {
        yourMoney = null;
        newName = null;
        newDesc = null;
        tech1Button = null;
        tech2Button = null;
        tech3Button = null;
        combatTrainingInfo = null;
    }

    void OnEnable()
    {
        string moneyNotice = "Your Money: ";
        bool stop = false;
        if (Market.combatTech != null)
        {
            // bOn on the offered tech means it is already learned, so the buy controls are hidden.
            if (Market.combatTech.bOn)
            {
                buyStuff.SetActive(false);
                offerText.Text = "\"There is nothing new I can teach you.\"";
                stop = true;
            }
            else
            {
                buyStuff.SetActive(true);
                offerText.Text = "A grizzled stranger bekons you to a dark corner and offers to teach you some useful techniques for $80.";

                newName.Text = Market.combatTech.name;
                newDesc.Text = Market.combatTech.description;
            }

            // UpdateTechSlots reads Market.combatTech, so it is called only inside this non-null
            // branch.
            UpdateTechSlots();

            if (Stats.Money < 80 && !stop)
            {
                Color red = new Color(126f/255f, 57f/255f, 82f/255f);
                moneyNotice += red;
            }
        }
        moneyNotice += "$" + Stats.Money;
        yourMoney.Text = moneyNotice;
    }

    void Awake()
    {
        combatTrainingInfo = CombatTraining.Instance;
    }

    public void UpdateTechSlots()
    {
        // Set all as "None"
        tech1Button.Text = "None";
        tech2Button.Text = "None";
        tech3Button.Text = "None";

        bool avail = (Stats.Money >= 80 && !Market.combatTech.bOn); // Player has sufficient funds and is buying an unowned combat tech
        // The slot buttons act as buy buttons, so all three share one enabled state: with $79, or
        // with the offer already on, every slot is disabled.
        tech1Button.controlIsEnabled = avail;
        tech2Button.controlIsEnabled = avail;
        tech3Button.controlIsEnabled = avail;

        // Update the equipped combat techs
        int x = 0;
        // Equipped techs fill the slots in list order. A fourth equipped tech logs an error, and
        // any beyond that are ignored.
        foreach (CombatTech l in combatTrainingInfo.List)
        {
            if (l.bOn)
            {
                switch (x)
                {
                    case 0:
                        tech1Button.Text = l.name;
                        break;
                    case 1:
                        tech2Button.Text = l.name;
                        break;
                    case 2:
                        tech3Button.Text = l.name;
                        break;
                    case 3:
                        Debug.LogError("More than 3 Combat Techs are equipped!!!");
                        break;
                }
                x++;
            }
        }
    }

    public void ReplaceTech1() { ReplaceTech(tech1Button.Text); }
    public void ReplaceTech2() { ReplaceTech(tech2Button.Text); }
    public void ReplaceTech3() { ReplaceTech(tech3Button.Text); }

    /// <summary>
    /// name is the label of the clicked slot. When the lookup finds no tech for it, as for a None
    /// label, nothing is turned off and the offer simply fills a free slot.
    /// </summary>
    public void ReplaceTech(string name)
    {
        // Buy the tech
        Stats.GiveResource(eResource.Money, -80f, true);

        // Remove the old tech
        CombatTech old = combatTrainingInfo.FindCombatTech(name);
        if (old != null)
        {
            old.bOn = false;
            SkullInfo.Instance.Increment(eSkull.Replace_CombatTech, false);
        }

        // Put on the new tech
        SkullInfo.Instance.Increment(eSkull.Buy_CombatTraining, false);
        Market.combatTech.bOn = true;

        // Save the new info
        Stats.Save(true, true);

        // Re-running OnEnable redraws the money and the slots and, because the offer is now on,
        // shows the refusal text.
        OnEnable();
    }
}
