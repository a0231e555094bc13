/*
 * Tracks a progress counter for each achievement, saves all counters as one semicolon-terminated
 * list of integers under the "AchievementsOffline" stats key, and reports unlocks and progress to
 * Platform. The constructor turns the fixed definition list into a lookup by name.
 * InitializeProgress must run before any progress call, since achievementProgress starts empty and
 * its indexer would throw. UpdateProgress and UpdateAchievementWithNetDataPercent change counters
 * and rewrite the whole saved string through ConstructAchievementString, while the static helpers
 * convert between that format and a name-to-count dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementSystem
{
	/// <summary>
	/// Sentinel that GetAchievementData returns for names it cannot find; callers detect it with !=
	/// against this field, which compares only achievement and unlockValue, so ACH_Max with -1 is
	/// what marks it.
	/// </summary>
	private readonly OrganTrailAchievement ERROR = new OrganTrailAchievement
	{
		achievement = AchievementManager.EAchievementNames.ACH_Max,
		unlockValue = -1
	};

	/// <summary>
	/// unlockValue is the counter value at which UpdateProgress unlocks the achievement, so
	/// ACH_GraveRobber needs 30 increments and entries with 1 unlock on the first. Names must be
	/// distinct, because the constructor uses Dictionary.Add, which throws on a duplicate key.
	/// </summary>
	private readonly List<OrganTrailAchievement> achievementList = new List<OrganTrailAchievement>
	{
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_GraveRobber,
			unlockValue = 30
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_Zombicide,
			unlockValue = 500
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_TrueSurvivor,
			unlockValue = 1
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_Overstocked,
			unlockValue = 1
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_ThisCarsLemon,
			unlockValue = 1
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_ICantDoIt,
			unlockValue = 1
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_IKnowAGuy,
			unlockValue = 1
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_ChuckNorris,
			unlockValue = 1
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_PimpYourCar,
			unlockValue = 1
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_BigBoss,
			unlockValue = 1
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_Slueth,
			unlockValue = 20
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_MakeTheCall,
			unlockValue = 1
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_Medic,
			unlockValue = 50
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_SilverBullet,
			unlockValue = 25
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_DonBillAndPaul,
			unlockValue = 1
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_ZombieChewToy,
			unlockValue = 20
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_Fording,
			unlockValue = 1
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_FatCat,
			unlockValue = 1
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_DejaVu,
			unlockValue = 1
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_TakeNoPrisoners,
			unlockValue = 1
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_ThereCanBeOnlyOne,
			unlockValue = 1
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_TraderJoses,
			unlockValue = 1
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_NightLivingDev,
			unlockValue = 1
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_Penniless,
			unlockValue = 1
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_LifeOtherSide,
			unlockValue = 1
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_ScavengerPro,
			unlockValue = 1
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_Marathon,
			unlockValue = 5
		},
		new OrganTrailAchievement
		{
			achievement = AchievementManager.EAchievementNames.ACH_TheLoner,
			unlockValue = 1
		}
	};

	/// <summary>
	/// Values are structs, so a changed copy must be stored back, as SetPlatformDataForAchievement
	/// does.
	/// </summary>
	private Dictionary<AchievementManager.EAchievementNames, OrganTrailAchievement> achievements;

	/// <summary>
	/// Filled by InitializeProgress for every index below NumAchievements; empty before that call.
	/// </summary>
	private Dictionary<AchievementManager.EAchievementNames, int> achievementProgress;

	public AchievementSystem()
	{
		this.achievements = new Dictionary<AchievementManager.EAchievementNames, OrganTrailAchievement>();
		this.achievementProgress = new Dictionary<AchievementManager.EAchievementNames, int>();
		this.achievements.Clear();
		for (int i = 0; i < this.achievementList.Count; i++)
		{
			OrganTrailAchievement organTrailAchievement = this.achievementList[i];
			this.achievements.Add(organTrailAchievement.achievement, organTrailAchievement);
		}
	}

	/// <summary>
	/// Loads saved counters, first writing an all-zero string when nothing is stored; the call with
	/// false is used as a read into value and the call with true as a write.
	/// </summary>
	public void InitializeProgress()
	{
		string value = string.Empty;
		Stats.SerializeString("AchievementsOffline", ref value, false);
		if (string.IsNullOrEmpty(value))
		{
			// The string stores one entry per achievement; the loops below cast the indices to
			// names.
			for (int i = 0; i < (int)AchievementManager.EAchievementNames.NumAchievements; i++)
			{
				AchievementManager.EAchievementNames key = (AchievementManager.EAchievementNames)i;
				this.achievementProgress[key] = 0;
				value = value + this.achievementProgress[key] + ";";
			}
			Stats.SerializeString("AchievementsOffline", ref value, true);
		}
		string[] entries = value.Split(new char[]
		{
			';'
		});
		// Every index below NumAchievements gets a value: unparsable entries and entries missing
		// from a short string become 0 with an error log, and extra entries past the count are
		// ignored.
		for (int i = 0; i < (int)AchievementManager.EAchievementNames.NumAchievements; i++)
		{
			AchievementManager.EAchievementNames key = (AchievementManager.EAchievementNames)i;
			// The saved string ends with ';', so Split leaves an empty last element and only the
			// first Length - 1 parts count; "3;0;" splits into "3", "0" and "", giving counters 3
			// and 0.
			if (i < entries.Length - 1)
			{
				int savedProgress;
				if (int.TryParse(entries[i], out savedProgress))
				{
					this.achievementProgress[key] = savedProgress;
				}
				else
				{
					this.achievementProgress[key] = 0;
					Debug.LogError(string.Concat(new object[]
					{
						"Achievement string has bad data! ",
						key,
						" value ",
						entries[i]
					}));
				}
			}
			else
			{
				this.achievementProgress[key] = 0;
				Debug.LogError("Achievement string is shorter then the list of achievements!");
			}
		}
	}

	/// <summary>
	/// Rebuilds a count table by position, casting each index to a name; unlike InitializeProgress
	/// it skips unparsable entries, leaving their keys absent, and does not stop at
	/// NumAchievements.
	/// </summary>
	public static Dictionary<AchievementManager.EAchievementNames, int> DeserializeAchievements(string achievementStr)
	{
		Dictionary<AchievementManager.EAchievementNames, int> dictionary = new Dictionary<AchievementManager.EAchievementNames, int>();
		string[] entries = achievementStr.Split(new char[]
		{
			';'
		});
		for (int i = 0; i < entries.Length - 1; i++)
		{
			AchievementManager.EAchievementNames key = (AchievementManager.EAchievementNames)i;
			int value;
			if (int.TryParse(entries[i], out value))
			{
				dictionary.Add(key, value);
			}
		}
		return dictionary;
	}

	/// <summary>
	/// The table must hold every achievement's key, or the indexer throws KeyNotFoundException.
	/// </summary>
	public static string SerializeAchievementData(Dictionary<AchievementManager.EAchievementNames, int> achievementTable)
	{
		// Every count is followed by ';', the last one included, matching the Length - 1 bound the
		// readers use; counts 3 and 0 give "3;0;".
		string serialized = string.Empty;
		for (int i = 0; i < (int)AchievementManager.EAchievementNames.NumAchievements; i++)
		{
			AchievementManager.EAchievementNames key = (AchievementManager.EAchievementNames)i;
			serialized = serialized + achievementTable[key].ToString() + ";";
		}
		return serialized;
	}

	/// <summary>
	/// Same format as SerializeAchievementData, built from this instance's counters and rebuilt in
	/// full before every save.
	/// </summary>
	private string ConstructAchievementString()
	{
		string serialized = string.Empty;
		for (int i = 0; i < (int)AchievementManager.EAchievementNames.NumAchievements; i++)
		{
			AchievementManager.EAchievementNames key = (AchievementManager.EAchievementNames)i;
			int progress = this.achievementProgress[key];
			serialized = serialized + progress.ToString() + ";";
		}
		return serialized;
	}

	public OrganTrailAchievement GetAchievementData(AchievementManager.EAchievementNames name)
	{
		// Both tests are needed: a name below NumAchievements may still be absent from
		// achievementList. The struct is returned by value, so editing the result leaves the table
		// unchanged.
		if (name < AchievementManager.EAchievementNames.NumAchievements && this.achievements.ContainsKey(name))
		{
			return this.achievements[name];
		}
		return this.ERROR;
	}

	public void SetPlatformDataForAchievement(AchievementManager.EAchievementNames achievement, object data)
	{
		// Throws KeyNotFoundException for a name not in achievementList; the edited copy is
		// written back below because the value is a struct.
		OrganTrailAchievement value = this.achievements[achievement];
		value.platformData = data;
		this.achievements[achievement] = value;
	}

	public AchievementManager.EAchievementNames GetAchievementNameForPlatformID(object PlatformDecoratedAchievementID)
	{
		// Linear search through Platform.DecoratedAchievementsAreEqual; ACH_Max is the not-found
		// marker that UpdateAchievementWithNetDataPercent tests for.
		foreach (KeyValuePair<AchievementManager.EAchievementNames, OrganTrailAchievement> kvp in this.achievements)
		{
			if (Platform.DecoratedAchievementsAreEqual(PlatformDecoratedAchievementID, kvp.Value.platformData))
			{
				return kvp.Value.achievement;
			}
		}
		return AchievementManager.EAchievementNames.ACH_Max;
	}

	public void UpdateAchievementWithNetDataPercent(object PlatformDecoratedAchievementID, float PercentCompleted)
	{
		AchievementManager.EAchievementNames achievementNameForPlatformID = this.GetAchievementNameForPlatformID(PlatformDecoratedAchievementID);
		if (achievementNameForPlatformID != AchievementManager.EAchievementNames.ACH_Max)
		{
			OrganTrailAchievement achievementData = this.GetAchievementData(achievementNameForPlatformID);
			int progress = this.GetProgress(achievementData.achievement);
			// The platform fraction is compared with progress / unlockValue: if the platform is
			// ahead the local counter is raised and saved, if behind the local value is pushed to
			// the platform, and if equal nothing happens. For unlockValue 30 and local 12 (0.4), a
			// reported 0.55 sets the counter to (int)16.5 = 16.
			float localPercent = (float)progress / (float)achievementData.unlockValue;
			if (PercentCompleted > localPercent)
			{
				this.achievementProgress[achievementNameForPlatformID] = (int)(PercentCompleted * (float)achievementData.unlockValue);
				string value = this.ConstructAchievementString();
				Stats.SerializeString("AchievementsOffline", ref value, true);
				return;
			}
			if (PercentCompleted < localPercent)
			{
				Platform.UpdateAchievementProgress(achievementData, progress);
			}
		}
	}

	/// <summary>
	/// Adds one step while below unlockValue and unlocks on the step that reaches it, so the unlock
	/// call is made once; at or above the threshold nothing changes or is saved, and names without
	/// data log an error.
	/// </summary>
	public void UpdateProgress(AchievementManager.EAchievementNames achievement)
	{
		OrganTrailAchievement achievementData = this.GetAchievementData(achievement);
		if (achievementData != this.ERROR)
		{
			int progress = this.achievementProgress[achievement];
			if (progress < achievementData.unlockValue)
			{
				progress++;
				if (progress >= achievementData.unlockValue)
				{
					Platform.UnlockAchievement(achievementData);
				}
				this.achievementProgress[achievement] = progress;
				string value = this.ConstructAchievementString();
				Stats.SerializeString("AchievementsOffline", ref value, true);
				return;
			}
		}
		else
		{
			Debug.LogError("Error calling UpdateProgress on achievement: " + achievement);
		}
	}

	public void ResetProgress(AchievementManager.EAchievementNames achievement)
	{
		OrganTrailAchievement achievementData = this.GetAchievementData(achievement);
		if (achievementData != this.ERROR)
		{
			// Only the in-memory counter is zeroed; it reaches storage with the next save from
			// UpdateProgress or UpdateAchievementWithNetDataPercent, and the platform is not told.
			this.achievementProgress[achievement] = 0;
			Debug.Log("Progress reset for " + achievement + ": " + this.achievementProgress[achievement]);
			return;
		}
		Debug.LogError("Error calling ResetProgress on achievement: " + achievement);
	}

	public int GetProgress(AchievementManager.EAchievementNames achievement)
	{
		// Unknown names yield 0 with an error log instead of a lookup failure.
		int result = 0;
		OrganTrailAchievement achievementData = this.GetAchievementData(achievement);
		if (achievementData != this.ERROR)
		{
			result = this.achievementProgress[achievement];
		}
		else
		{
			Debug.LogError("Error calling GetProgress on achievement: " + achievement);
		}
		return result;
	}

	/// <summary>
	/// One "name: progress/unlockValue" line per counter; a counter without a definition shows the
	/// sentinel's -1 as its unlock value.
	/// </summary>
	public string DumpProgressString()
	{
		string dump = string.Empty;
		foreach (KeyValuePair<AchievementManager.EAchievementNames, int> keyValuePair in this.achievementProgress)
		{
			OrganTrailAchievement achievementData = this.GetAchievementData(keyValuePair.Key);
			dump = string.Concat(new object[]
			{
				dump,
				keyValuePair.Key,
				": ",
				keyValuePair.Value,
				"/",
				achievementData.unlockValue,
				"\n"
			});
		}
		return dump;
	}
}
