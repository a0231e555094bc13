/*
 * Runs the medkit panel. Each time it is enabled, it rewrites the explanation with the medkit
 * count and enables one button per party member who can be treated. Pressing a button spends a
 * medkit on that member. A passed-out member is healed by launching a combat built from the heal
 * template with that member as the target, while anyone else gets the fixed heal directly and the
 * panel refreshes.
 */
using UnityEngine;

public class MedkitPanel : MonoBehaviour
{
    public SpriteText message;
    public HealthBars health;
    public BTButton[] button;   
    
    /// <summary>
    /// Applied as +30 health and -30 radiation in a single use.
    /// </summary>
    private int _medkitHeal = 30;

    private void OnEnable ()
    {
        UpdateDisplay ();
    }

    public void UpdateDisplay ()
    {
        string mess = string.Empty;
        if (Stats.Medkit > 0)
        {
            mess = "\nApply a medkit to whom?";
        }
        message.Text = "You can apply medkits to wounded party members to restore health. Using a medkit will NOT cure bitten members of their infection. You have " + Stats.Medkit + " medkits remaining." + mess;

        for (int i = 0; i < button.Length; i++)
        {
            button[i].Text = Stats.players[i].playerName;
            // A button is off when its member is dead, at full health (100), or when no medkits
            // remain. The loop indexes Stats.players by button position, so players needs at least
            // as many entries as there are buttons.
            if (Stats.players[i].condition == eCondition.Dead || Stats.players[i].health == 100 || Stats.Medkit == 0)
            {
                button[i].controlIsEnabled = false;
            }
            else
            {
                button[i].controlIsEnabled = true;
            }
        }
    }

    /// <summary>
    /// Button1 to Button5 map to party slots 0 to 4.
    /// </summary>
    public void Button1()
    {
        UseMedkit(0);
    }

    public void Button2()
    {
        UseMedkit(1);
    }

    public void Button3()
    {
        UseMedkit(2);
    }

    public void Button4()
    {
        UseMedkit(3);
    }

    public void Button5()
    {
        UseMedkit(4);
    }

    public void UseMedkit(int i)
    {
        // The medkit is spent before the branch, in both cases. This method does not check the
        // count itself, relying on UpdateDisplay having disabled the buttons when it is zero.
        Stats.Medkit--;
        if (Stats.players[i].condition == eCondition.PassedOut)
        {
            GameManager.TargetPlayer = Stats.players[i];
            // This branch changes no health here and does not refresh the panel.
            Stats.LaunchCombat(Stats.CombatTemplate.HealTemplate());
        }
        else
        {
            Stats.players[i].ChangeHealth(_medkitHeal);
            Stats.players[i].ChangeRadiation(-_medkitHeal);
            health.UpdateHealthDisplay();
            UpdateDisplay();
            CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_Medic);
        }
    }
}
