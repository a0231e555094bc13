/*
 * Builds and animates the end-of-run score tally. Start computes TotalScore for campaign or
 * endless mode and queues the text in delayDisplay as pairs: a padded description, then its value.
 * Update appends one queued piece every half second of game time, alternating two tick sounds, and
 * after the last piece submits the score to the matching leaderboard and deletes the save. The end
 * buttons then appear, and FinishScore returns to the title, grants new tombstones through
 * GiveTombstone, or goes to the credits.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreScreen : MonoBehaviour 
{
	private float delay = 0.5f;
	public SpriteText Totals;
	
	
	public GameObject endButtons;
	
	public float TotalScore = 0;
	
	private bool bWon;
	
	private string playerName;
	
	public int TotalTextWidth;
	
	public AudioClip sound1;
	public AudioClip sound2;
	
	public AudioClip finalSound;
	
	private bool soundFlip;
	
	public GameObject tombstonePopup;
	public AudioClip openSound;
	public SpriteText messageText;
	
	private List<string> delayDisplay;
	private float lastTick;
	/// <summary>
	/// Index of the next delayDisplay entry for Update to append; reaching the list's count marks
	/// the tally as finished.
	/// </summary>
	private int index = 0;
	
	/// <summary>
	/// Set only when the tally finishes, so that Leaderboards can open the matching table.
	/// </summary>
	private bool bCampaign;
	private int diff;
	
	public GameObject twitterButton;
	public GameObject shareText;
	public GameObject facebookButton;
	
	// Use this for initialization
	void Start () 
	{
		endButtons.SetActive(false);
		playerName = Stats.players[0].playerName;
		
		lastTick = 0;
		
		delayDisplay = new List<string>();
		
		TotalScore = 0;	
		
		if(!Stats.Endless)
		{
			// A campaign counts as won only when landmark 20 is reached with player one alive;
			// otherwise only distance is scored.
			if(Stats.LastLandmark == 20 && Stats.players[0].condition != eCondition.Dead)
			{
				bWon = true;
			}
				
			
			int healthy = 0;
			int incapped = 0;
			int infected = 0;
			
			for(int i = 0; i < Stats.players.Length; i++)
			{
				if(Stats.players[i].condition != eCondition.Dead)
				{
					// Living infected members count as infected whatever their condition; living
					// uninfected members count only if Healthy or PassedOut.
					if(Stats.players[i].infected)
					{
						infected++;
					}
					else
					{
						switch(Stats.players[i].condition)
						{
						case eCondition.Healthy:
							healthy++;
							break;
						case eCondition.PassedOut:
							incapped++;
							break;
						}
					}
				}
			}
			
			// At 0.5 points per unit, a distance of 1234 gives Mathf.Round(617) = 617.
			TotalScore += AddPoints("Distance Traveled: " + Stats.Distance, Stats.Distance, 0.5f);
			
			if(bWon)
			{
				TotalScore += AddPoints("Healthy party members: " + healthy, healthy, 500f);
				TotalScore += AddPoints("Incapped party members: " + incapped, incapped, 400f);
				TotalScore += AddPoints("Infected party members: " + infected, infected, 300f);
				// Car health is a percentage scaled to a 500-point maximum: 80% gives 0.8 × 500 =
				// 400.
				TotalScore += AddPoints(CarTypeInfo.NameUp + " condition: " + Stats.CarHealth+"%", Stats.CarHealth/100f, 500f);
				TotalScore += AddPoints("Fuel: " + Stats.Fuel, Stats.Fuel, 4f);
				TotalScore += AddPoints("Scrap: " + Stats.Scrap, Stats.Scrap, 0.5f);
				TotalScore += AddPoints("Medkits: " + Stats.Medkit, Stats.Medkit, 2f);
				TotalScore += AddPoints("Bullets: " + Stats.Ammo, Stats.Ammo, 0.02f);
				TotalScore += AddPoints("Food: " + Stats.Food + " oz", Stats.Food, 0.04f);
				TotalScore += AddPoints("Money: $" + Stats.Money, Stats.Money, 0.2f);
				if(Stats.Baby)
				{
					TotalScore += AddPoints("Baby", 250);				
				}
				// Fewer hours score more: 200 hours gives 1000 - 200 = 800 points, and more than
				// 1000 hours subtracts points.
				TotalScore += AddPoints("Time Taken: " + Stats.TimeTaken +" hours", 1000 - Stats.TimeTaken, 1f);
			}
			
			// The difficulty multiplies everything above; a Difficulty outside 1 to 4 leaves mod
			// at 0 and zeroes the score. This local diff is separate from the diff field set in
			// Update.
			string diff = string.Empty;
			float mod = 0;
			switch(Stats.Difficulty)
			{
				case 1:
					diff = "Easy";
					mod = 1;
					break;
				case 2:
					diff = "Normal";
					mod = 2;
					break;
				case 3:
					diff = "Difficult";
					mod = 3;
					break;
				case 4:
					diff = "Suicide";
					mod = 4;
					break;
			}
			
			delayDisplay.Add("\nDifficulty rating: " + diff + FillSpaces("Difficulty rating: x" + diff, mod));
			delayDisplay.Add("x" + mod);
			
			TotalScore *= mod;
			
			delayDisplay.Add("\n\nTotal Score " + FillSpaces("Total Score ", TotalScore));
			delayDisplay.Add(TotalScore+"");
		}
		else
		{
			// Endless mode scores each of the five death distances at 0.1 points per unit.
			TotalScore += AddPoints("1st Death Distance " + Stats.EndlessDeaths[0],Stats.EndlessDeaths[0], 0.1f);
			TotalScore += AddPoints("2nd Death Distance " + Stats.EndlessDeaths[1],Stats.EndlessDeaths[1], 0.1f);
			TotalScore += AddPoints("3rd Death Distance " + Stats.EndlessDeaths[2],Stats.EndlessDeaths[2], 0.1f);
			TotalScore += AddPoints("4th Death Distance " + Stats.EndlessDeaths[3],Stats.EndlessDeaths[3], 0.1f);
			TotalScore += AddPoints("5th Death Distance " + Stats.EndlessDeaths[4],Stats.EndlessDeaths[4], 0.1f);
		
			
			delayDisplay.Add("\n\nCurrent Total: " + FillSpaces("Current Total: ", (int)TotalScore));
			delayDisplay.Add(TotalScore + "\n");
				
			int totalPos = 0;
			int totalNeg= 0;
			float pos = 0;
			float neg = 0;
			
			//add, update total score, display score, show total for modifiers with currents bonuses and such
			foreach(Modifier m in EndlessModifiers.Instance.List)
			{
				if(m.bOn && m.name != "Baby On Board")
				{
					if(m.scoreMod > 0)
					{
						pos += m.scoreMod;
					}
					else
					{
						neg += m.scoreMod;
					}
				}
			}
			Debug.Log(pos+", "+neg);
			// Both percentages apply to the total before the baby bonus: with 1000 points, pos 20
			// and neg -10, the bonus is 200 and the penalty -100.
			totalPos = (int)(TotalScore * (pos/100f));
			totalNeg = (int)(TotalScore * (neg/100f));
			if(Stats.Baby)
			{
				// The baby bonus is also a percentage of that same pre-bonus total.
				float score = EndlessModifiers.Instance.FindModifier("Baby On Board").scoreMod;
				
				TotalScore += AddPoints("Baby: +"+score+"%", (int)(TotalScore * (score/100f)));				
							
			}
			
			TotalScore += AddPoints("Modifier Bonuses: +"+pos+"%", totalPos);
			if(neg != 0)
			{
				TotalScore += AddPoints("Modifier Penalties: "+neg+"%", totalNeg);	
			}
			else
			{
				TotalScore += AddPoints("Modifier Penalties: -0%", 0);
			}
			
			// Clamps at zero so that penalties cannot make the shown total negative.
			TotalScore = Mathf.Max(0,TotalScore);			
							
			delayDisplay.Add("\n\nCurrent Total: " + FillSpaces("Current Total: ", (int)TotalScore));
			delayDisplay.Add((TotalScore)+"");
	
			// Each hour taken costs 5 points, so 30 hours subtracts 150, and the result is again
			// floored at zero.
			int hourPenalty = (Stats.TimeTaken*5);
			
			delayDisplay.Add("\nHours Taken: " + Stats.TimeTaken + FillSpaces("Hours Taken: /"+Stats.TimeTaken, hourPenalty));
			delayDisplay.Add("-" + hourPenalty);
			
			TotalScore = (int)(TotalScore - hourPenalty);
			
			TotalScore = Mathf.Max(0,TotalScore);			

			
			delayDisplay.Add("\n\nTotal Score " + FillSpaces("Total Score ", TotalScore));
			delayDisplay.Add(TotalScore+"");
		}
	}	
	
	/// <summary>
	/// Queues a fixed point value as a padded description plus the value, and returns the value for
	/// the caller to add.
	/// </summary>
	private float AddPoints(string Description, float Points)
	{
		delayDisplay.Add("\n"+Description + FillSpaces(Description, Points));
		delayDisplay.Add(Points+"");
		
		return Points;
	}
	
	private float AddPoints(string Description, float Quantity, float PointsPerItem)
	{
		// Rounds the product before both showing and returning it, so 7 items at 0.04 gives
		// Mathf.Round(0.28) = 0.
		float points = Mathf.Round(Quantity * PointsPerItem);
		delayDisplay.Add("\n"+Description+ FillSpaces(Description, points));
		delayDisplay.Add(points+"");
		
		return points;
	}
	
	/// <summary>
	/// Returns enough spaces to right-align the value within TotalTextWidth characters, reserving
	/// one character beyond the value's text. With width 40, "Fuel: 10" (8 characters) and 40
	/// points (2 characters + 1), it returns 29 spaces; a negative count yields an empty string.
	/// </summary>
	private string FillSpaces(string Description, float Points)
	{
		int descLen = Description.Length;
		int valueLen = Points.ToString().Length + 1;
		
		int emptySpaces = TotalTextWidth - descLen - valueLen;
				
		string spaces = string.Empty;
		
		for(int i = 0; i < emptySpaces; i++)
		{
			spaces += " ";
		}
		
		return spaces;
	}

	private static void OnLeaderboardSubmitSuccess(IPlatformLeaderboardEntry entry)
	{
		if (entry != null)
		{
			Debug.Log("Score submitted: "+entry.Rank+", "+entry.Score);
		}
		else
		{
			Debug.Log("Leaderboard entry info returned was null but submission was a success");
		}
	}	

	private static void OnLeaderboardSubmitFailure(string failureString)
	{
		Debug.Log ("Submit score failed: " + failureString);
	}	
	
	/// <summary>
	/// Records the score in the local high-score lists for the named leaderboard. If the name is
	/// one of the five known ones, it also submits the score to the platform leaderboard as a
	/// coroutine on CoreStuff.Instance; unknown names are only logged.
	/// </summary>
	public static void SetHighScore (string leaderboard, string name, int score)
	{
		bool validLeaderboard = true;

		switch(leaderboard)
		{
			case "CampaignEasy":
				Stats.NewHighScore(name, score, ref Stats.EasyNames, ref Stats.EasyScores);
				break;
			case "CampaignMedium":
				Stats.NewHighScore(name, score, ref Stats.NormalNames, ref Stats.NormalScores);
				break;
			case "CampaignHard":
				Stats.NewHighScore(name, score, ref Stats.HardNames, ref Stats.HardScores);
				break;
			case "CampaignSuicide":
				Stats.NewHighScore(name, score, ref Stats.SuicideNames, ref Stats.SuicideScores);
				break;
			case "EndlessScore":
				Stats.NewHighScore(name, score, ref Stats.EndlessHighNames, ref Stats.EndlessHighScores);
				break;
			default:
				Debug.Log("Invalid leaderboard name: " + leaderboard);
				validLeaderboard = false;
				break;
		}
		
		if(validLeaderboard)
		{
			Debug.Log ("posting to leaderboard " + leaderboard + ", score: " + score);
	 
			//Post the score
			CoreStuff.Instance.StartCoroutine(Platform.SubmitScore (leaderboard, score, OnLeaderboardSubmitSuccess, OnLeaderboardSubmitFailure));
		}		
	}	
	
	
	
	// Update is called once per frame
	void Update () 
	{
		// lastTick starts at 0, so the first entry appears once game time passes half a second.
		if(index < delayDisplay.Count)
		{
			if(lastTick + delay < GameManager.GameTime)
			{
				Totals.Text += delayDisplay[index];
			
				index++;
				
				lastTick = GameManager.GameTime;
				
				if(index ==  delayDisplay.Count)
				{
					//done
					AudioManager.Instance.PlaySoundEffect(finalSound);
				
					if(!Stats.Endless)
					{
						switch(Stats.Difficulty)
						{
							case 1:
								SetHighScore("CampaignEasy", Stats.players[0].playerName, (int)TotalScore);
								break;
							case 2:
								SetHighScore("CampaignMedium", Stats.players[0].playerName, (int)TotalScore);
								break;
							case 3:
								SetHighScore("CampaignHard", Stats.players[0].playerName, (int)TotalScore);
								break;
							case 4:
								SetHighScore("CampaignSuicide", Stats.players[0].playerName, (int)TotalScore);
								break;
						}
					}
					else
					{
						SetHighScore("EndlessScore", Stats.players[0].playerName, (int)TotalScore);
					}
					

					// Copied before Stats.ClearSaveGame runs, so that Leaderboards uses this run's
					// values.
					diff = Stats.Difficulty;
					bCampaign = !Stats.Endless;
					Stats.ClearSaveGame(false);
					//don'tlet the player continue a game that's already over
					Stats.DeleteSave(Stats.CurrentSaveSlot);
					WelmeRa.SaveSystem.Flush(true);	//flush the delete
					
				}
				else
				{
					if(soundFlip)
					{
						AudioManager.Instance.PlaySoundEffect(sound2);
						soundFlip = false;
					}
					else
					{
						AudioManager.Instance.PlaySoundEffect(sound1);
						soundFlip = true;
					}
				}
			}
		}
		else
		{
			if(!endButtons.activeInHierarchy)
			{
				// Runs only once, since the buttons then stay active. The Facebook button is
				// always hidden, and the Twitter button is moved to x = 0.
				endButtons.SetActiveRecursively(true);
			
				facebookButton.SetActiveRecursively(false);
				twitterButton.SetActive(Platform.HasTwitter() && Stats.Twitter);
				shareText.SetActive(Platform.HasTwitter() && Stats.Twitter);
				twitterButton.transform.localPosition = new Vector3(0, twitterButton.transform.localPosition.y, twitterButton.transform.localPosition.z);
			}
		}
	}
	
	public void FinishScore()
	{
		// Any run that was not won, including every endless run, starts over at the title. A won
		// campaign goes to the credits, unless new tombstones are shown, in which case FinishPopup
		// moves on later.
		if(!bWon)
		{
			GameManager.StartOver();
			
			GameManager.Transition("Title");	
		}
		else
		{
			if(!GiveTombstone())
			{
				GameManager.Transition("Credits");		
			}
		}
	}
	
	public void Leaderboards()
	{
		HighScore.Instance.gameObject.SetActive(true);
		Stats.LoadHighScores();
		Debug.Log(diff);
		
		if(bCampaign)
		{
			// Any difficulty other than 1 to 3 opens the suicide table.
			switch(diff)
			{
				case 1:
					HighScore.Instance.Easy();		
					break;
				case 2:
					HighScore.Instance.Medium();
					break;
				case 3:
					HighScore.Instance.Hard();
					break;
				default:
					HighScore.Instance.Suicide();
					break;
			}
				
		}
		else
		{
			HighScore.Instance.Endless();		
		}
	}
	
	public string SocialString()
	{
		if(Stats.Endless)
		{
			return playerName + " made it "+  Stats.Distance + " miles with a score of "+ TotalScore + " in endless mode.";
		}
		else
		{
			if(!bWon)
			{
				return playerName+ " just died on their way to Safe Haven with a score of " + TotalScore + ".";
			}
			else
			{
				return playerName +" survived the zombie apocalypse and made it to Safe Haven with a score of " + TotalScore + ".";
			}
		}
	}
	
	public void Twitter()
	{
		string tweet = SocialString() + " #OrganTrail";
        Application.OpenURL(CoreStuff.TwitterBaseURL + System.Uri.EscapeDataString(tweet));
	}
	
	public void Facebook()
	{
		FacebookInterface.PostOnWall("Survive the zombie apocalypse on your phone", SocialString());
	}
	
	public bool GiveTombstone()
	{
		
		int unlockedCount = 0;
		for(int i = 0; i < Stats.Tombstones.Length; i++)
		{
			if(Stats.Tombstones[i])
			{
				unlockedCount++;
			}
		}
		
		// Number of epitaphs still locked. At most 50 are unlocked per call, and with none left no
		// popup is shown.
		int maxLock = (Epitaphs.Instance.Epitaph.Count - unlockedCount);
		
		int unlockTotal = Mathf.Min(50, maxLock);
		
		if(maxLock == 0)
		{
			return false;
		}
		AudioManager.Instance.PlaySoundEffect(openSound);
	
		tombstonePopup.SetActiveRecursively(true);
		
		messageText.Text = "You've unlocked "+unlockTotal+" additional tombstones.";
		
		int randomSearch = 0;
		for(int i = 0; i < unlockTotal; i++)
		{
			// While more than 20% of epitaphs were locked at the start of the call, picks random
			// indices until a locked one turns up; otherwise scans upward from just past the last
			// one found. For example, with 100 epitaphs and 30 locked, 30 > 20, so all 30 are
			// picked at random.
			if(maxLock > (Epitaphs.Instance.Epitaph.Count * 0.2f))
			{								
				bool unlock = true;
			
				while(unlock)
				{
					int rand = Random.Range(0, Epitaphs.Instance.Epitaph.Count);
				
					if(!Stats.Tombstones[rand])
					{
						Stats.Tombstones[rand] = true;
						unlock = false;
					}
				}
			}
			else
			{
				bool unlock = true;
				while(unlock)
				{
					if(!Stats.Tombstones[randomSearch])
					{
						Stats.Tombstones[randomSearch] = true;
						unlock = false;	
					}				
					
					randomSearch++;
				}
			}
		}
		
		Stats.SaveTombstones(true);

		return true;
	}
	
	public void FinishPopup()
	{
		GameManager.Transition("Credits");
	
	}
}
