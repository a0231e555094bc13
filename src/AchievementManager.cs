using UnityEngine;

/// <summary>
/// Holds the achievement names. Values 0 to 27 follow the order of AchievementSystem's list, which
/// the saved progress string relies on; ACH_Max is the "none" sentinel and equals the count.
/// </summary>
public class AchievementManager
{
	public enum EAchievementNames
	{
		ACH_GraveRobber,
		ACH_Zombicide,
		ACH_TrueSurvivor,
		ACH_Overstocked,
		ACH_ThisCarsLemon,
		ACH_ICantDoIt,
		ACH_IKnowAGuy,
		ACH_ChuckNorris,
		ACH_PimpYourCar,
		ACH_BigBoss,
		ACH_Slueth,
		ACH_MakeTheCall,
		ACH_Medic,
		ACH_SilverBullet,
		ACH_DonBillAndPaul,
		ACH_ZombieChewToy,
		ACH_Fording,
		ACH_FatCat,
		ACH_DejaVu,
		ACH_TakeNoPrisoners,
		ACH_ThereCanBeOnlyOne,
		ACH_TraderJoses,
		ACH_NightLivingDev,
		ACH_Penniless,
		ACH_LifeOtherSide,
		ACH_ScavengerPro,
		ACH_Marathon,
		ACH_TheLoner,

		/// <summary>
		/// 28, the achievement count; also returned when no achievement matches.
		/// </summary>
		ACH_Max,
		NumAchievements = ACH_Max,
	}
}
