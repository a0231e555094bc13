/*
 * Fills a travel status readout from Stats and GPS: fuel, food, zombie activity for the current
 * hour, miles to the next landmark and miles traveled, plus an endless score line. ZombieActivity
 * maps the hour to a band. EndlessScore sums per-player distances, applies modifier percentages
 * and subtracts a time penalty.
 */
using UnityEngine;

public class StatDisplay : MonoBehaviour 
{
	public SpriteText numText;
	public SpriteText statText;
	
	void OnDestroy()
	{
		numText = null;
		statText = null;
	}
	
	void OnEnable()
	{		
		if(Stats.players[0] != null)
		{
			UpdateStatDisplay();
		}
	}
	
	public void UpdateStatDisplay()
	{		
    	if(GPS.Instance != null)
		{	
			// Zero fuel or food gets a muted tint; the black colour after each number resets the
			// unit text.
			numText.Text = (Stats.Fuel == 0 ? new Color(126.0f/255.0f, 57.0f/255.0f, 82.0f/255.0f) : Color.black) + Stats.Fuel.ToString() 
				+ Color.black +" cans\n" 
				+ (Stats.Food == 0 ? new Color(126.0f/255.0f, 57.0f/255.0f, 82.0f/255.0f) : Color.black) + Stats.Food.ToString()
				+ Color.black + " oz\n"
				+ ZombieActivity() + "\n"
				+ GPS.Instance.DistanceToLandmark() + " miles\n"
				+ Stats.Distance + " miles";
			
			
			if ( Stats.Endless )
			{
				numText.Text += "\n" + EndlessScore();
			}
			
			if( statText != null )
			{
				statText.Text = "Fuel:\nFood:\nZombie Activity:\nNext Landmark:\nMiles Traveled:";
				
				if ( Stats.Endless )
				{
					statText.Text += "\nEndless Score:";
				}
			}
		}
	}
	
	public string ZombieActivity()
	{
		// Hour bands: 22–2 Deadly, 3–6 and 18–21 High, 7–9 and 15–17 Medium, 10–14 Low.
		if ( (Stats.Time >= 22) || (Stats.Time <= 2) )
		{
			return "Deadly";
		}
		else if ( ((Stats.Time >= 3) && (Stats.Time <= 6)) || ((Stats.Time >= 18) && (Stats.Time <= 21)) )
		{
			return "High";
		}
		else if ( ((Stats.Time >= 7) && (Stats.Time <= 9)) || ((Stats.Time >= 15) && (Stats.Time <= 17)) )
		{
			return "Medium";
		}
		return "Low";
	}
	
	public int EndlessScore()
	{
		int score = 0;
		
		for (int i = 0; i < 5; i++)
		{
			// Each of five slots adds a tenth of its distance, truncated per player.
			score += (int)(GetEndlessPlayerDistance(i) * 0.1f);
		}
		
		// Apply Modifiers
		
		int plus = 0;
		int minus = 0;
		
		float pMod = 0;
		float mMod = 0;
		
		foreach (Modifier mod in EndlessModifiers.Instance.List)
		{
			if (mod.bOn && mod.name != "Baby On Board")
			{
				if (mod.scoreMod > 0)
				{
					pMod += mod.scoreMod;
				}
				else
				{
					mMod += mod.scoreMod;
				}
			}
		}
		
		// Percentages apply to the base score. Base 100 with +20 and -10 gives plus 20 and minus
		// -10; with TimeTaken 4 the result is 100+20-10-20 = 90.
		plus = (int)(score * (pMod / 100.0f));
		minus = (int)(score * (mMod / 100.0f));
		
		// Baby Modifier Script
		
		if (Stats.Baby)
		{
			// Baby On Board is skipped in the loop above and added here to the base score when
			// Stats.Baby is set.
			float bmod = EndlessModifiers.Instance.FindModifier("Baby On Board").scoreMod;
			
			score += (int)(score * (bmod / 100.0f));
		}
		
		score += plus;
		score += minus;
		
		// Time deduction
		
		score -= Stats.TimeTaken * 5;
		
		score = (int)(Mathf.Max (0f, score));
		
		return score;
	}
	
	public int GetEndlessPlayerDistance(int i)
	{
		// Living players count the shared Stats.Distance, dead ones their entry in
		// Stats.EndlessDeaths.
		if (Stats.players[i].condition != eCondition.Dead)
		{
			return Stats.Distance;
		}
		else
		{
			return Stats.EndlessDeaths[i];
		}
	}
}
