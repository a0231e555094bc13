/*
 * Declares the game's shared enumerations: travel pace, party condition, rations, road events and
 * their subtypes, resources, skins, cars and car slots, skulls, time changes, weather, game,
 * movement and location states, hordes, landmarks, fish, backgrounds, guns and projectile owners.
 * Most enums number their values implicitly from zero, so inserting or reordering a name shifts
 * the value of each name after it. eResource, eCarSlot and eSkull pin some values explicitly.
 */
using System;

public enum ePace
{
	Slow,
	Normal,
	Fast,
}

public enum eCondition
{
	Healthy,
	Sick,
	PassedOut,
	Dead,
}

public enum eRation
{
	Small,
	Medium,
	Large,
}

public enum eEvent
{
	Resource,
	Damage,
	Sickness,
	POI,
	Tombstone,
	Weather,
	Combat,
	Special,
}

public enum eEventSubtype
{
	None,
	Cowcatcher,
	GPS,
	Carrier,
	ArmoredWindows,
	SUV,
	Interceptor,
	CarPart,
	LostParty,
}

public enum eResource
{
	/// <summary>
	/// Random sits at zero, so a default or uninitialised eResource value reads as Random.
	/// </summary>
	Random = 0,
	Fuel,
	Food,
	Medkit,
	CarParts,
	Muffler,
	Battery,
	Tire,
	Ammo,
	Money,
	Time,
	Nothing,
	Scrap,
}

public enum eSkin
{
	WhiteMale, // Start of the 4 original survivors
	WhiteMaleNude,
	BlackMale,
	BlackMaleNude,
	WhiteFemale,
	WhiteFemaleNude,
	BlackFemale,
	BlackFemaleNude, // End of 4 original

	NotClements, // A 5th guy
	RoadWarrior,

	TheKing, // Start Boss skins
	TheDirector,
	TheDirectorNude,
	TheSurvivor,
	TheSurvivor2,
	TheSurvivorNude,
	TheStranger, // End of Bosses

	/// <summary>
	/// MAX follows the last skin, so its value, 17, equals the number of skins before it.
	/// </summary>
	MAX,
}

public enum eCar
{
	StationWagon,
	Hummer,
	Jaguar,
	MadMax,
	SamRami,
	UFO,

	/// <summary>
	/// MAX is 6, the number of car entries before it.
	/// </summary>
	MAX,
}

public enum eCarSlot // Need to match string naming on prefabs, buttons, etc
{
	Front = 0,
	Top,
	Bottom,
	Back,
	Misc,
}

/// <summary>
/// Explicit values restart several groups. Inserting a name inside a group shifts the rest of that
/// group and can make its last value equal the next group's pinned first value, giving two names
/// one number.
/// </summary>
public enum eSkull
{
	None, // 0
	Kill_Zombies,
	Kill_Crawlers,
	Kill_Infected,
	Kill_Incapped,
	Kill_Fat,
	Kill_Bandits, // 6

	Visit_Tombstones = 7, // 7
	Visit_Towns,

	Travel_Slow = 9, // 9
	Travel_Fast,
	Travel_Max_Rations,
	Travel_Min_Rations,
	Travel_No_Stop,
	Travel_No_Rest, // 14
	Travel_No_Scavenge,
	/// <summary>
	/// Travel_No_Scavenge already takes 15, so this 16 continues the sequence without a gap.
	/// </summary>
	Travel = 16, // 16

	Buy_CarParts = 17, // 17
	Buy_Upgrades,
	Buy_CombatTraining, // 19

	Sell_Food = 20, // 20

	Shoot_Hostage = 21, // 21

	Buy_Out = 22, // 22

	Replace_CombatTech = 23, // 23

	Horde_Sneak = 24, // 24
	Horde_Shoot,
	Horde_Escort, // 26

	Start = 27, // 27
	End, // 28

	/// <summary>
	/// Start and End are pinned at 27 and 28, so this and the names through Break_Down follow
	/// implicitly as 29 to 33.
	/// </summary>
	Finish_Between, // 29

	Heal_Incapped, // 30

	Talk, // 31
	Trade, // 32

	Break_Down, // 33

	Scavenge_Food = 34, // 34
	Scavenge_Scrap,
	Scavenge_Money, // 36

	Collect_Food = 37, // 37
	Collect_Money, // 38
	Collect_Medkits, // 39
	Collect_Ammo // 40
}

public enum eTimeChange
{
	Normal,
	Rest,
	City,
	Trade,
	/// <summary>
	/// Hours spent fishing in a city; TimePopup ticks health for them as a city stay, the way
	/// RestPanel does for resting in a city.
	/// </summary>
	Fish,
}

public enum eWeather
{
	Normal,
	Rain,
	Blizzard,
	Sand,
	Heat,
	Fog,
}
public enum eWeatherSide
{
	North,
	South,
	Neutral,
}

public enum eGameState
{
	Title,
	Road,
	Hunting,
	PauseMenu,
	CityMenu,
	Convo,
	Other,
}


public enum eMoveState
{
	Calculate,
	EarlyMessage,
	Moving,
	Message,
	Delay,
	Off,
}

public enum eLocationState
{
	NotAtCity,
	Arrived,
	ArrivedAndAfterMessages,
	Leaving,
	Left,
}

public enum eHordeSize
{
	Small,
	Moderate,
	Large,
	Massive
}
public enum eHordeDisposition
{
	Docile,
	Alert,
	Agitated,
	Ravenous
}
public enum eHordeApproach
{
	Sneak,
	Fight,
	Merc
}

public enum eLandmark
{
	WashingtonDC,
	Pittsburgh,
	Mall,
	Indianapolis,
	Farmland,
	Chicago,
	RemoteHouse,
	StLouis,
	Cave,
	Memphis,
	Prison,
	Hospital,
	Dallas,
	StripClub,
	Albuquerque,
	DesertMotel,
	LasVegas,
	Mine,
	SaltLakeCity,
	Airbase,
	SafeHaven,
	Omaha,
	Wichita,
	BadgerCity,
	Pheonix,
	LosAngeles,
	SanFrancisco,
	Gorge,
	Church,
	Railway,
	Ozarks,
	Mansion,
	GasStation,
	Castle,
	DumpSite,
	SateliteField,
	BombShelter,
	AmusmentPark,
	Area51,
	CountryClub,
	RiverCamp,
	Redwoods,
	/// <summary>
	/// Not on any route: Landmark.DestinationMiles answers -Stats.Distance for it.
	/// </summary>
	Lake_Solitude,
}

public enum eFishType
{
	Bass,
	Catfish,
	Char,
	Clam,
	Cod,
	Crab,
	Frog,
	Goldfish,
	Halibut,
	Lobster,
	Mackerel,
	Oyster,
	Salmon,
	Sardine,
	SeaTurtle,
	Shrimp,
	Squid,
	Sturgeon,
	SwordFish,
	Tilapia,
	Trout,

	/// <summary>
	/// MAX is 21, the number of fish types before it.
	/// </summary>
	MAX
}

public enum eBackgroundType
{
	City,
	Ruins,
	Grass,
	Mountain,
	Desert,
	Suburbs,
	Forest,
	River,
	Shore,
	Radiated
}

public enum eGunType
{
	Rifle,
	Pistol,
	Shotgun
}

public enum ProjectileType
{
	Player,
	Enemy
}
