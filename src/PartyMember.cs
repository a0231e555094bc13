/*
 * Holds one party member's state: health and radiation kept in 0–100, a condition, a sickness name
 * with remaining term, and an infection flag. Change methods return a message for the player, or
 * null when nothing needs reporting. ChangeHealth, ChanceToDie and Kill consult the shared
 * Stats.players array, where slot 0 is handled apart from the others. incapThisTurn links
 * ChangeHealth to ChanceToDie so a member who just passed out skips one death roll.
 */
using System;
using UnityEngine;

[Serializable]
public class PartyMember
{
	public string playerName;

	public int health;

	public int radiation;

	public eCondition condition;

	public string sickness;

	public int sicknessTerm;

	public bool infected;

	private bool incapThisTurn;

	public PartyMember()
	{
		this.playerName = string.Empty;
		this.health = 100;
		this.radiation = 0;
		this.condition = eCondition.Healthy;
		this.sickness = string.Empty;
		this.sicknessTerm = 0;
		this.infected = false;
		this.incapThisTurn = false;
	}

	public void Serialize(int PlayerNum, bool bSaving)
	{
	}

	public string GetConditionString()
	{
		switch (this.condition)
		{
			default:
				return string.Empty;
			case eCondition.Healthy:
				return "Healthy";
			case eCondition.Sick:
				return "Sick";
			case eCondition.PassedOut:
				return "PassedOut";
			case eCondition.Dead:
				return "Dead";
		}
	}

	public string ChangeHealth(int amount)
	{
		string result = null;
		// With an "Air Freshener" as Stats.MiscCarPart, losses for slots 0 and 1 shrink by one
		// point, so -10 becomes -9 and -1 becomes 0.
		if (Stats.MiscCarPart != null && amount < 0 && Stats.MiscCarPart.name == "Air Freshener" && (this == Stats.players[0] || this == Stats.players[1]))
		{
			amount++;
		}
		if (this.condition != eCondition.Dead)
		{
			this.health = Mathf.Clamp(this.health + amount, 0, 100);
		}
		// A change of exactly -100 kills outright, whatever the health was.
		if (amount == -100)
		{
			this.Kill();
		}
		else if (this.health == 0 && this.condition != eCondition.PassedOut && this.condition != eCondition.Dead)
		{
			this.condition = eCondition.PassedOut;
			this.sicknessTerm = 0;
			result = this.playerName + " has become incapacitated.";
			this.incapThisTurn = true;
			if (Stats.players[0] == this)
			{
				this.Kill();
				if (this.infected)
				{
					result = this.playerName + " turned.";
				}
				else if (this.sickness != string.Empty)
				{
					if (this.playerName.ToLower() == "chuck norris")
					{
						result = this.sickness + " has died of " + this.playerName;
					}
					else
					{
						result = this.playerName + " has died of " + this.sickness;
					}
					// Death from the sickness "dysentery" counts toward ACH_DonBillAndPaul.
					if (this.sickness == "dysentery")
					{
						CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_DonBillAndPaul);
					}
				}
				else
				{
					result = this.playerName + " has died.";
				}
			}
		}
		// Any positive health while passed out, such as +5 from 0, returns the member to Healthy
		// and clears the sickness.
		if (this.health > 0 && this.condition == eCondition.PassedOut)
		{
			this.condition = eCondition.Healthy;
			this.sickness = string.Empty;
			SkullInfo.Instance.Increment(eSkull.Heal_Incapped, true);
		}
		return result;
	}

	public string ChangeRadiation(int amount)
	{
		string result = null;
		if (this.condition != eCondition.Dead)
		{
			// Messages appear only when radiation crosses 33: 30 + 5 reports sickness, 35 + 5
			// reports nothing, 35 - 10 reports recovery.
			bool bWasSick = this.radiation >= 33;
			this.radiation = Mathf.Clamp(this.radiation + amount, 0, 100);
			if (!bWasSick && this.radiation >= 33)
			{
				return this.playerName + " is getting radiation sickness.";
			}
			if (bWasSick && this.radiation < 33)
			{
				return this.playerName + " no longer has radiation sickness.";
			}
		}
		return result;
	}

	public string TickSickness()
	{
		if (this.condition == eCondition.Sick)
		{
			// Recovery comes when the term passes below zero, so a term of 2 takes three ticks (1,
			// 0, -1).
			this.sicknessTerm--;
			if (this.sicknessTerm == -1)
			{
				this.condition = eCondition.Healthy;
				string result = this.sickness;
				this.sickness = string.Empty;
				return this.playerName + " no longer has " + result + ".";
			}
		}
		return null;
	}

	public string ChanceToDie(int chance)
	{
		string result = null;
		if (this.incapThisTurn)
		{
			this.incapThisTurn = false;
			return null;
		}
		// Integer Random.Range excludes 100, so chance 0 never kills and 100 always does.
		if (UnityEngine.Random.Range(0, 100) < chance)
		{
			this.Kill();
			if (this.infected)
			{
				PartyMember partyMember = null;
				// The victim is whatever Stats.RandomPartyMember returns for the slot holding this
				// member; only slots 1 to 4 are searched.
				for (int i = 1; i < 5; i++)
				{
					if (Stats.players[i] == this)
					{
						partyMember = Stats.RandomPartyMember(ref Stats.players[i]);
					}
				}
				partyMember.Infect(true);
				string str;
				if (partyMember == Stats.players[0])
				{
					str = "you";
				}
				else
				{
					str = partyMember.playerName;
				}
				result = this.playerName + " turned and bit " + str + " before you put them down.";
			}
			else if (this.sickness != string.Empty)
			{
				if (this.playerName.ToLower() == "chuck norris")
				{
					result = this.sickness + " has died of " + this.playerName;
				}
				else
				{
					result = this.playerName + " has died of " + this.sickness;
				}
				if (this.sickness == "dysentery")
				{
					CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_DonBillAndPaul);
				}
			}
			else
			{
				result = this.playerName + " has died.";
			}
		}
		return result;
	}

	/// <summary>
	/// Only ever sets the flag; false leaves it unchanged.
	/// </summary>
	public void Infect(bool infect)
	{
		if (infect)
		{
			this.infected = infect;
		}
	}

	public void Kill()
	{
		this.health = 0;
		this.condition = eCondition.Dead;
		if (Stats.Endless)
		{
			Stats.SetEndlessDeath();
		}
		// When slot 0 dies in Endless mode, SetEndlessDeath is called once more for every member
		// still not Dead.
		if (Stats.players[0] == this && Stats.Endless)
		{
			foreach (PartyMember partyMember in Stats.players)
			{
				if (partyMember.condition != eCondition.Dead)
				{
					Stats.SetEndlessDeath();
				}
			}
		}
	}

	public void Revive()
	{
		this.condition = eCondition.Healthy;
		// A revived member gets a fixed 20 health; infection is kept.
		this.health = 20;
		this.radiation = 0;
		this.sickness = string.Empty;
		this.sicknessTerm = 0;
	}
}
