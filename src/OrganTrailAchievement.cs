/*
 * Value type pairing an achievement name with its unlock threshold and opaque platform data;
 * Equals and the == and != operators compare only name and threshold, ignoring platformData.
 */
using System;

public struct OrganTrailAchievement
{
	public AchievementManager.EAchievementNames achievement;

	public object platformData;

	public int unlockValue;

	public override bool Equals(object obj)
	{
		if (!(obj is OrganTrailAchievement))
		{
			return false;
		}
		OrganTrailAchievement organTrailAchievement = (OrganTrailAchievement)obj;
		return this.achievement == organTrailAchievement.achievement && this.unlockValue == organTrailAchievement.unlockValue;
	}
	public static bool operator == (OrganTrailAchievement a, OrganTrailAchievement b)
	{
		return a.Equals(b);
	}
	public static bool operator != (OrganTrailAchievement a, OrganTrailAchievement b)
	{
		return !a.Equals(b);
	}
}
