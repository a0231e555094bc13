/*
 * Drives the combat and fishing scenes frame by frame through Engine and checks the results in the
 * game's static state and HUD texts. Each test first calls StartGame, which resets the shared
 * statics (Stats, GameManager, Market) and seeds the random generator, then builds a scene from
 * prefabs and named child objects made in code with StartCombat or StartFishing. The test then
 * steps frames, feeds mouse input through Press and Drag, and sends trigger and collision messages
 * by hand where a contact is needed. Most scene objects are built inactive and switched on only
 * once their fields are set, and every test ends by requiring Engine.Exceptions to be empty.
 */
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class CombatTests : GameTest
	{
		[Fact]
		public void ScavengedFoodIsCarriedHomeWhenTheScavengeTimesOut()
		{
			StartGame();
			LevelManager level = StartCombat(Stats.CombatTemplate.ScavengeTemplate(1f, 1, 0, 0, 0f, 0f));
			// Food is set after the combat starts; 100 plus the default 40 oz pickup gives the 140
			// asserted.
			Stats.Food = 100;

			// One frame lets the level start up before the pickup is looked up.
			Engine.Step();
			Pickup food = Object.FindObjectOfType<Pickup>();
			// The trigger message, sent with the player's collider, takes the place of the player
			// walking onto the pickup.
			food.gameObject.SendMessage("OnTriggerEnter", level._Player.GetComponent<Collider>());
			// 90 frames at Time's fixed 1/60 s are 1.5 s; by then the scavenge has timed out and
			// the level object is expected to be inactive.
			Engine.Run(90);

			Assert.Equal(140, Stats.Food);
			Assert.Equal("You found 40 oz. of food while scavenging.", level.finishCombatScreen.scavengeWinText.Text);
			Assert.False(level.gameObject.activeSelf);
			// The Continue button's target and method are set by hand to the finish screen's
			// Finish, and the 90 frames after the click give the Road level time to load.
			BTButton continueButton = Child<BTButton>(level.finishCombatScreen.scavengeWinScreen, "Continue");
			continueButton.scriptWithMethodToInvoke = level.finishCombatScreen;
			continueButton.methodToInvoke = "Finish";
			continueButton.Click();
			Engine.Run(90);
			Assert.Equal("Road", Application.loadedLevelName);
			Assert.Empty(Engine.Exceptions);
		}

		/// <summary>
		/// Four hours spread over the day; each row gives the label and zombie count the level must
		/// show for it, from Deadly with 22 at hour 0 down to Low with 9 at hour 12.
		/// </summary>
		[Theory]
		[InlineData(0, "Activity: Deadly", 22)]
		[InlineData(22, "Activity: High", 20)]
		[InlineData(18, "Activity: Medium", 14)]
		[InlineData(12, "Activity: Low", 9)]
		public void TheHourSetsTheActivityShownAndHowManyZombiesTheScavengeSends(int hour, string activity, int zombies)
		{
			StartGame();
			// The hour is set before the combat starts so it is in place when the level runs its
			// first frame.
			Stats.Time = hour;
			LevelManager level = StartCombat(Stats.CombatTemplate.ScavengeTemplate(40f, 1, 0, 16, 0f, 0f));

			Engine.Step();

			Assert.Equal(activity, level.activityText.Text);
			Assert.Equal(zombies, level.NumZombies);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AimingAndFiringABulletKillsTheZombieItHits()
		{
			StartGame();
			LevelManager level = StartCombat(Stats.CombatTemplate.ScavengeTemplate(30f, 1, 0, 1, 0f, 0f));
			Player player = level._Player.GetComponent<Player>();
			// Two frames let the level place its zombie before it is looked up.
			Engine.Run(2);
			Zombie zombie = Object.FindObjectOfType<Zombie>();

			// The press starts at the centre of the 1280x720 Screen and moves 100 px up, so the
			// aim line is expected at 90 degrees, checked to three decimal places.
			Input.mousePosition = new Vector3(640, 360);
			Input.SetMouseButton(0, true);
			Engine.Step();
			Input.mousePosition = new Vector3(640, 460);
			Engine.Step();
			Assert.True(player.aimLine.gameObject.activeSelf);
			Assert.Equal(90f, player.aimLine.transform.eulerAngles.z, 3);
			// Releasing fires: ammo drops from StartGame's 10 to 9 and the aim line hides.
			Input.SetMouseButton(0, false);
			Engine.Step();

			// Single over the active projectiles picks out the one bullet in flight; the test
			// fails if there are none or several.
			Projectile bullet = Object.FindObjectsOfType<Projectile>().Single(b => b.gameObject.activeInHierarchy);
			// Assert.Equal goes through Vector3.Equals, which needs each component to match
			// exactly, not within the tolerance of ==.
			Assert.Equal(Vector3.up, bullet.Direction);
			Assert.Equal(9, Stats.Ammo);
			Assert.Equal("Ammo: 9", level.ammoText.Text);
			Assert.False(player.aimLine.gameObject.activeSelf);
			// The bullet's trigger is sent with the collider of the zombie's Hitbox child, the one
			// ZombiePrefab gives a ZombieHitbox, not with the zombie's body.
			bullet.gameObject.SendMessage("OnTriggerEnter", zombie.GetComponentInChildren<ZombieHitbox>().GetComponent<Collider>());

			Assert.True(zombie.bIsDead);
			Assert.Equal(1, player.EnemiesKilled);
			Assert.False(bullet.gameObject.activeSelf);
			Assert.True(level.gameObject.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AZombieThatReachesThePlayerEndsTheScavengeWithHalfTheFoodAndAnInjury()
		{
			StartGame();
			LevelManager level = StartCombat(Stats.CombatTemplate.ScavengeTemplate(30f, 1, 0, 1, 0f, 0f));
			Stats.Food = 100;
			Engine.Run(2);
			// The 40 oz pickup is taken first, so the loss has food to halve.
			Object.FindObjectOfType<Pickup>().gameObject.SendMessage("OnTriggerEnter", level._Player.GetComponent<Collider>());

			Zombie zombie = Object.FindObjectOfType<Zombie>();
			// A hand-made Collision with the zombie's body collider takes the place of the zombie
			// reaching the player.
			level._Player.SendMessage("OnCollisionEnter", new Collision { collider = zombie.GetComponent<Collider>() });

			// Half of the 40 oz, 20, comes home on top of the 100: 120; health falls from 100 to
			// 80, in line with the -20 DamageDone StartCombat sets.
			Assert.Equal(120, Stats.Food);
			Assert.Equal(80, Stats.players[0].health);
			Assert.Equal("You were attacked by a zombie while scavenging and have been injured. You manage to carry back 20 oz. of food.", level.finishCombatScreen.scavengeLoseText.Text);
			Assert.True(level.finishCombatScreen.scavengeLoseScreen.activeSelf);
			Assert.False(level.gameObject.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AZombieThatReachesThePlayerInTheTutorialsTravelFightEndsTheTutorial()
		{
			StartGame();
			// The tutorial flag and state 81 are set before the combat starts, and the prefabs
			// below are added for the travel fight on top of what StartCombat builds.
			Stats.bTutorial = true;
			Stats.TutorialState = 81;
			LevelManager level = StartCombat(Stats.CombatTemplate.TutorialTravelTemplate());
			level.ObstacleTypes = new List<GameObject> { Engine.Prefab("Wreck") };
			level.ObstacleTypes[0].AddComponent<BoxCollider>();
			level.ObstacleTypes[0].AddComponent<Obstacle>();
			level.tutorialGoalPrefab = Engine.Prefab("TutorialGoal");
			level.tutorialGoalPrefab.AddComponent<BoxCollider>();
			level.tutorialGoalPrefab.AddComponent<PackedSprite>();
			level.tutorialGoalPrefab.AddComponent<TravelGoal>();
			level.rightArrowPrefab = Engine.Prefab("RightArrows");
			level.tutorialDude = Engine.Prefab("TutorialDude");
			level.tutorialDude.AddComponent<BoxCollider>();
			level.tutorialDude.AddComponent<Rigidbody>();
			level.tutorialDude.AddComponent<PackedSprite>();
			level.tutorialDude.AddComponent<TutorialDude>();
			Engine.Run(2);
			// A zombie is spawned by hand after two frames so there is one to collide with.
			level.SpawnEnemies(1);

			level._Player.SendMessage("OnCollisionEnter", new Collision { collider = Object.FindObjectOfType<Zombie>().GetComponent<Collider>() });

			// The collision ends the tutorial outright: the flag is cleared and the state goes
			// back to 0.
			Assert.False(Stats.bTutorial);
			Assert.Equal(0, Stats.TutorialState);
			Assert.Empty(Engine.Exceptions);
		}

		/// <summary>
		/// Rows give clip size and ammo per shot: the rifle and shotgun fire once per clip, the
		/// pistol four times, and each shotgun shot uses 3 rounds.
		/// </summary>
		[Theory]
		[InlineData(eGunType.Rifle, 1, 1)]
		[InlineData(eGunType.Pistol, 4, 1)]
		[InlineData(eGunType.Shotgun, 1, 3)]
		public void EachGunFiresItsClipThenWaitsForTheReloadAndAnEmptyGunOnlyClicks(eGunType gun, int clip, int ammoPerShot)
		{
			StartGame();
			GameManager.gunType = gun;
			// Ammo is set to 12 before the fight; the shotgun row then reads 12 - 1*3 = 9 after
			// the first clip and 12 - 2*3 = 6 after the reload.
			Stats.Ammo = 12;
			LevelManager level = StartCombat(Stats.CombatTemplate.ScavengeTemplate(60f, 1, 0, 0, 0f, 0f));
			Engine.Run(2);

			// One drag more than the clip holds: the last one finds the gun reloading, so it fires
			// nothing and CanShoot is still false.
			for (int i = 0; i < clip + 1; i++) Drag(new Vector2(100, 0));
			Assert.Equal(12 - clip * ammoPerShot, Stats.Ammo);
			Assert.False(LevelManager.CanShoot);

			// At most 600 frames, 10 s, for the reload; the bound keeps a reload that never ends
			// from hanging the test.
			for (int i = 0; i < 600 && !LevelManager.CanShoot; i++) Engine.Step();
			Drag(new Vector2(100, 0));
			Assert.Equal(12 - (clip + 1) * ammoPerShot, Stats.Ammo);

			// Ammo is emptied straight in Stats, so UpdateAmmoDisplay is called by hand to bring
			// the HUD text in line.
			Stats.Ammo = 0;
			LevelManager.UpdateAmmoDisplay();
			for (int i = 0; i < 600 && !LevelManager.CanShoot; i++) Engine.Step();
			// Active bullets are counted before the dry shot so the test can show it adds none.
			int bullets = Object.FindObjectsOfType<Projectile>().Count(b => b.gameObject.activeInHierarchy);
			Drag(new Vector2(100, 0));
			Assert.Equal(0, Stats.Ammo);
			Assert.Equal(bullets, Object.FindObjectsOfType<Projectile>().Count(b => b.gameObject.activeInHierarchy));
			Assert.EndsWith("Out of ammo", level.ammoText.Text);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void ALoadoutsCombatTrainingArmoursThePlayerAndRaisesTheCarryLimitInTheNextFight()
		{
			StartGame();
			// The loadout menu is built inactive: two loadouts, a labelled button and an overlay
			// button for each, the Okay button wired to the panel's Okay method and the panel
			// manager's initial panel set, all before it is switched on.
			var menu = new GameObject("LoadoutPanel");
			menu.SetActive(false);
			LoadoutPanel loadouts = menu.AddComponent<LoadoutPanel>();
			loadouts.loadouts = new[] { new Loadout { title = "Plain" }, new Loadout { title = "Soldier", Food = 100, combatTech1 = "Body Armor", combatTech2 = "Carry Capacity+" } };
			loadouts.buttons = loadouts.loadouts.Select(l => Child<BTButton>(menu, l.title)).ToArray();
			foreach (BTButton button in loadouts.buttons) Child<SpriteText>(button.gameObject, "label");
			loadouts.overlays = loadouts.loadouts.Select(l => Child<BTButton>(menu, l.title + "Overlay")).ToArray();
			Wire(loadouts).panelManager.InitialPanel = menu;
			BTButton okay = Child<BTButton>(menu, "Okay");
			okay.scriptWithMethodToInvoke = loadouts;
			okay.methodToInvoke = "Okay";
			menu.SetActive(true);

			// Picking the second loadout shows its first combat tech on the top item button.
			loadouts.buttons[1].Click();
			Assert.Equal("Body Armor", loadouts.topItemButton.Text);
			okay.Click();
			// This fight's food pickup holds 600 oz instead of the default 40.
			LevelManager level = StartCombat(Stats.CombatTemplate.ScavengeTemplate(30f, 1, 0, 1, 0f, 0f), Pickup.ItemType.Item_Food, 600);
			Engine.Run(2);
			Object.FindObjectOfType<Pickup>().gameObject.SendMessage("OnTriggerEnter", level._Player.GetComponent<Collider>());
			level._Player.SendMessage("OnCollisionEnter", new Collision { collider = Object.FindObjectOfType<Zombie>().GetComponent<Collider>() });

			// 84 against the 80 of the plain injury test: the armour cuts the hit from 20 to 16;
			// the 400 oz of food is the loadout's 100 plus the 300 carried back.
			Assert.Equal(84, Stats.players[0].health);
			Assert.Equal(400, Stats.Food);
			Assert.EndsWith("You manage to carry back 300 oz. of food.", level.finishCombatScreen.scavengeLoseText.Text);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AHitAndRunPaysOneJobUnitForEveryFiveRoadZombiesRunDown()
		{
			StartGame();
			// The job count is static and the assertion reads it as an absolute value, so it
			// starts from 0.
			Market.JobAmount = 0;
			LevelManager level = StartCombat(Stats.CombatTemplate.HitAndRunTemplate(3f));

			int runDown = 0;
			// Up to 600 frames while the level runs; each frame the first living road zombie is
			// run down by sending the car's trigger, until nine have been hit; runDown only counts
			// frames where a zombie was found, as the && skips it otherwise.
			for (int i = 0; i < 600 && level.gameObject.activeSelf; i++)
			{
				Engine.Step();
				RoadZombie zombie = Object.FindObjectsOfType<RoadZombie>().FirstOrDefault(z => !z.bIsDead);
				if (zombie != null && runDown++ < 9) level._PlayerCar.SendMessage("OnTriggerEnter", zombie.GetComponent<Collider>());
			}

			Assert.Equal("Kills: 9", level.activityText.Text);
			// Nine kills at one unit per five pay 1: the fifth kill earns it and the last four
			// fall short of a second.
			Assert.Equal(1, Market.JobAmount);
			Assert.True(level.finishCombatScreen.hitAndRunWinScreen.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void FishingCastsHooksAndReelsInAFishForFoodAndTheCollectionThenTimePassesAndTheRoadLoads()
		{
			StartGame();
			// StartFishing gives one hour to fish; Food is set to 100 after the scene is built.
			Player1FishingController fishing = StartFishing();
			Stats.Food = 100;
			Engine.Step();
			// A fish without garbage, so the catch is food and a species.
			Fish fish = Object.FindObjectsOfType<Fish>().First(f => f.garbageType == Fish.eGarbage.None);
			FishInfo.FInfo info = FishInfo.GetFish(fish.fishType);

			Catch(fishing, fish);
			// The reward is the species' size plus 1 oz; with sizes of 0 to 2, Food ends between
			// 101 and 103.
			Assert.Equal("You caught a " + info.name + "!\nYou gain " + (info.size + 1) + "oz. of food.", fishing.eventText.Text);
			Assert.Equal(100 + info.size + 1, Stats.Food);
			// Just over a second of frames passes before each click that moves past a message.
			Engine.Run(61);
			Press();
			// The first catch of a species brings up the New Catch popup and marks exactly that
			// species in FishCaught.
			Assert.Equal("New Catch!", fishing.popupText.Text);
			Assert.True(Stats.FishCaught[(int)fish.fishType]);
			Assert.Equal(1, Stats.FishCaught.Count(caught => caught));
			Engine.Run(61);
			Press();
			// After the second click the hour of fishing passes; up to 600 frames are stepped for
			// the Road level, which should then find Time at 1 and no hours left.
			for (int i = 0; i < 600 && Application.loadedLevelName != "Road"; i++) Engine.Step();

			Assert.Equal("Road", Application.loadedLevelName);
			Assert.Equal(1, Stats.Time);
			Assert.Equal(0, GameManager.hoursFishing);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void EverySpawnedFishIsOneOfTheTwentyOneSpeciesAndItsJunkMatchesItsSize()
		{
			StartGame();
			Player1FishingController fishing = StartFishing();
			Engine.Step();
			var seen = new HashSet<KeyValuePair<int, Fish.eGarbage>>();
			var species = new HashSet<eFishType>();

			// 400 spawns from the seed StartGame fixes; each new fish is taken as the controller's
			// last Fish and destroyed at once, so the next Last call sees the next spawn.
			for (int i = 0; i < 400; i++)
			{
				fishing.SpawnFish();
				Fish fish = fishing.GetComponentsInChildren<Fish>().Last();
				species.Add(fish.fishType);
				// Records which garbage each size of fish was seen with, the size coming from
				// StartFishing's i % 3.
				seen.Add(new KeyValuePair<int, Fish.eGarbage>(FishInfo.GetFish(fish.fishType).size, fish.garbageType));
				Object.DestroyImmediate(fish.gameObject);
			}

			// All 21 species, 0 to 20, must turn up; the junk for each size is compared in
			// eGarbage order, the order Junk sorts it in.
			Assert.Equal(Enumerable.Range(0, 21).Select(i => (eFishType)i), species.OrderBy(t => t));
			Assert.Equal(new[] { Fish.eGarbage.None, Fish.eGarbage.Boot, Fish.eGarbage.Scrap1 }, Junk(seen, 0));
			Assert.Equal(new[] { Fish.eGarbage.None, Fish.eGarbage.Scrap2, Fish.eGarbage.Tire, Fish.eGarbage.Head }, Junk(seen, 1));
			Assert.Equal(new[] { Fish.eGarbage.None, Fish.eGarbage.Muffler, Fish.eGarbage.Torso }, Junk(seen, 2));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void ReelingInScrapGivesOneScrapAndSkipsTheDisplayCase()
		{
			StartGame();
			Player1FishingController fishing = StartFishing();
			Stats.Scrap = 3;
			Engine.Step();
			Fish scrap = null;
			// Spawns until a Scrap1 fish appears, at most 400 times; with the fixed seed the same
			// spawn finds it on every run.
			for (int i = 0; i < 400 && scrap == null; i++)
			{
				fishing.SpawnFish();
				scrap = fishing.GetComponentsInChildren<Fish>().FirstOrDefault(f => f.garbageType == Fish.eGarbage.Scrap1);
			}

			Catch(fishing, scrap);
			Assert.Equal("You caught some scrap.", fishing.eventText.Text);
			// Scrap rises from 3 to 4.
			Assert.Equal(4, Stats.Scrap);
			Engine.Run(61);
			Press();

			// After the message the controller goes straight to TimePass: no popup shows and no
			// species is marked as caught.
			Assert.Equal(FishingController.eState.TimePass, fishing.state);
			Assert.False(fishing.fishPopup.activeSelf);
			Assert.DoesNotContain(true, Stats.FishCaught);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AnHourOfFishingInACityHealsThePartyAsACityStay()
		{
			StartGame();
			Stats.Food = 100;
			// Food, large rations and a wounded second member are set before the hour passes.
			Stats.Rations = eRation.Large;
			Stats.players[1].health = 50;

			// A one-hour fishing time change is run on its own, without the fishing scene.
			GameObject popup = GameManager.TimePopup(1, eTimeChange.Fish);
			// The loop and the assertion test the popup with ==, so they turn true once it is
			// destroyed, the way UnityEngine.Object compares a destroyed object with null;
			// Assert.Null would look only at the reference.
			for (int i = 0; i < 600 && popup != null; i++) Engine.Step();

			Assert.True(popup == null);
			// The hour heals the member from 50 to 62.
			Assert.Equal(62, Stats.players[1].health);
			Assert.Equal(1, Stats.Time);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void LosingAChaseListsEveryGoodTheBanditsTookWithTheAmountTaken()
		{
			StartGame();
			eResource[] goods = { eResource.Ammo, eResource.Food, eResource.Fuel, eResource.Scrap, eResource.Medkit, eResource.Money, eResource.Battery, eResource.Tire, eResource.Muffler };
			// Nine goods at 3 each, fuel as a float, so each kind the bandits take shows as a drop
			// from 3.
			Stats.Ammo = Stats.Food = Stats.Scrap = Stats.Medkit = Stats.Money = Stats.Battery = Stats.Tire = Stats.Muffler = 3;
			Stats.Fuel = 3f;
			Stats.CarHealth = 100;
			LevelManager level = StartCombat(Stats.CombatTemplate.ChaseTemplate());
			// The chase gets a motorcycle prefab whose playerPos child is set before the first
			// frame.
			level.MotorcyclePrefab = Engine.Prefab("Motorcycle");
			level.MotorcyclePrefab.AddComponent<Motorcycle>().playerPos = Child<Transform>(level.MotorcyclePrefab, "playerPos").gameObject;
			Engine.Step();

			// A hit of 100 on a car at 100 health, which should lose the chase.
			level._PlayerCar.GetComponent<PlayerCar>().HitCar(100);

			// Taken is given the starting amount of each good; the lose text's lines after its
			// first are sorted before comparing, so the order the screen writes them in does not
			// matter.
			string[] taken = Taken(goods.ToDictionary(g => g, g => 3));
			Assert.NotEmpty(taken);
			Assert.Equal(taken, level.finishCombatScreen.chaseLoseText.Text.Split('\n').Skip(1).OrderBy(t => t));
			Assert.True(level.finishCombatScreen.chaseLoseScreen.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheRoadBanditsSecondIntroPageGivesWayToTheWeaponSelect()
		{
			StartGame();
			// With the chase template current, the start screen is expected to open on the first
			// road-bandit page.
			Stats.CurrentCombatTemplate = Stats.CombatTemplate.ChaseTemplate();
			StartScreen screen = SpawnWired<StartScreen>();
			Assert.True(screen.firstRoadBanditScreen.activeSelf);
			// The weapon select is hidden by hand so the last assertion shows the clicks turned it
			// on.
			screen.WeaponSelectScreen.SetActive(false);

			// Two clicks: the intro button, then the one that leads to the weapon select.
			Button(screen, "RoadBanditIntro").Click();
			Button(screen, "WeaponSelect").Click();

			Assert.False(screen.firstRoadBanditScreen.activeSelf);
			Assert.False(screen.secondRoadBanditScreen.activeSelf);
			Assert.True(screen.WeaponSelectScreen.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheWaterSplashesShowBesideTheOctopusWhenTheShootingBegins()
		{
			StartGame();
			LevelManager level = StartCombat(Stats.CombatTemplate.OctoTemplate());
			// The boss prefab is built after StartCombat, since it points at the level's player
			// and car.
			level.OctoPrefab = OctoPrefab(level);
			// The move button gets a collider, and both second-player objects are switched off,
			// the shootout one given a PlayerTwo.
			level._PlayerCar.GetComponent<PlayerCar>().moveButton.gameObject.AddComponent<BoxCollider>();
			level._Player2Corgi.SetActive(false);
			level._Player2Shootout.SetActive(false);
			level._Player2Shootout.AddComponent<PlayerTwo>();

			Engine.Step();
			// Up to 600 frames for the octopus to reach its Shooting state.
			for (int i = 0; i < 600 && level.octo.state != OctoManager.eState.Shooting; i++) Engine.Step();

			Assert.Equal(OctoManager.eState.Shooting, level.octo.state);
			Assert.False(level.octo.octoSpriteIntro.gameObject.activeSelf);
			Assert.True(level.octo.rightSideWaterFX1.activeInHierarchy);
			Assert.True(level.octo.rightSideWaterFX2.activeInHierarchy);
			Assert.Empty(Engine.Exceptions);
		}

		/// <summary>The program's own start, owned, up to the title; then a party of five and the objects every scene of a run holds.</summary>
		private static void StartGame()
		{
			// The program's start runs first, then the random seed is fixed at 7 so spawns repeat
			// from run to run.
			StartOwned();
			Random.InitState(7);
			Stats.checkInitPlayers();
			// The statics last from test to test, so the whole party is set back to full health
			// and healthy.
			foreach (PartyMember p in Stats.players) { p.health = 100; p.condition = eCondition.Healthy; p.radiation = 0; p.infected = false; }
			Stats.SetDifficultyMedium();
			Stats.Time = 0;
			Stats.Ammo = 10;
			Stats.bTutorial = false;
			Stats.TutorialState = 0;
			Stats.bOwnsFinalCut = false;
			Stats.SkinType = eSkin.WhiteMale;
			Stats.CarType = eCar.StationWagon;
			Stats.Endless = false;
			Stats.Halloween = false;
			Stats.Weather = eWeather.Normal;
			Stats.FrontCarPart = Stats.TopCarPart = Stats.BottomCarPart = Stats.BackCarPart = Stats.MiscCarPart = null;
			Stats.MouseOnly = false;
			Stats.StickMode = 0;
			GameManager.convGoTo = null;
			GameManager.bSacrifice = GameManager.bDidSacrifice = GameManager.Targeting = false;
			Market.JobResource = eResource.Random;
			GameManager.gunType = eGunType.Rifle;

			// The time popup prefab with its texts and health bars goes to RunObjects with two
			// lists of names; the loadout test's Body Armor and Carry Capacity+ are in the first.
			GameObject timePopup = Engine.Prefab("TimePopup");
			TimePopup popup = timePopup.AddComponent<TimePopup>();
			popup.timePassesText = Child<SpriteText>(timePopup, "timePassesText");
			popup.timeText = Child<SpriteText>(timePopup, "timeText");
			popup.foodText = Child<SpriteText>(timePopup, "foodText");
			popup.healthBars = Child<HealthBars>(timePopup, "healthBars");
			RunObjects(new[] { "Body Armor", "Money Scavenger", "Medkit Scavenger", "Faster Reload", "Faster Movement", "Action Hero", "Faster Bullets", "Carry Capacity+" },
				new[] { "All Fat Zombies", "Slow Zombies", "Deep Sleeper" }, timePopup);
		}

		/// <summary>The combat scene: the level with its player and HUD, the bullet pool and the (hidden) finish screen; the template as Stats.LaunchCombat leaves it.</summary>
		private static LevelManager StartCombat(Stats.CombatTemplate template, Pickup.ItemType item = Pickup.ItemType.Item_Food, int quantity = 40)
		{
			// The template is set before the Combat level loads, and the frame after LoadLevel
			// lets the load happen.
			Stats.CurrentCombatTemplate = template;
			Application.LoadLevel("Combat");
			Engine.Step();

			// Bullets move at speed 1; the pool holds this one prefab for player shots and is
			// switched on once its list is set.
			GameObject bullet = Engine.Prefab("Bullet");
			bullet.AddComponent<BoxCollider>();
			bullet.AddComponent<Rigidbody>();
			bullet.AddComponent<Projectile>().ProjectileSpeed = 1f;
			var pool = new GameObject("ProjectileManager");
			pool.SetActive(false);
			pool.AddComponent<ProjectileManager>().projectiles =
				new List<ProjectileManager.ProjectileMap> { new ProjectileManager.ProjectileMap { Type = ProjectileType.Player, Prefab = bullet } };
			pool.SetActive(true);

			var drips = new GameObject("RadiationDripManager");
			drips.SetActive(false);
			drips.AddComponent<RadiationDripManager>().radiationDripPrefab = Engine.Prefab("RadiationDrip");
			drips.SetActive(true);

			var screen = new GameObject("FinishCombatScreen");
			screen.SetActive(false);
			// The finish screen stays inactive here; the tests expect its win and lose pages
			// switched on when a fight ends.
			FinishCombatScreen finish = Wire(screen.AddComponent<FinishCombatScreen>());

			var root = new GameObject("LevelManager");
			root.SetActive(false);
			LevelManager level = root.AddComponent<LevelManager>();
			level.finishCombatScreen = finish;
			level.ChanceOfBeingNormal = 1f;
			level.MaxZombies = 10;
			level.reloadSpeed = 2f;
			// DamageDone -20 is the injury the lose tests find, 100 health down to 80.
			level.DamageDone = -20;
			// A single pickup type at weight 1, so each pickup the level draws from the list is
			// this one, holding quantity oz (40 by default).
			level.pickupTypes = new List<PickupTypes> { new PickupTypes { pickupPrefab = PickupPrefab(item, quantity), weight = 1f } };
			level.ammoPickup = Engine.Prefab("Ammo");
			level.ammoPickup.AddComponent<BoxCollider>();
			level.ammoPickup.AddComponent<AmmoPickup>().amount = 5;
			level.ZombieTemplate = ZombiePrefab();
			level.activityText = Child<SpriteText>(root, "activityText");
			level.ammoText = Child<SpriteText>(root, "ammoText");
			level.tutorialTextShoot = Child<SpriteText>(root, "tutorialTextShoot");
			level.tutorialTextMove = Child<SpriteText>(root, "tutorialTextMove");
			level.bossTextPlayer = Child<SpriteText>(root, "bossTextPlayer");
			level.bossTextCar = Child<SpriteText>(root, "bossTextCar");
			level.reloading = Child<UISlider>(root, "reloading");
			level.reloading2 = Child<UISlider>(root, "reloading2");
			level.carHealth = Child<UISlider>(root, "carHealth");
			level.InfoBar = Child<Transform>(root, "InfoBar").gameObject;
			level.enemyParent = Child<Transform>(root, "Enemies").gameObject;
			level._PlayerCar = Child<Transform>(root, "PlayerCar").gameObject;
			level._PlayerCar.AddComponent<PackedSprite>().animations = new[] { new UVAnimation { name = "Drive" }, new UVAnimation { name = "Jump" } };
			level._PlayerCar.AddComponent<Rigidbody>();
			level._PlayerCar.AddComponent<BoxCollider>();
			PlayerCar car = level._PlayerCar.AddComponent<PlayerCar>();
			car.WalkSpeed = 150f;
			car.MaxTurnSpeed = 720f;
			car.moveButton = Child<UIButton>(level._PlayerCar, "moveButton");
			level.HitAndRunPrefab = Engine.Prefab("HitAndRun");
			HitAndRun hitAndRun = level.HitAndRunPrefab.AddComponent<HitAndRun>();
			hitAndRun.playerPos = Child<Transform>(level.HitAndRunPrefab, "playerPos").gameObject;
			hitAndRun.timeText = Child<SpriteText>(level.HitAndRunPrefab, "timeText");
			level.RoadZombieTemplate = Engine.Prefab("RoadZombie");
			level.RoadZombieTemplate.AddComponent<BoxCollider>();
			level.RoadZombieTemplate.AddComponent<RoadZombie>().sprite = level.RoadZombieTemplate.AddComponent<PackedSprite>();
			level._Player2Corgi = Child<Transform>(root, "Corgi").gameObject;
			level._Player2Shootout = Child<Transform>(root, "Player2").gameObject;

			// The player's body: sprite, physics, collider and Player, with one skin, WhiteMale,
			// the skin StartGame selects, and three dot objects.
			GameObject body = Child<Transform>(root, "Player").gameObject;
			body.AddComponent<PackedSprite>();
			body.AddComponent<Rigidbody>();
			body.AddComponent<BoxCollider>();
			Player player = body.AddComponent<Player>();
			player.WalkSpeed = 100f;
			player.MaxTurnSpeed = 720f;
			player.PullBackThreshold = 50f;
			player.skins = new[] { Child<PackedSprite>(Child<Transform>(body, "skins").gameObject, "WhiteMale") };
			player.dot = Enumerable.Range(0, 3).Select(i => new GameObject("dot" + i)).ToArray();
			Wire(player);
			level._Player = body;

			// Activated last, after the player is assigned, so the level starts with every field
			// in place.
			root.SetActive(true);
			return level;
		}

		/// <summary>The fishing scene with a pond of five fish, one hour to fish, and the species list.</summary>
		private static Player1FishingController StartFishing()
		{
			Application.LoadLevel("Fishing");
			Engine.Step();
			// One hour to fish; the fishing test expects it back at 0 and Time at 1 once the Road
			// loads.
			GameManager.hoursFishing = 1;
			var info = new GameObject("FishInfo");
			info.SetActive(false);
			// 21 species named after eFishType, sizes cycling 0, 1, 2 (species 4 has size 1), all
			// pulling at 10.
			info.AddComponent<FishInfo>().fishList = Enumerable.Range(0, 21)
				.Select(i => new FishInfo.FInfo { name = ((eFishType)i).ToString(), fishType = (eFishType)i, size = i % 3, pullStrength = 10f }).ToArray();
			info.SetActive(true);

			var root = new GameObject("Fishing");
			root.SetActive(false);
			var fishing = root.AddComponent<Player1FishingController>();
			GameObject p2 = Child<Transform>(root, "Player2").gameObject;
			// Player 2 is built and kept switched off.
			p2.SetActive(false);
			fishing.Player2 = p2.AddComponent<Player2FishingController>();
			BTButton cast = Child<BTButton>(root, "castButton");
			cast.scriptWithMethodToInvoke = fishing;
			cast.methodToInvoke = "Cast";
			fishing.castButton = cast.gameObject;
			// Three fish prefabs, a seaweed with a 12-frame Sway, and 21 display sprites, one per
			// species, each with Caught and Unknown animations.
			fishing.fishPrefabs = Enumerable.Range(0, 3).Select(i => FishPrefab()).ToArray();
			fishing.seaweedPrefab = Engine.Prefab("Seaweed");
			fishing.seaweedPrefab.AddComponent<PackedSprite>().animations = new[] { new UVAnimation { name = "Sway", frameCount = 12 } };
			fishing.displayFish = Enumerable.Range(0, 21).Select(i => Child<PackedSprite>(root, "display" + i)).ToArray();
			foreach (PackedSprite sprite in fishing.displayFish) sprite.animations = new[] { new UVAnimation { name = "Caught" }, new UVAnimation { name = "Unknown" } };
			// Five fish in water from x -600, between y 0 and -300.
			fishing.numFish = 5;
			fishing.waterLeft = -600f;
			fishing.waterTop = 0f;
			fishing.waterBottom = -300f;
			fishing.startCastAngle = 30f;
			fishing.dropSpeed = 100f;
			fishing.raiseSpeed = 300f;
			fishing.raiseTime = 5f;
			fishing.pullStrength = 2000f;
			fishing.minGoodArea = 50f;
			fishing.fuckUpAmount = 20f;
			GunLine gun = Child<GunLine>(root, "gunLine");
			gun.PixelPrefab = Engine.Prefab("Pixel");
			gun.PixelPrefab.AddComponent<SimpleSprite>();
			gun.gunButtMaterial = gun.gunMaterial = new Material((Shader)null);
			gun.armMaterial1 = gun.armMaterial2 = gun.armMaterial3 = gun.armMaterial4 = gun.armMaterial5 = gun.armMaterial6 = new[] { new Material((Shader)null) };
			fishing.gunLine = Wire(gun);
			Object.DestroyImmediate(Wire(fishing).hookedFish.gameObject);
			fishing.lure.AddComponent<BoxCollider>();
			fishing.lure.AddComponent<Lure>().fc = fishing;
			fishing.splash.AddComponent<PackedSprite>();
			fishing.playerSprite.animations = new[] { new UVAnimation { name = "Skins" } };
			// The popup starts hidden and the root goes on last.
			fishing.fishPopup.SetActive(false);
			root.SetActive(true);
			return fishing;
		}

		/// <summary>
		/// A fish with a 40-wide sprite of 28 frames and three child boxes, Catch, Scare and
		/// Vision, each pointing back at the fish; Catch sends the lure contact to the Catch box.
		/// </summary>
		private static GameObject FishPrefab()
		{
			GameObject prefab = Engine.Prefab("Fish");
			PackedSprite sprite = prefab.AddComponent<PackedSprite>();
			sprite.width = 40f;
			sprite.animations = new[] { new UVAnimation { name = "Fish", frameCount = 28 } };
			prefab.AddComponent<MeshRenderer>();
			Fish fish = prefab.AddComponent<Fish>();
			fish.fishSprite = sprite;
			fish.tf = prefab.AddComponent<TweenFloat>();
			fish.turnBuffer = 10f;
			Child<BoxCollider>(prefab, "Catch").gameObject.AddComponent<CatchFish>().fish = fish;
			Child<BoxCollider>(prefab, "Scare").gameObject.AddComponent<ScareFish>().fish = fish;
			Child<BoxCollider>(prefab, "Vision").gameObject.AddComponent<FishVision>().fish = fish;
			return prefab;
		}

		/// <summary>Casts, lets the lure sink, has the fish take the hook (the physics contact of its catch box with the lure) and reels until the result shows.</summary>
		private static void Catch(Player1FishingController fishing, Fish fish)
		{
			fishing.castButton.GetComponent<BTButton>().Click();
			Engine.Run(20);
			Press();
			// The loops are bounded, 300 frames to reach Dropping and 600 to reach Message, so a
			// stuck state fails the assertions instead of hanging.
			for (int i = 0; i < 300 && fishing.state != FishingController.eState.Dropping; i++) Engine.Step();
			fish.GetComponentInChildren<CatchFish>().gameObject.SendMessage("OnTriggerEnter", fishing.lure.GetComponent<Collider>());
			Press();
			for (int i = 0; i < 600 && fishing.state != FishingController.eState.Message; i++) Engine.Step();
		}

		/// <summary>
		/// Garbage seen with fish of one size, in eGarbage order, so the expected arrays must list
		/// their values in that order.
		/// </summary>
		private static IEnumerable<Fish.eGarbage> Junk(IEnumerable<KeyValuePair<int, Fish.eGarbage>> seen, int size)
		{
			return seen.Where(p => p.Key == size).Select(p => p.Value).OrderBy(g => g);
		}

		/// <summary>One click: the mouse button down for a frame, then up for a frame.</summary>
		private static void Press()
		{
			Input.SetMouseButton(0, true);
			Engine.Step();
			Input.SetMouseButton(0, false);
			Engine.Step();
		}

		/// <summary>A mouse drag from the middle of the screen by the given offset and release, one frame each.</summary>
		private static void Drag(Vector2 offset)
		{
			// 640, 360 is the centre of the 1280x720 Screen.
			Input.mousePosition = new Vector3(640, 360);
			Input.SetMouseButton(0, true);
			Engine.Step();
			Input.mousePosition = new Vector3(640 + offset.x, 360 + offset.y);
			Engine.Step();
			Input.SetMouseButton(0, false);
			Engine.Step();
		}

		/// <summary>The octopus boss for the level's players: its intro and main sprites with the water splashes beside them, the turning safe haven, the two roads, the head, the blocking tentacles and a shooting tentacle prefab.</summary>
		private static GameObject OctoPrefab(LevelManager level)
		{
			GameObject prefab = Engine.Prefab("Octo");
			OctoManager octo = prefab.AddComponent<OctoManager>();
			octo.playerFoot = level._Player.GetComponent<Player>();
			octo.playerCar = level._PlayerCar.GetComponent<PlayerCar>();
			octo.octoSpriteIntro = Child<PackedSprite>(prefab, "octoSpriteIntro");
			octo.octoSpriteIntro.gameObject.AddComponent<GrowShrinkSprite>();
			octo.octoSprite = Child<PackedSprite>(prefab, "octoSprite");
			foreach (PackedSprite sprite in new[] { octo.octoSpriteIntro, octo.octoSprite })
				sprite.animations = new[] { new UVAnimation { name = "Swim" }, new UVAnimation { name = "Stun" } };
			// The first pair of splashes hangs under the intro sprite, the second under the main
			// sprite.
			octo.rightSideWaterFX1 = Child<Transform>(octo.octoSpriteIntro.gameObject, "rightSideWaterFX1").gameObject;
			octo.leftSideWaterFX1 = Child<Transform>(octo.octoSpriteIntro.gameObject, "leftSideWaterFX1").gameObject;
			octo.rightSideWaterFX2 = Child<Transform>(octo.octoSprite.gameObject, "rightSideWaterFX2").gameObject;
			octo.shRotate = Child<SafeHavenRotate>(prefab, "SafeHaven");
			octo.shRotate.gameObject.AddComponent<TweenFloat>();
			octo.safeHaven = octo.shRotate.gameObject;
			octo.road1 = Child<ScrollingBackground>(prefab, "road1");
			octo.road2 = Child<ScrollingBackground>(prefab, "road2");
			foreach (ScrollingBackground road in new[] { octo.road1, octo.road2 })
			{
				road.gameObject.AddComponent<TweenFloat>();
				road.spritePrefab = Engine.Prefab("Road");
				road.spritePrefab.AddComponent<PackedSprite>().width = 400f;
			}
			octo.octoHead = Child<OctoHead>(prefab, "octoHead");
			octo.octoHead.gameObject.AddComponent<BoxCollider>();
			octo.leftBlockTent = Child<TentacleBlocking>(prefab, "leftBlockTent");
			octo.rightBlockTent = Child<TentacleBlocking>(prefab, "rightBlockTent");
			foreach (TentacleBlocking tent in new[] { octo.leftBlockTent, octo.rightBlockTent })
			{
				tent.gameObject.AddComponent<PackedSprite>().animations = Enumerable.Range(0, 3).Select(i => new UVAnimation()).ToArray();
				tent.gameObject.AddComponent<GrowShrinkSprite>();
				// Three hit boxes per blocking tentacle, hit0 to hit2.
				tent.colliders = Enumerable.Range(0, 3).Select(i => Child<BoxCollider>(tent.gameObject, "hit" + i).gameObject).ToArray();
			}
			octo.tentacleShootingPrefab = Engine.Prefab("TentacleShooting");
			octo.tentacleShootingPrefab.AddComponent<PackedSprite>().height = 100f;
			octo.tentacleShootingPrefab.AddComponent<TentacleShooting>();
			octo.rotateGoal = 170f;
			Wire(octo);
			return prefab;
		}

		private static GameObject PickupPrefab(Pickup.ItemType type, int quantity)
		{
			GameObject prefab = Engine.Prefab(type.ToString());
			prefab.AddComponent<BoxCollider>();
			Pickup pickup = prefab.AddComponent<Pickup>();
			pickup.Type = type;
			pickup.Quantity = quantity;
			return prefab;
		}

		private static GameObject ZombiePrefab()
		{
			GameObject prefab = Engine.Prefab("Zombie");
			prefab.AddComponent<PackedSprite>();
			prefab.AddComponent<Rigidbody>();
			prefab.AddComponent<BoxCollider>();
			prefab.AddComponent<MeshRenderer>();
			Zombie zombie = prefab.AddComponent<Zombie>();
			zombie.WalkSpeed = 60f;
			zombie.MaxTurnSpeed = 720f;
			// The Hitbox child has its own collider and ZombieHitbox and is what the bullet test
			// hits; it is parented after its components are added.
			var hitbox = new GameObject("Hitbox");
			hitbox.AddComponent<BoxCollider>();
			hitbox.AddComponent<ZombieHitbox>();
			hitbox.transform.parent = prefab.transform;
			return prefab;
		}

		private static T Child<T>(GameObject parent, string name) where T : Component
		{
			var go = new GameObject(name);
			go.transform.parent = parent.transform;
			// A new GameObject already has a Transform, so Child<Transform> returns that one
			// rather than adding a second; any other T is added. Each call makes a new object,
			// even for a name used before.
			return go.GetComponent<T>() ?? go.AddComponent<T>();
		}
	}
}
