/*
 * Sets up and runs one combat level as a scene singleton that the static members reach through
 * _Inst. Start reads Stats.CurrentCombatTemplate through InitializeWithTemplate, chooses the
 * on-foot player or the car, instantiates the prefab for the mode, and seeds the spawn counters,
 * timers and music. Update then advances camera scroll, reload bars, player-two joining, pickup,
 * zombie and boss spawning, boss-text blinking and the timeout, once per frame. Spawned objects
 * are added to CollidableObjects, which the placement searches test against. GameOver applies the
 * outcome for each mode, may chain into another combat, and deactivates the level.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake. Every static member reads it, so those members must not run before a
	/// LevelManager has woken.
	/// </summary>
	private static LevelManager _Inst = null;
	
	/// <summary>
	/// The combat types a template can request. Start, GameOver, the spawn code and the mode
	/// predicates all branch on these values.
	/// </summary>
	public enum CombatTypeOverride
	{
		Combat_Scavenging,
		Combat_Collect,
		Combat_KillPartyMember,
		Combat_CloseEncounter,
		Combat_BossBear,
		Combat_BossDeer,
		Combat_BossDogs,
		Combat_Travel,
		Combat_Turret,
		Combat_Defend,
		Combat_Hostage,
		Combat_Shootout,
		Combat_Chase,
		Combat_HitAndRun,
		Combat_Heal,
		Combat_Graveyard,
		Combat_BanditBus,
		Combat_BossUFO,
		Combat_BossBanditKing,
        Combat_BossOcto,
        Combat_LastChance,
	};
	
	/// <summary>
	/// Objects that placement must avoid. Start restarts the list for on-foot modes with just the
	/// player. Obstacles, goals, enemies and pickups are appended as they spawn, and
	/// RemoveCollidableObject takes them out.
	/// </summary>
	public List<CollidableObject> CollidableObjects;
	
	public PlayerObject PlayerInst = null;
	public GameObject _Player;
	public GameObject _PlayerCar;
	public GameObject _Player2Corgi;
	public GameObject _Player2Shootout;
	
	public LevelManager.CombatTypeOverride CombatType = LevelManager.CombatTypeOverride.Combat_Scavenging;
	public Obstacle.EnvironmentType EnvironmentType;
	public List<GameObject> ObstacleTypes;
    public List<GameObject> RadiationPools;
	public List<EnvironmentToObstaclePickupEntry> EnvironmentToObstaclePickupMap;
	
	public int NumObstacles = 0;
	
	public float PrimaryEnvironmentTypePercentage;
	public float SecondaryEnvironmentTypePercentage;
	
	public GameObject enemyParent;
	
	public int NumZombies = 0;
	
	public List<GameObject> BanditBusObstacles;
	/// <summary>
	/// Number of ramp-lane road obstacles that must pass before another ramp may spawn. It is set
	/// to 2 when a ramp is chosen.
	/// </summary>
	private int rampSpawnNum = 0;
	/// <summary>
	/// Flips on every road-obstacle spawn, alternating between the general outside placement (where
	/// a ramp may be chosen) and a forced top or bottom lane.
	/// </summary>
	private bool bTopBottomPRoadObstacleSpawn;
	
	public GameObject ZombieTemplate;
	public float ChanceOfBeingNormal;
	
	public GameObject RotundTemplate;
	public GameObject PumpkinTemplate;
	public float ChanceOfBeingRotund = 0.0f;
	
	public GameObject HalfTemplate;
	public float ChanceOfBeingHalf= 0.0f;

	public GameObject DrippingZombie;
	public float ChanceOfBeingDripping = 0.0f;

	public GameObject BooTemplate;
	public float ChanceOfBeingBoo = 0.0f;

	public GameObject AlienTemplate;
	public float ChanceOfBeingAlien = 0.0f;

	public GameObject TheifTemplate;
	public float ChanceOfTheif = 0.0f;

	public GameObject KnifeBanditTemplate;
	
	public GameObject RoadZombieTemplate;
	
	public GameObject MotorcycleTemplate;
	
	/// <summary>
	/// Live regular zombies. SpawnZombie raises the count and KilledZombie lowers it.
	/// CheckShouldSpawnZombies caps it at MaxZombies, and the bandit-king branch caps knife bandits
	/// at 5.
	/// </summary>
	private int zombieCount = 0;
	public int MaxZombies;
	
	private float LevelStartTime;
	public float BossSpawnProbability;
	public float BossSpawnTime;
	public float BossSurviveDuration;
	/// <summary>
	/// Boss choice is made once, on the first Update. The spawn attempt is made once, after
	/// BossSpawnTime has passed.
	/// </summary>
	private bool bHasDecidedBoss = false;
	private bool bHasTriedToSpawnBoss = false;
	
	private enum eBoss { None, Bear, Dog, Deer, UFO, BanditKing, Octo };
	private eBoss bossToSpawn = eBoss.None;
	public GameObject BearTemplate;
	public GameObject FrankensteinTemplate;
	private bool bHasSpawnedBear = false;
	
	public GameObject DogTemplate;
	private bool bHasSpawnedDog = false;
	
	public GameObject UFOTemplate;
	private bool bHasSpawnedUFO = false;
	
	public GameObject DeerTemplate;
	private bool bHasSpawnedDeer = false;
	
	public GameObject BanditKingTemplate;
	private bool bHasSpawnedBanditKing = false;

	public GameObject OctoPrefab;
	public OctoManager octo;
	private bool bHasSpawnedOcto = false;
	
	public GameObject shootoutPrefab;
    private Shootout shootout;
	public GameObject turretPrefab;
	private DefendPosition turret;
	public GameObject defendPositionPrefab;
	private DefendPosition defendPosition;
	
	public GameObject goalPrefab;
	
	public GameObject graveyardPrefab;
	public Graveyard graveyard;
	private TravelGoal goal;
	
	public GameObject rightArrowPrefab;
	private GameObject rightArrows;
	
	public GameObject collectPrefab;
	private Collect collect;
	
	public GameObject BossDeerPrefab;
	private DeerBoss bossDeer;
	
	public GameObject MotorcyclePrefab;
	private Motorcycle chase;
	
	public GameObject HitAndRunPrefab;
	private HitAndRun hitAndRun;
	
	public GameObject BanditBusPrefab;
	private BanditBus banditBus;
	
	public GameObject LastChancePrefab;
	public LastChance lastChance;
	
	public AudioClip failSound;
	public AudioClip pickupSound;
	public AudioClip bossMusic;
	public AudioClip banditMusic;
	public AudioClip finaleMusic;
	public AudioClip octoMusic;
	public AudioClip lastChanceWaitMusic;
	public AudioClip lastChanceMoveMusic;
	
	public AudioClip[] musicTracks;
	
	/// <summary>
	/// Spawn budget and schedule shared by the zombie, deer, motorcycle, road-zombie and
	/// road-obstacle spawners. NextThingSpawn is an absolute GameTime, and ThingSpawnRate is the
	/// gap in seconds between spawns.
	/// </summary>
	private int NumThingsLeftToSpawn = 0;
	private float NextThingSpawn = 0.0f;
	private float ThingSpawnRate = 0.0f;
	
	public List<PickupTypes> pickupTypes;
	
	public GameObject fuelPickup;
	public GameObject ammoPickup;
	/// <summary>
	/// Sum of all pickupTypes weights, computed in Start. GetPickup draws uniformly below this
	/// value.
	/// </summary>
	private float totalPickupWeight = 0.0f;
	public int NumPickups = 0;
	private int NumPickupsLeftToSpawn = 0;
	private float NextPickupSpawn = 0.0f;
	
	/// <summary>
	/// Kills counted by HitAndRunKill. GameOver turns them into Market.JobAmount.
	/// </summary>
	private int kills = 0;
	private int killGoal = 0;
	
	public GameObject InfoBar;
	public UISlider reloading;
	public UISlider reloading2;
	public float reloadSpeed;
	public int clipSize;
	public UISlider carHealth;
	/// <summary>
	/// Cleared by Fired or FiredP2 and restored by UpdateReload once the matching reload bar reads
	/// 1.
	/// </summary>
	public static bool CanShoot;
	public static bool CanShoot2;
	
	public SpriteText ammoText;
	public SpriteText activityText;
	public SpriteText bossTextPlayer;
	public SpriteText bossTextCar;
	private SpriteText bossText;
	private float blinkTime = 1.0f;
	private float lastBlink;
	
	public GameObject tutorialDude;
	public SpriteText tutorialTextShoot;
	public SpriteText tutorialTextMove;
	public AudioClip tutorialMusic;
	public GameObject tutorialGoalPrefab;
	
	public float ScreenWidthMultiplier;
	public float ScreenDriftMarginPct;
	public FinishCombatScreen finishCombatScreen;
	
	/// <summary>
	/// Timeout is in seconds, and 0 disables CheckForTimeout. TimeoutTime is the absolute GameTime
	/// when the level ends.
	/// </summary>
	public float Timeout;
	public float TimeoutTime = 0.0f;
	
	/// <summary>
	/// On most losses this goes to ChangeHealth. The turret mode also subtracts it from car health.
	/// Body armor scales it in Awake.
	/// </summary>
	public int DamageDone;
	public int RadsDone = 0;
	
	public struct ScavengedItems
	{
		public int scavengedFood;
		public int scavengedScrap;
		public int scavengedMoney;
		public int scavengedMedkits;
	}
	/// <summary>
	/// Totals collected through AddItem and handed to the scavenge win and loss screens.
	/// </summary>
	private ScavengedItems scavenged = new ScavengedItems();

	public Material Mat;
    /// <summary>
    /// Cleared by InitializeWithTemplate and set by every LateUpdate, so it reads false from Start
    /// until the end of the first frame.
    /// </summary>
    public static bool bHasReleasedAfterInstructions = false;
    
    public static Collect CollectObj
    {
        get
        {
            // The collect object is created on first access and parented to the level root, so it
            // moves with the level's scroll.
            if(_Inst.collect == null)
            {
                GameObject t = (GameObject)Instantiate(_Inst.collectPrefab);
                _Inst.collect = t.GetComponent<Collect>();
                t.transform.parent = _Inst.transform;
            }
            
            return _Inst.collect;
        }
    }
    
	public static void AddItem(Pickup.ItemType Type, int Quantity)
	{
		// Types not listed here are ignored.
		if(Type == Pickup.ItemType.Item_Food)
		{
			_Inst.scavenged.scavengedFood += Quantity;
		}
		else if (Type == Pickup.ItemType.Item_Scrap)
		{
			_Inst.scavenged.scavengedScrap += Quantity;
		}
		else if (Type == Pickup.ItemType.Item_Money)
		{
			_Inst.scavenged.scavengedMoney += Quantity;
		}
		else if (Type == Pickup.ItemType.Item_Medkit)
		{
			_Inst.scavenged.scavengedMedkits += Quantity;
		}
	}

	public static void GameOver(bool bPlayerWon)
	{
        // Restores the camera clear mode that Start changed to Nothing for the octo fight.
        if(_Inst.CombatType == CombatTypeOverride.Combat_BossOcto)
        {
            GameManager.MainCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
        }
        
        if (_Inst.CombatType == CombatTypeOverride.Combat_Collect)
        {

            // Losing in collect mode costs one life. While lives remain, the level resets in place
            // and the method returns before the finish screen.
            if (!bPlayerWon)
            {
                _Inst.collect.lives--;
                AudioManager.Instance.PlaySoundEffect(_Inst.failSound);

                if (_Inst.collect.lives > 0)
                {
                    PartyMember sacrificed = null;

                    GameManager.friendsLostInFinale++;
                    Debug.Log("friends lost: " + GameManager.friendsLostInFinale);

                    // Walks slots 4 down to 1 and passes out the first Healthy or Sick member. For
                    // example, with slot 4 Dead and slot 3 Sick, slot 3 is chosen. If none
                    // qualifies, sacrificed stays null.
                    for (int i = 4; i > 0; i--)
                    {
                        //never sacrafice PC

                        if (Stats.players[i].condition == eCondition.Healthy || Stats.players[i].condition == eCondition.Sick)
                        {
                            Stats.players[i].condition = eCondition.PassedOut;
                            sacrificed = Stats.players[i];
                            Stats.Save(true, true);
                            break;
                        }
                    }

                    // Applies only on the last life, when someone was passed out and no sacrifice
                    // is already active. It stores the gas cans still needed for collect's Start
                    // and launches a put-down combat for that member. The reset below still runs.
                    if (_Inst.collect.lives == 1 && sacrificed != null && !GameManager.bSacrifice)
                    {
                        GameManager.gasCansLeft = _Inst.PlayerInst.ItemsToCollect;

                        GameManager.bSacrifice = true;
                        GameManager.TargetPlayer = sacrificed;

                        Stats.LaunchCombat(Stats.CombatTemplate.PutDownTemplate(), true);
                    }

                    ResetScreenPosition();
                    // The player's position before the reset is kept so that carried fuel cans
                    // drop where the player fell. The player then returns to the collect start,
                    // and the carried count is cleared.
                    Vector3 pos = _Inst.PlayerInst.transform.position;
                    _Inst.PlayerInst.transform.position = _Inst.collect.playerPos.transform.position;
                    _Inst.PlayerInst.MoveTarget = _Inst.PlayerInst.transform.localPosition;
                    _Inst.SpawnFuelPickups(pos, _Inst.PlayerInst.carryingFuel);
                    _Inst.PlayerInst.carryingFuel = 0;
                    SetFuelDisplay(0);
                    _Inst.collect.UpdateDisplay();
                    
                    if(_Inst._Player2Corgi.activeSelf)
                    {
                        //second player may have been child of first player
                        if(!_Inst._Player2Corgi.GetComponent<PlayerTwoCorgi>().bIsDead)
                        {
                            // A live player two is killed first. It is then marked alive, hidden
                            // and given a disabled collider, so that CheckPlayer2 can bring it
                            // back.
                            _Inst._Player2Corgi.GetComponent<PlayerTwoCorgi>().KillPlayer();
                        }
                        
                        _Inst._Player2Corgi.GetComponent<PlayerTwoCorgi>().bIsDead = false;
                        _Inst._Player2Corgi.SetActive(false);
                        _Inst._Player2Corgi.GetComponent<BoxCollider>().enabled = false;
                    }
                    
                    return;
                }
                else
                {
                    //kill everyone but player one and go to last chance scenario
                    if (Stats.bOwnsFinalCut)
                    {
                        // The player is out of lives. Without bOwnsFinalCut, slot 0 is killed too.
                        // In both cases execution falls through to the finish screen below, where
                        // the collect loss branch does nothing further.
                        for (int i = 1; i < Stats.players.Length; i++)
                        {
                            if (Stats.players[i] == null) continue;
                            Stats.players[i].Kill();
                        }
                        Stats.LaunchCombat(Stats.CombatTemplate.LastChanceTemplate(), true);
                    }
                    else
                    {
                        for (int i = 0; i < Stats.players.Length; i++)
                        {
                            if (Stats.players[i] == null) continue;
                            Stats.players[i].Kill();
                        }
                    }
                    
                }
            }
        }
        
        // A live player two that is still holding a pickup hands it to player one before the level
        // closes.
        if(_Inst._Player2Corgi.activeSelf && !_Inst._Player2Corgi.GetComponent<PlayerTwoCorgi>().bIsDead && _Inst._Player2Corgi.GetComponent<PlayerTwoCorgi>().pickup != null)
        {
            _Inst._Player.GetComponent<Player>().PickupItem(_Inst._Player2Corgi.GetComponent<PlayerTwoCorgi>().pickup);
        }
        
		AudioManager.Instance.StopMusicImmediate();
		Stats.CurrentCombat = string.Empty;
		_Inst.finishCombatScreen.gameObject.SetActive(true);
		// Tutorial wins do nothing here. Tutorial losses hide the defend position if there is one
		// and show the tutorial loss screen.
		if(Stats.bTutorial)
		{
			if(bPlayerWon)
			{
			}
			else
			{
				if(_Inst.defendPosition != null)
					_Inst.defendPosition.gameObject.SetActive(false);
				_Inst.finishCombatScreen.LoseTutorial();
			}
		}
		else
		{
			if(bPlayerWon)
			{
				// Per call, only the first boss in this order whose win flag is still unset
				// records a win. CheckGiveBigBossAchievement then counts all six flags.
				if(_Inst.bHasSpawnedBear && !Stats.BearBossWin)
				{
					Stats.BearBossWin = true;
					CheckGiveBigBossAchievement();
				}
				else if(_Inst.bHasSpawnedDog && !Stats.DogBossWin)
				{
					Stats.DogBossWin = true;
					CheckGiveBigBossAchievement();

				}
				else if(_Inst.bHasSpawnedDeer && !Stats.DeerBossWin)
				{
					Stats.DeerBossWin = true;
					CheckGiveBigBossAchievement();

				}
				else if(_Inst.bHasSpawnedUFO && !Stats.AlienBossWin)
				{
					Stats.AlienBossWin = true;
					CheckGiveBigBossAchievement();
				}
				else if(_Inst.bHasSpawnedBanditKing && !Stats.BanditBossWin)
				{
					Stats.BanditBossWin = true;
					CheckGiveBigBossAchievement();

				}
				else if(_Inst.bHasSpawnedOcto && !Stats.OctoBossWin)
				{
					Stats.OctoBossWin = true;
					CheckGiveBigBossAchievement();
				}
			}
			
			if(bPlayerWon)
			{
				// Unlocks are granted on every win against these bosses, not just the first.
				if(_Inst.bHasSpawnedUFO)
				{
					CarTypeInfo.UnlockCar(eCar.UFO);
				}
				
				if(_Inst.bHasSpawnedBanditKing)
				{
					Stats.UnlockSkin(eSkin.RoadWarrior);
					CarTypeInfo.UnlockCar(eCar.MadMax);
				}
				
				//fall through to non-boss win conditions
			}	
			
			// The finish screen for each mode. Most losses apply DamageDone to slot 0 and save,
			// and the mode's prefab is hidden where one was created.
			switch(_Inst.CombatType)
			{
			case CombatTypeOverride.Combat_Scavenging:
			case CombatTypeOverride.Combat_BossBear:
			case CombatTypeOverride.Combat_BossDogs:
			case CombatTypeOverride.Combat_BossUFO:
				if(bPlayerWon)
				{
					_Inst.finishCombatScreen.WinScavenge(_Inst.scavenged);
				}
				else
				{
					Stats.players[0].ChangeHealth(_Inst.DamageDone);
					Stats.Save(true, true);
					_Inst.finishCombatScreen.LoseScavenge(_Inst.scavenged);
				}
				break;
			case CombatTypeOverride.Combat_Shootout:
                _Inst.shootout.gameObject.SetActive(false);

				if(bPlayerWon)
				{
					_Inst.finishCombatScreen.WinShootout ();
				}
				else
				{
					Stats.players[0].ChangeHealth(_Inst.DamageDone);
					Stats.Save(true, true);
					_Inst.finishCombatScreen.LoseShootout();
				}
				break;
			case CombatTypeOverride.Combat_Turret:
				_Inst.turret.gameObject.SetActive(false);
				
				if(bPlayerWon)
				{
					_Inst.finishCombatScreen.WinDefendPosition();
				}
				else
				{
					Stats.players[0].ChangeHealth(_Inst.DamageDone);
					Stats.CarHealth -= _Inst.DamageDone;
					Stats.Save(true, true);
					_Inst.finishCombatScreen.LoseDefendCar();
				}
				break;
			case CombatTypeOverride.Combat_Defend:
				_Inst.defendPosition.gameObject.SetActive(false);
				
				if(bPlayerWon)
				{
					_Inst.finishCombatScreen.WinDefendPosition();
				}
				else
				{
					Stats.players[0].ChangeHealth(_Inst.DamageDone);
					Stats.Save(true, true);
					_Inst.finishCombatScreen.LoseDefendPosition();
				}
				break;
			case CombatTypeOverride.Combat_Travel:
				if(bPlayerWon)
				{
					_Inst.finishCombatScreen.WinTravel();
				}
				else
				{
					Stats.players[0].ChangeHealth(_Inst.DamageDone);
					Stats.Save(true, true);
					_Inst.finishCombatScreen.LoseTravel();
				}
				break;
			case CombatTypeOverride.Combat_Graveyard:
				if(bPlayerWon)
				{
					_Inst.finishCombatScreen.WinGraveyard();
				}
				else
				{
					Stats.players[0].ChangeHealth(_Inst.DamageDone);
					Stats.Save(true, true);
					_Inst.finishCombatScreen.LoseTravel();
				}
				break;
			// Collect losses were fully handled at the top of this method.
			case CombatTypeOverride.Combat_Collect:
				if(bPlayerWon)
				{
					_Inst.finishCombatScreen.WinFinale();
				}
				else
				{
				}
				break;
			case CombatTypeOverride.Combat_BossBanditKing:
				if(bPlayerWon)
				{
					// Beating the bandit king builds a temporary PartyMember named after the lost
					// member plus the bandit-king suffix, then launches a put-down combat.
					// KillPartyMember detects and removes that suffix.
					PartyMember p = new PartyMember();
					
					//need to give a name or will hide
					if(string.IsNullOrEmpty(Stats.LostPartyMember))
						Stats.LostPartyMember = "Benn";
					
					p.playerName = Stats.LostPartyMember + "~BANDITKING~";
					GameManager.TargetPlayer = p;
					
					Stats.LaunchCombat(Stats.CombatTemplate.PutDownTemplate(), true);
				}
				else
				{
					Stats.players[0].ChangeHealth(_Inst.DamageDone);
					_Inst.finishCombatScreen.LoseChase();
				}
				break;
            case CombatTypeOverride.Combat_BossOcto:
                if (bPlayerWon)
                {
                    _Inst.finishCombatScreen.WinOcto();
                }
                else
                {
                    // Losing the octo fight chains into the last-chance scene instead of a loss
                    // screen.
                    Stats.LaunchCombat(Stats.CombatTemplate.LastChanceTemplate(), true);
                }
                break;
            case CombatTypeOverride.Combat_LastChance:
                if(bPlayerWon)
                {
                    _Inst.finishCombatScreen.WinLastChance();
                }
                else
                {
    			    _Inst.finishCombatScreen.LoseFinale();
					Stats.players[0].ChangeHealth(_Inst.DamageDone);
					Stats.Save(true, true);
                }
                break;
			case CombatTypeOverride.Combat_BossDeer:
				_Inst.bossDeer.gameObject.SetActive(false);

				if(bPlayerWon)
				{
					_Inst.finishCombatScreen.WinDeer();
				}
				else
				{
					// A deer loss damages every non-null party member, not just slot 0.
					foreach(PartyMember p in Stats.players)
						if(p != null)
							p.ChangeHealth(_Inst.DamageDone);

					Stats.Save(true, true);

					_Inst.finishCombatScreen.LoseDeer();
				}
				break;
			case CombatTypeOverride.Combat_Chase:
				_Inst.chase.gameObject.SetActive(false);
				
				if(bPlayerWon)
				{
					_Inst.finishCombatScreen.WinChase();
				}
				else
				{
					_Inst.finishCombatScreen.LoseChase();
				}
				break;
			case CombatTypeOverride.Combat_HitAndRun:
				_Inst.hitAndRun.gameObject.SetActive(false);

				// Kills divided by 5, truncated, so 14 kills give 2. The win screen is shown
				// whatever bPlayerWon is.
				Market.JobAmount = (int)((float)_Inst.kills/5.0f);

				_Inst.finishCombatScreen.WinHitAndRun();
				
				break;
			case CombatTypeOverride.Combat_BanditBus:
				_Inst.banditBus.gameObject.SetActive(false);
				
				if(bPlayerWon)
				{
					_Inst.finishCombatScreen.WinChase();
				}
				else
				{
					_Inst.finishCombatScreen.LoseChase();
				}
				break;
			default:
				Debug.LogError("ERROR current combat missing: " + _Inst.CombatType);
				break;
			}
		}
		
		// Deactivating the level stops its Update, so no more spawning or timeout checks happen
		// after this point.
		_Inst.gameObject.SetActive(false);
	}

	/// <summary>
	/// Counts the six boss win flags. Each call made with at least 4 flags set increments the
	/// big-boss achievement.
	/// </summary>
	public static void CheckGiveBigBossAchievement()
	{
		int numWins = 0;
		if(Stats.BanditBossWin)
			numWins ++;
		if(Stats.BearBossWin)
			numWins ++;
		if(Stats.DeerBossWin)
			numWins ++;
		if(Stats.DogBossWin)
			numWins ++;
		if(Stats.OctoBossWin)
			numWins ++;
		if(Stats.AlienBossWin)
			numWins ++;
		
		if(numWins >= 4)
		{
			CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_BigBoss);
		}
	}

	/// <summary>
	/// Half of the screen's world size, which is the distance from the centre to an edge. Level x
	/// runs from -GetScreenWidth() to GetLevelWidthInPixels() - GetScreenWidth().
	/// </summary>
	public static float GetScreenHeight()
	{
		return GameManager.ScreenWorldSize.y * 0.5f;
	}
	
	public static float GetScreenWidth()
	{
		return GameManager.ScreenWorldSize.x * 0.5f;
	}
	
	public static float GetLevelWidthInPixels()
	{
		// Full screen width times ScreenWidthMultiplier. A half width of 480 with a multiplier of
		// 2 gives 1920.
		return GetScreenWidth() * 2.0f * _Inst.ScreenWidthMultiplier;
	}

	public static float BanditBusEdge()
	{
		// Half the screen width minus three fixed offsets totalling 318.
		return GetScreenWidth() - 138 - 88 - 92;
	}
	
	public static void RemoveCollidableObject(CollidableObject Object)
	{
		_Inst.CollidableObjects.Remove(Object);
	}
	
	private void InitializeWithTemplate(Stats.CombatTemplate NewTemplate)
	{
		// Copies the template into the level fields. The rotund, half and thief chances equal
		// ChanceOfSpecials, while dripping and boo get half of it. The width multiplier has a
		// floor of 1. A location with no case below keeps the inspector's environment.
		CombatType = NewTemplate.CombatType;
		NumObstacles = NewTemplate.NumObstacles;
		NumZombies = NewTemplate.NumTotalZombies;
		//damage and rads should already be subtracted for howto
		ChanceOfBeingRotund = NewTemplate.ChanceOfSpecials;
		ChanceOfBeingHalf = NewTemplate.ChanceOfSpecials;
		ChanceOfBeingDripping = NewTemplate.ChanceOfSpecials / 2.0f;
		ChanceOfBeingBoo = NewTemplate.ChanceOfSpecials / 2.0f;
		ChanceOfTheif = NewTemplate.ChanceOfSpecials;
		BossSpawnProbability = NewTemplate.BossSpawnProbability;
		BossSpawnTime = NewTemplate.BossSpawnTime;
		BossSurviveDuration = NewTemplate.BossSurvivalDuration;
		NumPickups = NewTemplate.NumPickups;
		ScreenWidthMultiplier = Mathf.Max(1.0f, NewTemplate.ScreenWidthMultiplier);
		
		Timeout = NewTemplate.Timeout;
		
		switch(NewTemplate.EnvironmentType)
		{
		case Stats.LocationType.LOC_City:
			EnvironmentType = Obstacle.EnvironmentType.ENV_City;
			break;
		case Stats.LocationType.LOC_Mountains:
			EnvironmentType = Obstacle.EnvironmentType.ENV_Mountain;
			break;
		case Stats.LocationType.LOC_Desert:
			EnvironmentType = Obstacle.EnvironmentType.ENV_Desert;
			break;
		case Stats.LocationType.LOC_Ruins:
			EnvironmentType = Obstacle.EnvironmentType.ENV_Ruins;
			break;
		}

		bHasReleasedAfterInstructions = false;
	}
	
	public bool TwoPlayer()
	{
		// A dead shootout player two still counts, so two-player rules stay in force after that
		// player falls.
		return _Player2Corgi.activeSelf || _Player2Shootout.activeSelf || _Player2Shootout.GetComponent<PlayerTwo>().bDead;
	}
	
	void Awake () 
	{
		//need to be made alive by GameManager
		_Inst = this;
		
		//*** combat training ***
		
		if(CombatTraining.Instance.FindCombatTech("Body Armor").bOn)
		{
			// Combat techs adjust inspector values once per load. Body armor cuts damage by 20%
			// with truncation, so 25 becomes 20.
			DamageDone = (int)((float)DamageDone * 0.8f);
		}
		
		if(CombatTraining.Instance.FindCombatTech("Money Scavenger").bOn)
		{
			// The money tech quadruples the weights of entries 4 to 6, and the medkit tech sets
			// entry 11 to 0.5. These positions follow the order of pickupTypes in the inspector.
			pickupTypes[4].weight *= 4.0f;
			pickupTypes[5].weight *= 4.0f;
			pickupTypes[6].weight *= 4.0f;
		}
		
		if(CombatTraining.Instance.FindCombatTech("Medkit Scavenger").bOn)
		{
			pickupTypes[11].weight = 0.5f;
		}
		
		if(CombatTraining.Instance.FindCombatTech("Faster Reload").bOn)
		{
			// The tech doubles reload speed, and then a pistol divides it by 4 and a shotgun by
			// 2.5. A base of 1 with the tech and a pistol gives 0.5 per second, so one reload
			// takes 2 seconds.
			reloadSpeed *= 2.0f;
		}
		
		switch(GameManager.gunType)
		{
		case eGunType.Rifle:
			break;
		case eGunType.Pistol:
			reloadSpeed = reloadSpeed/4.0f;
			break;
		case eGunType.Shotgun:
			reloadSpeed = reloadSpeed/2.5f;
			break;
		}
		
		// A pistol fires 4 shots before reloading. Other guns reload after every shot.
		if(GameManager.gunType == eGunType.Pistol)
			clipSize = 4;
		else
			clipSize = 1;
	}
	
	void Start()
	{
        // The road scene stores its music position before the combat music replaces it.
        if (Application.loadedLevelName == "Road")
        {
            GPS.Instance.StoreRoadMusicPosition();
        }
        
		// Time is shifted back one hour before bucketing.
		int modifiedHour = (Stats.Time - 1);
		// Buckets the shifted hour into four levels: 0 to 2 and 22 or later are Deadly, 3 to 6 and
		// 18 to 21 are High, 7 to 9 and 15 to 17 are Medium, and the rest are Low. A Stats.Time of
		// 0 gives -1, which falls into Deadly.
		if(modifiedHour <= 2 || modifiedHour >= 22)
		{
			activityText.Text = "Activity: Deadly";
		}
		else if(modifiedHour >= 3 && modifiedHour <= 6 || modifiedHour >= 18 && modifiedHour <= 21)
		{
			activityText.Text = "Activity: High";	
		}
		else if(modifiedHour >= 7 && modifiedHour <= 9 || modifiedHour >= 15 && modifiedHour <= 17)
		{
			activityText.Text = "Activity: Medium";
		}
		else//10 - 14
		{
			activityText.Text = "Activity: Low";
		}
		
		
		
		// Tutorial state 1 swaps in a defend template and sets 999 ammo. State 81 swaps in a
		// travel template with 12 zombies and zero ammo. Both replace the stored template before
		// it is read below.
		if(Stats.TutorialState == 1)
		{
			Stats.Ammo = 999;
			//override tutorial to not have more spawns come in
			Stats.CurrentCombatTemplate = Stats.CombatTemplate.TutorialDefendTemplate(0.0f, 0, 0, 0, 0.0f, 0.0f, 0.0f, 0.0f, 1.0f, Stats.LocationType.LOC_NoOverride, "TutorialDefendTemplate");
		}
		else
		{
			tutorialTextShoot.gameObject.SetActive(false);
		}
		
		if(Stats.TutorialState == 81)
		{
			Stats.Ammo = 0; //will force player to walk right
			
			Stats.CurrentCombatTemplate = Stats.CombatTemplate
				.TutorialTravelTemplate(
						0.0f, 
						0, //num bosses
						12, //numzombies
						0, //num pickups
						0.0f, //rot
						0.0f, //half
						5f,   //boss spawn prob //make high if boss tutorial so dude attacks near car
						35.0f,//boss spawn time	//make low if boss tutorial
						1.5f,  //time
						Stats.LocationType.LOC_City,
						"TutorialTravelTemplate");
		}
		else
		{
			tutorialTextMove.gameObject.SetActive(false);
		}
		
		// With no template, the inspector values stay as they are.
		if(Stats.CurrentCombatTemplate != null)
			InitializeWithTemplate(Stats.CurrentCombatTemplate);
		
		// Fixed from Timeout here. Boss spawns later push it forward, or they set Timeout to 0 to
		// turn the check off.
		TimeoutTime = GameManager.GameTime + Timeout;
		
		bossTextPlayer.gameObject.SetActive(false);
		bossTextCar.gameObject.SetActive(false);
		_Player2Corgi.SetActive(false);
		_Player2Shootout.SetActive(false);

		if(!DrivingMode())//Driving mode is based off the character sitting in the car
		{
			// On foot, the level root moves left by half a screen, the car is hidden, and the
			// collidable list restarts with just the player.
			transform.position = new Vector3(transform.position.x - GetScreenWidth(), transform.position.y, transform.position.z);
		
			_PlayerCar.SetActive(false);
			PlayerInst = _Player.GetComponent<Player>();

			CollidableObjects = new List<CollidableObject>();
			CollidableObjects.Add(PlayerInst);
			CanShoot = true;
			CanShoot2 = true;
			
			if(!Stats.bTutorial)
			{
				ammoText.Text = "Ammo: "+ Stats.Ammo;
			}
			else
			{
				ammoText.Text = string.Empty;
				activityText.Text = string.Empty;
			}
		}
		else
		{
			_Player.SetActive(false);
			PlayerInst = _PlayerCar.GetComponent<PlayerCar>();
			
			// Each driving mode instantiates its own prefab under the level and snaps the car and
			// its MoveTarget to the prefab's playerPos.
			if(CombatType == CombatTypeOverride.Combat_BossDeer)
			{
				GameObject boss = (GameObject)Instantiate(BossDeerPrefab);
				bossDeer = boss.GetComponent<DeerBoss>();
				boss.transform.parent = transform;
				boss.transform.position = new Vector3(0, 0, boss.transform.position.z);
				
				PlayerInst.transform.position = PlayerInst.MoveTarget = bossDeer.playerPos.transform.position;

				// The deer spawns are spread over the timeout. For example, 60 seconds with 12
				// zombies gives one wave every 5 seconds, starting 5 seconds in.
				ThingSpawnRate = (Timeout)/(NumZombies);
				NumThingsLeftToSpawn = NumZombies;
				NextThingSpawn = GameManager.GameTime + 5.0f;
				
				PlayerInst.ItemsToCollect = NumPickups;
				NumPickupsLeftToSpawn = NumPickups;
				NextPickupSpawn = GameManager.GameTime;

				activityText.Text = string.Empty;
			}
			else if(CombatType == CombatTypeOverride.Combat_Chase)
			{
				GameObject boss = (GameObject)Instantiate(MotorcyclePrefab);
				chase = boss.GetComponent<Motorcycle>();
				boss.transform.parent = transform;
				boss.transform.position = new Vector3(0, 0, boss.transform.position.z);
				
				PlayerInst.transform.position = PlayerInst.MoveTarget = chase.playerPos.transform.position;

				// For example, 7 zombies gives a motorcycle every 5 seconds.
				ThingSpawnRate = 40.0f/(NumZombies + 1);
				
				PlayerInst.EnemiesToKill = NumZombies;
				NumThingsLeftToSpawn = NumZombies;
				NextThingSpawn = GameManager.GameTime + 1.0f;
				
				PlayerInst.ItemsToCollect = NumPickups;
				NumPickupsLeftToSpawn = NumPickups;
				NextPickupSpawn = GameManager.GameTime;
				
				PlayerInst.WalkSpeed = 150.0f;
				
				activityText.Text = string.Empty;
			}
			else if(CombatType == CombatTypeOverride.Combat_HitAndRun)
			{
				GameObject boss = (GameObject)Instantiate(HitAndRunPrefab);
				hitAndRun = boss.GetComponent<HitAndRun>();
				boss.transform.position = new Vector3(0, 0, boss.transform.position.z);
				boss.transform.parent = transform;
				
				PlayerInst.transform.position = PlayerInst.MoveTarget = hitAndRun.playerPos.transform.position;

				ThingSpawnRate = 10.0f/(NumZombies + 1);
				
				PlayerInst.EnemiesToKill = NumZombies;
				// A budget of 999 lasts the whole run, so the timeout ends it. The kill goal is
				// taken from the template's pickup count.
				NumThingsLeftToSpawn = 999;
				NextThingSpawn = GameManager.GameTime + 1.0f;
				
				kills = 0;
				killGoal = NumPickups;
				
				PlayerInst.ItemsToCollect = 0;
				NumPickupsLeftToSpawn = 0;
				NextPickupSpawn = GameManager.GameTime;
				
				PlayerInst.WalkSpeed = 150.0f;
				
				activityText.Text = string.Empty;
			}
			else if(CombatType == CombatTypeOverride.Combat_BanditBus)
			{
				GameObject boss = (GameObject)Instantiate(BanditBusPrefab);
				banditBus = boss.GetComponent<BanditBus>();
				boss.transform.position = new Vector3(0, 0, boss.transform.position.z);
				boss.transform.parent = transform;
				
				PlayerInst.transform.position = PlayerInst.MoveTarget = banditBus.playerPos.transform.position;
				
				// Higher difficulty shortens the gap. On difficulty 2 with 9 zombies, that is
				// 30/10 = 3 seconds.
				switch(Stats.Difficulty)
				{
				case 1:
					ThingSpawnRate = 35.0f / (NumZombies + 1);
					break;
				case 2:
					ThingSpawnRate = 30.0f / (NumZombies + 1);
					break;
				case 3:
					ThingSpawnRate = 25.0f / (NumZombies + 1);
					break;
				default:
					ThingSpawnRate = 20.0f / (NumZombies + 1);
					break;
				}
				
				PlayerInst.EnemiesToKill = NumZombies;
				NumThingsLeftToSpawn = NumZombies * 100;
				NextThingSpawn = GameManager.GameTime + 1.0f;
				
				PlayerInst.ItemsToCollect = NumPickups; //same amount
				NumPickupsLeftToSpawn = NumPickups;
				NextPickupSpawn = GameManager.GameTime;
				
				PlayerInst.WalkSpeed = 150.0f;
				
				activityText.Text = string.Empty;
			}
            else if (CombatType == CombatTypeOverride.Combat_BossOcto)
            {
                // The car is mirrored, the camera stops clearing the screen, and a Timeout of 0
                // turns off the timeout check.
                _PlayerCar.transform.localScale = new Vector3(-_PlayerCar.transform.localScale.x, _PlayerCar.transform.localScale.y, _PlayerCar.transform.localScale.z);

                GameManager.MainCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Nothing;
                GameObject boss = (GameObject)Instantiate(OctoPrefab);
                octo = boss.GetComponent<OctoManager>();
                boss.transform.position = new Vector3(0, 0, boss.transform.position.z);
                boss.transform.parent = transform;
                
                PlayerInst.transform.position = PlayerInst.MoveTarget = octo.playerPos.transform.position;
                
                PlayerInst.EnemiesToKill = NumZombies;
                NumThingsLeftToSpawn = NumZombies * 100;
                NextThingSpawn = GameManager.GameTime + 1.0f;
                
                PlayerInst.ItemsToCollect = NumPickups;
                NumPickupsLeftToSpawn = NumPickups;
                NextPickupSpawn = GameManager.GameTime;
                
                PlayerInst.WalkSpeed = 150.0f;
                Timeout = 0.0f;
                
                activityText.Text = string.Empty;
                
                carHealth.gameObject.SetActive(false);
            }
		}
		
		LevelStartTime = GameManager.GameTime;
		
		totalPickupWeight = 0.0f;
		// Must be summed before any pickup is spawned, because GetPickup draws against it.
		foreach(PickupTypes type in pickupTypes)
		{
			totalPickupWeight += type.weight;
		}
		
		
		if(CombatType == CombatTypeOverride.Combat_Scavenging || CombatType == CombatTypeOverride.Combat_BossBear || CombatType == CombatTypeOverride.Combat_BossDogs || CombatType == CombatTypeOverride.Combat_BossUFO)
		{
			// Scavenge and three of the on-foot boss modes scale zombies by hour and spread them
			// over the timeout. For example, 11 zombies over 60 seconds gives one every 5 seconds.
			// Pickups are scaled by difficulty, and ItemsToCollect is one more than the number
			// spawned.
			NumZombies = GetZombieTimeChange(NumZombies);
            ThingSpawnRate = (Timeout)/(NumZombies + 1);
			NumThingsLeftToSpawn = NumZombies;
			
			NumPickups = GetPickupDiffChange(NumPickups);
			PlayerInst.ItemsToCollect = NumPickups + 1;
			NumPickupsLeftToSpawn = NumPickups;
			NextPickupSpawn = GameManager.GameTime;
            
            PlayerInst.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
			
			bHasSpawnedBear = false;
			bHasSpawnedDog = false;
			bHasSpawnedUFO = false;
			bHasSpawnedBanditKing = false;
			
			// Spawned after the player is placed, so RandomAvailableSpace avoids the player's
			// position.
			SpawnObstacles();
		}
		else if(CombatType == CombatTypeOverride.Combat_Turret)
		{
			ThingSpawnRate = (40.0f)/(NumZombies + 1);
			PlayerInst.EnemiesToKill = NumZombies;
			NumThingsLeftToSpawn = NumZombies;
			PlayerInst.controlMode = PlayerObject.ControlMode.Control_Turret;
			
			GameObject turretLocation = (GameObject)Instantiate(turretPrefab);
			turret = turretLocation.GetComponent<DefendPosition>();
			turretLocation.transform.parent = transform;
			PlayerInst.transform.position = turret.playerPos.transform.position; 
		}
		else if(CombatType == CombatTypeOverride.Combat_Defend)
		{
			ThingSpawnRate = (40.0f)/(NumZombies + 1);
			PlayerInst.EnemiesToKill = NumZombies;
			NumThingsLeftToSpawn = NumZombies;
			PlayerInst.controlMode = PlayerObject.ControlMode.Control_Turret;
			
			GameObject turretLocation = (GameObject)Instantiate(defendPositionPrefab);
			defendPosition = turretLocation.GetComponent<DefendPosition>();
			turretLocation.transform.parent = transform;
			PlayerInst.transform.position = defendPosition.playerPos.transform.position; 
			
			activityText.Text = string.Empty;
		}
		else if(CombatType == CombatTypeOverride.Combat_Shootout)
		{
			PlayerInst.controlMode = PlayerObject.ControlMode.Control_Shootout;
			
			GameObject shootoutGO = (GameObject)Instantiate(shootoutPrefab);
			shootout = shootoutGO.GetComponent<Shootout>();
			shootoutGO.transform.parent = transform;
			PlayerInst.transform.position = shootout.playerPos.transform.position; 
            
            // The upper bound of the integer Random.Range is exclusive, so 4 yields 3, 4 or 5
            // bandits.
            shootout.Init(Random.Range(NumZombies - 1, NumZombies + 1 + 1), PlayerInst);
            PlayerInst.EnemiesToKill = shootout.bandits.Count;
			
			activityText.Text = string.Empty;
		}
		else if (CombatType == CombatTypeOverride.Combat_Travel)
		{
			NumZombies = GetZombieTimeChange(NumZombies);
			ThingSpawnRate = 40.0f/(NumZombies + 1);
			NumThingsLeftToSpawn = NumZombies;
			
			PlayerInst.controlMode = PlayerObject.ControlMode.Control_Full;
			PlayerInst.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
			
			GameObject goalObject;
            if(Stats.bTutorial)
            {
                // The goal sits 200 units before the level's right edge.
                goalObject = (GameObject)Instantiate(tutorialGoalPrefab, new Vector3(GetLevelWidthInPixels() - GetScreenWidth() - 200, 0, 0), Quaternion.identity);
            }
            else
			    goalObject = (GameObject)Instantiate(goalPrefab, new Vector3(GetLevelWidthInPixels() - GetScreenWidth() - 200, 0, 0), Quaternion.identity);
			goal = goalObject.GetComponent<TravelGoal>();
			goalObject.transform.parent = transform;
			CollidableObjects.Add(goal);
			
			rightArrows = (GameObject)Instantiate(rightArrowPrefab);

            activityText.Text = string.Empty;
			SpawnObstacles();
			
			//tutorial, has to exist after SpawnObstacles
			if(Stats.bTutorial)
			{
				// The tutorial guide starts 100 units right of and above the player, matches the
				// player's speed and heads to the goal.
				GameObject dude = ((GameObject)Instantiate(tutorialDude, new Vector3(_Inst.PlayerInst.transform.position.x + 100, _Inst.PlayerInst.transform.position.y + 100, 0), Quaternion.identity));
				dude.GetComponent<TutorialDude>().WalkSpeed = PlayerInst.WalkSpeed;
				dude.GetComponent<TutorialDude>().SetGoal(goal);
				dude.GetComponent<Collider>().enabled = true;
				dude.transform.parent = transform;
			}
		}
		else if (CombatType == CombatTypeOverride.Combat_Collect)
		{
            // Collect spawns a zombie every 5 seconds. After a sacrifice, the remaining gas count
            // from before is reused, and every can plus 3 ammo pickups are placed up front.
            ThingSpawnRate = 5.0f;
			NumThingsLeftToSpawn = NumZombies;
            
            if(GameManager.bSacrifice)
            {
                PlayerInst.ItemsToCollect = GameManager.gasCansLeft;
            }
            else
                PlayerInst.ItemsToCollect = NumPickups;
            
			NumPickupsLeftToSpawn = NumPickups;

			PlayerInst.controlMode = PlayerObject.ControlMode.Control_Full;
			PlayerInst.transform.position = CollectObj.playerPos.transform.position;
			
			activityText.Text = string.Empty;
			
			SetFuelDisplay(0);
			
			SpawnObstacles();
			SpawnFuelPickups(); //all the cans
            
            SpawnAmmoPickups(3);
		}
        else if (CombatType == CombatTypeOverride.Combat_LastChance)
        {
            // The LastChance object takes over. The timeout is off, the info bar is hidden,
            // nothing spawns and the normal player is deactivated.
            GameObject lc = (GameObject)Instantiate(LastChancePrefab);
            lastChance = lc.GetComponent<LastChance>();
            lc.transform.position = new Vector3(0, 0, lc.transform.position.z);
            lc.transform.parent = transform;

            Timeout = 0;
            InfoBar.SetActive(false);
            
            ThingSpawnRate = 0.0f;
			NumThingsLeftToSpawn = 0;
            NumPickupsLeftToSpawn = NumPickups;
            
            PlayerInst.controlMode = PlayerObject.ControlMode.Control_Full;
            PlayerInst.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
            
            PlayerInst.gameObject.SetActive(false);
        }
		else if (CombatType == CombatTypeOverride.Combat_Graveyard)
		{
			//dont spawn any zombies
			NumZombies = 0;
			ThingSpawnRate = 0.0f;
			NumThingsLeftToSpawn = NumZombies;
			
            GameObject graveyardGO = (GameObject)Instantiate(graveyardPrefab, new Vector3(0, 0, 0), Quaternion.identity);
			graveyard = graveyardGO.GetComponent<Graveyard>();
			goal = graveyardGO.GetComponentInChildren<TravelGoal>();
			graveyardGO.transform.parent = transform;

			PlayerInst.controlMode = PlayerObject.ControlMode.Control_Full;
			PlayerInst.transform.position = 
				PlayerInst.MoveTarget = graveyard.playerPos.transform.position;
			
			activityText.Text = string.Empty;
		}
        else if(CombatType == CombatTypeOverride.Combat_BossBanditKing)
        {
			// The bandit king fight spawns from a budget of 999 every 4 seconds, with no pickups.
			NumZombies = 999;
            ThingSpawnRate = (4);
			NumThingsLeftToSpawn = NumZombies;
			
			NumPickups = 0;
			PlayerInst.ItemsToCollect = 0;
			NumPickupsLeftToSpawn = NumPickups;
			NextPickupSpawn = GameManager.GameTime;
            
            PlayerInst.transform.position = new Vector3(0.0f, 0.0f, 0.0f);
			
			bHasSpawnedBanditKing = false;
			
			SpawnObstacles();
        }
		
		// The on-foot player keeps the reload bars and ammo and hides car health. The car player
		// does the opposite, and each uses its own boss label.
		if(PlayerInst.GetComponent<Player>() != null)
		{
			bossText = bossTextPlayer;

			carHealth.gameObject.SetActive(false);
		}
		else
		{
			bossText = bossTextCar;

			reloading.gameObject.SetActive(false);
			reloading2.gameObject.SetActive(false);
			ammoText.gameObject.SetActive(false);
		}
		
		if(CombatType == CombatTypeOverride.Combat_HitAndRun)
		{
			carHealth.gameObject.SetActive(false);
		}
		
		// Music priority: tutorial state 1, then bandit modes, collect, last chance, and finally a
		// random track.
		if(AudioManager.Instance != null)
		{
			if(Stats.bTutorial)
			{
				if(Stats.TutorialState == 1)
				{
					AudioManager.Instance.PlayMusicImmediate(tutorialMusic);
				}
			}
			else if(CombatType == CombatTypeOverride.Combat_Chase || CombatType == CombatTypeOverride.Combat_Shootout || CombatType == CombatTypeOverride.Combat_BanditBus)
			{
				AudioManager.Instance.PlayMusicImmediate(banditMusic);
			}
			else if(CombatType == CombatTypeOverride.Combat_Collect)
			{
				AudioManager.Instance.PlayMusicImmediate(finaleMusic);
			}
            else if(CombatType == CombatTypeOverride.Combat_LastChance)
            {
                AudioManager.Instance.PlayMusicImmediate(lastChanceWaitMusic);
            }
			else if(musicTracks.Length > 0)
			{
				AudioManager.Instance.PlayMusicImmediate(musicTracks[Random.Range(0, musicTracks.Length)]);
			}
		} 
	}
	
	void Update() 
	{
		// Scrolling and reload run before spawning, and the timeout check runs last, so a frame
		// that times out still spawns first.
		UpdateCameraScroll();
		UpdateReload();
		UpdateCarHealth();
		CheckPlayer2();
		CheckShouldSpawnItems();
		CheckShouldSpawnZombies();
		CheckShouldSpawnBoss();
		CheckBossText();
		CheckForTimeout();

		if(Debug.isDebugBuild && Input.GetKeyDown(KeyCode.W) && Input.GetKey(KeyCode.RightShift))
        {
            GameOver(true);
        }
	}

	void CheckPlayer2()
	{
        // Joining needs bOwnsFinalCut and a button on controller 1. Each branch requires player
        // two to be inactive, so a join happens once.
        if(!Stats.bOwnsFinalCut)
            return;
        
		if(ControllerProfiles.getInstance().GetAnyButtonDown(1))
		{
            if(CorgiLevel() && !_Player2Corgi.activeSelf)
            {
				// The corgi appears on player one, offset 0.01 in z. Spawns then scale by 1.2, and
				// the kill target is updated.
				_Player2Corgi.transform.position = PlayerInst.transform.position;
                _Player2Corgi.transform.Translate(Vector3.forward * 0.01f);
                _Player2Corgi.SetActive(true);
				
				ChangeSpawnRate(1.2f, true);
            }
            else if(ShootoutLevel() && !_Player2Shootout.activeSelf && !_Player2Shootout.GetComponent<PlayerTwo>().bDead && !Stats.bTutorial)
            {
				PartyMember p2 = Stats.FirstAvailablePartyMember();
				
				if(p2 != null)
				{
					_Player2Shootout.GetComponent<PlayerTwo>().partyMember = p2;
					_Player2Shootout.transform.Translate(Vector3.forward * 0.01f);
					_Player2Shootout.SetActive(true);
					
					switch(CombatType)
					{
					case CombatTypeOverride.Combat_Defend:
						_Player2Shootout.GetComponent<PlayerTwo>().controlMode = PlayerObject.ControlMode.Control_Turret;
						_Player2Shootout.transform.position = defendPosition.PlayerPos2.transform.position;
						
						// Player one shifts left by player two's x so the pair stand apart.
						_Player.transform.Translate(Vector3.left * defendPosition.PlayerPos2.transform.position.x);
						
						ChangeSpawnRate(1.5f, false);
						break;
					case CombatTypeOverride.Combat_Shootout:
						_Player2Shootout.GetComponent<PlayerTwo>().controlMode = PlayerObject.ControlMode.Control_Shootout;
						_Player2Shootout.transform.position = shootout.playerPos2.transform.position;
						
						_Player.transform.Translate(Vector3.left * shootout.playerPos2.transform.position.x);
						
                        // Adds half the current bandits, truncated, so 5 bandits add 2. The kill
                        // target becomes the new total.
                        shootout.AddBandits((int)(shootout.bandits.Count / 2.0f), _Player2Shootout.GetComponent<PlayerObject>());
                        PlayerInst.EnemiesToKill = shootout.bandits.Count;
						break;
					case CombatTypeOverride.Combat_Turret:
						_Player2Shootout.GetComponent<PlayerTwo>().controlMode = PlayerObject.ControlMode.Control_Turret;
						_Player2Shootout.transform.position = turret.PlayerPos2.transform.position;
						
						if(Stats.CarType == eCar.Hummer)
						{
							_Player2Shootout.transform.Translate(new Vector3(24, 22, 0));
						}
						
						ChangeSpawnRate(1.5f, false);
						break;
                    case CombatTypeOverride.Combat_BossOcto:
                        _Player2Shootout.GetComponent<PlayerTwo>().controlMode = PlayerObject.ControlMode.Control_Turret;

                        _Player2Shootout.transform.parent = _PlayerCar.transform;
                        _Player2Shootout.transform.localPosition = new Vector3(0, 15.5f, -0.1f);
                        _Player2Shootout.GetComponent<BoxCollider>().enabled = false;
                        break;
					}
				}
				else
				{
					Debug.Log("Could not find a healthy party member for p2");
				}
            }
            else if(DrivingLevel() && !_Player2Shootout.activeSelf && !Stats.bTutorial)
            {
				PartyMember p2 = Stats.FirstAvailablePartyMember();
				
				if(p2 != null)
				{
                    _Player2Shootout.SetActive(true);
                    _Player2Shootout.GetComponent<PlayerTwo>().controlMode = PlayerObject.ControlMode.Control_Car;
                    // In driving modes, player two rides as a child of the car at a fixed local
                    // offset.
                    _Player2Shootout.transform.parent = _PlayerCar.transform;
                    _Player2Shootout.GetComponent<PackedSprite>().TruncateBottom(0.7f);
                    _Player2Shootout.transform.localPosition = new Vector3(7.0f, 0.5f, -0.1f);
					
					switch(CombatType)
					{
					case CombatTypeOverride.Combat_BossDeer:
						ChangeSpawnRate(1.5f, false);
						break;
					case CombatTypeOverride.Combat_Chase:
						// Doubling the remaining budget also doubles the kills needed.
						NumThingsLeftToSpawn = (int)((float)NumThingsLeftToSpawn * 2.0f);
						PlayerInst.EnemiesToKill = NumThingsLeftToSpawn;
						break;
					case CombatTypeOverride.Combat_HitAndRun:

						break;
					case CombatTypeOverride.Combat_BanditBus:

						break;
					}
				}
			}
		}
	}
	
	public void ChangeSpawnRate(float perc, bool setEnemiesToKill)
	{
		// Scales the remaining budget by perc, truncated, and divides the interval by perc. For
		// example, 10 left every 4 seconds with 1.5 becomes 15 every 2.67 seconds, and with 0.3
		// (the bear) it becomes 3 every 13.3 seconds.
		NumThingsLeftToSpawn = (int)((float)NumThingsLeftToSpawn * perc);
		ThingSpawnRate /= perc;
		
		if(setEnemiesToKill)
			PlayerInst.EnemiesToKill = NumThingsLeftToSpawn;
	}
	
	bool CorgiLevel()
	{
		return CombatType == LevelManager.CombatTypeOverride.Combat_Scavenging || 
				CombatType == LevelManager.CombatTypeOverride.Combat_BossBanditKing ||
				CombatType == LevelManager.CombatTypeOverride.Combat_BossBear ||
				CombatType == LevelManager.CombatTypeOverride.Combat_BossDogs ||
				CombatType == LevelManager.CombatTypeOverride.Combat_BossUFO ||
				CombatType == LevelManager.CombatTypeOverride.Combat_Collect ||
				CombatType == LevelManager.CombatTypeOverride.Combat_Graveyard ||
				CombatType == LevelManager.CombatTypeOverride.Combat_Travel;
	}
	
	bool ShootoutLevel()
	{
		return CombatType == LevelManager.CombatTypeOverride.Combat_Turret ||
			CombatType == LevelManager.CombatTypeOverride.Combat_Shootout ||
				CombatType == LevelManager.CombatTypeOverride.Combat_Defend || 
                CombatType == LevelManager.CombatTypeOverride.Combat_BossOcto;
	}
	
	bool DrivingLevel()
	{
		return CombatType == LevelManager.CombatTypeOverride.Combat_BanditBus ||
			CombatType == LevelManager.CombatTypeOverride.Combat_BossDeer || 
			CombatType == LevelManager.CombatTypeOverride.Combat_Chase ||
			CombatType == LevelManager.CombatTypeOverride.Combat_HitAndRun;
	}
	
	public bool CheckTwoPlayerShootoutGameOver(PlayerObject p)
	{
		// True means player one's death was absorbed in a two-player shootout: player one is
		// hidden and marked dead, and the bandits retarget player two. If player two is already
		// dead, GameOver(false) runs but true is still returned. Both of player two's branches
		// return false.
		if(CombatType == CombatTypeOverride.Combat_Shootout && TwoPlayer())
		{
			if(p.gameObject == _Player)
			{
				if(_Player2Shootout.GetComponent<PlayerObject>().bDead)
				{
					GameOver(false);
					
					return true;
				}
				else
				{
					//hide the player out of your line of sight
					p.bDead = true;
					p.gameObject.SetActive(false);
					shootout.AdjustAim(_Player2Shootout.GetComponent<PlayerObject>());
					
					return true;
				}
			}
			else if(p.gameObject == _Player2Shootout)
			{
				if(_Player.GetComponent<PlayerObject>().bDead)
				{
					GameOver(false);
					
					return false;
				}
				else
				{
					shootout.AdjustAim(_Player.GetComponent<PlayerObject>());
					
					return false;
				}
			}
		}
		
		return false;
	}
	
	private int GetZombieTimeChange(int num)
	{
		// Shifts the hour back by one and wraps it into 0 to 23, then scales by the distance from
		// noon: factor = 0.5 + |h - 12| / 12. At h 12 the count halves, at h 6 or 18 it is
		// unchanged, and 20 at h 0 becomes 30.
		int modifiedHour = (Stats.Time - 1);
		
		if(modifiedHour < 0)
		{
			modifiedHour += 24;
		}
		
		num = (int)((float)num + ((float)num * (-0.5f +(Mathf.Abs(modifiedHour - 12)  / 12.0f))));
		
		return num;
	}
	
	private int GetPickupDiffChange(int num)
	{
		//Easy:5
		//Nort:4
		//Hard:3
		//Impo:2
		//alt eazy:6
		num = (num + 1 - Stats.Difficulty) + Random.Range(0, 2);
		
		return Mathf.Max(1, num);
	}
	
		
	public Vector3 RandomAvailableSpace(float BoundingBoxSize)
	{
		// Samples up to 1000 points inside the level, keeping 50-unit side margins and a 110-unit
		// bottom margin. If every try overlaps, the last sample is returned anyway.
		bool bFoundSpace = false;
		int tries = 1000;
		Vector3 NewSpace = new Vector3(-100000000.0f, 0.0f, 0.0f);
		while(bFoundSpace == false && tries > 0)
		{
			if(CombatType == CombatTypeOverride.Combat_Collect)
			{
				// Collect starts x at 50 instead of the left edge and leaves a 140-unit top
				// margin.
				NewSpace = new Vector3(Random.Range(-GetScreenWidth() + 50 + GetScreenWidth(), GetLevelWidthInPixels() - GetScreenWidth() - 50), 
					Random.Range(-GetScreenHeight() + 60 + 50, GetScreenHeight() - 90 - 50), 0);
			}
			else
			{
				NewSpace = new Vector3(Random.Range(-GetScreenWidth() + 50, GetLevelWidthInPixels() - GetScreenWidth() - 50), 
					Random.Range(-GetScreenHeight() + 60 + 50, GetScreenHeight() - 50), 0);
			}

			tries--;
			bFoundSpace = true;
			if(DoesOverlap(NewSpace, BoundingBoxSize))
			{
				bFoundSpace = false;
			}
		}
		
		return NewSpace;
	}

    /// <summary>
    /// Same area as above, but with no overlap check.
    /// </summary>
    public Vector3 RandomAvailableSpace()
    {
        return new Vector3(Random.Range(-GetScreenWidth() + 50, GetLevelWidthInPixels() - GetScreenWidth() - 50), 
					Random.Range(-GetScreenHeight() + 60 + 50, GetScreenHeight() - 50), 0);
    }

	Vector3 RandomAvailableOutsideSpace(float BoundingBoxSize)
	{
		bool bFoundSpace = false;
		Vector3 NewSpace = new Vector3(-100000000.0f, 0.0f, 0.0f);
		float offsetX = 0.0f;
		float offsetY = 0.0f;
		int tries = 1000;
		// Repeats until a spot does not overlap or 1000 overlapping tries have run out, then
		// accepts the last spot.
		while(bFoundSpace == false)
		{
			// Spawn edges by mode: deer and chase enter past the right edge, hit-and-run and the
			// bus enter three box sizes past the left edge, defend enters above the top, and
			// collect enters above or below the first screen. Random.Range(0, 10) > 5 chooses the
			// first side 4 times in 10.
			if(CombatType == CombatTypeOverride.Combat_BossDeer)
			{
				offsetX = GetLevelWidthInPixels() - GetScreenWidth() + BoundingBoxSize;
				offsetY = Random.Range(-GetScreenHeight(), GetScreenHeight());
			}
			else if(CombatType == CombatTypeOverride.Combat_Chase)
			{
				offsetX = GetLevelWidthInPixels() - GetScreenWidth() + BoundingBoxSize;
				offsetY = Random.Range(-GetScreenHeight() * 0.4f, GetScreenHeight() * 0.5f);
			}
			else if(CombatType == CombatTypeOverride.Combat_HitAndRun)
			{
				offsetX = -GetScreenWidth() - BoundingBoxSize * 3;
				offsetY = Random.Range(-GetScreenHeight() * 0.4f, GetScreenHeight() * 0.5f);
			}
			else if(CombatType == CombatTypeOverride.Combat_BanditBus)
			{
				offsetX = -GetScreenWidth() - BoundingBoxSize * 3;
				offsetY = Random.Range(-GetScreenHeight() * 0.5f, GetScreenHeight() * 0.5f);
			}
			else if(CombatType == CombatTypeOverride.Combat_Defend)
			{
				offsetX = Random.Range(-GetScreenWidth(), GetLevelWidthInPixels() - GetScreenWidth());
				offsetY = GetScreenHeight() + BoundingBoxSize;
			}
			else if(CombatType == CombatTypeOverride.Combat_Collect)
			{
				offsetX = Random.Range(-GetScreenWidth() - BoundingBoxSize + 200, GetScreenWidth() + BoundingBoxSize);
				if(Random.Range(0, 10) > 5)
				{
					offsetY = -GetScreenHeight() - BoundingBoxSize;
				}
				else
				{
					offsetY = GetScreenHeight() + BoundingBoxSize;
				}
			}
			else
			{
				// The default draws x across the screen widened by the screen height. An x beyond
				// the level's ends spawns at that side at a random y. Otherwise the spawn goes
				// just above or below the screen.
				float x = Random.Range(-GetScreenWidth() - GetScreenHeight(), GetScreenWidth() + GetScreenHeight());
				
				if(x < -GetScreenWidth() || x > GetLevelWidthInPixels() - GetScreenWidth())
				{
					offsetY = Random.Range(-GetScreenHeight(), GetScreenHeight());
					if(Random.Range(0, 10) > 5)
						offsetX = -GetScreenWidth() - BoundingBoxSize;
					else
						offsetX = GetLevelWidthInPixels() - GetScreenWidth() + BoundingBoxSize;
				}
				else
				{
					offsetX = Random.Range(-GetScreenWidth() - BoundingBoxSize, GetLevelWidthInPixels() - GetScreenWidth() + BoundingBoxSize);
					if(Random.Range(0, 10) > 5)
						offsetY = -GetScreenHeight() - BoundingBoxSize;
					else
						offsetY = GetScreenHeight() + BoundingBoxSize;
				}
			}
			
			NewSpace = new Vector3(offsetX, offsetY, 0.0f);
			bFoundSpace = true;
			if(DoesOverlap(NewSpace, BoundingBoxSize))
			{
				bFoundSpace = false;
				
				tries--;
				
				if(tries == 0)
				{
					bFoundSpace = true;
				}
			}
		}
		
		return NewSpace;
	}

    public static Vector3 GetPlayerPosition()
    {
        if(GameManager.bDidSacrifice)
        {
            // After a sacrifice, the player's offset from _Player's world position is re-applied
            // around the collect sacrifice object.
            Vector3 diff = _Inst.GetPlayerPositionInst() - _Inst._Player.transform.position;
            return _Inst.collect.sacrifice.transform.position + diff;
        }
        return _Inst.GetPlayerPositionInst();
    }

    public Vector3 GetPlayerPositionInst()
    {
        if (PlayerInst != null)
        {
            return PlayerInst.GetLocalPosition();
        }
        else if(CombatType == CombatTypeOverride.Combat_LastChance)
        {
            return lastChance.player.transform.localPosition;
        }

        Debug.LogError("Error in GetPlayerPositionInst");
        return Vector3.zero;
    }
	
	public static Vector3 GetPlayer2Position()
	{
		return _Inst._Player2Corgi.GetComponent<PlayerTwoCorgi>().GetLocalPosition();
	}
	
	public static Vector3 GetLocalOffset()
	{
		return _Inst.transform.position;
	}
	
	bool DoesOverlap(Vector3 Location, float BoundingBoxSize)
	{
        // Linear scan, so every spawn costs one check per collidable object.
        for(int index = 0; index < CollidableObjects.Count; index++)
		{
			if(CollidableObjects[index].CheckBasicOverlap(Location, BoundingBoxSize))
			{
				return true;
			}
		}
		return false;
	}
	
	int GetRandomObstacleTemplateFromIndices()
	{
		int tries = 1000;
		int ObstacleTypeIndex = 0;
		
        bool octoSpawnable = !Stats.bTutorial && (
            CombatType == CombatTypeOverride.Combat_BossBanditKing ||
            CombatType == CombatTypeOverride.Combat_BossBear ||
            CombatType == CombatTypeOverride.Combat_BossDogs ||
            CombatType == CombatTypeOverride.Combat_Collect ||
            CombatType == CombatTypeOverride.Combat_Graveyard ||
            CombatType == CombatTypeOverride.Combat_Scavenging ||
            CombatType == CombatTypeOverride.Combat_Travel);

        // With probability PrimaryEnvironmentTypePercentage the obstacle must match the primary
        // environment, and otherwise the secondary one. The entry at index 40 is accepted only
        // when octoSpawnable is true. After 1000 misses, index 0 is returned.
        if (Random.value <= PrimaryEnvironmentTypePercentage)
        {
            //pick a primary env
            while (tries > 0)
            {
                tries--;
                ObstacleTypeIndex = Random.Range(0, ObstacleTypes.Count);
                if (ObstacleTypes[ObstacleTypeIndex].GetComponent<Obstacle>().PrimaryEnvType == EnvironmentType)
                {
                    if (ObstacleTypeIndex == 40 ? octoSpawnable : true)
                    {
                        return ObstacleTypeIndex;
                    }
                }
            }
        }
        else
        {
            while (tries > 0)
            {
                tries--;
                ObstacleTypeIndex = Random.Range(0, ObstacleTypes.Count);
                if (ObstacleTypes[ObstacleTypeIndex].GetComponent<Obstacle>().SecondaryEnvType == EnvironmentType)
                {
                    if (ObstacleTypeIndex == 40 ? octoSpawnable : true)
                    {
                        return ObstacleTypeIndex;
                    }
                }
            }
        }

		Debug.LogError("Couldn't find viable ENV objects");
		return 0;
	}
	
	void SpawnObstacles()
	{
		GameObject NewObstacle;
		// Each obstacle is placed clear of the objects already in the list and then added to it,
		// so later obstacles avoid earlier ones.
		for(int index = 0; index < NumObstacles; index++)
		{
			int i = GetRandomObstacleTemplateFromIndices();
			NewObstacle = ((GameObject)Instantiate(ObstacleTypes[i], 
						RandomAvailableSpace(ObstacleTypes[i].GetComponent<Obstacle>().GetBasicBoundingSize()), Quaternion.identity));
			NewObstacle.transform.parent =  transform;
			CollidableObjects.Add(NewObstacle.GetComponent<Obstacle>());
		}
		
		// Radiated roads add as many radiation pools as there are obstacles.
		if(Stats.RadiatedRoad)
		{
			for(int index = 0; index < NumObstacles; index++)
			{
				int i = Random.Range(0, RadiationPools.Count);
				NewObstacle = ((GameObject)Instantiate(RadiationPools[i], 
		        				RandomAvailableSpace(RadiationPools[i].GetComponent<Obstacle>().GetBasicBoundingSize()), Quaternion.identity));
				NewObstacle.transform.parent =  transform;
				CollidableObjects.Add(NewObstacle.GetComponent<Obstacle>());
			}
		}
	}
	
	public void CheckForTimeout()
	{
		// A Timeout of 0 disables this check, which the UFO, bandit king, octo and last-chance
		// modes rely on.
		if(GameManager.GameTime > TimeoutTime && Timeout != 0.0f)
		{
			GameOver(true);
		}
	}
	
	public void CheckShouldSpawnBoss()
	{
		if(!bHasDecidedBoss)
		{
			// Fixed boss modes pick their own boss. Otherwise Area 51 plus the survivor skin
			// forces the UFO. Next, UFOCanSpawn gives the UFO about a 1% chance, and finally
			// BossSpawnProbability picks the bear or the dogs 50/50. Each of the last three needs
			// BossSpawnProbability above zero.
			if(CombatType == CombatTypeOverride.Combat_BossBear)
			{
				bossToSpawn = eBoss.Bear;
			}
			else if(CombatType == CombatTypeOverride.Combat_BossDogs)
			{
				bossToSpawn = eBoss.Dog;
			}
			else if(CombatType == CombatTypeOverride.Combat_BossUFO)
			{
				bossToSpawn = eBoss.UFO;
			}
			else if(CombatType == CombatTypeOverride.Combat_BossBanditKing)
			{
				bossToSpawn = eBoss.BanditKing;
			}
            else if(CombatType == CombatTypeOverride.Combat_BossOcto)
            {
                bossToSpawn = eBoss.Octo;
            }
			else if(GPS.Instance && GPS.Instance.TouchingLandmark().landmarkID == eLandmark.Area51 && Stats.SkinType == eSkin.TheSurvivor && BossSpawnProbability > 0.0f)
			{
				bossToSpawn = eBoss.UFO; //spawn from any random scavenge
			}
			else if(UFOCanSpawn() && Random.value > 0.99f && BossSpawnProbability > 0.0f)
			{
				bossToSpawn = eBoss.UFO; //spawn from any random scavenge
			}
			else if(Random.value <= BossSpawnProbability)
			{
				switch(Random.Range(0, 2))
				{
				case 0:
					bossToSpawn = eBoss.Bear;
					break;
				case 1:
					bossToSpawn = eBoss.Dog;
					break;
				}
			}
			
			bHasDecidedBoss = true;
		}
		else if(!bHasTriedToSpawnBoss && bossToSpawn != eBoss.None && GameManager.GameTime > LevelStartTime + BossSpawnTime)
		{
			// eBoss.Octo has no case here. For octo, only the flag is set, and OctoBossStart
			// handles the music and blinking.
			switch(bossToSpawn)
			{
			case eBoss.Bear:
				SpawnBear(); 
                break;
			case eBoss.Dog:
				SpawnDogs(); 
                break;
			case eBoss.UFO:
				SpawnUFO(); 
                break;
			case eBoss.BanditKing:
				SpawnBanditKing(); 
                break;
			}
			bHasTriedToSpawnBoss = true;
		}
		else if(GameManager.GameTime > NextThingSpawn && CombatType == CombatTypeOverride.Combat_BossDeer)
		{
			// Deer mode spawns 1 to 4 deer per wave (2 to 4 with two players). The first wave
			// switches to the boss music and text.
			if(!TwoPlayer())
			{
				SpawnDeer(Random.Range(1, 5));
			}
			else
			{
				SpawnDeer(Random.Range(2, 5));
			}
			bHasSpawnedDeer = true;
			
			NextThingSpawn = GameManager.GameTime + ThingSpawnRate;
			
			if(!bHasTriedToSpawnBoss && bHasSpawnedDeer)
			{
				bHasTriedToSpawnBoss = true;

				AudioManager.Instance.PlayMusicImmediate(bossMusic);
				bossText.gameObject.SetActive(true);
				activityText.gameObject.SetActive(false);
				lastBlink = GameManager.GameTime;
			}
		}
		else if(GameManager.GameTime > NextThingSpawn && CombatType == CombatTypeOverride.Combat_Chase)
		{
			SpawnMotorcycle(1);
			if(TwoPlayer())
			{
				SpawnMotorcycle(1);
			}
			
			NextThingSpawn = GameManager.GameTime + ThingSpawnRate;
		}
		else if(GameManager.GameTime > NextThingSpawn && CombatType == CombatTypeOverride.Combat_HitAndRun)
		{
			SpawnRoadZombie(1);
			
			// Road zombies come at 0.8 to 1.2 times the base interval, so the spacing varies.
			NextThingSpawn = GameManager.GameTime + ThingSpawnRate*Random.Range(0.8f, 1.2f);
		}
		else if(GameManager.GameTime > NextThingSpawn && CombatType == CombatTypeOverride.Combat_BanditBus)
		{
			SpawnRoadObstacle(1);
			// With two players, a second obstacle comes half the time.
			if(TwoPlayer() && Random.value > 0.5f)
			{
				SpawnRoadObstacle(1);
			}
			
			NextThingSpawn = GameManager.GameTime + ThingSpawnRate;
		}
	}
	
	public void OctoBossStart()
	{
        AudioManager.Instance.PlayMusicImmediate(octoMusic);
        bHasSpawnedOcto = true;

        lastBlink = GameManager.GameTime;
        OctoBossDrivingInfo();
	}
    
    public void OctoBossDrivingInfo()
    {
        // Octo driving phase: car health and the car boss label are shown, and the reload bars are
        // hidden.
        carHealth.gameObject.SetActive(true);
        reloading.gameObject.SetActive(false);
        reloading2.gameObject.SetActive(false);
        bossTextPlayer.gameObject.SetActive(false);
        bossTextCar.gameObject.SetActive(true);
        bossText = bossTextCar;
    }
    
    public void OctoBossShootingInfo()
    {
        // Octo shooting phase: player one's reload bar and label are shown, and car health is
        // hidden.
        carHealth.gameObject.SetActive(false);
        reloading.gameObject.SetActive(true);
        bossTextPlayer.gameObject.SetActive(true);
        bossTextCar.gameObject.SetActive(false);
        bossText = bossTextPlayer;
    }
	
	public bool UFOCanSpawn()
	{
		return Stats.CurrentDestination.landmarkID == eLandmark.Area51 || Stats.LastLandmark == 38;
	}
	
	public void SpawnBear()
	{
		GameObject TemplateObject;
		// On Halloween a Frankenstein replaces the bear. The level then ends BossSurviveDuration
		// after the spawn, and the remaining regular spawns are scaled by 0.3.
		if(Stats.Halloween)
		{
			TemplateObject = FrankensteinTemplate;
		}
		else
		{
			TemplateObject = BearTemplate;
		}
		
       	GameObject NewZombie = ((GameObject)Instantiate(TemplateObject, 
       						RandomAvailableOutsideSpace(TemplateObject.GetComponent<Bear>().GetBasicBoundingSize()), 
       						Quaternion.identity));
		NewZombie.transform.parent = enemyParent.transform;
		CollidableObjects.Add(NewZombie.GetComponent<Bear>());
		
		TimeoutTime = GameManager.GameTime + BossSurviveDuration;

		AudioManager.Instance.PlayMusicImmediate(bossMusic);
		bossText.gameObject.SetActive(true);
		activityText.gameObject.SetActive(false);
		lastBlink = GameManager.GameTime;
		
		ChangeSpawnRate(0.3f, false);

		bHasSpawnedBear = true;
	}
	
	public void SpawnDogs()
	{
		// Two dogs, each aimed at the player. Once they spawn, HasntSpawnedSoloBoss stops regular
		// zombie spawns.
		for(int i = 0; i < 2; i++)
		{
			GameObject NewZombie = ((GameObject)Instantiate(DogTemplate, 
							RandomAvailableOutsideSpace(DogTemplate.GetComponent<ZombieDog>().GetBasicBoundingSize()), 
							Quaternion.identity));

			NewZombie.transform.parent = enemyParent.transform;
			NewZombie.GetComponent<ZombieDog>().player = PlayerInst;
			CollidableObjects.Add(NewZombie.GetComponent<ZombieDog>());
		}
		
		TimeoutTime = GameManager.GameTime + BossSurviveDuration;
		
		AudioManager.Instance.PlayMusicImmediate(bossMusic);
		bossText.gameObject.SetActive(true);
		activityText.gameObject.SetActive(false);
		lastBlink = GameManager.GameTime;
		
		bHasSpawnedDog = true;
	}
	
	public void SpawnUFO()
	{
		// Three UFOs, with the timeout off and the kill target set to 4.
		for(int i = 0; i < 3; i++)
		{
			GameObject NewZombie = ((GameObject)Instantiate(UFOTemplate, 
				RandomAvailableOutsideSpace(UFOTemplate.GetComponent<UFOBoss>().GetBasicBoundingSize()), 
				Quaternion.identity));

			NewZombie.transform.parent = enemyParent.transform;
			CollidableObjects.Add(NewZombie.GetComponent<UFOBoss>());
		}
		
		Timeout = 0.0f;
		
		AudioManager.Instance.PlayMusicImmediate(bossMusic);
		bossText.gameObject.SetActive(true);
		activityText.gameObject.SetActive(false);
		lastBlink = GameManager.GameTime;
		
		bHasSpawnedUFO = true;
		PlayerInst.EnemiesToKill = 4;
	}
	
	public void SpawnBanditKing()
	{
		GameObject NewZombie = ((GameObject)Instantiate(BanditKingTemplate, 
			RandomAvailableOutsideSpace(BanditKingTemplate.GetComponent<BanditKing>().GetBasicBoundingSize()), 
			Quaternion.identity));

		NewZombie.transform.parent = enemyParent.transform;
		CollidableObjects.Add(NewZombie.GetComponent<BanditKing>());
		
		// The bandit king fight has no time limit, so it ends through GameOver from elsewhere.
		Timeout = 0.0f;
		
		AudioManager.Instance.PlayMusicImmediate(bossMusic);
		bossText.gameObject.SetActive(true);
		activityText.gameObject.SetActive(false);
		lastBlink = GameManager.GameTime;
		
		bHasSpawnedBanditKing = true;
	}
	
	public void SpawnDeer(int DeerToSpawn)
	{
		// Stops early when the budget is empty, but does not draw it down.
		for(int i = 0; i < DeerToSpawn && NumThingsLeftToSpawn > 0; i++)
		{
			GameObject NewZombie = ((GameObject)Instantiate(DeerTemplate, 
							RandomAvailableOutsideSpace(DeerTemplate.GetComponent<ZombieDeer>().GetBasicBoundingSize()), 
							Quaternion.identity));
			NewZombie.transform.parent = enemyParent.transform;
			CollidableObjects.Add(NewZombie.GetComponent<ZombieDeer>());
		}
	}
	
	public void SpawnMotorcycle(int numToSpawn)
	{
		for(int i = 0; i < numToSpawn && NumThingsLeftToSpawn > 0; i++)
		{
			GameObject NewZombie = ((GameObject)Instantiate(MotorcycleTemplate, 
							RandomAvailableOutsideSpace(MotorcycleTemplate.GetComponent<RoadBandit>().GetBasicBoundingSize()), 
							Quaternion.identity));
			NewZombie.transform.parent = enemyParent.transform;
			NewZombie.GetComponent<RoadBandit>().player = PlayerInst;
			CollidableObjects.Add(NewZombie.GetComponent<RoadBandit>());
			
			NumThingsLeftToSpawn--;
		}
	}
	
	public void SpawnRoadZombie(int numToSpawn)
	{
		for(int i = 0; i < numToSpawn && NumThingsLeftToSpawn > 0; i++)
		{
			GameObject NewZombie = ((GameObject)Instantiate(RoadZombieTemplate, 
							RandomAvailableOutsideSpace(RoadZombieTemplate.GetComponent<RoadZombie>().GetBasicBoundingSize()), 
							Quaternion.identity));
			NewZombie.transform.parent = enemyParent.transform;
			CollidableObjects.Add(NewZombie.GetComponent<RoadZombie>());
			
			NumThingsLeftToSpawn--;
		}
	}
	
	public void SpawnRoadObstacle(int numToSpawn)
	{
		for(int i = 0; i < numToSpawn && NumThingsLeftToSpawn > 0; i++)
		{
			if(bTopBottomPRoadObstacleSpawn)
			{
				// A ramp is allowed only when no ramp is pending and the car is right of
				// -BanditBusEdge() / 2.
				bool canBeRamp = (rampSpawnNum == 0 && _PlayerCar.transform.position.x > -BanditBusEdge()/2.0f);
				GameObject obstacle = RoadObstacle(canBeRamp);
				
				obstacle.transform.position = RandomAvailableOutsideSpace(obstacle.GetComponent<RoadObstacle>().GetBasicBoundingSize());
				obstacle.transform.parent = transform;
				CollidableObjects.Add(obstacle.GetComponent<RoadObstacle>());
				
				if(rampSpawnNum > 0)
					rampSpawnNum --;
			}
			else
			{
				GameObject obstacle = RoadObstacle(false);
				
				Vector3 pos = RandomAvailableOutsideSpace(obstacle.GetComponent<RoadObstacle>().GetBasicBoundingSize());
				
				//over write
				if(Random.value > 0.5f)
				{
					//top
					pos = new Vector3(pos.x, -GetScreenHeight() * 0.5f, pos.z);
				}
				else
				{
					//bottom
					pos = new Vector3(pos.x, GetScreenHeight() * 0.5f, pos.z);
				}
				
				obstacle.transform.position = pos;
				obstacle.transform.parent = transform;
				CollidableObjects.Add(obstacle.GetComponent<RoadObstacle>());
			}
			
			bTopBottomPRoadObstacleSpawn = !bTopBottomPRoadObstacleSpawn;
			NumThingsLeftToSpawn--;
		}
	}
	
	public GameObject RoadObstacle(bool canBeRamp)
	{
		GameObject o = BanditBusObstacles[Random.Range(0, BanditBusObstacles.Count)];
		
		// Rerolls while a ramp is disallowed and a ramp was drawn, so BanditBusObstacles needs at
		// least one non-ramp entry for this to finish.
		while(!canBeRamp && o.GetComponent<RoadObstacle>().bRamp)
		{
			o = BanditBusObstacles[Random.Range(0, BanditBusObstacles.Count)];
		}
		
		// A chosen ramp blocks ramps for the next two ramp-lane spawns.
		if(canBeRamp && o.GetComponent<RoadObstacle>().bRamp)
			rampSpawnNum = 2;
		
		return (GameObject)Instantiate(o);
	}
	
	
	public void CheckBossText()
	{
		// After any boss has spawned, the active boss label flips visibility every blinkTime
		// seconds.
		if(bHasSpawnedBear || bHasSpawnedDog || bHasSpawnedDeer || bHasSpawnedUFO || bHasSpawnedBanditKing || bHasSpawnedOcto)
		{
			if(lastBlink + blinkTime < GameManager.GameTime)
			{
				if(bossText.gameObject.activeInHierarchy)
				{
					bossText.gameObject.SetActive(false);
				}
				else
				{					
					bossText.gameObject.SetActive(true);
				}
				lastBlink = GameManager.GameTime;
			} 
		}
		
	}
	
	public void UpdateReload()
	{
        // Each bar refills at reloadSpeed per second from the 0 that Fired sets. While it is below
        // 1 it is shown, and once it reads 1 it hides and shooting is re-enabled.
        if(reloading.Value == 1.0f)
        {
            reloading.gameObject.SetActive(false);
            CanShoot = true;
        }
		else
		{
            reloading.gameObject.SetActive(true);
			reloading.Value += reloadSpeed * Time.deltaTime;
		}
        
        if (reloading2.Value == 1.0f)
        {
            reloading2.gameObject.SetActive(false);
            CanShoot2 = true;
        }
		else
		{
            reloading2.gameObject.SetActive(true);
			reloading2.Value += reloadSpeed * Time.deltaTime;
		}
	}
	
	public void UpdateCarHealth()
	{
		// Car health of 0 to 100 maps onto the 0 to 1 slider.
		carHealth.Value = ((float)Stats.CarHealth) / 100.0f;
	}
	
	public bool HasntSpawnedSoloBoss()
	{
		return !bHasSpawnedDog && !bHasSpawnedUFO;
	}
	
	public void CheckShouldSpawnZombies()
	{
		// Regular zombies stop after dogs or UFOs have spawned, and they never spawn in the
		// tutorial or while driving. The interval only advances when a zombie actually spawns, so
		// at MaxZombies the next one comes as soon as a slot frees.
		if(HasntSpawnedSoloBoss() && GameManager.GameTime > NextThingSpawn && !Stats.bTutorial && !DrivingMode())
        {
			if(zombieCount < MaxZombies)
			{
				SpawnEnemies(1);
				NextThingSpawn = GameManager.GameTime + ThingSpawnRate;
			}
        }

		// Each tutorial state spawns its wave once and moves to the next state: 1 zombie, 2
		// zombies, then 6 zombies with 1 ammo.
		if(Stats.TutorialState == 1)
		{
			SpawnEnemies(1);
			Stats.TutorialState = 2;
		}
		else if(Stats.TutorialState == 3)
		{
			SpawnEnemies(2);
			Stats.TutorialState = 4;
		}
		else if(Stats.TutorialState == 5)
        {
            SpawnEnemies(6);
			Stats.Ammo = 1;
            Stats.TutorialState = 6;
        }
	}
	
	public void SpawnEnemies(int ZombiesToSpawn)
	{
		// The tutorial ignores the budget, so scripted waves spawn even when the budget is at
		// zero.
		for(int i = 0; i < ZombiesToSpawn && (NumThingsLeftToSpawn > 0 || Stats.bTutorial); i++)
		{
		    //override ChanceOfBeingBoo before randomizing to prevent boo!s going to minions and rotunds/dripping
		    if(!Stats.bOwnsFinalCut)
		    {
		        // These fields are overwritten for the rest of the level, not just this spawn.
		        ChanceOfBeingAlien = ChanceOfBeingBoo = ChanceOfBeingDripping = ChanceOfTheif = 0.0f;
		    }
            
			if(GameManager.bDidSacrifice)
			{
				ChanceOfBeingRotund = ChanceOfBeingHalf = ChanceOfBeingDripping = ChanceOfBeingBoo = ChanceOfTheif = 0.0f;
			}
            else if(CombatType == CombatTypeOverride.Combat_Collect)
            {
                ChanceOfTheif = 0.0f;
            }
            
            if(CombatType == CombatTypeOverride.Combat_Defend || CombatType == CombatTypeOverride.Combat_Turret)
            {
                //boo player is forced to fight in run and gun
                ChanceOfBeingBoo = 0.0f;
            }

            if(!Stats.RadiatedRoad)
            {
                ChanceOfBeingDripping = 0.0f;
            }

			// A weighted pick over cumulative ranges in the order thief, rotund, half, dripping,
			// boo, normal. For example, normal 1, rotund 0.2, half 0.2 and the rest 0 give a total
			// of 1.4, and a val of 0.3 lands in half.
			float total = ChanceOfBeingNormal + ChanceOfBeingRotund + ChanceOfBeingHalf + ChanceOfBeingDripping + ChanceOfBeingBoo + ChanceOfTheif;
			float val = Random.Range(0.0f, total);
			float offset = 0.0f;

			// Thieves come only in scavenging. In other modes the thief range falls through to
			// rotund.
			if(val <= offset + ChanceOfTheif && CombatType == CombatTypeOverride.Combat_Scavenging)	
			{
				//not for a guaranteed boss fight
				SpawnTheif();
				NumThingsLeftToSpawn ++; //cancel out the dec
			}
			else
			{
				offset += ChanceOfTheif;
				
				// The "All Fat Zombies" modifier makes every non-thief spawn rotund.
				if(val <= offset + ChanceOfBeingRotund || EndlessModifiers.Instance.FindModifier("All Fat Zombies").bOn)
				{
                    if(Stats.Halloween)
                    {
                        SpawnZombie(PumpkinTemplate);
                    }
                    else
					    SpawnZombie(RotundTemplate);
				}
				else
				{
					offset += ChanceOfBeingRotund;
					if(val <= offset + ChanceOfBeingHalf)
					{
						SpawnZombie(HalfTemplate);
					}
					else
					{
						offset += ChanceOfBeingHalf;
						if(val <= offset + ChanceOfBeingDripping)
						{
							SpawnZombie(DrippingZombie);
						}
						else
						{
							offset += ChanceOfBeingDripping;
							if(val <= offset + ChanceOfBeingBoo)
							{
								SpawnZombie(BooTemplate);
							}
							else
							{
								offset += ChanceOfBeingBoo;
								if(val <= offset + ChanceOfBeingNormal)
								{
                                    // UFO levels spawn aliens, and any other spawn has a 0.01%
                                    // chance of being one. Bandit-king levels spawn knife bandits
                                    // only while fewer than 5 zombies are alive, and otherwise
                                    // nothing spawns even though the budget still drops.
                                    if(CombatType == CombatTypeOverride.Combat_BossUFO || bossToSpawn == eBoss.UFO || Random.value > 0.9999f)
                                    {
                                        SpawnZombie(AlienTemplate);
                                    }
                                    else if(CombatType == CombatTypeOverride.Combat_BossBanditKing || bossToSpawn == eBoss.BanditKing)
									{
										if(zombieCount < 5)
										{
		                                    SpawnZombie(KnifeBanditTemplate);
										}
                                    }
                                    else
                                    {
									    SpawnZombie(ZombieTemplate);
                                    }
								}
								else
								{
									Debug.LogError("Enemy spawning seems to have a problem.");
								}
							}
						}
					}
				}
			}
			
			NumThingsLeftToSpawn--;
		}
	}
	
	public void SpawnZombie(GameObject CurrentTemplate)
	{
		// Passes -9999 on all axes as a marker that means "pick an outside spawn point".
		SpawnZombie(CurrentTemplate, Vector3.one * -9999);
	}
	
	public void SpawnZombie(GameObject CurrentTemplate, Vector3 pos)
	{
		if (pos == Vector3.one * -9999)
		{
			pos = RandomAvailableOutsideSpace(CurrentTemplate.GetComponent<Zombie>().GetBasicBoundingSize());
		}

		GameObject z = (GameObject)Instantiate(CurrentTemplate, pos, Quaternion.identity);
		z.transform.parent = enemyParent.transform;
		z.GetComponent<Zombie>().player = PlayerInst;
		
		if(Stats.bTutorial)
		{
			z.GetComponent<Zombie>().WalkSpeed = 30.0f;
		}
		else
		{
			// Difficulty scales speed: Easy 0.8, Normal 0.9, Hard 1, and anything else 1.1. The
			// slow modifier then multiplies by a further 0.9.
			switch(Stats.Difficulty)
			{
			case 1://Easy
				z.GetComponent<Zombie>().WalkSpeed *= 0.8f;
				break;
			case 2://Normal
				z.GetComponent<Zombie>().WalkSpeed *= 0.9f;
				break;
			case 3://Hard
				break;
			default://Impossible
				z.GetComponent<Zombie>().WalkSpeed *= 1.1f;
				break;
			}
			
			if(EndlessModifiers.Instance.FindModifier("Slow Zombies").bOn)
			{
				z.GetComponent<Zombie>().WalkSpeed *= 0.9f;
			}
			
			// Turret and defend zombies move at 1 / 1.75, or about 0.57, of their speed.
			if(CombatType == CombatTypeOverride.Combat_Turret || CombatType == CombatTypeOverride.Combat_Defend)
                z.GetComponent<Zombie>().WalkSpeed /= 1.75f;
		}
        
		CollidableObjects.Add(z.GetComponent<Zombie>());
		zombieCount ++;
	}
	
	public static void KilledZombie()
	{
		_Inst.zombieCount --;
	}
	
	public void SpawnTheif()
	{
		GameObject NewZombie = (GameObject)Instantiate(TheifTemplate, 
					RandomAvailableOutsideSpace(TheifTemplate.GetComponent<StealthBandit>().GetBasicBoundingSize()), 
					Quaternion.identity);
		
		// Thieves are parented to the level root rather than enemyParent and are not counted in
		// zombieCount.
		NewZombie.transform.parent = transform;
		
		switch(Stats.Difficulty)
		{
		case 1://Easy
			NewZombie.GetComponent<StealthBandit>().WalkSpeed *= 0.8f;
			break;
		case 2://Normal
			NewZombie.GetComponent<StealthBandit>().WalkSpeed *= 0.9f;
			break;
		case 3://Hard
			break;
		default://Impossible
			NewZombie.GetComponent<StealthBandit>().WalkSpeed *= 1.1f;
			break;
		}
		
		CollidableObjects.Add(NewZombie.GetComponent<StealthBandit>());
	}
	
	public void CheckShouldSpawnItems()
	{
        
		if(GameManager.GameTime > NextPickupSpawn && NumPickupsLeftToSpawn > 0) //Spawn anything?
        {
            SpawnItems(1);

            // Pickups are spread over the timeout. For example, 60 seconds with 5 pickups gives
            // one every 10 seconds, and each spawn has an 8% chance of bringing an extra ammo
            // pickup.
            NextPickupSpawn = GameManager.GameTime + Timeout / (NumPickups + 1);
            
            if(Random.value < 0.08f)
            {
                SpawnAmmoPickups(1);
            }
        }
	}
	
	public void SpawnItems(int ItemsToSpawn)
	{
		for(int i = 0; i < ItemsToSpawn && NumPickupsLeftToSpawn > 0; i++)
		{
			GameObject NewPickup;
			PickupTypes type = GetPickup();
            NewPickup = (GameObject)Instantiate(type.pickupPrefab, 
								RandomAvailableSpace(type.pickupPrefab.GetComponent<Pickup>().GetBasicBoundingSize()),
								Quaternion.identity);
            
            // Pickups are pushed to z 20 after placement.
            NewPickup.transform.position = new Vector3(NewPickup.transform.position.x, NewPickup.transform.position.y, 20);
			NewPickup.transform.parent = transform;
			CollidableObjects.Add(NewPickup.GetComponent<Pickup>());
		
			NumPickupsLeftToSpawn--;
		}
	}
	
	public void SpawnFuelPickups()
	{
		// Places every remaining can at once and empties the pickup budget.
		while(NumPickupsLeftToSpawn > 0)
		{
			NumPickupsLeftToSpawn --;
			GameObject NewPickup = (GameObject)Instantiate(fuelPickup, RandomAvailableSpace(fuelPickup.GetComponent<CollectPickup>().GetBasicBoundingSize()), Quaternion.identity);
            NewPickup.transform.position = new Vector3(NewPickup.transform.position.x, NewPickup.transform.position.y, 20);
			NewPickup.transform.parent = transform;
			CollidableObjects.Add(NewPickup.GetComponent<CollectPickup>());
		}
	}
	
	public void SpawnFuelPickups(Vector3 pos, int num)
	{
		// Drops num cans stacked on one point, with no overlap search.
		while(num > 0)
		{
			num --;
			GameObject NewPickup = (GameObject)Instantiate(fuelPickup, pos, Quaternion.identity);
            NewPickup.transform.position = new Vector3(NewPickup.transform.position.x, NewPickup.transform.position.y, 20);
			NewPickup.transform.parent = transform;
			CollidableObjects.Add(NewPickup.GetComponent<CollectPickup>());
		}
	}
    
    public void SpawnAmmoPickups(int num)
    {
        for(int i=0; i<num; i++)
        {
			GameObject NewPickup = (GameObject)Instantiate(ammoPickup, RandomAvailableSpace(ammoPickup.GetComponent<AmmoPickup>().GetBasicBoundingSize()), Quaternion.identity);
            NewPickup.transform.position = new Vector3(NewPickup.transform.position.x, NewPickup.transform.position.y, 20);
			NewPickup.transform.parent = transform;
			CollidableObjects.Add(NewPickup.GetComponent<AmmoPickup>());
        }
	}
	
	public PickupTypes GetPickup()
	{
		// Walks the cumulative weights. With weights 1 and 3 (total 4), a val of 2.5 returns the
		// second type. A val that never falls below a running total logs an error and returns
		// null.
		float val = Random.Range(0.0f, totalPickupWeight);
		float weight = 0.0f;
		foreach(PickupTypes type in pickupTypes)
		{
			if(val < type.weight + weight)
			{
				return type;
			}
			else
			{
				weight += type.weight;
			}
		}
		
		Debug.LogError("ERROR in GetPickup");
		return null;
	}
	
	public static void Fired()
	{
		if(!Stats.bTutorial)
		{
			_Inst.ammoText.Text = "Ammo: " + Stats.Ammo;
		}
		if(Stats.Ammo == 0)
		{
			_Inst.ammoText.Text = new Color(126.0f/255.0f, 57.0f/255.0f, 82.0f/255.0f) + "Out of ammo";
		}
		// A pistol counts down a 4-shot clip and only empties the reload bar when the clip runs
		// out. Other guns start a reload on every shot.
		if(GameManager.gunType == eGunType.Pistol)
		{
			_Inst.clipSize --;
			if(_Inst.clipSize <= 0)
			{
				_Inst.clipSize = 4;
				_Inst.reloading.Value = 0.0f;
				LevelManager.CanShoot = false;
			}
		}
		else
		{
			_Inst.reloading.Value = 0.0f;
			LevelManager.CanShoot = false;
		}
		//when out of ammo before a dude, spawn a dude next to the player
		if(Stats.TutorialState == 6 && Stats.Ammo == 0)
		{
			// In tutorial state 6 with no ammo left, the guide spawns 350 units right of and 400
			// units below the player, heads to the player, and the state moves to 7.
			GameObject dude = ((GameObject)Instantiate(_Inst.tutorialDude, new Vector3(_Inst.PlayerInst.transform.position.x + 350, _Inst.PlayerInst.transform.position.y - 400, 0), Quaternion.identity));
			dude.GetComponent<TutorialDude>().SetGoal(_Inst.PlayerInst);
			Stats.TutorialState = 7;
		}
	}
    
    public static void FiredP2()
    {
        if(!Stats.bTutorial)
		{
			_Inst.ammoText.Text = "Ammo: " + Stats.Ammo;
		}
		if(Stats.Ammo == 0)
		{
			_Inst.ammoText.Text = new Color(126.0f/255.0f, 57.0f/255.0f, 82.0f/255.0f) + "Out of ammo";
		}
		// Player two shares clipSize with player one, so pistol shots from both players drain one
		// clip.
		if(GameManager.gunType == eGunType.Pistol)
		{
			_Inst.clipSize --;
			if(_Inst.clipSize <= 0)
			{
				_Inst.clipSize = 4;
				_Inst.reloading2.Value = 0.0f;
				LevelManager.CanShoot2 = false;
			}
		}
		else
		{
			_Inst.reloading2.Value = 0.0f;
			LevelManager.CanShoot2 = false;
		}
    }
	
	public static void UpdateAmmoDisplay()
	{
		_Inst.ammoText.Text = "Ammo: " + Stats.Ammo;
		if(Stats.Ammo == 0)
		{
			_Inst.ammoText.Text = new Color(126.0f/255.0f, 57.0f/255.0f, 82.0f/255.0f) + "Out of ammo";
		}
	}
	
	public static void HitAndRunKill()
	{
		_Inst.kills ++;
		_Inst.activityText.Text = "Kills: " + _Inst.kills;
	}
	
	public static void SetFuelDisplay(int num)
	{
		// Icon 0 shows when at least one can is carried and icon 1 when at least two are. The text
		// shows collected over total: a NumPickups of 5 with 3 still to collect reads "2/5".
		if(num > 0)
		{
			_Inst.collect.fuelPickups[0].Hide(false);
		}
		else
		{
			_Inst.collect.fuelPickups[0].Hide(true);
		}
		if(num > 1)
		{
			_Inst.collect.fuelPickups[1].Hide(false);
		}
		else
		{
			_Inst.collect.fuelPickups[1].Hide(true);
		}

		_Inst.collect.gasText.Text = "Gas:\n" + (_Inst.NumPickups - _Inst.PlayerInst.ItemsToCollect) + "/" + _Inst.NumPickups;
		
		// Also spawns as many ammo pickups as num, so num must not exceed the number of cans
		// actually carried.
		_Inst.SpawnAmmoPickups(num);
	}
	
	public void GotGraveyardPackage()
	{
		// Picking up the package hides the goal and opens the exit.
		goal.gameObject.SetActive(false);
		
		graveyard.exit.SetActive(true);
		
		activityText.Text = "Escape!";
		
		AudioManager.Instance.PlaySoundEffect(pickupSound);
	}
	
	public void WalkedRight()
	{
		// The arrows are hidden the first time the camera scrolls right.
		if(rightArrows && rightArrows.activeSelf)
		{
			rightArrows.SetActive(false);
		}
	}
    
    public static void ResetScreenPosition()
    {
        // Returns the level root to the offset that Start applied on foot, undoing any scroll.
        _Inst.transform.position = new Vector3(-GetScreenWidth(), _Inst.transform.position.y, _Inst.transform.position.z);
    }
	
	public Vector2 WorldCoordsToScreen(Vector2 WorldCoords)
	{
		// Maps level x onto 0 to 1 across the level and y onto multiples of the half height. For
		// example, x = -GetScreenWidth() maps to 0. ScreenCoordsToWorld is its inverse.
		return new Vector2((WorldCoords.x + GetScreenWidth()) / GetLevelWidthInPixels(), WorldCoords.y / GetScreenHeight());
	}
	
	public Vector2 ScreenCoordsToWorld(Vector2 ScreenCoords)
	{
		return new Vector2((ScreenCoords.x * GetLevelWidthInPixels()) - GetScreenWidth(), (ScreenCoords.y * GetScreenHeight()));
	}
	
	public Vector2 WorldSpaceToScreen(Vector2 WorldCoords)
	{
		// These two scale without the half-width shift, so they convert sizes rather than
		// positions.
		return new Vector2(WorldCoords.x / GetLevelWidthInPixels(), WorldCoords.y / GetScreenHeight());
	}
	
	public Vector2 ScreenSpaceToWorld(Vector2 ScreenCoords)
	{
		return new Vector2(ScreenCoords.x * GetLevelWidthInPixels(), ScreenCoords.y * GetScreenHeight());
	}
	
	public static Vector3 CameraToWorldCoords(Vector3 CameraCoords)
	{
		// Adds back the half width and the level root's x to turn camera-relative x into level x.
		return new Vector3(CameraCoords.x + GetScreenWidth() + GetLocalOffset().x, CameraCoords.y, CameraCoords.z);
	}

	void OnPostRender()
	{
	}
	
	private void DrawRectangle(float Left, float Top, float Right, float Bottom) 
	{
		DrawRectangle(new Vector2(Left, Top), new Vector2(Right, Bottom));
	}
	
	private void DrawRectangle(Vector2 UpperLeft, Vector2 LowerRight) 
	{
		// Builds a new quad from two triangles, 0-1-2 and 0-2-3, and draws it once with the level
		// transform and Mat.
		Mesh NewMesh = new Mesh();
		
		Vector3[] Vertices = new Vector3[4]{
			new Vector3(UpperLeft.x, LowerRight.y, 0.0f), 
			new Vector3(UpperLeft.x, UpperLeft.y, 0.0f), 
			new Vector3(LowerRight.x, UpperLeft.y, 0.0f),
			new Vector3(LowerRight.x, LowerRight.y, 0.0f)};
        
		int[] Triangles = new int[6]{0, 1, 2, 0, 2, 3};
		
		NewMesh.vertices = Vertices;
		NewMesh.triangles = Triangles;
		Graphics.DrawMesh(NewMesh, transform.localToWorldMatrix, Mat, 0);
	}
	
	public static bool DrivingMode()
	{
        if (
            _Inst.CombatType == LevelManager.CombatTypeOverride.Combat_Chase || 
            _Inst.CombatType == LevelManager.CombatTypeOverride.Combat_BossDeer ||
            _Inst.CombatType == LevelManager.CombatTypeOverride.Combat_HitAndRun || 
            _Inst.CombatType == LevelManager.CombatTypeOverride.Combat_BanditBus ||
            _Inst.CombatType == LevelManager.CombatTypeOverride.Combat_BossOcto)
        {
            return true;
        }
        return false;
	}
	
	private void UpdateCameraScroll()
	{
		if(DrivingMode())
		{
			//dont do any camera stuff when driving
			return;
		}
		else
		{
			// Dead-zone scroll based on the player's world x, which the variable named
			// playerVelocity holds. With a half width of 480 and a margin of 0.5 the zone is ±240,
			// so a player at 300 shifts the root left by 60. Near either level end, measured in
			// local x, the scroll stops.
			if(ScreenWidthMultiplier > 1.0f)
			{
				float offset = 0.0f;
				float left = -GetScreenWidth() * ScreenDriftMarginPct;
				float right = GetScreenWidth() * ScreenDriftMarginPct;
				float playerVelocity = PlayerInst.transform.position.x;
				
				if(playerVelocity < left)
				{
					if(PlayerInst.GetLocalPosition().x > GetScreenWidth() * (1 - ScreenDriftMarginPct))
					{
						offset = playerVelocity - left;
					}
				}
				else if (playerVelocity > right)
				{
					if(PlayerInst.GetLocalPosition().x < GetLevelWidthInPixels() - GetScreenWidth() * (1 - ScreenDriftMarginPct))
					{
						offset = playerVelocity - right;
						WalkedRight();
					}
				}
				transform.position = new Vector3(transform.position.x - offset, transform.position.y, transform.position.z);
			}
		}
		
		// The info bars are pinned to a fixed world position so they stay in place while the root
		// scrolls.
		InfoBar.transform.position = new Vector3(0.0f, 0.0f, -70.0f);
		
		if(CombatType == LevelManager.CombatTypeOverride.Combat_Collect)
		{
			collect.infoBar.transform.position = new Vector3(0.0f, 0.0f, -70.0f);
		}
	}
	
    public void LateUpdate()
    {
        // Runs after every Update, so the flag reads true from the end of the first frame onward.
        LevelManager.bHasReleasedAfterInstructions = true;
    }
    
	public static LevelManager getInstance()
	{
		return _Inst;
	}
}
