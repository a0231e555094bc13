/*
 * Lets the player pick a party member by name and launches the put-down combat against them, with
 * one button method for each player slot.
 */
using UnityEngine;

public class KillPanel : MonoBehaviour
{
	public HealthBars health;
	public GameObject menuPanel;
	public BTButton[] button;

	protected void OnDestroy()
	{
		health = null;
		menuPanel = null;
		button = null;
	}

	void OnEnable()
	{
		UpdateDisplay();
	}
	
	public void UpdateDisplay()
	{
		for (int x = 0; x < button.Length; x++)
		{
			button[x].Text = Stats.players[x].playerName;
			// A dead player's button is disabled, and nothing here turns it back on.
			if (Stats.players[x].condition == eCondition.Dead)
				button[x].controlIsEnabled = false;
		}
		
		health.UpdateHealthDisplay();
	}
	
	public void Button1()
	{
		KillScreen(0);
	}
	
	public void Button2()
	{
		KillScreen(1);
	}
	
	public void Button3()
	{
		KillScreen(2);
	}
	
	public void Button4()
	{
		KillScreen(3);
	}
	
	public void Button5()
	{
		KillScreen(4);
	}
	
	public void KillScreen(int i)
	{
		// The target is set before LaunchCombat is called.
		GameManager.TargetPlayer = Stats.players[i];
		Stats.LaunchCombat(Stats.CombatTemplate.PutDownTemplate());
	}
}
