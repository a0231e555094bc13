/*
 * Displays the player's three equipped combat techniques and draws the player character with an
 * overlay sprite for each technique that is on. UpdateTechSlots fills and enables one button per
 * equipped tech, and the info handlers look up a tech by its button text to show its description.
 * UpdateDisplay redraws the character from Stats.SkinType and the CombatTraining list. It runs on
 * enable and again every frame from Update, so changes to the skin or the techs appear without the
 * panel being re-enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombatTrainingPanel : MonoBehaviour
{
    public GameObject infoWindow;
    public SpriteText currentName, currentDesc;

    public BTButton tech1Button;
    public BTButton tech2Button;
    public BTButton tech3Button;

    public PackedSprite player;
    public GameObject maleBars, femaleBars;

    public PackedSprite techAction;
    public PackedSprite techFastMove;
    public PackedSprite techMedkit;
    public PackedSprite techArmor;
    public PackedSprite techMoney;
    public PackedSprite techFastReload;
    public PackedSprite techCarryPlus;
    public PackedSprite techFastBullet;
    public PackedSprite corgi;

    /// <summary>
    /// Set from CombatTraining.Instance in Awake; every method here reads the tech list through it.
    /// </summary>
    CombatTraining combatTrainingInfo;

    void OnDestroy()
    {
        infoWindow = null;
        currentName = null;
        currentDesc = null;
        tech1Button = null;
        tech2Button = null;
        tech3Button = null;
        combatTrainingInfo = null;
    }
    void OnEnable()
    {
        // The info window is closed on each visit, so it opens only after a slot is tapped.
        infoWindow.SetActive(false);
        UpdateTechSlots();
        UpdateDisplay();
    }

    void Update()
    {
        UpdateDisplay(); // Auto-update character depending on inventory
    }

    void Awake()
    {
        combatTrainingInfo = CombatTraining.Instance;
        infoWindow.SetActive(false);
    }

    public void UpdateTechSlots()
    {
        // Set all as "None" and disabled
        tech1Button.controlIsEnabled = false;
        tech2Button.controlIsEnabled = false;
        tech3Button.controlIsEnabled = false;

        tech1Button.Text = "None";
        tech2Button.Text = "None";
        tech3Button.Text = "None";

        // UPDATE THE EQUIPPED COMBAT TECHS
        int x = 0;
        // Techs with bOn fill slots 1 to 3 in list order, and only those slots are enabled, so the
        // info handler of an empty slot is not reached. A fourth equipped tech logs an error, and
        // any beyond that are ignored.
        foreach (CombatTech l in combatTrainingInfo.List)
        {
            if (l.bOn)
            {
                switch (x)
                {
                    case 0:
                        tech1Button.Text = l.name;
                        tech1Button.controlIsEnabled = true;
                        break;
                    case 1:
                        tech2Button.Text = l.name;
                        tech2Button.controlIsEnabled = true;
                        break;
                    case 2:
                        tech3Button.Text = l.name;
                        tech3Button.controlIsEnabled = true;
                        break;
                    case 3:
                        Debug.LogError("More than 3 Combat Techs are equipped!!!");
                        break;
                }
                x++;
            }
        }
    }

    // Auto-update character depending on inventory
    public void UpdateDisplay()
    {
        player.gameObject.SetActive(true);
        // The character animation is indexed by the skin enum cast to int. Most overlays below use
        // the same value as their frame so that they match the skin.
        player.DoAnim((int)Stats.SkinType);

        maleBars.SetActive(false);
        femaleBars.SetActive(false);

        // The bars are shown only for the four nude skins, male or female; every other skin hides
        // both.
        if (Stats.SkinType == eSkin.BlackMaleNude || Stats.SkinType == eSkin.WhiteMaleNude)
        {
            maleBars.SetActive(true);
        }
        else if (Stats.SkinType == eSkin.BlackFemaleNude || Stats.SkinType == eSkin.WhiteFemaleNude)
        {
            femaleBars.SetActive(true);
        }

        // Go through the combat techs and show them
        foreach (CombatTech l in combatTrainingInfo.List)
        {
            // Each overlay is tied to a fixed list position and compared by reference: index 0
            // carry plus, 1 fast reload, 2 fast move, 3 medkit, 4 armor, 5 fast bullet, 6 money, 7
            // action. The list must hold at least eight entries, since index 7 is read on every
            // pass.
            if (l == combatTrainingInfo.List[7])
            {
                if (l.bOn)
                {
                    techAction.gameObject.SetActive(true);
                    techAction.DoAnim(0);
                    techAction.SetCurFrame((int)Stats.SkinType);
                }
                else
                {
                    techAction.gameObject.SetActive(false);
                }
            }
            if (l == combatTrainingInfo.List[2])
            {
                if (l.bOn)
                {
                    techFastMove.gameObject.SetActive(true);
                    techFastMove.DoAnim(0);
                    techFastMove.SetCurFrame((int)Stats.SkinType);
                }
                else
                {
                    techFastMove.gameObject.SetActive(false);
                }
            }
            if (l == combatTrainingInfo.List[3])
            {
                if (l.bOn)
                {
                    techMedkit.gameObject.SetActive(true);
                    techMedkit.DoAnim(0);
                    techMedkit.SetCurFrame((int)Stats.SkinType);
                }
                else
                {
                    techMedkit.gameObject.SetActive(false);
                }
            }
            if (l == combatTrainingInfo.List[4])
            {
                if (l.bOn)
                {
                    techArmor.gameObject.SetActive(true);
                    techArmor.DoAnim(0);
                    techArmor.SetCurFrame((int)Stats.SkinType);
                }
                else
                {
                    techArmor.gameObject.SetActive(false);
                }
            }
            if (l == combatTrainingInfo.List[6])
            {
                // The money and fast reload overlays play animation 0 without being given a skin
                // frame.
                if (l.bOn)
                {
                    techMoney.gameObject.SetActive(true);
                    techMoney.DoAnim(0);
                }
                else
                {
                    techMoney.gameObject.SetActive(false);
                }
            }
            if (l == combatTrainingInfo.List[1])
            {
                if (l.bOn)
                {
                    techFastReload.gameObject.SetActive(true);
                    techFastReload.DoAnim(0);
                }
                else
                {
                    techFastReload.gameObject.SetActive(false);
                }
            }
            if (l == combatTrainingInfo.List[0])
            {
                if (l.bOn)
                {
                    techCarryPlus.gameObject.SetActive(true);
                    techCarryPlus.DoAnim(0);
                    techCarryPlus.SetCurFrame((int)Stats.SkinType);
                }
                else
                {
                    techCarryPlus.gameObject.SetActive(false);
                }
            }
            if (l == combatTrainingInfo.List[5])
            {
                if (l.bOn)
                {
                    techFastBullet.gameObject.SetActive(true);
                    techFastBullet.DoAnim(0);
                    techFastBullet.SetCurFrame((int)Stats.SkinType);
                }
                else
                {
                    techFastBullet.gameObject.SetActive(false);
                }
            }
        }

        // corgi is optional; when it is assigned, it is shown only on platforms that report local
        // multiplayer support.
        if (corgi)
        {
            corgi.gameObject.SetActive(Platform.SupportsLocalMultiplayer());
        }
    }

    /// <summary>
    /// The handlers look up the tech by the slot's label, which UpdateTechSlots set to the tech's
    /// name.
    /// </summary>
    public void InfoTech1()
    {
        DisplayPartInfo(tech1Button.Text);
    }
    public void InfoTech2()
    {
        DisplayPartInfo(tech2Button.Text);
    }
    public void InfoTech3()
    {
        DisplayPartInfo(tech3Button.Text);
    }

    public void DisplayPartInfo(string name)
    {
        CombatTech part = combatTrainingInfo.FindCombatTech(name);
        // An unknown name hides the window rather than leaving the previous description up.
        if (part != null)
        {
            infoWindow.SetActive(true);

            currentName.Text = part.name;
            currentDesc.Text = part.description;
        }
        else
        {
            infoWindow.SetActive(false);
        }
    }
}
