/*
 * Holds the whole game state in static fields and moves it to and from key/value entries in
 * WelmeRa.SaveSystem. Serialize flattens a run's progress into one "~"-separated string per save
 * slot, and each token's position decides which field it restores. Unlocks, tombstones, POIs,
 * fish, high scores, graves and Endless progress each get their own keys. Load moves unslotted
 * keys, reads the slot, then settings, scores, Endless data and the timestamp; it relies on Awake
 * having allocated EndlessDeaths and the score arrays. Gameplay helpers tick time, fuel, food,
 * health, radiation and car wear, hand out resources and car parts, pick party members and build
 * the CombatTemplate that LaunchCombat stores before changing scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;

public class Stats : MonoBehaviour
{
    /// <summary>
    /// Number of entries on each high-score page. InitHighScores sizes every name and score array
    /// with it, and SaveHighScores, LoadHighScores and NewHighScore each walk exactly this many
    /// entries.
    /// </summary>
    public const int SCORE_PAGE_COUNT = 10;
    /// <summary>
    /// Suffix for the per-slot keys "StatsString", "EndlessProgress", "TimeStamp", "TravelUpgrades"
    /// and "TravelEndless". It starts at 1, while Load moves unslotted keys into slot 0.
    /// </summary>
    private static int currentSaveSlot = 1;
    public static int CurrentSaveSlot
    {
        get
        {
            return currentSaveSlot;
        }
        set
        {
            Debug.Log("SET CURRENT SLOT: " + value);
            currentSaveSlot = value;
        }
    }
	/// <summary>
	/// Stored under its own unslotted "NotCleared" key rather than inside the stats string.
	/// HasSavegame reports a save only while this is true, ClearSaveGame sets it false and
	/// ResetForNewGame sets it true before saving.
	/// </summary>
	public static bool NotCleared;
	
	/// <summary>
	/// TutorialState, bTutorial and StoredTutorialPlayerName are tokens 0, 1 and 2 of the stats
	/// string. ResetForNewGame sets the state to 1 and bTutorial to true, and ClearSaveGame zeroes
	/// both.
	/// </summary>
	public static int TutorialState;
	public static bool bTutorial;
	public static string StoredTutorialPlayerName;
	
    // Current game stats. This should all be bundled up together when saving a game
    private static int difficulty;
    private static float fuel;
    private static int scrap;
    private static int food;
    private static int medkit;
    private static int muffler;
    private static int battery;
    private static int tire;
    private static int ammo;
    private static int money;
    private static eSkin skinType;
    private static eCar carType;
    private static ePace pace;
    private static eRation rations;

    /// <summary>
    /// IncrementDistance adds to both distance and currentStretchMiles. ParseOldSaveToNewMapData
    /// rebuilds the stretch from landmark locations when an older save has only the total.
    /// </summary>
    private static int distance;
    /// <summary>
    /// Landmark ids in the order they were reached, so the last entry is LastLandmark. The field
    /// can be null until Awake or the VisitedLandmarks getter creates a list.
    /// </summary>
    private static List<int> visitedLandmarks;
    /// <summary>
    /// Only the id is stored. The CurrentDestination getter checks it against GPS and resets it to
    /// 0 when it no longer names a landmark.
    /// </summary>
    private static int currentDestination;
    private static int currentStretchMiles;
    /// <summary>
    /// time is a 0-23 counter that IncrementTime wraps from 24 back to 0 and ClearSaveGame starts
    /// at 12. timeTaken grows on every call and never wraps.
    /// </summary>
    private static int time;
    private static int timeTaken;

    /// <summary>
    /// Five party slots. Slot 0 is treated apart from slots 1-4 by the random pickers and
    /// IncrementHealth. Many methods dereference every slot, so checkInitPlayers must have filled
    /// any null entries before they run.
    /// </summary>
    public static PartyMember[] players = new PartyMember[5];
    /// <summary>
    /// Starts at 100. The CarHealth property clamps to 0-100, but Serialize and IncrementCarHealth
    /// write this field directly.
    /// </summary>
    private static int carHealth = 100;
    /// <summary>
    /// ChangeWeather sets weather and weatherTime together. IncrementTime counts weatherTime down
    /// by one per call until it reaches 0 and leaves weather itself unchanged.
    /// </summary>
    private static eWeather weather;
    private static int weatherTime;

    /// <summary>
    /// One flag per epitaph or POI entry. LoadSettings sizes these arrays from the Epitaphs and
    /// POIinfo counts, and they are saved as strings of '1' and '0' characters.
    /// </summary>
    private static bool[] tombstones;
    private static bool[] pois;

    /// <summary>
    /// Guard that makes InitHighScores allocate the page arrays only once, so later calls keep the
    /// loaded scores.
    /// </summary>
    private static bool scoreArrayInit = false;
    /// <summary>
    /// Filled by LoadTimestamp from the "TimeStamp" key of the current slot; stays empty when that
    /// key is missing.
    /// </summary>
    public static string LatestTimestamp = string.Empty;
    /// <summary>
    /// -1 means no pending conversion. Serialize sets it to the loaded slot when the stats string
    /// ends before the landmark token, and ParseOldSaveToNewMapData sets it back to -1 once it has
    /// converted the data.
    /// </summary>
    public static int UpgradeSaveSlot = -1;

	/// <summary>
	/// Each difficulty has a pair of parallel arrays: names[i] belongs to scores[i]. NewHighScore
	/// keeps each pair sorted by score, highest first.
	/// </summary>
	public static string[] EasyNames;
	public static int[] EasyScores;
	
	public static string[] NormalNames;
	public static int[] NormalScores;
	
	public static string[] HardNames;
	public static int[] HardScores;
	
	public static string[] SuicideNames;
	public static int[] SuicideScores;
	
	public static string[] EndlessHighNames;
	public static int[] EndlessHighScores;

    /// <summary>
    /// LoadSettings allocates 17 skin flags, 6 car flags and 21 fish flags. Skins are indexed by
    /// casting eSkin to int, and both arrays are written by SaveUnlocks as one character per flag.
    /// </summary>
    public static bool[] skinUnlocks;
    public static bool[] carUnlocks;
    public static bool[] fishCaught;

    /// <summary>
    /// Four entries, read by LoadUDIDs from keys "CloudSaveUDID0" to "CloudSaveUDID3".
    /// </summary>
    public static string[] UDIDs;

    public static eLocationState LocationState;
    public static string MyGrave;
    public static int MyGraveDistance;
    public static string MyCarup;
    public static bool Twitter;
    public static bool IgnoreCloudSave;
    public static bool MouseOnly;
    public static int StickMode;
    public static int StickMode2;
    public static bool Baby;
    public static bool PlayedOnce;
    public static bool NoTrade;
    public static bool NoMoney;
    public static bool NoFood;
    public static bool DeerBossWin;
    public static bool DogBossWin;
    public static bool BearBossWin;
    public static bool AlienBossWin;
    public static bool BanditBossWin;
    public static bool OctoBossWin;
    public static int LemonCar;
    public static int Loner;
    public static int Fords;
    public static string LostPartyMember;
    public static string CurrentCombat;
    public static bool Endless;
    public static string EndlessLocationName;
    public static bool EndlessCity;
    public static int EndlessDistanceToLandmark;
    public static string EndlessGrave;
    public static int EndlessGraveDistance;
    /// <summary>
    /// Five recorded distances, with -1 marking a free entry. SetEndlessDeath fills the first free
    /// entry with Distance, and Awake and ClearSaveGame reset all five to -1.
    /// </summary>
    public static int[] EndlessDeaths;
    public static int EndlessEnvTime;
    public static int EndlessEnvironment;
    public static int EndlessBackground;
    public static int EndlessMusic;
    public static bool EndlessRadiated;

    /// <summary>
    /// All three start true, meaning the part is fitted. BreakCarPart clears one, and GiveResource
    /// refits it by spending one unit of the matching resource.
    /// </summary>
    static bool hasTire = true;
    static bool hasBattery = true;
    static bool hasMuffler = true;
    /// <summary>
    /// Read and written under the keys "OwnsFullGame" and "OwnsFinalCut" by LoadSettings and the
    /// two Save methods, while the public bOwns getters answer from Platform.
    /// </summary>
    static bool ownsEndlessExpansion = false;
    static bool ownsFinalCut = false;
	static bool halloween = false;

    /// <summary>
    /// The setter clamps into 0-100, so setting 130 stores 100 and setting -5 stores 0.
    /// </summary>
    public static int CarHealth { get { return carHealth; } set { carHealth = Mathf.Clamp(value, 0, 100); } }

    public static int Difficulty
    {
        get
        {
            if (!Endless)
            {
                return difficulty;
            }
            // In Endless mode difficulty grows by one for each 2000 of distance, rounded up.
            // Distance 4500 gives ceil(2.25) = 3; distance 0 gives 0, which Max raises to 1.
            int endlessDifficulty = Mathf.CeilToInt(Distance / 2000f);
            return Mathf.Max(1, endlessDifficulty);
        }
    }

    public static float Fuel { get { return fuel; } set { fuel = value; } }
    public static int Scrap { get { return scrap; } set { scrap = value; } }
    public static int Food { get { return food; } set { food = value; } }
    public static int Medkit { get { return medkit; } set { medkit = value; } }
    public static int Muffler { get { return muffler; } set { muffler = value; } }
    public static int Battery { get { return battery; } set { battery = value; } }
    public static int Tire { get { return tire; } set { tire = value; } }
    public static int Ammo { get { return ammo; } set { ammo = value; } }
    public static int Money { get { return money; } set { money = value; } }
    public static eSkin SkinType { get { return skinType; } set { skinType = value; } }
    public static eCar CarType { get { return carType; } set { carType = value; } }
    public static ePace Pace { get { return pace; } set { pace = value; } }
    public static eRation Rations { get { return rations; } set { rations = value; } }
    public static int Distance { get { return distance; } set { distance = value; } }
    public static int CurrentStretchMiles { get { return currentStretchMiles; } set { currentStretchMiles = value; } }

    /// <summary>
    /// Resolves the stored id through GPS. An id is invalid when it yields no landmark or one with
    /// an empty Name.
    /// </summary>
    public static Landmark CurrentDestination
    {
        get
        {
            if (GetLandmark(currentDestination) == null || string.IsNullOrEmpty(GetLandmark(currentDestination).Name))
            {
                // With GPS present, the stored id is reset to 0, so the fallback to landmark 0
                // persists into the next save.
                if (GPS.Instance)
                {
                    currentDestination = 0;
                }
                else
                {
                    // Without GPS, a fresh Landmark is returned and the stored id is left
                    // unchanged.
                    return new Landmark();
                }
            }
            return GetLandmark(currentDestination);
        }
        set
        {
            // Only the landmark's id is kept; the getter looks the object up again on each read.
            currentDestination = (int)value.landmarkID;
        }
    }

    public static List<int> VisitedLandmarks
    {
        get
        {
            // Created lazily, so callers always get a list they can add to.
            if (visitedLandmarks == null)
            {
                visitedLandmarks = new List<int>();
            }
            return visitedLandmarks;
        }
        set
        {
            visitedLandmarks = value;
        }
    }

    public static int LastLandmark
    {
        get
        {
            // Reads the field, not the property, so a null list gives 0 without creating one. For
            // visited [0, 2, 5] the result is 5.
            if (visitedLandmarks == null || visitedLandmarks.Count == 0)
            {
                return 0;
            }
            return visitedLandmarks[visitedLandmarks.Count - 1];
        }
    }

    public static int Time { get { return time; } set { time = value; } }
    public static int TimeTaken { get { return timeTaken; } set { timeTaken = value; } }
    public static eWeather Weather { get { return weather; } set { weather = value; } }
    public static int WeatherTime { get { return weatherTime; } set { weatherTime = value; } }
    public static bool[] Tombstones { get { return tombstones; } set { tombstones = value; } }
    public static bool[] POIs { get { return pois; } set { pois = value; } }
    public static bool[] FishCaught { get { return fishCaught; } set { fishCaught = value; } }

    /// <summary>
    /// A null part means the slot is empty. Serialize and ClearSaveGame keep these null whenever a
    /// part has no name.
    /// </summary>
    public static CarUp FrontCarPart { get { return frontCarPart; } set { frontCarPart = value; } }
    public static CarUp TopCarPart { get { return topCarPart; } set { topCarPart = value; } }
    public static CarUp BottomCarPart { get { return bottomCarPart; } set { bottomCarPart = value; } }
    public static CarUp BackCarPart { get { return backCarPart; } set { backCarPart = value; } }
    public static CarUp MiscCarPart { get { return miscCarPart; } set { miscCarPart = value; } }
    static CarUp frontCarPart;
    static CarUp topCarPart;
    static CarUp bottomCarPart;
    static CarUp backCarPart;
    static CarUp miscCarPart;

    public static bool HasTire { get { return hasTire; } set { hasTire = value; } }
    public static bool HasBattery { get { return hasBattery; } set { hasBattery = value; } }
    public static bool HasMuffler { get { return hasMuffler; } set { hasMuffler = value; } }

    public static bool bOwnsEndlessExpansion
    {
        get
        {
            // Ownership comes from the platform: either the build includes it or the user owns the
            // DLC. The setter only stores the field that SaveOwnsEndlessExpansion persists.
            if (Platform.ComeWithEndless())
            {
                return true;
            }
            return Platform.UserOwnsDLC(DLCItems.EndlessExpansion);
        }
        set
        {
            ownsEndlessExpansion = value;
        }
    }

    public static bool bOwnsFinalCut
    {
        get
        {
            // Same pattern as the Endless getter, using the Final Cut checks. UnlockSkin returns
            // early whenever this is false.
            if (Platform.ComesWithFinalCut())
            {
                return true;
            }
            return Platform.UserOwnsDLC(DLCItems.FinalCut);
        }
        set
        {
            ownsFinalCut = value;
        }
    }

    public static bool Halloween { get { return halloween; } set { halloween = value; } }
    
    
    public enum PlayerStatLogType
    {
        LOG_GameOverWin,
        LOG_GameOverLose,
        LOG_GameStartResources,
        LOG_Random
    }
    
    /// <summary>
    /// Parameters for one combat scene. The static factories below fill it, LaunchCombat stores it
    /// in CurrentCombatTemplate, and MethodName records which factory built it so
    /// LaunchCombat(string) can build it again from a saved name.
    /// </summary>
    public class CombatTemplate
    {
        public LevelManager.CombatTypeOverride CombatType;
        public LocationType EnvironmentType;
        public int NumObstacles;
        public int NumTotalZombies;
        public float ChanceOfSpecials;
        public float BossSpawnProbability;
        public float BossSpawnTime;
        public float BossSurvivalDuration;
        public int NumPickups;
        public string MethodName;
        /// <summary>
        /// These two defaults, 1 and 40, are what templates from the two-argument GenerateTemplate
        /// keep. All counts and probabilities on such templates stay 0.
        /// </summary>
        public float ScreenWidthMultiplier = 1;
        public float Timeout = 40;

        /// <summary>
        /// Every factory only forwards its defaults, or the caller's values, to GenerateTemplate
        /// together with a fixed combat type. LaunchCombat(string) repeats these defaults as
        /// explicit arguments.
        /// </summary>
        public static CombatTemplate ScavengeTemplate(float InTimeout = 40, int InNumPickups = 4, int InNumObstacles = 6, int InNumTotalZombies = 16, float InChanceOfSpecials = 0.2f, float InBossSpawnProbability = 0.05f, float InBossSpawnTime = 5, float InBossSurvivalDuration = 35, float InScreenWidthMultiplier = 1, LocationType OverrideLocationType = LocationType.LOC_NoOverride, string InMethodName = "ScavengeTemplate")
        {
            return GenerateTemplate(LevelManager.CombatTypeOverride.Combat_Scavenging, InTimeout, InNumPickups, InNumObstacles, InNumTotalZombies, InChanceOfSpecials, InBossSpawnProbability, InBossSpawnTime, InBossSurvivalDuration, InScreenWidthMultiplier, OverrideLocationType, InMethodName);
        }

        /// <summary>
        /// Uses the same scavenging combat type as ScavengeTemplate. It differs only in 0 pickups,
        /// 18 zombies, no boss chance and its MethodName.
        /// </summary>
        public static CombatTemplate SurviveTemplate(float InTimeout = 40, int InNumPickups = 0, int InNumObstacles = 6, int InNumTotalZombies = 18, float InChanceOfSpecials = 0.2f, float InBossSpawnProbability = 0, float InBossSpawnTime = 5, float InBossSurvivalDuration = 35, float InScreenWidthMultiplier = 1, LocationType OverrideLocationType = LocationType.LOC_NoOverride, string InMethodName = "SurviveTemplate")
        {
            return GenerateTemplate(LevelManager.CombatTypeOverride.Combat_Scavenging, InTimeout, InNumPickups, InNumObstacles, InNumTotalZombies, InChanceOfSpecials, InBossSpawnProbability, InBossSpawnTime, InBossSurvivalDuration, InScreenWidthMultiplier, OverrideLocationType, InMethodName);
        }

        /// <summary>
        /// The boss templates set BossSpawnProbability to 1 and ChanceOfSpecials to 0. Alien and
        /// BanditKing also set a 60 survival duration, and BanditKing a 0 spawn time.
        /// </summary>
        public static CombatTemplate BearTemplate(float InTimeout = 60, int InNumPickups = 4, int InNumObstacles = 6, int InNumTotalZombies = 12, float InChanceOfSpecials = 0, float InBossSpawnProbability = 1, float InBossSpawnTime = 5, float InBossSurvivalDuration = 35, float InScreenWidthMultiplier = 1, LocationType OverrideLocationType = LocationType.LOC_NoOverride, string InMethodName = "BearTemplate")
        {
            return GenerateTemplate(LevelManager.CombatTypeOverride.Combat_BossBear, InTimeout, InNumPickups, InNumObstacles, InNumTotalZombies, InChanceOfSpecials, InBossSpawnProbability, InBossSpawnTime, InBossSurvivalDuration, InScreenWidthMultiplier, OverrideLocationType, InMethodName);
        }

        public static CombatTemplate DogTemplate(float InTimeout = 60, int InNumPickups = 4, int InNumObstacles = 6, int InNumTotalZombies = 12, float InChanceOfSpecials = 0, float InBossSpawnProbability = 1, float InBossSpawnTime = 5, float InBossSurvivalDuration = 35, float InScreenWidthMultiplier = 1, LocationType OverrideLocationType = LocationType.LOC_NoOverride, string InMethodName = "DogTemplate")
        {
            return GenerateTemplate(LevelManager.CombatTypeOverride.Combat_BossDogs, InTimeout, InNumPickups, InNumObstacles, InNumTotalZombies, InChanceOfSpecials, InBossSpawnProbability, InBossSpawnTime, InBossSurvivalDuration, InScreenWidthMultiplier, OverrideLocationType, InMethodName);
        }

        public static CombatTemplate AlienTemplate(float InTimeout = 60, int InNumPickups = 4, int InNumObstacles = 6, int InNumTotalZombies = 4, float InChanceOfSpecials = 0, float InBossSpawnProbability = 1, float InBossSpawnTime = 5, float InBossSurvivalDuration = 60, float InScreenWidthMultiplier = 1, LocationType OverrideLocationType = LocationType.LOC_NoOverride, string InMethodName = "AlienTemplate")
        {
            return GenerateTemplate(LevelManager.CombatTypeOverride.Combat_BossUFO, InTimeout, InNumPickups, InNumObstacles, InNumTotalZombies, InChanceOfSpecials, InBossSpawnProbability, InBossSpawnTime, InBossSurvivalDuration, InScreenWidthMultiplier, OverrideLocationType, InMethodName);
        }

        public static CombatTemplate BanditKingTemplate(float InTimeout = 60, int InNumPickups = 0, int InNumObstacles = 6, int InNumTotalZombies = 12, float InChanceOfSpecials = 0, float InBossSpawnProbability = 1, float InBossSpawnTime = 0, float InBossSurvivalDuration = 60, float InScreenWidthMultiplier = 1, LocationType OverrideLocationType = LocationType.LOC_NoOverride, string InMethodName = "BanditKingTemplate")
        {
            return GenerateTemplate(LevelManager.CombatTypeOverride.Combat_BossBanditKing, InTimeout, InNumPickups, InNumObstacles, InNumTotalZombies, InChanceOfSpecials, InBossSpawnProbability, InBossSpawnTime, InBossSurvivalDuration, InScreenWidthMultiplier, OverrideLocationType, InMethodName);
        }

        /// <summary>
        /// Turret and Defend pass a Timeout of 0 and no pickups, obstacles or boss values; only the
        /// zombie count and specials chance are set.
        /// </summary>
        public static CombatTemplate TurretTemplate(float InTimeout = 0, int InNumPickups = 0, int InNumObstacles = 0, int InNumTotalZombies = 12, float InChanceOfSpecials = 0.2f, float InBossSpawnProbability = 0, float InBossSpawnTime = 0, float InBossSurvivalDuration = 0, float InScreenWidthMultiplier = 1, LocationType OverrideLocationType = LocationType.LOC_NoOverride, string InMethodName = "TurretTemplate")
        {
            return GenerateTemplate(LevelManager.CombatTypeOverride.Combat_Turret, InTimeout, InNumPickups, InNumObstacles, InNumTotalZombies, InChanceOfSpecials, InBossSpawnProbability, InBossSpawnTime, InBossSurvivalDuration, InScreenWidthMultiplier, OverrideLocationType, InMethodName);
        }

        public static CombatTemplate DefendTemplate(float InTimeout = 0, int InNumPickups = 0, int InNumObstacles = 0, int InNumTotalZombies = 15, float InChanceOfSpecials = 0.2f, float InBossSpawnProbability = 0, float InBossSpawnTime = 0, float InBossSurvivalDuration = 0, float InScreenWidthMultiplier = 1, LocationType OverrideLocationType = LocationType.LOC_NoOverride, string InMethodName = "DefendTemplate")
        {
            return GenerateTemplate(LevelManager.CombatTypeOverride.Combat_Defend, InTimeout, InNumPickups, InNumObstacles, InNumTotalZombies, InChanceOfSpecials, InBossSpawnProbability, InBossSpawnTime, InBossSurvivalDuration, InScreenWidthMultiplier, OverrideLocationType, InMethodName);
        }

        public static CombatTemplate MediumDefendTemplate()
        {
            // Builds the base Defend template, then raises NumTotalZombies from 15 to 20.
            // MethodName is renamed so that LaunchCombat(string) rebuilds the medium variant
            // rather than the base one.
            CombatTemplate Template = DefendTemplate(0, 0, 0, 15, 0.2f, 0, 0, 0, 1, LocationType.LOC_NoOverride, "DefendTemplate");
            Template.NumTotalZombies = 20;
            Template.MethodName = "MediumDefendTemplate";
            return Template;
        }

        public static CombatTemplate HardDefendTemplate()
        {
            // Same as MediumDefendTemplate with 25 zombies instead of 20.
            CombatTemplate Template = DefendTemplate(0, 0, 0, 15, 0.2f, 0, 0, 0, 1, LocationType.LOC_NoOverride, "DefendTemplate");
            Template.NumTotalZombies = 25;
            Template.MethodName = "HardDefendTemplate";
            return Template;
        }

        public static CombatTemplate ShootoutTemplate(float InTimeout = 0, int InNumPickups = 0, int InNumObstacles = 0, int InNumTotalZombies = 4, float InChanceOfSpecials = 0, float InBossSpawnProbability = 0, float InBossSpawnTime = 5, float InBossSurvivalDuration = 35, float InScreenWidthMultiplier = 1, LocationType OverrideLocationType = LocationType.LOC_NoOverride, string InMethodName = "ShootoutTemplate")
        {
            return GenerateTemplate(LevelManager.CombatTypeOverride.Combat_Shootout, InTimeout, InNumPickups, InNumObstacles, InNumTotalZombies, InChanceOfSpecials, InBossSpawnProbability, InBossSpawnTime, InBossSurvivalDuration, InScreenWidthMultiplier, OverrideLocationType, InMethodName);
        }

        public static CombatTemplate MediumShootoutTemplate()
        {
            // Shootout variants change only the count: base 4, medium 5, hard 7.
            CombatTemplate Template = ShootoutTemplate(0, 0, 0, 4, 0, 0, 5, 35, 1, LocationType.LOC_NoOverride, "ShootoutTemplate");
            Template.NumTotalZombies = 5;
            Template.MethodName = "MediumShootoutTemplate";
            return Template;
        }

        public static CombatTemplate HardShootoutTemplate()
        {
            CombatTemplate Template = ShootoutTemplate(0, 0, 0, 4, 0, 0, 5, 35, 1, LocationType.LOC_NoOverride, "ShootoutTemplate");
            Template.NumTotalZombies = 7;
            Template.MethodName = "HardShootoutTemplate";
            return Template;
        }

        /// <summary>
        /// The only default template that is three screens wide, with 12 obstacles and 30 zombies.
        /// The Medium and Hard variants raise the count to 40 and 50.
        /// </summary>
        public static CombatTemplate TravelTemplate(float InTimeout = 0, int InNumPickups = 0, int InNumObstacles = 12, int InNumTotalZombies = 30, float InChanceOfSpecials = 0.2f, float InBossSpawnProbability = 0, float InBossSpawnTime = 5, float InBossSurvivalDuration = 35, float InScreenWidthMultiplier = 3, LocationType OverrideLocationType = LocationType.LOC_NoOverride, string InMethodName = "TravelTemplate")
        {
            return GenerateTemplate(LevelManager.CombatTypeOverride.Combat_Travel, InTimeout, InNumPickups, InNumObstacles, InNumTotalZombies, InChanceOfSpecials, InBossSpawnProbability, InBossSpawnTime, InBossSurvivalDuration, InScreenWidthMultiplier, OverrideLocationType, InMethodName);
        }

        public static CombatTemplate MediumTravelTemplate()
        {
            CombatTemplate Template = TravelTemplate(0, 0, 12, 30, 0.2f, 0, 5, 35, 3, LocationType.LOC_NoOverride, "TravelTemplate");
            Template.NumTotalZombies = 40;
            Template.MethodName = "MediumTravelTemplate";
            return Template;
        }

        public static CombatTemplate HardTravelTemplate()
        {
            CombatTemplate Template = TravelTemplate(0, 0, 12, 30, 0.2f, 0, 5, 35,3, LocationType.LOC_NoOverride, "TravelTemplate");
            Template.NumTotalZombies = 50;
            Template.MethodName = "HardTravelTemplate";
            return Template;
        }

        /// <summary>
        /// Travel type with no zombies and width 1.5. Its location override forces a City
        /// environment instead of deriving one from the destination.
        /// </summary>
        public static CombatTemplate TutorialTravelTemplate(float InTimeout = 0, int InNumPickups = 0, int InNumObstacles = 12, int InNumTotalZombies = 0, float InChanceOfSpecials = 0, float InBossSpawnProbability = 0, float InBossSpawnTime = 5, float InBossSurvivalDuration = 35, float InScreenWidthMultiplier = 1.5f, LocationType OverrideLocationType = LocationType.LOC_City, string InMethodName = "TutorialTravelTemplate")
        {
            return GenerateTemplate(LevelManager.CombatTypeOverride.Combat_Travel, InTimeout, InNumPickups, InNumObstacles, InNumTotalZombies, InChanceOfSpecials, InBossSpawnProbability, InBossSpawnTime, InBossSurvivalDuration, InScreenWidthMultiplier, OverrideLocationType, InMethodName);
        }

        /// <summary>
        /// Defaults to 900 zombies, 8 pickups, 20 obstacles and width 2.5, with the environment
        /// forced to City.
        /// </summary>
        public static CombatTemplate CollectTemplate(float InTimeout = 0, int InNumPickups = 8, int InNumObstacles = 20, int InNumTotalZombies = 900, float InChanceOfSpecials = 0.1f, float InBossSpawnProbability = 0, float InBossSpawnTime = 0, float InBossSurvivalDuration = 0, float InScreenWidthMultiplier = 2.5f, LocationType OverrideLocationType = LocationType.LOC_City, string InMethodName = "CollectTemplate")
        {
            return GenerateTemplate(LevelManager.CombatTypeOverride.Combat_Collect, InTimeout, InNumPickups, InNumObstacles, InNumTotalZombies, InChanceOfSpecials, InBossSpawnProbability, InBossSpawnTime, InBossSurvivalDuration, InScreenWidthMultiplier, OverrideLocationType, InMethodName);
        }

        public static CombatTemplate GraveyardTemplate(float InTimeout = 0, int InNumPickups = 0, int InNumObstacles = 0, int InNumTotalZombies = 0, float InChanceOfSpecials = 0, float InBossSpawnProbability = 0, float InBossSpawnTime = 0, float InBossSurvivalDuration = 0, float InScreenWidthMultiplier = 1, LocationType OverrideLocationType = LocationType.LOC_NoOverride, string InMethodName = "GraveyardTemplate")
        {
            return GenerateTemplate(LevelManager.CombatTypeOverride.Combat_Graveyard, InTimeout, InNumPickups, InNumObstacles, InNumTotalZombies, InChanceOfSpecials, InBossSpawnProbability, InBossSpawnTime, InBossSurvivalDuration, InScreenWidthMultiplier, OverrideLocationType, InMethodName);
        }

        public static CombatTemplate DeerTemplate(float InTimeout = 40, int InNumPickups = 0, int InNumObstacles = 0, int InNumTotalZombies = 20, float InChanceOfSpecials = 0, float InBossSpawnProbability = 0, float InBossSpawnTime = 5, float InBossSurvivalDuration = 35, float InScreenWidthMultiplier = 1, LocationType OverrideLocationType = LocationType.LOC_NoOverride, string InMethodName = "DeerTemplate")
        {
            return GenerateTemplate(LevelManager.CombatTypeOverride.Combat_BossDeer, InTimeout, InNumPickups, InNumObstacles, InNumTotalZombies, InChanceOfSpecials, InBossSpawnProbability, InBossSpawnTime, InBossSurvivalDuration, InScreenWidthMultiplier, OverrideLocationType, InMethodName);
        }

        public static CombatTemplate ChaseTemplate(float InTimeout = 0, int InNumPickups = 0, int InNumObstacles = 0, int InNumTotalZombies = 20, float InChanceOfSpecials = 0, float InBossSpawnProbability = 0, float InBossSpawnTime = 5, float InBossSurvivalDuration = 25, float InScreenWidthMultiplier = 1, LocationType OverrideLocationType = LocationType.LOC_NoOverride, string InMethodName = "ChaseTemplate")
        {
            return GenerateTemplate(LevelManager.CombatTypeOverride.Combat_Chase, InTimeout, InNumPickups, InNumObstacles, InNumTotalZombies, InChanceOfSpecials, InBossSpawnProbability, InBossSpawnTime, InBossSurvivalDuration, InScreenWidthMultiplier, OverrideLocationType, InMethodName);
        }

        public static CombatTemplate HitAndRunTemplate(float InTimeout = 40, int InNumPickups = 100, int InNumObstacles = 0, int InNumTotalZombies = 50, float InChanceOfSpecials = 0, float InBossSpawnProbability = 0, float InBossSpawnTime = 5, float InBossSurvivalDuration = 35, float InScreenWidthMultiplier = 1, LocationType OverrideLocationType = LocationType.LOC_NoOverride, string InMethodName = "HitAndRunTemplate")
        {
            return GenerateTemplate(LevelManager.CombatTypeOverride.Combat_HitAndRun, InTimeout, InNumPickups, InNumObstacles, InNumTotalZombies,InChanceOfSpecials,InBossSpawnProbability,InBossSpawnTime,InBossSurvivalDuration,InScreenWidthMultiplier, OverrideLocationType, InMethodName);
        }

        public static CombatTemplate BanditBusTemplate(float InTimeout = 40, int InNumPickups = 0, int InNumObstacles = 0, int InNumTotalZombies = 50, float InChanceOfSpecials = 0, float InBossSpawnProbability = 0, float InBossSpawnTime = 5, float InBossSurvivalDuration = 35, float InScreenWidthMultiplier = 1, LocationType OverrideLocationType = LocationType.LOC_NoOverride, string InMethodName = "BanditBusTemplate")
        {
            return GenerateTemplate(LevelManager.CombatTypeOverride.Combat_BanditBus, InTimeout, InNumPickups, InNumObstacles, InNumTotalZombies, InChanceOfSpecials, InBossSpawnProbability, InBossSpawnTime, InBossSurvivalDuration, InScreenWidthMultiplier, OverrideLocationType, InMethodName);
        }

        /// <summary>
        /// These six factories use the short GenerateTemplate, so only CombatType and MethodName
        /// differ from a bare CombatTemplate.
        /// </summary>
        public static CombatTemplate PutDownTemplate()
        {
            return GenerateTemplate(LevelManager.CombatTypeOverride.Combat_KillPartyMember, "PutDownTemplate");
        }

        public static CombatTemplate HealTemplate()
        {
            return GenerateTemplate(LevelManager.CombatTypeOverride.Combat_Heal, "HealTemplate");
        }

        public static CombatTemplate CloseEncounterTemplate()
        {
            return GenerateTemplate(LevelManager.CombatTypeOverride.Combat_CloseEncounter, "CloseEncounterTemplate");
        }

        public static CombatTemplate HostageTemplate()
        {
            return GenerateTemplate(LevelManager.CombatTypeOverride.Combat_Hostage, "HostageTemplate");
        }

        public static CombatTemplate OctoTemplate()
        {
            return GenerateTemplate(LevelManager.CombatTypeOverride.Combat_BossOcto, "OctoTemplate");
        }

        public static CombatTemplate LastChanceTemplate()
        {
            return GenerateTemplate(LevelManager.CombatTypeOverride.Combat_LastChance, "LastChanceTemplate");
        }

        /// <summary>
        /// Defend type with every count at 0 and a 0 timeout.
        /// </summary>
        public static CombatTemplate TutorialDefendTemplate(float InTimeout = 0, int InNumPickups = 0, int InNumObstacles = 0, int InNumTotalZombies = 0, float InChanceOfSpecials = 0, float InBossSpawnProbability = 0, float InBossSpawnTime = 0, float InBossSurvivalDuration = 0, float InScreenWidthMultiplier = 1, LocationType OverrideLocationType = LocationType.LOC_NoOverride, string InMethodName = "TutorialDefendTemplate")
        {
            return GenerateTemplate(LevelManager.CombatTypeOverride.Combat_Defend, InTimeout, InNumPickups, InNumObstacles, InNumTotalZombies, InChanceOfSpecials, InBossSpawnProbability, InBossSpawnTime, InBossSurvivalDuration, InScreenWidthMultiplier, OverrideLocationType, InMethodName);
        }

        /// <summary>
        /// Copies each argument into a new template. Only the environment is derived rather than
        /// copied.
        /// </summary>
        public static CombatTemplate GenerateTemplate(LevelManager.CombatTypeOverride TypeOverride, float InTimeout, int InNumPickups, int InNumObstacles, int InNumTotalZombies, float InChanceOfSpecials, float InBossSpawnProbability, float InBossSpawnTime, float InBossSurvivalDuration, float InScreenWidthMultiplier, LocationType OverrideLocationType, string InMethodName)
        {
            CombatTemplate InTemplate = new CombatTemplate();
            InTemplate.CombatType = TypeOverride;
            // LOC_NoOverride asks for the environment of the current destination through
            // GetLocationTypeForLocation; any other value is used as given.
            if (OverrideLocationType == LocationType.LOC_NoOverride)
                InTemplate.EnvironmentType = Stats.GetLocationTypeForLocation();
            else
                InTemplate.EnvironmentType = OverrideLocationType;
            InTemplate.NumObstacles = InNumObstacles;
            InTemplate.NumTotalZombies = InNumTotalZombies;
            InTemplate.ChanceOfSpecials = InChanceOfSpecials;
            InTemplate.BossSpawnProbability = InBossSpawnProbability;
            InTemplate.BossSpawnTime = InBossSpawnTime;
            InTemplate.BossSurvivalDuration = InBossSurvivalDuration;
            InTemplate.NumPickups = InNumPickups;
            InTemplate.ScreenWidthMultiplier = InScreenWidthMultiplier;
            InTemplate.Timeout = InTimeout;
            InTemplate.MethodName = InMethodName;
            return InTemplate;
        }

        /// <summary>
        /// Leaves EnvironmentType at its default enum value, which is LOC_NoOverride as the first
        /// member, and keeps the field defaults for all numbers.
        /// </summary>
        public static CombatTemplate GenerateTemplate(LevelManager.CombatTypeOverride TypeOverride, string MethodName)
        {
            CombatTemplate InTemplate = new CombatTemplate();
            InTemplate.CombatType = TypeOverride;
            InTemplate.MethodName = MethodName;
            return InTemplate;
        }
    }

    /// <summary>
    /// LOC_NoOverride is a request value for GenerateTemplate and is never returned by
    /// GetLocationTypeForLocation.
    /// </summary>
    public enum LocationType
    {
        LOC_NoOverride,
        LOC_City,
        LOC_Mountains,
        LOC_Desert,
        LOC_Ruins
    }

    /// <summary>
    /// Drops the static references to the party and car parts when the object goes away, so they do
    /// not outlive it. The scalar stats are left as they are.
    /// </summary>
    private void OnDestroy()
    {
        players = null;
        frontCarPart = null;
        topCarPart = null;
        bottomCarPart = null;
        backCarPart = null;
        miscCarPart = null;
    }

    /// <summary>
    /// Set by every LaunchCombat overload before the scene changes.
    /// </summary>
    public static CombatTemplate CurrentCombatTemplate;

    /// <summary>
    /// The four difficulty setters store 1 to 4 without saving. The Difficulty getter returns this
    /// value only outside Endless mode.
    /// </summary>
    public static void SetDifficultyEasy()
    {
        difficulty = 1;
    }

    public static void SetDifficultyMedium()
    {
        difficulty = 2;
    }

    public static void SetDifficultyHard()
    {
        difficulty = 3;
    }

    public static void SetDifficultyHarder()
    {
        difficulty = 4;
    }

    /// <summary>
    /// Each pace and ration setter saves the full game at once, flushing and allowing the cloud, so
    /// the choice survives a quit.
    /// </summary>
    public static void SetPaceSlow()
    {
        pace = ePace.Slow;
        Save(true, true);
    }

    public static void SetPaceNormal()
    {
        pace = ePace.Normal;
        Save(true, true);
    }

    public static void SetPaceFast()
    {
        pace = ePace.Fast;
        Save(true, true);
    }

    public static void SetRationSmall()
    {
        rations = eRation.Small;
        Save(true, true);
    }

    public static void SetRationMedium()
    {
        rations = eRation.Medium;
        Save(true, true);
    }

    public static void SetRationLarge()
    {
        rations = eRation.Large;
        Save(true, true);
    }

    /// <summary>
    /// One helper serves both directions: bSaving writes Value and otherwise Value is overwritten
    /// from the store. A null string is saved as empty.
    /// </summary>
    public static void SerializeString( string PrefName, ref string Value, bool bSaving )
    {
        if ( bSaving )
        {
            WelmeRa.SaveSystem.SetString( PrefName, Value ?? string.Empty );
        }
        else
        {
            Value = WelmeRa.SaveSystem.GetString( PrefName );
        }
    }

    public static void SerializeFloat( string PrefName, ref float Value, bool bSaving )
    {
        if ( bSaving )
        {
            WelmeRa.SaveSystem.SetFloat( PrefName, Value );
        }
        else
        {
            Value = WelmeRa.SaveSystem.GetFloat( PrefName );
        }
    }

    public static void SerializeDouble( string PrefName, ref double Value, bool bSaving )
    {
        // Narrows to float and round-trips through SerializeFloat. Even when saving, the caller's
        // double is replaced by the float-rounded value, so a double of 0.1 comes back as roughly
        // 0.10000000149.
        float floatValue = (float)Value;
        SerializeFloat( PrefName, ref floatValue, bSaving );
        Value = floatValue;
    }

    public static void SerializeInt( string PrefName, ref int Value, bool bSaving )
    {
        if ( bSaving )
        {
            WelmeRa.SaveSystem.SetInt( PrefName, Value );
        }
        else
        {
            Value = WelmeRa.SaveSystem.GetInt( PrefName );
        }
    }

    public static void SerializeBool( string PrefName, ref bool Value, bool bSaving )
    {
        if ( bSaving )
        {
            WelmeRa.SaveSystem.SetBool( PrefName, Value );
        }
        else
        {
            Value = WelmeRa.SaveSystem.GetBool( PrefName );
        }
    }

    /// <summary>
    /// Saves or loads the current slot's run. When saving, every value is appended in a fixed order
    /// to one "~"-separated string; when loading, the same string is split and each token goes back
    /// by its position. The order of fields.Add and the case numbers below must stay in step.
    /// </summary>
    public static void Serialize( bool bSaving )
    {
        if ( bSaving )
        {
            // Unslotted, and only ever set to 1. HasSavegame treats a nonzero value as proof that
            // a save was made.
            WelmeRa.SaveSystem.SetInt( "Version", 1 );
        }
        SerializeBool( "NotCleared", ref NotCleared, bSaving );
        // Both branches below dereference every player, so empty slots are filled with blank
        // members first.
        checkInitPlayers();

        // Empty parts get placeholder objects so both branches can read and write their fields.
        // The checks at the end null any part whose name is still empty.
        if ( frontCarPart == null )
        {
            frontCarPart = new CarUp();
        }
        if ( topCarPart == null )
        {
            topCarPart = new CarUp();
        }
        if ( bottomCarPart == null )
        {
            bottomCarPart = new CarUp();
        }
        if ( backCarPart == null )
        {
            backCarPart = new CarUp();
        }
        if ( miscCarPart == null )
        {
            miscCarPart = new CarUp();
        }
        // The order here is the order in the string: front, top, bottom, back, misc. That is why
        // tokens 65-68 go to the front part and 81-84 to the misc part.
        CarUp[] carParts = { frontCarPart, topCarPart, bottomCarPart, backCarPart, miscCarPart };

        string landmarkString = string.Empty;
        string statsString = string.Empty;
        string combatTechString = string.Empty;

        if ( bSaving )
        {
            // Each id is followed by a comma, so visits [0, 3, 7] become "0,3,7,", the shape
            // ParseLandmarks expects.
            if ( visitedLandmarks != null )
            {
                foreach ( int landmark in visitedLandmarks )
                {
                    landmarkString = landmarkString + landmark + ",";
                }
            }
            combatTechString = CombatTraining.Instance.GetSaveString();

            // Token positions: 0-2 tutorial state; 3-32 six per player; 33-53 resources, pace,
            // rations, distance, time, difficulty, car health, weather and location state; 54-56
            // placeholders; 57-64 flags and CurrentCombat; 65-84 four per car part; 85 timeTaken;
            // 86 placeholder; 87-91 radiation; 92-104 landmarks, car, skin and late flags.
            List<object> fields = new List<object>();
            fields.Add( TutorialState );
            fields.Add( bTutorial );
            fields.Add( StoredTutorialPlayerName );
            foreach ( PartyMember p in players )
            {
                fields.Add( p.playerName );
                fields.Add( p.health );
                fields.Add( (int)p.condition );
                fields.Add( p.sickness );
                fields.Add( p.sicknessTerm );
                fields.Add( p.infected );
            }
            fields.Add( fuel );
            fields.Add( scrap );
            fields.Add( food );
            fields.Add( medkit );
            fields.Add( hasMuffler );
            fields.Add( muffler );
            fields.Add( hasBattery );
            fields.Add( battery );
            fields.Add( hasTire );
            fields.Add( tire );
            fields.Add( ammo );
            fields.Add( money );
            fields.Add( (int)pace );
            fields.Add( (int)rations );
            fields.Add( distance );
            fields.Add( time );
            fields.Add( difficulty );
            fields.Add( carHealth );
            fields.Add( (int)weather );
            fields.Add( weatherTime );
            fields.Add( (int)LocationState );
            // Tokens 54-56 and 86 are fixed filler that the loader has no case for. They hold the
            // positions so every later token keeps its index.
            fields.Add( string.Empty );
            fields.Add( 0 );
            fields.Add( string.Empty );
            fields.Add( Baby );
            fields.Add( NoTrade );
            fields.Add( NoMoney );
            fields.Add( NoFood );
            fields.Add( DeerBossWin );
            fields.Add( DogBossWin );
            fields.Add( BearBossWin );
            fields.Add( CurrentCombat );
            foreach ( CarUp part in carParts )
            {
                fields.Add( (int)part.slot );
                fields.Add( part.name );
                fields.Add( part.description );
                fields.Add( part.frame );
            }
            fields.Add( timeTaken );
            fields.Add( false );
            foreach ( PartyMember p in players )
            {
                fields.Add( p.radiation );
            }
            fields.Add( currentStretchMiles );
            // Goes through the CurrentDestination getter, so the saved id is the one that getter
            // resolves, after its reset rule has run.
            fields.Add( (int)CurrentDestination.landmarkID );
            fields.Add( landmarkString );
            fields.Add( (int)carType );
            fields.Add( (int)skinType );
            fields.Add( AlienBossWin );
            fields.Add( BanditBossWin );
            fields.Add( OctoBossWin );
            fields.Add( LostPartyMember );
            fields.Add( combatTechString );
            fields.Add( LemonCar );
            fields.Add( Loner );
            fields.Add( Fords );

            StringBuilder builder = new StringBuilder();
            foreach ( object field in fields )
            {
                // Appending an object writes its ToString, so bools become "True" or "False",
                // which bool.Parse accepts, and a null string adds nothing. Values are split on
                // "~" when loaded, so a value that contains "~" shifts every later token.
                builder.Append( field ).Append( "~" );
            }
            statsString = builder.ToString();
        }

        // The same call writes the built string or reads it back into statsString. A missing key
        // reads as empty, which skips the parse loop.
        SerializeString( "StatsString" + CurrentSaveSlot, ref statsString, bSaving );

        if ( !bSaving )
        {
            int fieldIndex = 0;
            // Takes one token per pass up to the next "~" and stops when none is left, so text
            // after the last separator is ignored. A shorter, older string simply stops at a lower
            // index.
            while ( statsString.Contains( "~" ) )
            {
                int separator = statsString.IndexOf( "~" );
                string field = statsString.Substring( 0, separator );

                if ( fieldIndex >= 3 && fieldIndex <= 32 )
                {
                    // Six tokens per player starting at 3. Token 17 gives (17-3)/6 = 2 for
                    // players[2], and (17-3)%6 = 2 selects condition.
                    PartyMember p = players[( fieldIndex - 3 ) / 6];
                    switch ( ( fieldIndex - 3 ) % 6 )
                    {
                    case 0:
                        p.playerName = field;
                        break;
                    case 1:
                        p.health = int.Parse( field );
                        break;
                    case 2:
                        p.condition = (eCondition)int.Parse( field );
                        break;
                    case 3:
                        p.sickness = field;
                        break;
                    case 4:
                        p.sicknessTerm = int.Parse( field );
                        break;
                    case 5:
                        p.infected = bool.Parse( field );
                        break;
                    }
                }
                else if ( fieldIndex >= 65 && fieldIndex <= 84 )
                {
                    // Four tokens per part starting at 65. Token 74 gives (74-65)/4 = 2, the
                    // bottom part, and 9%4 = 1 selects name.
                    CarUp part = carParts[( fieldIndex - 65 ) / 4];
                    switch ( ( fieldIndex - 65 ) % 4 )
                    {
                    case 0:
                        part.slot = (eCarSlot)int.Parse( field );
                        break;
                    case 1:
                        part.name = field;
                        break;
                    case 2:
                        part.description = field;
                        break;
                    case 3:
                        part.frame = int.Parse( field );
                        break;
                    }
                }
                else if ( fieldIndex >= 87 && fieldIndex <= 91 )
                {
                    // Tokens 87-91 map one-to-one onto players 0-4.
                    players[fieldIndex - 87].radiation = int.Parse( field );
                }
                else
                {
                    // Tokens with no case, namely the filler at 54-56 and 86 and anything past
                    // 104, are read and dropped.
                    switch ( fieldIndex )
                    {
                    case 0:
                        TutorialState = int.Parse( field );
                        break;
                    case 1:
                        bTutorial = bool.Parse( field );
                        break;
                    case 2:
                        StoredTutorialPlayerName = field;
                        break;
                    case 33:
                        fuel = float.Parse( field );
                        break;
                    case 34:
                        scrap = int.Parse( field );
                        break;
                    case 35:
                        food = int.Parse( field );
                        break;
                    case 36:
                        medkit = int.Parse( field );
                        break;
                    case 37:
                        hasMuffler = bool.Parse( field );
                        break;
                    case 38:
                        muffler = int.Parse( field );
                        break;
                    case 39:
                        hasBattery = bool.Parse( field );
                        break;
                    case 40:
                        battery = int.Parse( field );
                        break;
                    case 41:
                        hasTire = bool.Parse( field );
                        break;
                    case 42:
                        tire = int.Parse( field );
                        break;
                    case 43:
                        ammo = int.Parse( field );
                        break;
                    case 44:
                        money = int.Parse( field );
                        break;
                    case 45:
                        pace = (ePace)int.Parse( field );
                        break;
                    case 46:
                        rations = (eRation)int.Parse( field );
                        break;
                    case 47:
                        distance = int.Parse( field );
                        break;
                    case 48:
                        time = int.Parse( field );
                        break;
                    case 49:
                        difficulty = int.Parse( field );
                        break;
                    case 50:
                        carHealth = int.Parse( field );
                        break;
                    case 51:
                        weather = (eWeather)int.Parse( field );
                        break;
                    case 52:
                        weatherTime = int.Parse( field );
                        break;
                    case 53:
                        LocationState = (eLocationState)int.Parse( field );
                        break;
                    case 57:
                        Baby = bool.Parse( field );
                        break;
                    case 58:
                        NoTrade = bool.Parse( field );
                        break;
                    case 59:
                        NoMoney = bool.Parse( field );
                        break;
                    case 60:
                        NoFood = bool.Parse( field );
                        break;
                    case 61:
                        DeerBossWin = bool.Parse( field );
                        break;
                    case 62:
                        DogBossWin = bool.Parse( field );
                        break;
                    case 63:
                        BearBossWin = bool.Parse( field );
                        break;
                    case 64:
                        CurrentCombat = field;
                        break;
                    case 85:
                        timeTaken = int.Parse( field );
                        break;
                    case 92:
                        currentStretchMiles = int.Parse( field );
                        break;
                    case 93:
                        currentDestination = int.Parse( field );
                        break;
                    case 94:
                        // The landmark list is only captured here. It is parsed after the loop so
                        // that a save without this token leaves the current list alone.
                        landmarkString = field;
                        break;
                    case 95:
                        carType = (eCar)int.Parse( field );
                        break;
                    case 96:
                        skinType = (eSkin)int.Parse( field );
                        break;
                    case 97:
                        AlienBossWin = bool.Parse( field );
                        break;
                    case 98:
                        BanditBossWin = bool.Parse( field );
                        break;
                    case 99:
                        OctoBossWin = bool.Parse( field );
                        break;
                    case 100:
                        LostPartyMember = field;
                        break;
                    case 101:
                        combatTechString = field;
                        break;
                    case 102:
                        LemonCar = int.Parse( field );
                        break;
                    case 103:
                        Loner = int.Parse( field );
                        break;
                    case 104:
                        Fords = int.Parse( field );
                        break;
                    }
                }

                // Drops the token and its separator so the next pass starts at the following
                // field.
                statsString = statsString.Substring( separator + 1 );
                fieldIndex++;
            }

            // Saves from before the map rework stop short of the landmark data
            if ( fieldIndex < 94 )
            {
                // The flag is consumed by ParseOldSaveToNewMapData, which rebuilds destination and
                // visits from distance once GPS exists.
                UpgradeSaveSlot = CurrentSaveSlot;
            }
            // ParseLandmarks returns early on an empty string, so older saves keep whatever visit
            // list is already in memory.
            ParseLandmarks( landmarkString );
            CombatTraining.Instance.ParseCombatTechs( combatTechString );
        }

        // Turns placeholder or unnamed parts back into empty slots after either direction, keeping
        // the rule that a null slot means no part.
        if ( string.IsNullOrEmpty( frontCarPart.name ) )
        {
            frontCarPart = null;
        }
        if ( string.IsNullOrEmpty( topCarPart.name ) )
        {
            topCarPart = null;
        }
        if ( string.IsNullOrEmpty( bottomCarPart.name ) )
        {
            bottomCarPart = null;
        }
        if ( string.IsNullOrEmpty( backCarPart.name ) )
        {
            backCarPart = null;
        }
        if ( string.IsNullOrEmpty( miscCarPart.name ) )
        {
            miscCarPart = null;
        }
    }

    /// <summary>
    /// Converts a save that only knows total distance into landmark progress. It needs GPS for
    /// landmark locations and refuses Endless runs.
    /// </summary>
    public static void ParseOldSaveToNewMapData()
    {
        if ( !GPS.Instance )
        {
            Debug.LogError( "Cannot convert before GPS is created" );
            return;
        }
        if ( Endless )
        {
            Debug.LogError( "Cannot convert Endless" );
            return;
        }

        if ( bTutorial )
        {
            // A tutorial save simply restarts at landmark 0 with no stretch progress.
            currentDestination = 0;
            currentStretchMiles = 0;
        }
        else
        {
            visitedLandmarks = new List<int>();
            visitedLandmarks.Add( 0 );
            // Marks landmarks visited until the first one beyond distance becomes the destination.
            // With landmarks at 0, 100 and 250 and distance 180: 1 is added to the visits, 2
            // becomes the destination, and the stretch is 180-100 = 80, giving visits [0, 1].
            for ( int i = 1; i < 21; ++i )
            {
                if ( distance < GetLandmark( i ).Location )
                {
                    currentDestination = i;
                    currentStretchMiles = distance - GetLandmark( i - 1 ).Location;
                    break;
                }
                visitedLandmarks.Add( i );
            }
        }

        // Older saves have no car or skin tokens, so defaults are set. Clearing UpgradeSaveSlot
        // stops the conversion from running again.
        carType = eCar.StationWagon;
        skinType = eSkin.WhiteMale;
        UpgradeSaveSlot = -1;
    }

    public static Landmark GetLandmark( int id )
    {
        // Returns null whenever there is no GPS instance, which the CurrentDestination getter
        // treats as an invalid destination.
        if ( GPS.Instance )
        {
            return GPS.Instance.GetLandmark( id );
        }
        return null;
    }

    public static void ParseLandmarks( string landmarkString )
    {
        // An empty string leaves the current list untouched instead of clearing it.
        if ( string.IsNullOrEmpty( landmarkString ) )
        {
            return;
        }

        // Reads comma-terminated ids: "0,3,7," gives [0, 3, 7]. Digits after the last comma are
        // not read, and a non-numeric entry makes int.Parse throw.
        visitedLandmarks = new List<int>();
        while ( landmarkString.Contains( "," ) )
        {
            int separator = landmarkString.IndexOf( "," );
            visitedLandmarks.Add( int.Parse( landmarkString.Substring( 0, separator ) ) );
            landmarkString = landmarkString.Substring( separator + 1 );
        }
    }

    /// <summary>
    /// Guarantees a five-slot array with no null entries. Existing members are kept as they are.
    /// </summary>
    public static void checkInitPlayers()
    {
        if ( players == null )
        {
            players = new PartyMember[5];
        }
        for ( int i = 0; i < players.Length; ++i )
        {
            if ( players[i] == null )
            {
                players[i] = new PartyMember();
            }
        }
    }

    public static void CatchFish( int fishID )
    {
        // Marks the fish, then unlocks TheStranger once every flag in the array is true. The UFO
        // override is passed so the car type cannot block it. The fish flags are not saved here;
        // SaveFish does that.
        FishCaught[fishID] = true;

        bool bCaughtAll = true;
        foreach ( bool caught in FishCaught )
        {
            if ( !caught )
            {
                bCaughtAll = false;
            }
        }

        if ( bCaughtAll )
        {
            UnlockSkin( eSkin.TheStranger, true );
        }
    }

    public static string SkinName( eSkin skin )
    {
        // Several eSkin values share one display name, such as the clothed and nude variants, and
        // any value without a case returns a visible error string.
        switch ( skin )
        {
        case eSkin.WhiteMale:
            return "The Dude";
        case eSkin.WhiteMaleNude:
            return "The Natural";
        case eSkin.BlackMale:
            return "The Dude";
        case eSkin.BlackMaleNude:
            return "The Natural";
        case eSkin.WhiteFemale:
            return "The Lady";
        case eSkin.WhiteFemaleNude:
            return "The Natural";
        case eSkin.BlackFemale:
            return "The Lady";
        case eSkin.BlackFemaleNude:
            return "The Natural";
        case eSkin.NotClements:
            return "Not Clements";
        case eSkin.RoadWarrior:
            return "Road Warrior";
        case eSkin.TheKing:
            return "The King";
        case eSkin.TheDirector:
        case eSkin.TheDirectorNude:
            return "The Director";
        case eSkin.TheSurvivor:
        case eSkin.TheSurvivor2:
        case eSkin.TheSurvivorNude:
            return "Survivor";
        case eSkin.TheStranger:
            return "The Stranger";
        default:
            return "SOMETHING BROKE!";
        }
    }

    public static void UnlockSkin( eSkin skin )
    {
        UnlockSkin( skin, false );
    }

    public static void UnlockSkin( eSkin skin, bool bOverrideUFO )
    {
        // Unlocks are skipped while driving the UFO unless the caller overrides, and always
        // skipped without Final Cut.
        if ( CarType == eCar.UFO && !bOverrideUFO )
        {
            return;
        }
        if ( !bOwnsFinalCut )
        {
            Debug.Log( "Not unlocking " + skin + " because you don't own Final Cut." );
            return;
        }

        // Only a skin that is not yet unlocked is set, shown and saved, so repeated calls do
        // nothing. Two skins also set extra fixed indices.
        if ( !skinUnlocks[(int)skin] )
        {
            skinUnlocks[(int)skin] = true;
            switch ( skin )
            {
            case eSkin.TheDirector:
                skinUnlocks[12] = true;
                break;
            case eSkin.TheSurvivor:
                skinUnlocks[14] = true;
                skinUnlocks[15] = true;
                break;
            }
            Unlocks.Instance.QueuePopup( skin );
            SaveUnlocks( true );
        }
    }

    /// <summary>
    /// Writes the run and this slot's timestamp. The timestamp skips its own flush so that the
    /// single flush here covers both.
    /// </summary>
    public static void Save( bool flush = true, bool saveToCloud = true )
    {
        Serialize( true );
        SaveTimestamp( false );
        if ( flush )
        {
            WelmeRa.SaveSystem.Flush( saveToCloud );
        }
    }

    public static void SaveTombstones( bool flush = true )
    {
        string tombstoneString = string.Empty;
        // One character per flag, so [true, false, true] is saved as "101". LoadSettings reads it
        // back by position.
        foreach ( bool found in tombstones )
        {
            tombstoneString += found ? "1" : "0";
        }
        SerializeString( "Tombstone", ref tombstoneString, true );
        if ( flush )
        {
            WelmeRa.SaveSystem.Flush( true );
        }
    }

    public static void SavePOI( bool flush = true )
    {
        string poiString = string.Empty;
        foreach ( bool visited in pois )
        {
            poiString += visited ? "1" : "0";
        }
        SerializeString( "POIs", ref poiString, true );
        if ( flush )
        {
            WelmeRa.SaveSystem.Flush( true );
        }
    }

    public static void SaveUnlocks( bool flush = true )
    {
        string skinString = string.Empty;
        foreach ( bool unlocked in skinUnlocks )
        {
            skinString += unlocked ? "1" : "0";
        }
        SerializeString( "Skins", ref skinString, true );

        string carString = string.Empty;
        foreach ( bool unlocked in carUnlocks )
        {
            carString += unlocked ? "1" : "0";
        }
        SerializeString( "Cars", ref carString, true );

        if ( flush )
        {
            WelmeRa.SaveSystem.Flush( true );
        }
    }

    public static void SaveFish( bool flush = true )
    {
        string fishString = string.Empty;
        foreach ( bool caught in fishCaught )
        {
            fishString += caught ? "1" : "0";
        }
        SerializeString( "FishCaught", ref fishString, true );
        if ( flush )
        {
            WelmeRa.SaveSystem.Flush( true );
        }
    }

    public static void InitHighScores()
    {
        // Allocates empty pages on the first call only.
        if ( !scoreArrayInit )
        {
            EasyNames = new string[SCORE_PAGE_COUNT];
            EasyScores = new int[SCORE_PAGE_COUNT];
            NormalNames = new string[SCORE_PAGE_COUNT];
            NormalScores = new int[SCORE_PAGE_COUNT];
            HardNames = new string[SCORE_PAGE_COUNT];
            HardScores = new int[SCORE_PAGE_COUNT];
            SuicideNames = new string[SCORE_PAGE_COUNT];
            SuicideScores = new int[SCORE_PAGE_COUNT];
            EndlessHighNames = new string[SCORE_PAGE_COUNT];
            EndlessHighScores = new int[SCORE_PAGE_COUNT];
            scoreArrayInit = true;
        }
    }

    public static void SaveHighScores()
    {
        // The key arrays and the arrays of page references are parallel: page 0 is Easy through
        // page 4 Endless.
        string[] nameKeys = { "EasyNames", "NormalNames", "HardNames", "SuicideNames", "EndlessHighNames" };
        string[][] nameLists = { EasyNames, NormalNames, HardNames, SuicideNames, EndlessHighNames };
        string[] scoreKeys = { "EasyScores", "NormalScores", "HardScores", "SuicideScores", "EndlessHighScores" };
        int[][] scoreLists = { EasyScores, NormalScores, HardScores, SuicideScores, EndlessHighScores };

        for ( int page = 0; page < nameKeys.Length; ++page )
        {
            string nameString = string.Empty;
            string scoreString = string.Empty;
            string[] names = nameLists[page];
            int[] scores = scoreLists[page];

            for ( int i = 0; i < SCORE_PAGE_COUNT; ++i )
            {
                // A score of 0 or less is saved as a blank " " name and "0". Every page therefore
                // has exactly SCORE_PAGE_COUNT tokens, and pages stay aligned with LoadHighScores.
                if ( scores[i] > 0 )
                {
                    nameString = nameString + names[i] + "~";
                    scoreString = scoreString + scores[i] + "~";
                }
                else
                {
                    nameString += " ~";
                    scoreString += "0~";
                }
            }

            SerializeString( nameKeys[page], ref nameString, true );
            SerializeString( scoreKeys[page], ref scoreString, true );
        }
        WelmeRa.SaveSystem.Flush( true );
    }

    public static void SaveGrave( bool flush = true )
    {
        // Tokens 0-4 are MyGrave, MyGraveDistance, MyCarup, EndlessGrave and EndlessGraveDistance,
        // matching the cases in LoadGrave. A null string becomes an empty token.
        string graveString = string.Concat( new object[] { MyGrave, "~", MyGraveDistance, "~", MyCarup, "~", EndlessGrave, "~", EndlessGraveDistance, "~" } );
        SerializeString( "GraveInfo", ref graveString, true );
        if ( flush )
        {
            WelmeRa.SaveSystem.Flush( true );
        }
    }

    public static void SaveEndless( bool flush = true )
    {
        // Token layout: 0-2 Endless, EndlessCity and distance; "~~" leaves token 3 empty and token
        // 4 is a fixed 0; 5-9 are the deaths; 10-15 are the environment time, environment,
        // background, music, radiation and location name. LoadEndless skips tokens 3 and 4.
        string endlessString = string.Concat( new object[] {
            Endless, "~", EndlessCity, "~", EndlessDistanceToLandmark, "~~", 0, "~",
            EndlessDeaths[0], "~", EndlessDeaths[1], "~", EndlessDeaths[2], "~", EndlessDeaths[3], "~", EndlessDeaths[4], "~",
            EndlessEnvTime, "~", EndlessEnvironment, "~", EndlessBackground, "~", EndlessMusic, "~", EndlessRadiated, "~", EndlessLocationName, "~" } );
        SerializeString( "EndlessProgress" + CurrentSaveSlot, ref endlessString, true );
        if ( flush )
        {
            WelmeRa.SaveSystem.Flush( true );
        }
    }

    public static void Load()
    {
        Debug.Log( "Loading" );

        // Move saves from before save slots existed into the first slot
        if ( WelmeRa.SaveSystem.HasKey( "StatsString" ) )
        {
            WelmeRa.SaveSystem.SetString( "StatsString0", WelmeRa.SaveSystem.GetString( "StatsString" ) );
            WelmeRa.SaveSystem.DeleteKey( "StatsString" );
        }
        if ( WelmeRa.SaveSystem.HasKey( "EndlessProgress" ) )
        {
            WelmeRa.SaveSystem.SetString( "EndlessProgress0", WelmeRa.SaveSystem.GetString( "EndlessProgress" ) );
            WelmeRa.SaveSystem.DeleteKey( "EndlessProgress" );
        }

        // With no save in this slot, the run state in memory is left as it is.
        if ( WelmeRa.SaveSystem.HasKey( "StatsString" + CurrentSaveSlot ) )
        {
            Serialize( false );
        }

        // Settings load after the run because LoadSettings reallocates the unlock, POI and
        // tombstone arrays, and LoadEndless loads Endless modifiers only after its own fields.
        LoadUDIDs();
        LoadSettings();
        LoadHighScores();
        LoadEndless();
        LoadTimestamp();
    }

    public static void LoadOldData()
    {
        Debug.LogError( "HOW DID THIS HAPPEN!? Tried to load old data" );
    }

    public static void LoadUDIDs()
    {
        // Always four entries. A missing key reads as empty, as SerializeString allows.
        UDIDs = new string[4];
        for ( int i = 0; i < 4; ++i )
        {
            string udid = string.Empty;
            SerializeString( "CloudSaveUDID" + i.ToString(), ref udid, false );
            UDIDs[i] = udid;
        }
    }

    public static void LoadSettings()
    {
        // SkullInfo and grave data are loaded before the arrays are rebuilt. The arrays are then
        // sized from the current POI and epitaph counts.
        SkullInfo.Instance.Load();
        LoadGrave();

        pois = new bool[POIinfo.Instance.POIHeaders.Count];
        tombstones = new bool[Epitaphs.Instance.Epitaph.Count];
        skinUnlocks = new bool[17];
        carUnlocks = new bool[6];
        fishCaught = new bool[21];

        Debug.Log( "Serialize Strings" );
        string tombstoneString = string.Empty;
        string poiString = string.Empty;
        string skinString = string.Empty;
        string carString = string.Empty;
        string fishString = string.Empty;
        SerializeString( "Tombstone", ref tombstoneString, false );
        SerializeString( "POIs", ref poiString, false );
        SerializeString( "Skins", ref skinString, false );
        SerializeString( "Cars", ref carString, false );
        SerializeString( "FishCaught", ref fishString, false );

        bool ignoreCloudSaves = false;
        SerializeBool( "IgnoreCloudSaves", ref ignoreCloudSaves, false );
        IgnoreCloudSave = ignoreCloudSaves;

        // A missing string is replaced by writing the freshly allocated, all-false array, so later
        // loads find a key.
        if ( string.IsNullOrEmpty( tombstoneString ) )
        {
            SaveTombstones( false );
        }
        else
        {
            // Reads one flag per character, with '1' as true. The string must be no longer than
            // the array sized above, or indexing throws.
            for ( int i = 0; i < tombstoneString.Length; ++i )
            {
                tombstones[i] = tombstoneString[i] == '1';
            }
        }

        if ( string.IsNullOrEmpty( poiString ) )
        {
            SavePOI( false );
        }
        else
        {
            for ( int i = 0; i < poiString.Length; ++i )
            {
                pois[i] = poiString[i] == '1';
            }
        }

        if ( string.IsNullOrEmpty( skinString ) )
        {
            // SaveUnlocks writes skins and cars together, so an empty skin string also rewrites
            // the car string with the current car flags.
            SaveUnlocks( false );
        }
        else
        {
            for ( int i = 0; i < skinString.Length; ++i )
            {
                skinUnlocks[i] = skinString[i] == '1';
            }
        }

        if ( string.IsNullOrEmpty( carString ) )
        {
            SaveUnlocks( false );
        }
        else
        {
            for ( int i = 0; i < carString.Length; ++i )
            {
                carUnlocks[i] = carString[i] == '1';
            }
        }

        if ( string.IsNullOrEmpty( fishString ) )
        {
            SaveFish( false );
        }
        else
        {
            for ( int i = 0; i < fishString.Length; ++i )
            {
                fishCaught[i] = fishString[i] == '1';
            }
        }

        // Read only when the key exists, so without it the true set in Awake stays.
        if ( WelmeRa.SaveSystem.HasKey( "Twitter" ) )
        {
            SerializeBool( "Twitter", ref Twitter, false );
        }
        SerializeBool( "MouseOnly", ref MouseOnly, false );
        SerializeInt( "StickMode", ref StickMode, false );
        SerializeInt( "StickMode2", ref StickMode2, false );
        SerializeBool( "Halloween", ref halloween, false );
        // Loads the stored ownership flags into the backing fields. The bOwns getters still answer
        // from Platform.
        SerializeBool( "OwnsFullGame", ref ownsEndlessExpansion, false );
        SerializeBool( "OwnsFinalCut", ref ownsFinalCut, false );
        SerializeBool( "PlayedOnce", ref PlayedOnce, false );
        WelmeRa.SaveSystem.Flush( false );
    }

    /// <summary>
    /// Reads name and score tokens in pairs until the names run out. Pairs with a score of 0 or
    /// less are dropped, and names left over after the scores end are discarded. "A~ ~" with
    /// "50~0~" gives [A:50].
    /// </summary>
    public static List<HighScoreInfo> DeserializeScoreStrings( string names, string scores )
    {
        List<HighScoreInfo> result = new List<HighScoreInfo>();
        string nameString = names;
        string scoreString = scores;

        while ( nameString.Contains( "~" ) )
        {
            int nameSeparator = nameString.IndexOf( "~" );
            string name = nameString.Substring( 0, nameSeparator );
            nameString = nameString.Substring( nameSeparator + 1 );

            if ( !string.IsNullOrEmpty( scoreString ) && scoreString.Contains( "~" ) )
            {
                int scoreSeparator = scoreString.IndexOf( "~" );
                int score = int.Parse( scoreString.Substring( 0, scoreSeparator ) );
                scoreString = scoreString.Substring( scoreSeparator + 1 );
                if ( score > 0 )
                {
                    result.Add( new HighScoreInfo { name = name, score = score } );
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Writes exactly desiredCount tokens: entries past the list are padded with " " and 0, and
    /// entries beyond desiredCount are dropped.
    /// </summary>
    public static void SerializeScoreStrings( List<HighScoreInfo> info, int desiredCount, out string nameString, out string scoreString )
    {
        nameString = string.Empty;
        scoreString = string.Empty;
        for ( int i = 0; i < desiredCount; ++i )
        {
            if ( i < info.Count )
            {
                HighScoreInfo entry = info[i];
                nameString = nameString + entry.name + "~";
                scoreString = scoreString + entry.score + "~";
            }
            else
            {
                nameString = nameString + " ~";
                scoreString = scoreString + "0~";
            }
        }
    }

    public static void LoadHighScores()
    {
        InitHighScores();

        string[] nameKeys = { "EasyNames", "NormalNames", "HardNames", "SuicideNames", "EndlessHighNames" };
        string[] scoreKeys = { "EasyScores", "NormalScores", "HardScores", "SuicideScores", "EndlessHighScores" };
        string[][] nameLists = { EasyNames, NormalNames, HardNames, SuicideNames, EndlessHighNames };
        int[][] scoreLists = { EasyScores, NormalScores, HardScores, SuicideScores, EndlessHighScores };

        // Fills the page arrays by token index. A string from SaveHighScores holds exactly
        // SCORE_PAGE_COUNT tokens, which fits the arrays, and blank slots load as name " " with
        // score 0.
        for ( int page = 0; page < nameKeys.Length; ++page )
        {
            string nameString = string.Empty;
            string scoreString = string.Empty;
            SerializeString( nameKeys[page], ref nameString, false );
            SerializeString( scoreKeys[page], ref scoreString, false );

            int index = 0;
            while ( !string.IsNullOrEmpty( nameString ) && nameString.Contains( "~" ) )
            {
                int separator = nameString.IndexOf( "~" );
                nameLists[page][index] = nameString.Substring( 0, separator );
                nameString = nameString.Substring( separator + 1 );
                index++;
            }

            index = 0;
            while ( !string.IsNullOrEmpty( scoreString ) && scoreString.Contains( "~" ) )
            {
                int separator = scoreString.IndexOf( "~" );
                scoreLists[page][index] = int.Parse( scoreString.Substring( 0, separator ) );
                scoreString = scoreString.Substring( separator + 1 );
                index++;
            }
        }
    }

    public static void LoadTimestamp()
    {
        // Per-slot key; a slot with no timestamp leaves LatestTimestamp unchanged.
        string key = "TimeStamp" + CurrentSaveSlot;
        if ( !WelmeRa.SaveSystem.HasKey( key ) )
        {
            return;
        }
        string timestamp = string.Empty;
        SerializeString( key, ref timestamp, false );
        LatestTimestamp = timestamp;
    }

    public static void SaveTimestamp( bool flush = true )
    {
        string key = "TimeStamp" + CurrentSaveSlot;
        // Stores whatever Platform.GetTimeString returns. Save passes false so its own flush
        // covers this write.
        string timestamp = Platform.GetTimeString();
        SerializeString( key, ref timestamp, true );
        if ( flush )
        {
            WelmeRa.SaveSystem.Flush( false );
        }
    }

    public static void LoadEndless()
    {
        // A slot with no Endless data keeps the in-memory Endless values and skips loading the
        // modifiers.
        if ( !WelmeRa.SaveSystem.HasKey( "EndlessProgress" + CurrentSaveSlot ) )
        {
            return;
        }

        string endlessString = string.Empty;
        SerializeString( "EndlessProgress" + CurrentSaveSlot, ref endlessString, false );

        // Positional parse in the layout written by SaveEndless. EndlessDeaths must already exist,
        // which Awake provides.
        int fieldIndex = 0;
        while ( endlessString.Contains( "~" ) )
        {
            int separator = endlessString.IndexOf( "~" );
            string field = endlessString.Substring( 0, separator );
            switch ( fieldIndex )
            {
            case 0:
                Endless = bool.Parse( field );
                break;
            case 1:
                EndlessCity = bool.Parse( field );
                break;
            case 2:
                EndlessDistanceToLandmark = int.Parse( field );
                break;
            case 5:
                EndlessDeaths[0] = int.Parse( field );
                break;
            case 6:
                EndlessDeaths[1] = int.Parse( field );
                break;
            case 7:
                EndlessDeaths[2] = int.Parse( field );
                break;
            case 8:
                EndlessDeaths[3] = int.Parse( field );
                break;
            case 9:
                EndlessDeaths[4] = int.Parse( field );
                break;
            case 10:
                EndlessEnvTime = int.Parse( field );
                break;
            case 11:
                EndlessEnvironment = int.Parse( field );
                break;
            case 12:
                EndlessBackground = int.Parse( field );
                break;
            case 13:
                EndlessMusic = int.Parse( field );
                break;
            case 14:
                EndlessRadiated = bool.Parse( field );
                break;
            case 15:
                EndlessLocationName = field;
                break;
            }
            endlessString = endlessString.Substring( separator + 1 );
            fieldIndex++;
        }

        // Modifiers load only after the progress fields.
        EndlessModifiers.Instance.Load();
    }

    public static void LoadGrave()
    {
        string graveString = string.Empty;
        SerializeString( "GraveInfo", ref graveString, false );
        // The five grave values are unslotted and shared by every save slot.
        if ( !string.IsNullOrEmpty( graveString ) )
        {
            int fieldIndex = 0;
            while ( graveString.Contains( "~" ) )
            {
                int separator = graveString.IndexOf( "~" );
                string field = graveString.Substring( 0, separator );
                switch ( fieldIndex )
                {
                case 0:
                    MyGrave = field;
                    break;
                case 1:
                    MyGraveDistance = int.Parse( field );
                    break;
                case 2:
                    MyCarup = field;
                    break;
                case 3:
                    EndlessGrave = field;
                    break;
                case 4:
                    EndlessGraveDistance = int.Parse( field );
                    break;
                }
                graveString = graveString.Substring( separator + 1 );
                fieldIndex++;
            }
        }
    }

    public static bool HasSavegame()
    {
        Debug.Log( WelmeRa.SaveSystem.GetInt( "Version" ) + "\n" + WelmeRa.SaveSystem.GetBool( "NotCleared" ) );
        // Both unslotted values must be set: Version is written by the first Serialize save, and
        // NotCleared stays true until ClearSaveGame.
        return WelmeRa.SaveSystem.GetInt( "Version" ) != 0 && WelmeRa.SaveSystem.GetBool( "NotCleared" );
    }

    public static void SaveTwitter( bool flush = true )
    {
        // These setting savers write one key each. Some flush with false and others with true, the
        // same flag Save passes as saveToCloud.
        SerializeBool( "Twitter", ref Twitter, true );
        if ( flush )
        {
            WelmeRa.SaveSystem.Flush( false );
        }
    }

    public static void SaveCloudSaves( bool flush = true )
    {
        SerializeBool( "IgnoreCloudSaves", ref IgnoreCloudSave, true );
        if ( flush )
        {
            WelmeRa.SaveSystem.Flush( false );
        }
    }

    public static bool HasSwarm()
    {
        return false;
    }

    public static bool GetSwarm()
    {
        // Reads the stored value directly, without any in-memory copy.
        return WelmeRa.SaveSystem.GetBool( "Swarm" );
    }

    public static void SaveSwarm( bool swarm )
    {
        SerializeBool( "Swarm", ref swarm, true );
        WelmeRa.SaveSystem.Flush( true );
    }

    public static void SaveMouseOnly()
    {
        SerializeBool( "MouseOnly", ref MouseOnly, true );
        WelmeRa.SaveSystem.Flush( false );
    }

    public static void SaveTwinStick()
    {
        SerializeInt( "StickMode", ref StickMode, true );
        SerializeInt( "StickMode2", ref StickMode2, true );
        WelmeRa.SaveSystem.Flush( false );
    }

    public static void SaveHalloween()
    {
        SerializeBool( "Halloween", ref halloween, true );
        WelmeRa.SaveSystem.Flush( false );
    }

    public static void SaveOwnsEndlessExpansion()
    {
        SerializeBool( "OwnsFullGame", ref ownsEndlessExpansion, true );
        WelmeRa.SaveSystem.Flush( true );
    }

    public static void SaveOwnsFinalCut()
    {
        SerializeBool( "OwnsFinalCut", ref ownsFinalCut, true );
        WelmeRa.SaveSystem.Flush( true );
    }

    public static void SavePlayedOnce()
    {
        SerializeBool( "PlayedOnce", ref PlayedOnce, true );
        WelmeRa.SaveSystem.Flush( true );
    }

    public static void ResetForNewGame()
    {
        // Clears the slot first, then sets the flags for a new run. The final Save writes the
        // tutorial state and NotCleared true over the cleared slot.
        ClearSaveGame( false );
        NoMoney = true;
        NoFood = true;
        NoTrade = true;
        BearBossWin = false;
        DeerBossWin = false;
        DogBossWin = false;
        AlienBossWin = false;
        BanditBossWin = false;
        OctoBossWin = false;
        CoreStuff.Instance.ResetAchievement( AchievementManager.EAchievementNames.ACH_TakeNoPrisoners );
        CoreStuff.Instance.ResetAchievement( AchievementManager.EAchievementNames.ACH_ThereCanBeOnlyOne );
        bTutorial = true;
        TutorialState = 1;
        NotCleared = true;
        Save( true, true );
    }

    public static void LoadVolume( bool flush = true )
    {
        Debug.Log( "Loading Volume" );
        float musicVolume = 0f;
        float sfxVolume = 0f;
        float clickVolume = 0f;
        bool bChanged = false;

        // A missing music key is taken as a first run, so all three volumes start at 1 before the
        // checks below.
        if ( !WelmeRa.SaveSystem.HasKey( "MusicVolume" ) )
        {
            musicVolume = 1f;
            sfxVolume = 1f;
            clickVolume = 1f;
        }

        // An existing key is read and a missing one is written with the local value, so only the
        // first run writes anything. The store is flushed only when something was written and
        // flush is requested.
        if ( WelmeRa.SaveSystem.HasKey( "MusicVolume" ) )
        {
            SerializeFloat( "MusicVolume", ref musicVolume, false );
        }
        else
        {
            SerializeFloat( "MusicVolume", ref musicVolume, true );
            bChanged = true;
        }

        if ( WelmeRa.SaveSystem.HasKey( "SFXVolume" ) )
        {
            SerializeFloat( "SFXVolume", ref sfxVolume, false );
        }
        else
        {
            SerializeFloat( "SFXVolume", ref sfxVolume, true );
            bChanged = true;
        }

        if ( WelmeRa.SaveSystem.HasKey( "ClickVolume" ) )
        {
            SerializeFloat( "ClickVolume", ref clickVolume, false );
        }
        else
        {
            SerializeFloat( "ClickVolume", ref clickVolume, true );
            bChanged = true;
        }

        // The volumes reach AudioManager whether they were read or just defaulted.
        AudioManager.Instance.SetVolume( musicVolume, sfxVolume, clickVolume );
        if ( bChanged && flush )
        {
            WelmeRa.SaveSystem.Flush( false );
        }
    }

    public static void SaveVolume( float musicVolume, float sfxVolume, float clickVolume, bool flush = true )
    {
        // Writes all three volumes; the flush uses false like the other setting savers.
        SerializeFloat( "MusicVolume", ref musicVolume, true );
        SerializeFloat( "SFXVolume", ref sfxVolume, true );
        SerializeFloat( "ClickVolume", ref clickVolume, true );
        if ( flush )
        {
            WelmeRa.SaveSystem.Flush( false );
        }
    }

    /// <summary>
    /// Resets every run value to new-game defaults, deletes the slot's stats and Endless keys, and
    /// writes fresh ones. The flush comes once at the end, when requested.
    /// </summary>
    public static void ClearSaveGame( bool flush = true )
    {
        NotCleared = false;
        GameManager.TargetPlayer = null;
        GameManager.bDidSacrifice = false;
        GameManager.bSacrifice = false;
        TutorialState = 0;
        bTutorial = false;
        StoredTutorialPlayerName = string.Empty;
        fuel = 0f;
        scrap = 0;
        food = 0;
        medkit = 0;
        hasMuffler = true;
        muffler = 0;
        hasBattery = true;
        battery = 0;
        hasTire = true;
        tire = 0;
        ammo = 0;
        money = 0;
        pace = ePace.Normal;
        rations = eRation.Medium;
        distance = 0;
        currentDestination = 0;
        currentStretchMiles = 0;
        visitedLandmarks = new List<int>();
        timeTaken = 0;
        time = 12;
        difficulty = 1;
        LostPartyMember = string.Empty;

        if ( players == null )
        {
            players = new PartyMember[5];
        }
        // Emptying the slots is safe here because the Save call below goes through Serialize,
        // which refills them with blank members before writing.
        players[0] = null;
        players[1] = null;
        players[2] = null;
        players[3] = null;
        players[4] = null;

        skinType = eSkin.WhiteMale;
        carType = eCar.StationWagon;
        carHealth = 100;
        weather = eWeather.Normal;
        weatherTime = 0;
        LocationState = eLocationState.NotAtCity;
        Baby = false;
        Endless = false;
        // Writes into the existing array, so Awake must have allocated EndlessDeaths.
        EndlessDeaths[0] = -1;
        EndlessDeaths[1] = -1;
        EndlessDeaths[2] = -1;
        EndlessDeaths[3] = -1;
        EndlessDeaths[4] = -1;
        CombatTraining.Instance.Reset();
        EndlessModifiers.Instance.Reset();

        // Null parts become placeholders inside Serialize and are nulled again because their names
        // are empty.
        frontCarPart = null;
        topCarPart = null;
        bottomCarPart = null;
        backCarPart = null;
        miscCarPart = null;
        ClearTravelUpgrades( false );

        // Deleting and then saving leaves the slot with a fresh string with NotCleared false.
        // HasSavegame then reports no save.
        int slot = CurrentSaveSlot;
        string statsKey = "StatsString" + slot;
        string endlessKey = "EndlessProgress" + slot;
        if ( WelmeRa.SaveSystem.HasKey( statsKey ) )
        {
            Debug.Log( "Deleting key: " + statsKey );
            WelmeRa.SaveSystem.DeleteKey( statsKey );
        }
        if ( WelmeRa.SaveSystem.HasKey( endlessKey ) )
        {
            Debug.Log( "Deleting key: " + endlessKey );
            WelmeRa.SaveSystem.DeleteKey( endlessKey );
        }

        Fords = 0;
        Loner = 0;
        LemonCar = 0;

        // These writes do not flush; the flush below covers them all. SavePOI writes the POI flags
        // as they are, since clearing them is left to ClearPOI.
        Save( false, true );
        SaveEndless( false );
        SavePOI( false );
        if ( flush )
        {
            WelmeRa.SaveSystem.Flush( true );
        }
    }

    public static void ClearTravelUpgrades( bool flush = true )
    {
        string empty = string.Empty;
        // Empty strings overwrite the travel keys of the current slot instead of deleting them.
        SerializeString( "TravelUpgrades" + CurrentSaveSlot, ref empty, true );
        SerializeString( "TravelEndless" + CurrentSaveSlot, ref empty, true );
        if ( flush )
        {
            WelmeRa.SaveSystem.Flush( true );
        }
    }

    public static void ClearPOI()
    {
        // Clears the flags in memory only; SavePOI must run to persist them.
        for ( int i = 0; i < pois.Length; ++i )
        {
            pois[i] = false;
        }
    }

    public static void DeleteSave( int saveSlot )
    {
        // Removes every key of the given slot without touching the in-memory state or flushing.
        WelmeRa.SaveSystem.DeleteKey( "StatsString" + saveSlot );
        if ( WelmeRa.SaveSystem.HasKey( "EndlessProgress" + saveSlot ) )
        {
            WelmeRa.SaveSystem.DeleteKey( "EndlessProgress" + saveSlot );
        }
        if ( WelmeRa.SaveSystem.HasKey( "TravelEndless" + saveSlot ) )
        {
            WelmeRa.SaveSystem.DeleteKey( "TravelEndless" + saveSlot );
        }
        if ( WelmeRa.SaveSystem.HasKey( "TravelUpgrades" + saveSlot ) )
        {
            WelmeRa.SaveSystem.DeleteKey( "TravelUpgrades" + saveSlot );
        }
    }

    void Awake()
    {
        // Keeps this object across scene loads.
        DontDestroyOnLoad(this);

        // Defaults that later loads may replace. EndlessDeaths must exist before LoadEndless or
        // ClearSaveGame write into it.
        Twitter = true;
        visitedLandmarks = new List<int>();
        InitHighScores();

        EndlessDeaths = new int[5];
        EndlessDeaths[0] = -1;
        EndlessDeaths[1] = -1;
        EndlessDeaths[2] = -1;
        EndlessDeaths[3] = -1;
        EndlessDeaths[4] = -1;

        // Replaces the Endless page arrays that InitHighScores just allocated with new empty ones.
        EndlessHighScores = new int[SCORE_PAGE_COUNT];
        EndlessHighNames = new string[SCORE_PAGE_COUNT];
    }
    
    public void InitAnalytics()
    {
        AnalyticsHelper.Setup("1.0");
        AnalyticsHelper.SetupGoogleAnalytics("UA-00000000-2", "UA-00000000-1");
        AnalyticsHelper.StartLogging();
    }
    
    public static void LogPlayerStats(PlayerStatLogType PlayerLogType)
    {
    }

    public static void LogCarStatus(string BaseTypeString, string DetailString)
    {
        // Sends one event per value, labelling empty slots "None" and part states "Yes" or "No".
        AnalyticsHelper.LogEvent(BaseTypeString, DetailString, "Car", "Health", CarHealth);
        AnalyticsHelper.LogEvent(BaseTypeString, DetailString, "FrontCarPart", (FrontCarPart != null ? FrontCarPart.name : "None"));
        AnalyticsHelper.LogEvent(BaseTypeString, DetailString, "TopCarPart", (TopCarPart != null ? TopCarPart.name : "None"));
        AnalyticsHelper.LogEvent(BaseTypeString, DetailString, "BottomCarPart", (BottomCarPart != null ? BottomCarPart.name : "None"));
        AnalyticsHelper.LogEvent(BaseTypeString, DetailString, "BackCarPart", (BackCarPart != null ? BackCarPart.name : "None"));
        AnalyticsHelper.LogEvent(BaseTypeString, DetailString, "MiscCarPart", (MiscCarPart != null ? MiscCarPart.name : "None"));
        AnalyticsHelper.LogEvent(BaseTypeString, DetailString, "HasTire", (HasTire ? "Yes" : "No"));
        AnalyticsHelper.LogEvent(BaseTypeString, DetailString, "HasBattery", (HasBattery ? "Yes" : "No"));
        AnalyticsHelper.LogEvent(BaseTypeString, DetailString, "HasMuffler", (HasMuffler ? "Yes" : "No"));
    }

    public static void LogPlayerStatus(string BaseTypeString, string DetailString)
    {
                int num =0; 
                // Events are labelled Player1 to Player5 by slot. Every slot must be filled, since
                // each member is read.
                foreach( PartyMember p in players )
                {
                    AnalyticsHelper.LogEvent(BaseTypeString, "Player" + (num+1), DetailString, "Health", p.health);
                    AnalyticsHelper.LogEvent(BaseTypeString, "Player" +(num+1),  "Condition" , p.GetConditionString());
                    AnalyticsHelper.LogEvent(BaseTypeString, "Player" + (num+1), "Sickness", p.sickness);
                    AnalyticsHelper.LogEvent(BaseTypeString, "Player" + (num+1), "Infected", p.infected ? "Yes" : "No");
                    num++;
                }  
    }

    public static void LogResources(string BaseTypeString, string DetailString)
    {

        // Fuel is a float and is logged truncated to an int.
        AnalyticsHelper.LogEvent(BaseTypeString,BaseTypeString,DetailString,"Fuel",((int)Fuel));
        AnalyticsHelper.LogEvent(BaseTypeString, BaseTypeString,DetailString,"Scrap",Scrap);
        AnalyticsHelper.LogEvent(BaseTypeString, BaseTypeString,DetailString,"Food",Food);
        AnalyticsHelper.LogEvent(BaseTypeString, BaseTypeString,DetailString,"Medkit",Medkit);
        AnalyticsHelper.LogEvent(BaseTypeString, BaseTypeString,DetailString,"Ammo",Ammo);
        AnalyticsHelper.LogEvent(BaseTypeString, BaseTypeString,DetailString,"Money",Money);
        AnalyticsHelper.LogEvent(BaseTypeString, BaseTypeString,DetailString,"Tire",Tire);
        AnalyticsHelper.LogEvent(BaseTypeString, BaseTypeString,DetailString,"Battery",Battery);
        AnalyticsHelper.LogEvent(BaseTypeString, BaseTypeString,DetailString,"Muffler",Muffler);
    }

    public static int GetResource( eResource resource ) 
    {
        switch ( resource )
        {
        case eResource.Fuel:
            // Fuel is truncated, so 2.75 reads as 2.
            return (int)Fuel;
        case eResource.Scrap:
            return Scrap;
        case eResource.Food:
            return Food;
        case eResource.Medkit:
            return Medkit;
        case eResource.Ammo:
            return Ammo;
        case eResource.Money:
            return Money;
        case eResource.Tire:
            return Tire;
        case eResource.Battery:
            return Battery;
        case eResource.Muffler:
            return Muffler;
        case eResource.Nothing:
            return 0;
        default:
            Debug.LogError( "Error in GetResource. Trying to get " + resource );
            return 0;
        }
    }
    
    public static eResource GetRandomResource() 
    {
        // The int Range excludes its maximum, so the roll is 0-8 and each value picks one of nine
        // resources.
        int rand = UnityEngine.Random.Range(0,9);
        switch ( rand )
        {
        case 0:
            return eResource.Ammo;
        case 1:
            return eResource.Food;
        case 2:
            return eResource.Fuel;
        case 3:
            return eResource.Scrap;
        case 4:
            return eResource.Medkit;
        case 5:
            return eResource.Money;
        case 6:
            return eResource.Battery;
        case 7:
            return eResource.Tire;
        case 8:
            return eResource.Muffler;
        default: {
            Debug.LogError("Error in GetRandomResource");
                return eResource.Nothing;
            }
        }
    }

    public static int GetResourceAmount( eResource resource, float scale ) 
    {
        switch ( resource )
        {
        case eResource.Ammo:
            // The float Range includes both ends, so the roll is scaled and truncated. Ammo at
            // scale 1.5 with a roll of 20 gives 30; Medkit at scale 1 gives 1 or 2, and 3 only on
            // an exact 3.0.
            return (int)( scale * UnityEngine.Random.Range(10f,50f));
        case eResource.Food:
            return (int)( scale * UnityEngine.Random.Range(10f,100f));
        case eResource.Fuel:
            return (int)( scale * UnityEngine.Random.Range(1f,6f));
        case eResource.Scrap:
            return (int)( scale * UnityEngine.Random.Range(1f,8f));
        case eResource.Medkit:
            return (int)( scale * UnityEngine.Random.Range(1f,3f) );
        case eResource.Money:
            return (int)( scale * UnityEngine.Random.Range(5f,30f) );
        case eResource.Battery:
            return (int)( scale * UnityEngine.Random.Range(1f,2f) );
        case eResource.Tire:
            return (int)( scale * UnityEngine.Random.Range(1f,2f) );
        case eResource.Muffler:
            return (int)( scale * UnityEngine.Random.Range(1f,2f) );
        default: {
            Debug.LogError("Error in GetResourceAmount");
                return 0;
            }
        }
    }

    public static float GiveResource( eResource resource, float amount, bool flush = true )
    {
        // A missing part is refitted first, using one unit of the resource. With no tire, giving 3
        // tires sets HasTire and adds 2 to stock. Only positive amounts refit.
        if (!HasMuffler && resource == eResource.Muffler && amount > 0)
        {
            amount--;
            HasMuffler = true;
            GameManager.MenuMessagePopup("You install your new muffler.");
        }
        else if (!HasBattery && resource == eResource.Battery && amount > 0)
        {
            amount--;
            HasBattery = true;
            GameManager.MenuMessagePopup("You install your new battery.");
        }
        else if (!HasTire && resource == eResource.Tire && amount > 0)
        {
            amount--;
            HasTire = true;
            GameManager.MenuMessagePopup("You install your new tire.");
        }

        // Checks the total before it is clamped or stored: 950 money plus 60 counts.
        if (resource == eResource.Money && Money + amount >= 1000)
        {
            CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_FatCat); 
        }

        // These things are either or not dependent on how much we have, so update them now that we're gaining more
        if (resource == eResource.Food)
        {
            // Skull progress uses the total before the 0 clamp below.
            SkullInfo.Instance.Set(eSkull.Collect_Food, (int)(Food + amount), flush);
        }

        if (resource == eResource.Ammo)
        {
            SkullInfo.Instance.Set(eSkull.Collect_Ammo, (int)(Ammo + amount), flush);
        }

        if (resource == eResource.Medkit)
        {
            SkullInfo.Instance.Set(eSkull.Collect_Medkits, (int)(Medkit + amount), flush);
        }

        if (resource == eResource.Money)
        {
            SkullInfo.Instance.Set(eSkull.Collect_Money, (int)(Money + amount), flush);
        }

        switch ( resource )
        {
        case eResource.Fuel:
            // Amounts may be negative; each stock is clamped at 0 and then the whole game is
            // saved. Fuel keeps fractions and the other stocks are truncated to int. Returns the
            // new stock.
            Fuel = Mathf.Max(Fuel + amount,0); 
            Save(flush);
            return Fuel;
        case eResource.Scrap:
            Scrap = (int)Mathf.Max(Scrap + amount,0); 
            Save(flush);
            return Scrap;
        case eResource.Food:
            Food = (int)Mathf.Max(Food + amount,0); 
            Save(flush);
            return Food;
        case eResource.Medkit:
            Medkit = (int)Mathf.Max(Medkit + amount,0); 
            Save(flush);
            return Medkit;
        case eResource.Ammo:
            Ammo = (int)Mathf.Max(Ammo + amount,0); 
            Save(flush);
            return Ammo;
        case eResource.Money:
            Money = (int)Mathf.Max(Money + amount,0); 
            Save(flush);
            return Money;
        case eResource.Tire:
            Tire = (int)Mathf.Max(Tire + amount,0); 
            Save(flush);
            return Tire;
        case eResource.Battery:
            Battery = (int)Mathf.Max(Battery + amount,0);
            Save(flush);
            return Battery;
        case eResource.Muffler:
            Muffler = (int)Mathf.Max(Muffler + amount,0);
            Save(flush);
            return Muffler;
        case eResource.Nothing:
            Debug.Log("Nothing in GiveResouces");
            return 0;
        default:
            Debug.LogError( "Error in GiveResouces" );
            return 0;
        }
    }
    
    public static string GetResourceString( eResource resource )
    {
        return GetResourceString( resource, 1 ); 
    }

    public static string GetResourceString( eResource resource, float num )
    {
        // Exactly 1 or -1 gives the singular word, and any other amount, including 0 and 2.5, the
        // plural.
        if ( Mathf.Abs( num ) == 1 )
        {
            switch ( resource )
            {
            case eResource.Fuel:
                return "fuel";
            case eResource.Scrap:
                return "scrap";
            case eResource.Food:
                return "food";
            case eResource.Medkit:
                return "medkit";
            case eResource.Ammo:
                return "ammo";
            case eResource.Money:
                return "dollar";
            case eResource.Tire:
                return "tire";
            case eResource.Battery:
                return "battery";
            case eResource.Muffler:
                return "muffler";
            case eResource.Random:
                return "random";
            case eResource.Nothing:
                return "N/A";
            default:
                Debug.LogError( "Error in GetResourceString: " + resource );
                return "ERROR";
            }
        }
        else
        {
            switch ( resource )
            {
            case eResource.Fuel:
                return "fuel";
            case eResource.Scrap:
                return "scrap";
            case eResource.Food:
                return "food";
            case eResource.Medkit:
                return "medkits";
            case eResource.Ammo:
                return "ammo";
            case eResource.Money:
                return "dollars";
            case eResource.Tire:
                return "tires";
            case eResource.Battery:
                return "batteries";
            case eResource.Muffler:
                return "mufflers";
            case eResource.Random:
                return "random";
            case eResource.Nothing:
                return "N/A";
            default:
                Debug.LogError( "Error in GetResourceString: " + resource );
                return "ERROR"; 
            }
        }
        
    }
    
    public static eResource GetResourceString( string resource )
    { 
        // Accepts both singular and plural forms, so it reverses either output of
        // GetResourceString. Unknown text logs an error and maps to Nothing.
        switch ( resource )
        {
        case "fuel":
            return eResource.Fuel;
        case "scrap":
            return eResource.Scrap;
        case "food":
            return eResource.Food;
        case "medkit": case "medkits":
            return eResource.Medkit;
        case "ammo":
            return eResource.Ammo;
        case "dollar": case "dollars":
            return eResource.Money;
        case "tire": case "tires":
            return eResource.Tire;
        case "battery": case "batteries":
            return eResource.Battery;
        case "muffler": case "mufflers":
            return eResource.Muffler;
        case "random":
            return eResource.Random;
        case "N/A":
            return eResource.Nothing;
        default:
            Debug.LogError( "Error in GetResourceString: " + resource );
            return eResource.Nothing;
        }
    }

    public static void BreakCarPart( eResource resource )
    {
        // Only battery, muffler and tire have a fitted flag; any other value just counts as a
        // breakdown.
        switch ( resource )
        {
            case eResource.Battery:
                HasBattery = false;
                break;
            case eResource.Muffler:
                HasMuffler = false;
                break;
            case eResource.Tire:
                HasTire = false;
                break;
        }
        
        // LemonCar counts every breakdown, and from the third on each call increments the
        // achievement again. The count is saved as token 102.
        LemonCar++;
        if (LemonCar >= 3)
        {
            CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_ThisCarsLemon);
        }

        SkullInfo.Instance.Increment(eSkull.Break_Down);

        Save();
    } 

    public static bool BrokenCarParts()
    {
        return ( !HasBattery || !HasMuffler || !HasTire);
    }

    public static bool RadiatedRoad
    {
        get
        {
            // Outside Endless, a radiated destination is enough. A radiated last landmark also
            // counts unless GPS reports being just outside a landmark that is not radiated.
            if (!Endless)
            {
                if (GPS.Instance && CurrentDestination.bRadiated)
                    return true;
                if (GPS.Instance && GPS.Instance.Landmarks[LastLandmark].bRadiated)
                {
                    if (GPS.Instance.JustOutsideLandmark() && !GPS.Instance.TouchingLandmark().bRadiated)
                    {
                        return false;
                    }
                    else
                        return true;
                }
            }
            else return EndlessRadiated;

            return false;
        }
    }

    public static void NewPlayer( string name )
    {
        // Fills the first null slot or the first slot whose name is empty. When all five are
        // named, nothing is added.
        for ( int i = 0; i < players.Length; ++i )
        {
            if ( players[i] == null )
            {
                CreatePlayerAtIndex(name, i);
                return;
            }
            else if ( players[i].playerName == string.Empty )
            {
                GameManager.LogToPlayerPrefs("New player " + name + " added from empty.");
                CreatePlayerAtIndex( name, i );
                return;
            }
        }
    }

    public static void CreatePlayerAtIndex(string name, int index)
    {
        GameManager.LogToPlayerPrefs("New player " + name + " being added at index " + index);
        // Fills null slots first, so the existing slot object is reused and only its name is set.
        checkInitPlayers();
        PartyMember p = players[index];

        if (p == null)
        {
            GameManager.LogToPlayerPrefs("Creating new player object for index " + index + " rather than reusing one.");
            p = players[index] = new PartyMember(); // Dont remove this assignment, we rely on it.
        }

        p.playerName = name;
    }

    public static int PaceSpeed()
    {
        return GetPaceSpeed( pace );
    }

    public static int GetPaceSpeed( ePace inPace )
    {
        // Car speed 3 is neutral and each step changes pace speed by 2. Speed 4 makes Normal 45+2
        // = 47, and speed 1 makes Slow 30-4 = 26.
        int Multiplier = (CarTypeInfo.Speed - 3) * 2;
        switch ( inPace )
        {
        case ePace.Slow:
                return 30 + Multiplier;
        case ePace.Normal:
                return 45 + Multiplier;
        case ePace.Fast:
                return 60 + Multiplier;
        default:
                return 0;
        }
    }

    public static void SetEndlessDeath()
    {
        // Records Distance in the first free slot and saves Endless progress. Once all five are
        // used, further deaths are not recorded.
        for ( int i = 0; i < EndlessDeaths.Length; ++i )
        {
            if ( EndlessDeaths[i] == -1 )
            {
                EndlessDeaths[i] = Distance;
                SaveEndless();
                return;
            }
        }
    }

    public static string TickRadiation( PartyMember p, eTimeChange timeChangeType )
    {
        int change;
        // On a radiated road radiation rises, by 0-4 in a city, 0-5 when resting and 0-6
        // otherwise. Off one it falls, by up to 7, 6 or 5. The int Range excludes its maximum.
        if (RadiatedRoad)
        {
            switch (timeChangeType)
            {
                case eTimeChange.City:
                    change = UnityEngine.Random.Range(0, 5);
                    break;
                case eTimeChange.Rest:
                    change = UnityEngine.Random.Range(0, 6);
                    break;
                default:
                    change = UnityEngine.Random.Range(0, 7);
                    break;
            }
        }
        else
        {
            switch (timeChangeType)
            {
                case eTimeChange.City:
                    change = UnityEngine.Random.Range(-7, 1);
                    break;
                case eTimeChange.Rest:
                    change = UnityEngine.Random.Range(-6, 1);
                    break;
                default:
                    change = UnityEngine.Random.Range(-5, 1);
                    break;
            }
        }

        return p.ChangeRadiation(change);
    }

    /// <summary>
    /// Works out one health change per living member and collects messages from ChangeHealth,
    /// TickSickness and TickRadiation. A caller popping the stack gets the last pushed message
    /// first.
    /// </summary>
    public static Stack<string> IncrementHealth( eTimeChange timeChangeType = eTimeChange.Normal )
    {
        Stack<string> Messages = new Stack<string>();

        foreach ( PartyMember p in players )
        {
            if ( p.condition != eCondition.Dead )
            {
                // Player 0 takes this short path, with only sickness and radiation, while any of
                // players 1-4 is still conscious. Once all four are dead or passed out, player 0
                // falls through to the food-based path below.
                if ( p == players[0] &&
                    !( ( ( players[1].condition == eCondition.Dead ) || ( players[1].condition == eCondition.PassedOut ) ) &&
                        ( ( players[2].condition == eCondition.Dead ) || ( players[2].condition == eCondition.PassedOut ) ) &&
                        ( ( players[3].condition == eCondition.Dead ) || ( players[3].condition == eCondition.PassedOut ) ) &&
                        ( ( players[4].condition == eCondition.Dead ) || ( players[4].condition == eCondition.PassedOut ) ) ) )
                {
                    int change = 0;
                    if ( p.condition == eCondition.Sick )
                    {
                        change = -2;
                    }

                    // Radiation tiers at 33, 66 and 100 add 1 each. Resting or a city takes 1 away
                    // again, so 70 radiation gives 2 on the road and 1 at rest.
                    int SicknessMultiplier = 0;
                    if (p.radiation >= 33)
                    {
                        SicknessMultiplier++;
                        if (p.radiation >= 66)
                        {
                            SicknessMultiplier++;
                            if (p.radiation >= 100)
                            {
                                SicknessMultiplier++;
                            }
                        }

                        if (timeChangeType == eTimeChange.Rest || timeChangeType == eTimeChange.City)
                        {
                            SicknessMultiplier--;
                        }
                    }

                    change -= UnityEngine.Random.Range(0, SicknessMultiplier);

                    Messages.Push( p.ChangeHealth( change ) );
                    Messages.Push( p.TickSickness() );
                    Messages.Push(TickRadiation(p, timeChangeType));
                }
                else if ( p.condition == eCondition.PassedOut )
                {
                    // A passed-out member only rolls a chance to die. The factor is 15 on small
                    // rations, 10 on medium and 5 on large, and 20 when there is no food.
                    int Multiplier = 0;
                    if ( Food > 0 )
                    {
                        switch ( rations )
                        {
                        case eRation.Small:
                                Multiplier = 15;
                            break;
                        case eRation.Medium:
                                Multiplier = 10;
                            break;
                        case eRation.Large:
                                Multiplier = 5;
                            break;
                        }  
                    }
                    else
                    {
                        Multiplier = 20;    
                    }
                    Messages.Push( p.ChanceToDie( Multiplier ) );
                }
                else
                {
                    int Multiplier = 0;

                    // Food loss from rations: small -4, medium -2, large 0, and -8 with no food.
                    // With no food, trading while the named misc part is fitted softens that by 4.
                    if ( Food > 0 )
                    {
                        switch ( rations )
                        {
                        case eRation.Small:
                                Multiplier -= 4;
                            break;
                        case eRation.Medium:
                                Multiplier -= 2;
                            break;
                        case eRation.Large:
                                Multiplier -= 0;
                            break;
                        } 
                    }
                    else
                    {
                        Multiplier -= 8;

                        if (MiscCarPart != null && timeChangeType == eTimeChange.Trade && MiscCarPart.name == "Sno-Cone Machine")
                        {
                            Multiplier += 4;
                        }
                    }

                    if ( p.condition == eCondition.Sick )
                    {
                        Multiplier -= 2;
                    }

                    if (p.infected)
                        Multiplier -= 1;

                    int SicknessMultiplier = 0;
                    if (p.radiation >= 33)
                    {
                        SicknessMultiplier++;
                        if (p.radiation >= 66)
                        {
                            SicknessMultiplier++;
                            if (p.radiation >= 100)
                            {
                                SicknessMultiplier++;
                            }
                        }

                        if (timeChangeType == eTimeChange.Rest || timeChangeType == eTimeChange.City)
                        {
                            SicknessMultiplier--;
                        }
                    }

                    // Radiation costs 0 up to SicknessMultiplier here, because the +1 makes the
                    // maximum reachable.
                    Multiplier -= UnityEngine.Random.Range(0, SicknessMultiplier+1);
                    
                                       
                    // Trading halves a loss with integer division toward zero, so -5 becomes -2.
                    if(timeChangeType == eTimeChange.Trade && Multiplier < 0)
                    {
                        Multiplier=Multiplier/2;
                    }
                    
                   
                    
                    // Blizzard or heat costs 1 only when no top part is fitted; any top part
                    // avoids it.
                    if (Weather == eWeather.Blizzard ||  Weather == eWeather.Heat)
                    {
                        if (TopCarPart != null)
                        {
                            if (Weather == eWeather.Heat && TopCarPart.name == "Tinted Windows")
                            {
                                // Do nothing, could add flavor text at some point.
                            }
                        }
                        else
                        {
                            Multiplier = Multiplier - 1;
                        }
                    }
                                       
                    // Resting adds 7 and a city adds 12, plus 3 with the Deep Sleeper modifier.
                    // Resting on medium rations, healthy and unradiated: -2+7 = +5.
                    if (timeChangeType == eTimeChange.Rest)
                    {
                        Multiplier += 7;

                        if (EndlessModifiers.Instance.CheckModifierOn("Deep Sleeper"))
                        {
                            Multiplier += 3;
                        }
                    }
                    if (timeChangeType == eTimeChange.City)
                    {
                        Multiplier += 12;

                        if (EndlessModifiers.Instance.CheckModifierOn("Deep Sleeper"))
                        {
                            Multiplier += 3;
                        }
                    }


                    Messages.Push( p.ChangeHealth( Multiplier ) );
                    Messages.Push( p.TickSickness() );
                    Messages.Push(TickRadiation(p, timeChangeType));
                }
            }
        }

        return Messages;
    }

    public static Stack<string> IncrementCarHealth()
    {
        Stack<string> Messages = new Stack<string>();

        int prevHealth = carHealth;

        // The car wears only while GPS reports movement, and durability 3 is neutral. At
        // durability 3, slow takes 0-2, normal 1-5 and fast 2-10; the int Range excludes its
        // maximum.
        if ( GPS.Instance.MoveSpeed > 0 )
        {
            int Multiplier = CarTypeInfo.Durability - 3;
            switch ( pace )
            {
            case ePace.Slow:
                    carHealth = Mathf.Max( carHealth - UnityEngine.Random.Range(0, Mathf.Max(2, 3 - Multiplier)),0 );    
                break;
            case ePace.Normal:
                    carHealth = Mathf.Max( carHealth - UnityEngine.Random.Range(1,6 - Multiplier),0 );
                break;
            case ePace.Fast:
                    carHealth = Mathf.Max( carHealth - UnityEngine.Random.Range(2,11 - Multiplier),0 );
                break;
            }
            if (FrontCarPart != null && FrontCarPart.name == "V6 Engine")
            {
                carHealth = Mathf.Max(carHealth - UnityEngine.Random.Range(0, 1), 0);
            }

        }
        // Reports the breakdown only on the tick where health first reaches 0, so a car that stays
        // at 0 does not count again.
        if ( carHealth == 0 && prevHealth != 0  )
        {
            Messages.Push( "The " + CarTypeInfo.Name + " has broke down. Repair it with scrap." );
            CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_ThisCarsLemon);
            SkullInfo.Instance.Increment(eSkull.Break_Down);
        }

        return Messages;
    }

    public static void IncrementTime()
    {
        timeTaken++;
        time++;
        // Keeps time within 0-23 while timeTaken keeps the running total.
        if ( time >= 24 )
        {
            time = 0;
        }
        if ( BackCarPart != null && BackCarPart.name == "EZ Grow Garden" )
        {
            // GiveResource saves and flushes, so each hour with this part also writes the game.
            GiveResource( eResource.Food, 1 );
        }
        // A 1-in-10 roll heals a random healthy member from slots 1-4, or player 0 as a fallback,
        // when the named misc part is fitted.
        if ( MiscCarPart != null && MiscCarPart.name == "Radio " && UnityEngine.Random.Range(0,10) == 1 )
        {
            PartyMember p = RandomHealthyPartyMember();
            if ( p != null )
            {
                p.ChangeHealth( 20 );
            }
        }
        if (WeatherTime > 0)
        {
            WeatherTime--;
        }
    }

    public static void IncrementDistance()
    {
        // Uses the GPS move speed, so a stopped car adds nothing.
        IncrementDistance( GPS.Instance.MoveSpeed );
    }

    public static void IncrementDistance( int speed )
    {
        distance += speed;
        currentStretchMiles += speed;
    }

    public static string IncrementFood()
    {
        string Message = null;

        int prevFood = Food;

        int amount = 0;

        // Checked before eating, so the baby is lost only if food was already 0 when the tick
        // began.
        if ( Food == 0 && Baby )
        {
            Baby = false;
            Message = "You weren't able to feed the baby any longer.";
        }

        // Each living member eats 1, 2 or 3 for small, medium or large rations. Passed-out members
        // eat 1 more and a baby 1 more. Medium rations, four living with one passed out, and a
        // baby: 8+1+1 = 10.
        switch ( rations )
        {
        case eRation.Small:
            foreach ( PartyMember p in players )
            {
                if ( p.condition != eCondition.Dead )
                {
                    amount++;
                }
            }
            break;
        case eRation.Medium:
            foreach ( PartyMember p in players )
            {
                if ( p.condition != eCondition.Dead )
                {
                    amount += 2;
                }
            }
            break;
        case eRation.Large:
            foreach ( PartyMember p in players )
            {
                if ( p.condition != eCondition.Dead )
                {
                    amount += 3;
                }
            }
            break;
        }
        foreach ( PartyMember p in players )
        {
            if ( p.condition == eCondition.PassedOut )
            {
                amount++;
            }
        }

        if ( Baby )
        {
            amount++;
        }


        Food = Mathf.Max( Food - amount, 0 );

        // Reported only on the tick that empties the stock, so the baby message and this one
        // cannot both fire.
        if ( Food == 0 && prevFood != 0 )
        {
            Message = "You are out of food. Try scavenging for more.";
        }

        return Message;
    }

    public static string IncrementFuel()
    {
        string Message = null;

        float prevFuel = Fuel;

        // Burns a quarter unit per call, so one unit lasts four calls; the stock is clamped at 0.
        Fuel = Mathf.Max( Fuel - 0.25f, 0 );

        if ( Fuel == 0 && prevFuel != 0 )
        {
            if (bTutorial)
                Message = "You are out of fuel.";
            else
                Message = "You are out of fuel. Try trading for more.";
        }

        return Message;
    }

    public static bool PlayerOneAlive()
    {
        // Checks each link so that a missing array or slot reads as not alive.
        return players != null && players.Length > 0 && players[0] != null &&  players[0].health > 0;
    }

    public static PartyMember RandomPartyMember()
    {
        // A new member, not in the party array, so no slot is excluded.
        PartyMember notMe = new PartyMember();
        return RandomPartyMember( ref notMe );
    } 

    public static PartyMember RandomPartyMember( ref PartyMember notMe ) 
    {
        // When players 1-4 all have 0 health, player 0 is returned unless it is the excluded one.
        // Otherwise the loop redraws among slots 1-4 until it hits a member with health left who
        // is not the excluded one.
        if ( players[1].health == 0 && players[2].health == 0 && players[3].health == 0 && players[4].health == 0 )
        {
            return notMe == players[0] ? null : players[0];
        }
        int rand = 0;
        bool found = false;
        while ( !found )
        {
            rand = UnityEngine.Random.Range(1, players.Length);
            found = players[rand].health != 0 && players[rand] != notMe;
        }
        return players[rand];
    }

    public static PartyMember RandomHealthyPartyMember()
    {
        PartyMember notMe = new PartyMember();
        return RandomHealthyPartyMember( ref notMe );
    }

    public static PartyMember RandomHealthyPartyMember( ref PartyMember notMe ) 
    {
        // When none of 1-4 is healthy, player 0 is the fallback if healthy and not excluded.
        // Otherwise one healthy member of 1-4 other than notMe is chosen uniformly, or null if
        // that leaves none.
        if ( players[1].condition != eCondition.Healthy && players[2].condition != eCondition.Healthy && players[3].condition != eCondition.Healthy && players[4].condition != eCondition.Healthy )
        {
            return notMe== players[0] ? null : ( players[0].condition == eCondition.Healthy ) ? players[0] : null;
        }
        List<PartyMember> healthyPlayers = new List<PartyMember>();
        for ( int i = 1; i < players.Length; ++i )
        {
            if ( players[i].condition == eCondition.Healthy && players[i] != notMe )
            {
                healthyPlayers.Add( players[i] );
            }
        }
        if ( healthyPlayers.Count == 0 )
        {
            return null;
        }
        return healthyPlayers[ UnityEngine.Random.Range( 0, healthyPlayers.Count ) ];
    }

    public static PartyMember FirstAvailablePartyMember()
    {
        // Scans slots 1-4 in order and returns the first healthy or sick member; player 0 is never
        // returned.
        for ( int i = 1; i < players.Length; ++i )
        {
            if ( players[i].condition == eCondition.Healthy || players[i].condition == eCondition.Sick )
            {
                return players[i];
            }
        }
        return null;
    }

    public static PartyMember FirstAvailablePartyMember(PartyMember notMe)
    {
        for (int i = 1; i < players.Length; ++i)
        {
            // Same scan, skipping the given member.
            if (players[i] == notMe)
                continue;
            if (players[i].condition == eCondition.Healthy || players[i].condition == eCondition.Sick)
            {
                return players[i];
            }
        }
        return null;
    }

    public static void ChangeWeather( eWeather condition, int num )
    {
        weather = condition;
        weatherTime = num;
    }
    
    public static int RemainingPartyMembers()
    {
        int num = 0;
        // Counts every slot not marked dead, passed-out members included.
        foreach ( PartyMember p in players )
        {
            if ( p.condition != eCondition.Dead )
            {
                num ++;
            }
        }
        return num;
    }

    public static CarUp GetEquippedCarUpgrade( eCarSlot slot )
    {
        // Reads the backing field of each slot and returns null for an empty slot or a slot value
        // that has no case.
        switch ( slot )
        {
        case eCarSlot.Front:
            return frontCarPart;
        case eCarSlot.Top:
            return topCarPart;
        case eCarSlot.Bottom:
            return bottomCarPart;
        case eCarSlot.Back:
            return backCarPart;
        case eCarSlot.Misc:
            return miscCarPart;
        }
        return null;
    }

    public static CarUp GetCarUpgrade( string name )
    {   
        // Returns the first upgrade whose name matches exactly, or null when none does.
        CarUp[] Upgrades = CarUpgrades.Instance.List;
        foreach ( CarUp u in Upgrades )
        {
            if ( name == u.name ) 
            {
                return u;
            }
        }
        return null;
    }

    public static CarUp GetRandomCarUpgrade()
    {
        int index = UnityEngine.Random.Range( 0, CarUpgrades.Instance.List.Length );
        CarUp Upgrade = GetCarUpgrade( index );
        // Redraws while the pick is the same object as the part already in its slot, so the result
        // always differs from what is fitted there.
        return (Upgrade == GetEquippedCarUpgrade( Upgrade.slot ) ) ? GetRandomCarUpgrade() : Upgrade;
    }

    public static CarUp GetCarUpgrade( int index )
    {
        return CarUpgrades.Instance.List[ index ];
    }

    public static CarUp GetEquippedCarUpgrade( CarUp part )
    {
        switch ( part.slot )
        {
        case eCarSlot.Front:
            return FrontCarPart;
        case eCarSlot.Top:
            return TopCarPart;
        case eCarSlot.Bottom:
            return BottomCarPart;
        case eCarSlot.Back:
            return BackCarPart;
        case eCarSlot.Misc:
            return MiscCarPart;
        }
        return null;
    }

    public static void GiveCarUpgrade( CarUp part )
    {
        switch ( part.slot )
        {
        case eCarSlot.Front:
            FrontCarPart = part;
            break;
        case eCarSlot.Top:
            TopCarPart = part;
            break;
        case eCarSlot.Bottom:
            BottomCarPart = part;
            break;
        case eCarSlot.Back:
            BackCarPart = part;
            break;
        case eCarSlot.Misc:
            MiscCarPart = part;
            break;
        }

        // Once all five slots are filled, every further install increments the achievement again.
        if (FrontCarPart != null && TopCarPart != null && BottomCarPart != null && BackCarPart != null && MiscCarPart != null)
        {
            CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_PimpYourCar);
        }
    }

    public static void AttemptGiveCarUpgrade( CarUp part )
    {
        // Installs only into an empty slot. For an occupied slot the part is left in
        // GameManager.tempCarUpgrade and the fitted part stays.
        switch ( part.slot )
        {
        case eCarSlot.Front:
            if ( FrontCarPart == null )
            {
                GiveCarUpgrade( part );
            }
            else
            {
                GameManager.tempCarUpgrade = part;
            }
            break;
        case eCarSlot.Top:
            if ( TopCarPart == null )
            {
                GiveCarUpgrade( part );
            }
            else
            {
                GameManager.tempCarUpgrade = part;
            }
            break;
        case eCarSlot.Bottom:
            if ( BottomCarPart == null )
            {
                GiveCarUpgrade( part );
            }
            else
            {
                GameManager.tempCarUpgrade = part;
            }
            break;
        case eCarSlot.Back:
            if ( BackCarPart == null )
            {
                GiveCarUpgrade( part );
            }
            else
            {
                GameManager.tempCarUpgrade = part;
            }
            break;
        case eCarSlot.Misc:
            if ( MiscCarPart == null )
            {
                GiveCarUpgrade( part );
            }
            else
            {
                GameManager.tempCarUpgrade = part;
            }
            break;
        }
    }

    public static void NewHighScore( string name, int score, ref string[] names, ref int[] scores )
    {
        // Copies into lists so an insert can grow them to 11 before the top 10 are copied back.
        List<string> tempNames = new List<string>( names );
        List<int> tempScores = new List<int>( scores );
        for ( int i = 0; i < SCORE_PAGE_COUNT; ++i )
        {
            // Inserts at the first score the new one matches or beats, so a tie goes ahead of the
            // old entry. With [90, 50, 0, ...], a 60 lands at index 1 and the last entry drops
            // off. A score below all ten changes nothing.
            if ( score >= tempScores[i] )
            {
            Debug.Log( "score: " + score + " is greater than " + tempScores[i] + "at element " + i );
                tempScores.Insert( i, score );
                tempNames.Insert( i, name );
                break;
            }
        }
        for ( int i = 0; i < SCORE_PAGE_COUNT; ++i )
        {
            names[i] = tempNames[i];
            scores[i] = tempScores[i];
        }
        // Saves every page, not only the one changed.
        SaveHighScores();
    }
    
    public static LocationType GetLocationTypeForLocation()
    {
        if (CurrentDestination != null)
        {
            // Maps each destination background to one of four combat environments; unknown
            // backgrounds get Mountains.
            switch ( CurrentDestination.background )
            {
                case eBackgroundType.City:
                    return LocationType.LOC_City;
                case eBackgroundType.Desert:
                    return LocationType.LOC_Desert;
                case eBackgroundType.Forest:
                    return LocationType.LOC_Mountains;
                case eBackgroundType.Grass:
                    return LocationType.LOC_Mountains;
                case eBackgroundType.Mountain:
                    return LocationType.LOC_Mountains;
                case eBackgroundType.Radiated:
                    return LocationType.LOC_Ruins;
                case eBackgroundType.River:
                    return LocationType.LOC_Mountains;
                case eBackgroundType.Ruins:
                    return LocationType.LOC_Ruins;
                case eBackgroundType.Shore:
                    return LocationType.LOC_Desert;
                case eBackgroundType.Suburbs:
                    return LocationType.LOC_City;
                default:
                    return LocationType.LOC_Mountains;
            }
        }

        // Used only if the destination resolves to null.
        return LocationType.LOC_City;
    }

    public static void LaunchCombat( CombatTemplate Template )
    {
        LaunchCombat( Template, false );
    }

    public static void LaunchCombat(CombatTemplate Template, bool bImmediate)
    {
        CurrentCombatTemplate = Template;
        // While GameManager.convGoTo is empty, the template's MethodName is saved as
        // CurrentCombat, a name LaunchCombat(string) can rebuild from.
        if (string.IsNullOrEmpty(GameManager.convGoTo))
        {
            CurrentCombat = Template.MethodName;
            Save();
        }
        // These four types open the CloseEncounter scene. Other combats go through
        // CombatLoadBuffer when a LevelManager exists, and straight to Combat otherwise.
        if (Template.CombatType == LevelManager.CombatTypeOverride.Combat_CloseEncounter ||
            Template.CombatType == LevelManager.CombatTypeOverride.Combat_Hostage ||
            Template.CombatType == LevelManager.CombatTypeOverride.Combat_KillPartyMember ||
            Template.CombatType == LevelManager.CombatTypeOverride.Combat_Heal)
        {
            GameManager.Transition("CloseEncounter", bImmediate);
        }
        else if (LevelManager.getInstance())
            GameManager.Transition("CombatLoadBuffer", bImmediate);
        else
            GameManager.Transition("Combat", bImmediate);
    }

    public static void LaunchCombat( string TemplateName )
    {
        // Rebuilds a template from a saved MethodName with the factories' default values. An
        // unknown name falls back to scavenging and logs an error. This overload neither updates
        // CurrentCombat nor saves.
        switch ( TemplateName )
        {
            case "AlienTemplate":
                    CurrentCombatTemplate = CombatTemplate.AlienTemplate( 60, 4, 6, 4, 0f, 1, 5, 60, 1, LocationType.LOC_NoOverride, "AlienTemplate" );
                break;
            case "BanditBusTemplate":
                    CurrentCombatTemplate = CombatTemplate.BanditBusTemplate( 40, 0, 0, 50, 0f, 0, 5, 35, 1, LocationType.LOC_NoOverride, "BanditBusTemplate" );
                break;
            case "BanditKingTemplate":
                    CurrentCombatTemplate = CombatTemplate.BanditKingTemplate( 60, 0, 6, 12, 0f, 1, 0, 60, 1, LocationType.LOC_NoOverride, "BanditKingTemplate" );
                break;
            case "BearTemplate":
                    CurrentCombatTemplate = CombatTemplate.BearTemplate( 60, 4, 6, 12, 0f, 1, 5, 35, 1, LocationType.LOC_NoOverride, "BearTemplate" );
                break;
            case "ChaseTemplate":
                    CurrentCombatTemplate = CombatTemplate.ChaseTemplate( 0, 0, 0, 20, 0f, 0, 5, 25, 1, LocationType.LOC_NoOverride, "ChaseTemplate" );
                break;
            case "CloseEncounterTemplate":
                    CurrentCombatTemplate = CombatTemplate.CloseEncounterTemplate();
                break;
            case "CollectTemplate":
                    CurrentCombatTemplate = CombatTemplate.CollectTemplate( 0, 8, 20, 900, 0.1f, 0, 0, 0, 2.5f, LocationType.LOC_City, "CollectTemplate" );
                break;
            case "DeerTemplate":
                    CurrentCombatTemplate = CombatTemplate.DeerTemplate( 40, 0, 0, 20, 0f, 0, 5, 35, 1, LocationType.LOC_NoOverride, "DeerTemplate" );
                break;
            case "DefendTemplate":
                    CurrentCombatTemplate = CombatTemplate.DefendTemplate( 0, 0, 0, 15, 0.2f, 0f, 0f, 0f, 1, LocationType.LOC_NoOverride, "DefendTemplate" );
                break;
            case "DogTemplate":
                    CurrentCombatTemplate = CombatTemplate.DogTemplate( 60, 4, 6, 12, 0f, 1, 5, 35, 1, LocationType.LOC_NoOverride, "DogTemplate" );
                break;
            case "GraveyardTemplate":
                    CurrentCombatTemplate = CombatTemplate.GraveyardTemplate( 0, 0, 0, 0, 0f, 0, 0, 0, 1, LocationType.LOC_NoOverride, "GraveyardTemplate" );
                break;
            case "HardDefendTemplate":
                    CurrentCombatTemplate = CombatTemplate.HardDefendTemplate();
                break;
            case "HardShootoutTemplate":
                    CurrentCombatTemplate = CombatTemplate.HardShootoutTemplate();
                break;
            case "HardTravelTemplate":
                    CurrentCombatTemplate = CombatTemplate.HardTravelTemplate();
                break;
            case "HealTemplate":
                    CurrentCombatTemplate = CombatTemplate.HealTemplate();
                break;
            case "HitAndRunTemplate":
                    CurrentCombatTemplate = CombatTemplate.HitAndRunTemplate( 40, 100, 0, 50, 0f, 0f, 5, 35, 1, LocationType.LOC_NoOverride, "HitAndRunTemplate" );
                break;
            case "HostageTemplate":
                    CurrentCombatTemplate = CombatTemplate.HostageTemplate();
                break;
            case "LastChanceTemplate":
                    CurrentCombatTemplate = CombatTemplate.LastChanceTemplate();
                break;
            case "MediumDefendTemplate":
                    CurrentCombatTemplate = CombatTemplate.MediumDefendTemplate();
                break;
            case "MediumShootoutTemplate":
                    CurrentCombatTemplate = CombatTemplate.MediumShootoutTemplate();
                break;
            case "MediumTravelTemplate":
                    CurrentCombatTemplate = CombatTemplate.MediumTravelTemplate();
                break;
            case "OctoTemplate":
                    CurrentCombatTemplate = CombatTemplate.OctoTemplate();
                break;
            case "PutDownTemplate":
                    CurrentCombatTemplate = CombatTemplate.PutDownTemplate();
                break;
            case "ScavengeTemplate":
                    CurrentCombatTemplate = CombatTemplate.ScavengeTemplate( 40, 4, 6, 16, 0.2f, 0.05f, 5, 35, 1, LocationType.LOC_NoOverride, "ScavengeTemplate" );
                break;
            case "ShootoutTemplate":
                    CurrentCombatTemplate = CombatTemplate.ShootoutTemplate( 0, 0, 0, 4, 0f, 0, 5, 35, 1, LocationType.LOC_NoOverride, "ShootoutTemplate" );
                break;
            case "SurviveTemplate":
                    CurrentCombatTemplate = CombatTemplate.SurviveTemplate( 40, 0, 6, 18, 0.2f, 0, 5, 35, 1, LocationType.LOC_NoOverride, "SurviveTemplate" );
                break;
            case "TravelTemplate":
                    CurrentCombatTemplate = CombatTemplate.TravelTemplate( 0, 0, 12, 30, 0.2f, 0, 5, 35, 3, LocationType.LOC_NoOverride, "TravelTemplate" );
                break;
            case "TurretTemplate":
                    CurrentCombatTemplate = CombatTemplate.TurretTemplate( 0, 0, 0, 12, 0.2f, 0, 0, 0, 1, LocationType.LOC_NoOverride, "TurretTemplate" );
                break;
            default:
                    CurrentCombatTemplate = CombatTemplate.ScavengeTemplate( 40, 4, 6, 16, 0.2f, 0.05f, 5, 35, 1, LocationType.LOC_NoOverride, "ScavengeTemplate" );
                    Debug.LogError( "Error in launch combat" );
                break;
        }

        // The same four close-range types choose the CloseEncounter scene, but this overload never
        // uses CombatLoadBuffer or the immediate flag.
        if (CurrentCombatTemplate.CombatType == LevelManager.CombatTypeOverride.Combat_CloseEncounter ||
            CurrentCombatTemplate.CombatType == LevelManager.CombatTypeOverride.Combat_Hostage ||
            CurrentCombatTemplate.CombatType == LevelManager.CombatTypeOverride.Combat_KillPartyMember ||
            CurrentCombatTemplate.CombatType == LevelManager.CombatTypeOverride.Combat_Heal)
        {
            GameManager.Transition("CloseEncounter");
        }
        else
            GameManager.Transition("Combat");
    }
	
	public static void AwardPurchase(IAPManager.EProductNames Product)
    {
		// Each product sets its ownership flag and saves it with a flush. It then closes any open
		// store prompt on the Extras and title panels and brings the title panel in; TitlePanel's
		// Awake is run again before its prompt is cancelled.
		if(Product == IAPManager.EProductNames.IAP_Endless)
		{
            bOwnsEndlessExpansion = true;
            SaveOwnsEndlessExpansion();
			
			if(Extras.Instance != null && Extras.Instance.storePopup != null)
			{
				Extras.Instance.storePopup.GetComponent<StorePopupPrompt>().Cancel();
				Extras.Instance.panelManager.BringIn(Extras.Instance.titlePanel);
			}
			if(TitlePanel.Instance != null && TitlePanel.Instance.storePopup != null)
			{
				TitlePanel.Instance.Awake();
				TitlePanel.Instance.storePopup.GetComponent<StorePopupPrompt>().Cancel();
				TitlePanel.Instance.panelManager.BringIn(TitlePanel.Instance.gameObject);
			}
		}
        if(Product == IAPManager.EProductNames.IAP_FinalCut)
        {
            bOwnsFinalCut = true;
            SaveOwnsFinalCut();

            if (Extras.Instance != null && Extras.Instance.storePopup != null)
            {
                Extras.Instance.storePopup.GetComponent<StorePopupPrompt>().Cancel();
                Extras.Instance.panelManager.BringIn(Extras.Instance.titlePanel);
            }
            if (TitlePanel.Instance != null && TitlePanel.Instance.storePopup != null)
            {
                TitlePanel.Instance.Awake();
                TitlePanel.Instance.storePopup.GetComponent<StorePopupPrompt>().Cancel();
                TitlePanel.Instance.panelManager.BringIn(TitlePanel.Instance.gameObject);
            }
        }
	}
}
