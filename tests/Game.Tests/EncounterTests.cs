/*
 * Builds fresh game runs and drives them through encounter scenes to check what the player would
 * see and keep. Every test starts with StartRun, which leaves the party of five on the road. It
 * then reaches a scene through a helper that builds that scene's objects, wires them and activates
 * them. Clicks, held keys and engine steps follow, and the test checks stats, shown text, the save
 * text and which level the road ended on. Side scenes load over the road under a SceneRoot object,
 * so a return is judged by RoadRoot shown again and SceneRoot gone. Most tests finish by asserting
 * the engine recorded no exceptions.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using WelmeRa;
using Steamworks;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class EncounterTests : GameTest
	{
		[Fact]
		public void LootingTheCampgroundGivesEverySupplyAndDoneGoesBackToTheRoad()
		{
			StartRun();
			GameManager.convGoTo = "17a";
			PointOfInterest poi = PointOfInterestAt();

			Choice(poi, "Loot the place").Click();
			Engine.Step();

			// StartRun zeroed every supply, so these five amounts are exactly what the loot gave:
			// 60 food, 40 ammo, 2 medkits, 50 money and 1 battery, the same figures the page text
			// lists.
			Assert.Equal(new[] { 60, 40, 2, 50, 1 }, new[] { Stats.Food, Stats.Ammo, Stats.Medkit, Stats.Money, Stats.Battery });
			Assert.Contains("You take 60 food, 40 ammo, 2 medkits, 50 dollars and a battery.", PageText(poi));
			Choice(poi, "Done").Click();
			// Running the engine on lets the transition back finish before the road is checked.
			Engine.Run(90);
			AssertBackOnTheRoad();
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void PayingTheMechanicAScrapRepairsTheCarAndTurnsThePage()
		{
			StartRun();
			Stats.Scrap = 3;
			Stats.CarHealth = 40;
			GameManager.convGoTo = "18h";
			PointOfInterest poi = PointOfInterestAt();

			Choice(poi, "Give her a scrap").Click();
			Engine.Step();

			// Trace: scrap goes from 3 to 2 and car health from 40 to 100 for the one click.
			Assert.Equal(2, Stats.Scrap);
			Assert.Equal(100, Stats.CarHealth);
			Assert.Contains("gives it a full tune up", PageText(poi));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void GoingWestFromTheMazesRoomHLeadsToAnotherRoomOfTheMaze()
		{
			StartRun();
			GameManager.convGoTo = "24h";
			PointOfInterest poi = PointOfInterestAt();

			Choice(poi, "Go west").Click();
			Engine.Step();

			// Only the page text is checked, so the room reached is recognised by its phrase.
			Assert.Contains("passages, all alike", PageText(poi));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheOwnGraveGivesItsCarPartOnceAndTheSecondClickRaisesTheFight()
		{
			StartRun();
			// Each "&n&" in the stored grave text becomes a line break on the stone, as the next
			// assertion shows: five segments give five lines.
			Stats.MyGrave = "Here lies&n&Zed&n&bit off&n&more than&n&he could chew";
			Stats.MyGraveDistance = 300;
			Stats.MyCarup = "Chainsaw Windows";
			// Distance 310 is just past the grave recorded at 300, the same one-past setup the
			// next-run test uses with 421 against 420.
			Stats.Distance = 310;
			Stats.TopCarPart = null;
			UIButton grave = GraveAt(out Tombstone tombstone);
			Assert.Equal("Here lies\nZed\nbit off\nmore than\nhe could chew", tombstone.tombstoneText.Text);

			// The first click fits the recorded part into the empty top slot and zeroes the
			// grave's distance, and the saved grave record then holds the 0; these checks are what
			// the "once" in the test's name rests on.
			grave.Click();

			Assert.Equal("Chainsaw Windows", Stats.TopCarPart.name);
			Assert.Equal("You find a car upgrade near the grave.", tombstone.popupText.Text);
			Assert.Equal(0, Stats.MyGraveDistance);
			Assert.Contains("GraveInfo : ~0~~", SaveFile());
			// A second click on the same button raises a fight instead, checked both by the combat
			// template's type and by the scene reached.
			grave.Click();
			Engine.Run(90);
			Assert.Equal(LevelManager.CombatTypeOverride.Combat_CloseEncounter, Stats.CurrentCombatTemplate.CombatType);
			AssertOnSideScene("CloseEncounter");
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AZombieEpitaphRaisesItsZombieAndTheSecondClickFightsIt()
		{
			StartRun();
			// With the grave distance at 0 and a one-entry epitaph list, the stone shows that
			// entry, as the next assertion checks.
			Stats.MyGraveDistance = 0;
			Epitaphs.Instance.Epitaph = new System.Collections.Generic.List<string> { "Here lies a zombie. Or does he?" };
			UIButton grave = GraveAt(out Tombstone tombstone);
			Assert.Equal("Here lies a zombie. Or does he?", tombstone.tombstoneText.Text);

			// For this epitaph the first click shows the first zombie and no popup, where the
			// own-grave test got a popup.
			grave.Click();

			Assert.True(tombstone.zomb1.gameObject.activeSelf);
			Assert.False(tombstone.popup.activeSelf);
			grave.Click();
			Engine.Run(90);
			AssertOnSideScene("CloseEncounter");
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheEpitaphWrittenAtGameOverIsTheOwnGraveFoundInTheNextRun()
		{
			StartRun();
			// Distance 420 and the top part set here are what the next run finds recorded on its
			// grave.
			Stats.Distance = 420;
			Stats.TopCarPart = Stats.GetCarUpgrade("Chainsaw Windows");
			EndTombstone end = EndTombstoneScene();
			Engine.Run(150);
			Assert.True(end.popup.activeSelf);

			Button(end, "WriteEpitaph").Click();
			// Tildes typed here come out as dashes on the stone, both now and in the next run;
			// tildes also appear between the fields of the saved grave record.
			Type(end.field1, "Took a ~shortcut~", "through the", "graveyard");
			Button(end, "EnterEpitaph").Click();
			Assert.Equal("Took a -shortcut-\nthrough the\ngraveyard", end.epitaph.Text);
			// Clearing the grave fields in memory and resetting the engine before the second
			// StartRun means the values read back next are not the ones left over in memory.
			Stats.MyGrave = Stats.MyCarup = null;
			Stats.MyGraveDistance = 0;
			Engine.Reset();
			StartRun();
			Stats.Distance = 421;
			Stats.TopCarPart = null;
			GraveAt(out Tombstone tombstone);

			// The stone joins "Here lies", the leader's name and the three typed lines with line
			// breaks.
			Assert.Equal("Here lies\nAnn\nTook a -shortcut-\nthrough the\ngraveyard", tombstone.tombstoneText.Text);
			Assert.Equal(420, Stats.MyGraveDistance);
			Assert.Equal("Chainsaw Windows", Stats.MyCarup);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void WhenTheLeaderDiesTheGameEndsOnHisTombstone()
		{
			StartRun();
			// PlayedOnce starts false, so the assertion at the end shows that the death itself set
			// it.
			Stats.PlayedOnce = false;

			// Taking 100 health from the leader, the first party member, ends the game: the level
			// loaded is GameOver rather than a side scene over the road.
			Stats.players[0].ChangeHealth(-100);
			Engine.Run(90);
			Assert.Equal("GameOver", Application.loadedLevelName);
			GameOver gameOver = GameOverScene();

			// A death shows the tombstone and not the scoring; the survival test expects the
			// opposite.
			Assert.True(gameOver.endTombstone.activeSelf);
			Assert.False(gameOver.endScoring.activeSelf);
			Assert.Equal("Here lies\nAnn", gameOver.endTombstone.GetComponent<EndTombstone>().hereLies.Text);
			Assert.True(Stats.PlayedOnce);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void SurvivingToTheEndTalliesTheScoreRecordsItAndEndsTheSave()
		{
			StartRun();
			// Under medium difficulty the score is expected in the normal tables, which are read
			// back below.
			Stats.SetDifficultyMedium();
			Stats.Distance = 1000;
			// Saving first puts a save under the current slot, so the missing key asserted
			// afterwards shows that the game-over scoring removed it.
			Stats.Save();
			Enter("GameOver");

			GameOver gameOver = GameOverScene();
			Engine.Run(240);

			ScoreScreen score = gameOver.endScoring.GetComponent<ScoreScreen>();
			Assert.True(gameOver.endScoring.activeSelf);
			Assert.Contains("Distance Traveled: 1000", score.Totals.Text);
			// With every supply zeroed by StartRun, the last figure of the totals is 1000, the
			// same as the distance traveled.
			Assert.EndsWith("1000", score.Totals.Text);
			Assert.Equal(1000, Stats.NormalScores[0]);
			Assert.Equal("Ann", Stats.NormalNames[0]);
			Assert.False(SaveSystem.HasKey("StatsString" + Stats.CurrentSaveSlot));
			Assert.True(score.endButtons.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void HelpingTheStrangerIsAZombieFightAfterWhichTheStoryGoesOn()
		{
			StartRun();
			// "Help him" on this page leads to a zombie fight; after the head shot the run comes
			// back to the point of interest on the next page, and convGoTo is left empty.
			GameManager.convGoTo = "2a";
			PointOfInterest poi = PointOfInterestAt();

			Choice(poi, "Help him").Click();
			Engine.Run(90);
			AssertOnSideScene("CloseEncounter");
			ZombieCloseEncounter fight = CloseEncounterScene<ZombieCloseEncounter>();
			Shoot(fight, CloseEncounterHitBox.eHitArea.Head);
			Engine.Run(300);

			AssertOnSideScene("PointOfInterest");
			poi = PointOfInterestAt();
			Assert.Contains("I'm Ben by the way.", PageText(poi));
			Assert.Equal(string.Empty, GameManager.convGoTo);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void PuttingDownAnInfectedCompanionKillsHimAndSaysWhoDidIt()
		{
			StartRun();
			Stats.Ammo = 5;
			// Player 1 is marked infected and made the target, so the put-down template aims the
			// fight at him.
			Stats.players[1].infected = true;
			GameManager.TargetPlayer = Stats.players[1];
			Stats.LaunchCombat(Stats.CombatTemplate.PutDownTemplate());
			Engine.Run(90);
			KillPartyMember fight = CloseEncounterScene<KillPartyMember>();

			Shoot(fight, CloseEncounterHitBox.eHitArea.Head);
			Engine.Run(200);

			Assert.Equal(eCondition.Dead, Stats.players[1].condition);
			// Trace: ammo goes from 5 to 4, one round for the one shot.
			Assert.Equal(4, Stats.Ammo);
			Assert.Equal("Ann put down Bo.", fight.killText.GetComponent<SpriteText>().Text);
			Assert.True(fight.doneButton.activeSelf);
			AssertOnSideScene("CloseEncounter");
			Button(fight, "DoneButton").Click();
			Engine.Run(90);
			AssertBackOnTheRoad();
			// CurrentCombat is empty once Done has returned to the road.
			Assert.Equal(string.Empty, Stats.CurrentCombat);
			Assert.Empty(Engine.Exceptions);
		}

		[Theory]
		[InlineData(CloseEncounterHitBox.eHitArea.Head, "You saved Bo.", eCondition.Healthy)]
		[InlineData(CloseEncounterHitBox.eHitArea.Torso, "You hit Bo.", eCondition.Dead)]
		[InlineData(CloseEncounterHitBox.eHitArea.Junk, "You missed your shot.", eCondition.Dead)]
		public void TakingTheShotAtTheHostageTakerSavesTheHostageOnlyWithAHeadShot(CloseEncounterHitBox.eHitArea area, string message, eCondition hostage)
		{
			// Only the head shot saves the hostage; a torso hit and a miss both leave player 1
			// dead, and every case still leaves through the Done button.
			StartRun();
			GameManager.convGoTo = "12a";
			PointOfInterest poi = PointOfInterestAt();
			GameManager.TargetPlayer = Stats.players[1];
			Choice(poi, "Take the shot").Click();
			Engine.Run(90);
			Hostage fight = CloseEncounterScene<Hostage>();

			Shoot(fight, area);
			Engine.Run(150);

			Assert.Equal(message, fight.killText.GetComponent<SpriteText>().Text);
			Assert.Equal(hostage, Stats.players[1].condition);
			Button(fight, "DoneButton").Click();
			Engine.Run(90);
			AssertBackOnTheRoad();
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void ARandomStopIsOneNotYetSeenThatThePartyQualifiesForAndIsMarkedSeen()
		{
			StartRun();
			// POIs becomes false at 0, 1 and 3 and true everywhere else, so only those three stops
			// are unseen.
			for (int i = 0; i < Stats.POIs.Length; i++) Stats.POIs[i] = i != 0 && i != 1 && i != 3;
			// Killing players 1 to 4 leaves the leader alone, which narrows the stops the party
			// qualifies for.
			for (int i = 1; i < 5; i++) Stats.players[i].Kill();

			PointOfInterest poi = PointOfInterestAt();

			Assert.Contains("a man in a stained leather work apron", PageText(poi));
			// Trace: before, the flags read 0010 then ones; afterwards they read 0110 then ones,
			// so only stop 1 was picked and marked seen while 0 and 3 stay unseen.
			Assert.Contains("POIs : 0110" + new string('1', Stats.POIs.Length - 4) + " :", SaveFile());
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AChoiceForADeadCompanionIsHiddenAndEachOtherNamesItsOwn()
		{
			StartRun();
			// Player 2 is dead, so no choice names him; player 3 at 40 health takes the shower and
			// is back at 100.
			Stats.players[2].Kill();
			Stats.players[3].health = 40;
			GameManager.convGoTo = "14a";
			PointOfInterest poi = PointOfInterestAt();

			Assert.DoesNotContain(Choices(poi), b => b.Text.Contains("Cy"));
			Choice(poi, "Let Di take the shower").Click();
			Engine.Step();

			Assert.Equal(100, Stats.players[3].health);
			Assert.Contains("Di looks refreshed!", PageText(poi));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AChoiceThePartyCannotPayForIsGreyedAndDoesNothing()
		{
			StartRun();
			// With $50 the $100 upgrade is greyed, and clicking it changes nothing: money stays 50
			// and no top part is fitted.
			Stats.Money = 50;
			GameManager.convGoTo = "2d";
			PointOfInterest poi = PointOfInterestAt();
			UIButton buyUpgrade = Choice(poi, "Buy a car upgrade for $100");

			buyUpgrade.Click();
			Engine.Step();

			Assert.False(buyUpgrade.controlIsEnabled);
			Assert.False(Choice(poi, "Trade a battery").controlIsEnabled);
			Assert.True(Choice(poi, "Ask for a few drinks.").controlIsEnabled);
			Assert.Equal(50, Stats.Money);
			Assert.Null(Stats.TopCarPart);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void FightingThroughTheHordeWithChainsawWindowsAlwaysGetsThroughAndDrivesOn()
		{
			StartRun();
			// With this top part fitted, the fight text offers an automatic fight-through and the
			// car comes out at full health.
			Stats.TopCarPart = Stats.GetCarUpgrade("Chainsaw Windows");
			FordingPanel panel = FordingScene();
			Assert.Equal("Automatically fight through", panel.fightText.Text);

			Button(panel, "Fight").Click();
			Engine.Run(660);

			Assert.Equal(eHordeApproach.Fight, panel.fordingState.hordeApproach);
			Assert.False(panel.gameObject.activeSelf);
			BTButton result = panel.drivingPanel.GetComponentInChildren<FordPopup>().GetComponentInChildren<BTButton>();
			Assert.Equal("Your Chainsaw Windows kept the horde at bay as you fought your way through.", result.Text);
			Assert.Equal(100, Stats.CarHealth);
			result.Click();
			Engine.Run(90);
			AssertBackOnTheRoad();
			Assert.Equal(eLocationState.Left, Stats.LocationState);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void BeingOverrunInTheHordeListsEveryGoodItTookWithTheAmountTaken()
		{
			StartRun();
			// Small stocks of money, fuel and a battery, a ravenous horde and a fixed random seed
			// make the overrun, and what it takes, repeatable.
			Stats.Money = 30;
			Stats.Fuel = 5f;
			Stats.Battery = 1;
			Stats.Time = 23;
			FordingPanel panel = FordingScene();
			panel.fordingState.hordeDisposition = eHordeDisposition.Ravenous;
			Random.InitState(3);

			Button(panel, "Sneak").Click();
			Engine.Run(660);

			string[] taken = Taken(new Dictionary<eResource, int> { { eResource.Money, 30 }, { eResource.Fuel, 5 }, { eResource.Battery, 1 } });
			string text = panel.drivingPanel.GetComponentInChildren<FordPopup>().GetComponentInChildren<BTButton>().Text;
			Assert.StartsWith("You were overrun by the horde.", text);
			Assert.NotEmpty(taken);
			// The popup lines after the headline that start with a digit are sorted by text before
			// the comparison, so their order on the popup does not matter.
			Assert.Equal(taken, text.Split('\n').Skip(1).Where(l => char.IsDigit(l[0])).OrderBy(t => t));
			Assert.Empty(Engine.Exceptions);
		}

		/// <summary>
		/// Hour to size, as the cases give it: 23 Massive, 4 Large, 16 Moderate, 12 Small.
		/// </summary>
		[Theory]
		[InlineData(23, "Massive")]
		[InlineData(4, "Large")]
		[InlineData(16, "Moderate")]
		[InlineData(12, "Small")]
		public void TheHordeIsBiggerTheDarkerTheHour(int hour, string size)
		{
			StartRun();
			Stats.Time = hour;

			FordingPanel panel = FordingScene();

			Assert.Equal(size, panel.sizeText.Text);
			Assert.Empty(Engine.Exceptions);
		}

		[Theory]
		[InlineData(5, 34, "Good! Bo recovered 34 health.")]
		[InlineData(0, 24, "Close enough. Bo recovered 24 health.")]
		[InlineData(8, 22, "Ouch! Bo recovered 22 health.")]
		public void TheHealingStabHealsMostOnTheBeat(int frame, int health, string status)
		{
			StartRun();
			// Player 1 starts at 0 health, so the health read back equals what the stab recovered:
			// 34 at frame 5, 24 at frame 0 and 22 at frame 8.
			Stats.players[1].health = 0;
			Stats.players[1].condition = eCondition.PassedOut;
			GameManager.TargetPlayer = Stats.players[1];
			Stats.LaunchCombat(Stats.CombatTemplate.HealTemplate());
			Engine.Run(90);
			CloseEncounterHeal heal = HealScene();

			// The swinging knife is on this frame when Space goes down.
			heal.playerSprite.SetCurFrame(frame);
			Input.SetKey(KeyCode.Space, true);
			Engine.Run(100);

			Assert.Equal(health, Stats.players[1].health);
			Assert.Equal(eCondition.Healthy, Stats.players[1].condition);
			Assert.Equal(status, heal.statusText.Text);
			Button(heal, "DoneButton").Click();
			Engine.Run(90);
			AssertBackOnTheRoad();
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AnInfectedCompanionWhoDiesTurnsAndBitesAnother()
		{
			StartRun();
			// Players 2 to 4 are dead, so the leader is the only one left for the turned companion
			// to bite.
			for (int i = 2; i < 5; i++) Stats.players[i].Kill();
			Stats.players[1].infected = true;

			// With 100 passed in, the test expects the death, and the returned text is the message
			// reporting the bite.
			string message = Stats.players[1].ChanceToDie(100);

			Assert.Equal(eCondition.Dead, Stats.players[1].condition);
			Assert.True(Stats.players[0].infected);
			Assert.Equal("Bo turned and bit you before you put them down.", message);
		}

		[Fact]
		public void TheGalleryFromThePauseMenuShowsOnlyTheDiscoveredEpitaphsPageByPage()
		{
			StartRun();
			// Entries 1 and 22 of 25 are discovered, which the count reads as 2/25.
			Epitaphs.Instance.Epitaph = Enumerable.Range(1, 25).Select(i => "Epitaph " + i).ToList();
			Stats.Tombstones = new bool[25];
			Stats.Tombstones[1] = Stats.Tombstones[22] = true;
			PauseMenu pause = Panel<PauseMenu>(GameManager.pauseMenu);
			TombstonePanel gallery = Panel<TombstonePanel>(GameManager.tombstonePanel);
			// The slot prefab and both page buttons get label children, and the page buttons are
			// routed by name to NextPage and PrevPage.
			gallery.tombstoneButton = Engine.Prefab("TombstoneButton");
			gallery.tombstoneButton.AddComponent<UIButton>();
			new GameObject("Label").AddComponent<SpriteText>().transform.parent = gallery.tombstoneButton.transform;
			foreach (UIButton pageButton in new[] { gallery.nextButton, gallery.prevButton })
			{
				new GameObject("Label").AddComponent<SpriteText>().transform.parent = pageButton.transform;
				pageButton.scriptWithMethodToInvoke = gallery;
				pageButton.methodToInvoke = pageButton == gallery.nextButton ? "NextPage" : "PrevPage";
			}
			GameManager.pauseMenu.SetActive(true);

			Button(pause, "Tombstones").Click();
			// Slots are the buttons, inactive ones included, whose method name starts with
			// "Button"; this leaves out the page buttons routed to NextPage and PrevPage.
			UIButton[] slots = gallery.GetComponentsInChildren<UIButton>(true).Where(b => b.methodToInvoke.StartsWith("Button")).ToArray();
			// Slot 0 is for an undiscovered entry; slot 1 holds entry 1, whose text "Epitaph 2"
			// the popup shows, because the list was numbered from 1.
			slots[0].Click();
			slots[1].Click();

			Assert.Equal("Discovered: 2/25", gallery.discoveredText.Text);
			Assert.Equal(new[] { false, true, false }, slots.Take(3).Select(b => b.controlIsEnabled));
			Assert.Equal("Epitaph 2", gallery.popupText.Text);
			Assert.False(gallery.prevButton.controlIsEnabled);
			gallery.nextButton.Click();
			// The second page shows labels 22 to 25; entry 22 carries label 23, the second visible
			// slot, so slots[1] is enabled again.
			Assert.Equal(new[] { "22", "23", "24", "25" }, slots.Where(b => b.gameObject.activeSelf).Select(b => b.Text));
			Assert.True(slots[1].controlIsEnabled);
			Assert.False(gallery.nextButton.controlIsEnabled);
			Button(gallery, "Done").Click();
			Assert.False(GameManager.tombstonePanel.activeSelf);
			Assert.True(GameManager.pauseMenu.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}

		// ---- helpers ----

		/// <summary>The start-up as the program runs it, owned, from an empty save table as a new process has, up to the title; then what a run's scenes hold: the game manager and the persistent managers, and a party of five on the road.</summary>
		private static void StartRun()
		{
			// The save table is wiped before start-up, so nothing a previous test saved carries
			// into this run.
			SaveSystem.WipeSaveData();
			StartOwned();
			RunObjects(new[] { "Faster Reload", "Faster Bullets" }, new string[0]);
			// The object is inactive while its list is assigned, so the component's Awake and
			// OnEnable, which Unity defers until activation, run with the list already set.
			var parts = new GameObject("CarUpgrades");
			parts.SetActive(false);
			parts.AddComponent<CarUpgrades>().List = new[] { new CarUp { slot = eCarSlot.Top, name = "Chainsaw Windows" }, new CarUp { slot = eCarSlot.Back, name = "Ninja Muffler" } };
			parts.SetActive(true);
			// DontDestroyOnLoad keeps the upgrade list through the level loads that follow.
			Object.DontDestroyOnLoad(parts);

			// After StartOver the run state is set field by field, so each test starts from these
			// values however the last test left them.
			GameManager.StartOver();
			GameManager.convGoTo = string.Empty;
			GameManager.TargetPlayer = null;
			Stats.CurrentCombatTemplate = null;
			Stats.Endless = false;
			Stats.StickMode = 0;
			Stats.bTutorial = false;
			// Supplies at 0 let the tests read gains directly; a test that needs a stock sets it
			// after StartRun.
			Stats.Food = Stats.Ammo = Stats.Medkit = Stats.Money = Stats.Battery = Stats.Scrap = 0;
			Stats.HasBattery = Stats.HasTire = Stats.HasMuffler = true;
			Stats.CarHealth = 100;
			Stats.LocationState = eLocationState.NotAtCity;
			Stats.FrontCarPart = Stats.TopCarPart = Stats.BottomCarPart = Stats.BackCarPart = Stats.MiscCarPart = null;
			// Five members named in order; index 0 is the leader that the death and put-down tests
			// rely on.
			Stats.players = new PartyMember[5];
			string[] names = { "Ann", "Bo", "Cy", "Di", "Ed" };
			for (int i = 0; i < 5; i++) Stats.players[i] = new PartyMember { playerName = names[i] };
			Enter("Road");
			// RoadRoot is made once the road level has loaded; side scenes hide it and the return
			// to the road shows it again.
			new GameObject("RoadRoot");
		}

		/// <summary>Loads a level as a transition ends in it.</summary>
		private static void Enter(string level)
		{
			Application.LoadLevel(level);
			// The step lets the level load take effect before LastLevel is set, as a finished
			// transition would leave it.
			Engine.Step();
			GameManager.LastLevel = level;
		}

		private static GameObject ListItem(string name)
		{
			GameObject item = Engine.Prefab(name);
			// The container component is what lets the item join a scroll list.
			item.AddComponent<UIListItemContainer>();
			return item;
		}

		/// <summary>A scene the road goes to (a transition already there does nothing) and loads on top of itself, only hiding its RoadRoot: the scene's objects under "SceneRoot", which the next transition clears. Inactive until the caller has set it up.</summary>
		private static T SideScene<T>(string level) where T : Component
		{
			GameManager.Transition(level);
			// The engine is run on so the transition reaches the side level before its objects are
			// made.
			Engine.Run(70);
			var scene = new GameObject(typeof(T).Name);
			// The scene object stays inactive while the caller wires its fields; SceneRoot is a
			// fresh parent on each call, and its absence is how AssertBackOnTheRoad knows the
			// scene was cleared.
			scene.SetActive(false);
			scene.transform.parent = new GameObject("SceneRoot").transform;
			return scene.AddComponent<T>();
		}

		private static void AssertOnSideScene(string level)
		{
			Assert.Equal(level, GameManager.LastLevel);
			Assert.False(GameManager.RoadRoot.activeSelf);
			// The loaded level is still the road, since a side scene loads on top of it; only
			// LastLevel and the hidden RoadRoot tell the side scene apart.
			Assert.Equal("Road", Application.loadedLevelName);
		}

		private static void AssertBackOnTheRoad()
		{
			Assert.Equal("Road", GameManager.LastLevel);
			Assert.True(GameManager.RoadRoot.activeSelf);
			Assert.Null(GameObject.Find("SceneRoot"));
		}

		/// <summary>The point-of-interest scene, on the page a "ReturnTo" left in GameManager.convGoTo, else on a random stop; its list items as the scene's prefabs hold them.</summary>
		private static PointOfInterest PointOfInterestAt()
		{
			PointOfInterest poi = SideScene<PointOfInterest>("PointOfInterest");
			GameObject scene = poi.gameObject;
			// The text item carries a SpriteText child and the choice item a button with a label
			// child; PageText and Choices read these back from the scroll list.
			poi.poiText = ListItem("PoiText");
			new GameObject("Text").AddComponent<SpriteText>().transform.parent = poi.poiText.transform;
			poi.poiChoice = ListItem("PoiChoice");
			var button = new GameObject("Button");
			button.transform.parent = poi.poiChoice.transform;
			button.AddComponent<BTButton>();
			button.AddComponent<ResizeButton>();
			new GameObject("Label").AddComponent<SpriteText>().transform.parent = button.transform;
			poi.topGarland = ListItem("TopGarland");
			poi.bottomGarland = ListItem("BottomGarland");
			Wire(poi);
			scene.SetActive(true);
			// Activating and stepping lets the scene build its first page before it is returned.
			Engine.Step();
			return poi;
		}

		/// <summary>The close-encounter scene holding one kind of fight, as LaunchCombat's template picks it: sprites with their animations, the gun lines' pixels and materials, the bullet prefab; player 2 not joined.</summary>
		private static T CloseEncounterScene<T>() where T : CloseEncounter
		{
			T fight = SideScene<T>("CloseEncounter");
			GameObject scene = fight.gameObject;
			GameObject bullet = Engine.Prefab("Bullet");
			// The bullet prefab has a rigidbody, a collider and the collision script, and Shoot
			// finds the fired bullet by that script.
			bullet.AddComponent<Rigidbody>();
			bullet.AddComponent<BoxCollider>();
			bullet.AddComponent<CloseEncounterCollision>();
			fight.bulletPrefab = bullet;
			Wire(fight);
			fight.Player2.SetActive(false);
			fight.playerSprite.gameObject.AddComponent<BoxCollider>();
			// GetFields also returns the public fields inherited from CloseEncounter, which are
			// skipped. A field ending in Text that lacks a SpriteText gets one. Otherwise, a field
			// not ending in Button gets a PackedSprite if it has none.
			foreach (FieldInfo field in typeof(T).GetFields())
				if (field.FieldType == typeof(GameObject) && field.DeclaringType != typeof(CloseEncounter))
				{
					var go = (GameObject)field.GetValue(fight);
					if (!go.GetComponent<SpriteText>() && field.Name.EndsWith("Text")) go.AddComponent<SpriteText>();
					else if (!field.Name.EndsWith("Button") && !go.GetComponent<PackedSprite>()) go.AddComponent<PackedSprite>();
				}
			foreach (GunLine gun in new[] { fight.gunLine, fight.gunLine2 })
			{
				Wire(gun).PixelPrefab = Engine.Prefab("Pixel");
				gun.PixelPrefab.AddComponent<SimpleSprite>();
				// One material, made with no shader, serves as the gun, gun-butt and every arm
				// material of both gun lines.
				gun.gunButtMaterial = gun.gunMaterial = new Material((Shader)null);
				gun.armMaterial1 = gun.armMaterial2 = gun.armMaterial3 = gun.armMaterial4 = gun.armMaterial5 = gun.armMaterial6 = new[] { gun.gunMaterial };
			}
			// Every packed sprite in the scene, inactive ones included, gets an Idle animation and
			// a four-frame Move animation.
			foreach (PackedSprite sprite in scene.GetComponentsInChildren<PackedSprite>(true))
				sprite.animations = new[] { new UVAnimation { name = "Idle" }, new UVAnimation { name = "Move", frameCount = 4, loopCycles = -1 } };
			scene.SetActive(true);
			Engine.Step();
			return fight;
		}

		/// <summary>Aims with the move keys (the stick mode that aims with them), fires with Space, and the bullet enters the hit box of an area of the target, as the physics reports it.</summary>
		private static void Shoot(CloseEncounter fight, CloseEncounterHitBox.eHitArea area)
		{
			Stats.StickMode = 1;
			// D is held while the engine runs on, then Space is down for a single step; Single
			// fails the test unless exactly one bullet exists afterwards.
			Input.SetKey(KeyCode.D, true);
			Engine.Run(20);
			Input.SetKey(KeyCode.Space, true);
			Engine.Step();
			Input.SetKey(KeyCode.Space, false);
			Input.SetKey(KeyCode.D, false);
			CloseEncounterCollision bullet = Object.FindObjectsOfType<CloseEncounterCollision>().Single();
			// The hit box is made as a child of the target sprite with the chosen area, and
			// OnTriggerEnter is sent to it with the bullet's collider, with no physics contact
			// involved.
			CloseEncounterHitBox hitBox = new GameObject(area.ToString()).AddComponent<CloseEncounterHitBox>();
			hitBox.transform.parent = fight.targetSprite.transform;
			hitBox.closeEncounter = fight;
			hitBox.hitArea = area;
			hitBox.SendMessage("OnTriggerEnter", bullet.GetComponent<Collider>());
		}

		/// <summary>The fording scene the road goes to at a horde: the horde, and under their panel manager the horde's panel and the driving panel it brings in.</summary>
		private static FordingPanel FordingScene()
		{
			BetterPanelManager manager = SideScene<BetterPanelManager>("Fording");
			// The horde state and the horde panel are children of the panel manager; the driving
			// panel starts inactive and is listed second, with the horde panel active.
			FordingState horde = Child<FordingState>(manager);
			FordingPanel panel = Child<FordingPanel>(manager);
			panel.fordingState = horde;
			panel.fordingPanelManager = manager;
			panel.drivingPanel = new GameObject("DrivingPanel");
			panel.drivingPanel.transform.parent = manager.transform;
			panel.drivingPanel.SetActive(false);
			Wire(panel);
			manager.panels = new[] { panel.gameObject, panel.drivingPanel }.Select(p => new QuavivoPanel { panel = p, optionalButtons = new UIButton[0] }).ToArray();
			manager.activePanel = panel.gameObject;
			DrivingPanel driving = Wire(panel.drivingPanel.AddComponent<DrivingPanel>());
			driving.fordingState = horde;
			driving.roadZombies = new RoadZombie[0];
			driving.startPos = new Vector3(-100f, 0f, 0f);
			driving.endPos = new Vector3(100f, 0f, 0f);
			driving.carSprite.gameObject.AddComponent<SphereCollider>();
			driving.fordingCar.drivingPanel = driving;
			// Four passenger sprites and four shot sprites are made as children of the car.
			driving.fordingCar.guysInCar = Enumerable.Range(0, 4).Select(i => Child<PackedSprite>(driving.fordingCar)).ToArray();
			driving.fordingCar.shotsFired = Enumerable.Range(0, 4).Select(i => Child<PackedSprite>(driving.fordingCar)).ToArray();
			driving.fordPopup = Engine.Prefab("FordPopup");
			FordPopup popup = driving.fordPopup.AddComponent<FordPopup>();
			BTButton okay = new GameObject("Okay").AddComponent<BTButton>();
			okay.transform.parent = driving.fordPopup.transform;
			new GameObject("Label").AddComponent<SpriteText>().transform.parent = okay.transform;
			// The popup's Okay button calls FordPopup.Okay by name; the tests click the popup's
			// button to leave the horde.
			okay.scriptWithMethodToInvoke = popup;
			okay.methodToInvoke = "Okay";
			manager.gameObject.SetActive(true);
			Engine.Step();
			return panel;
		}

		private static T Child<T>(Component parent) where T : Component
		{
			// The child object is named after the component type.
			var child = new GameObject(typeof(T).Name);
			child.transform.parent = parent.transform;
			return child.AddComponent<T>();
		}

		/// <summary>The healing scene as the heal template shows it: idle and stab animations of 18 frames for the skin (held on the frame set), the patient's hit animations, the dog not joined.</summary>
		private static CloseEncounterHeal HealScene()
		{
			CloseEncounterHeal heal = Wire(SideScene<CloseEncounterHeal>("CloseEncounter"));
			heal.dogSprite.gameObject.SetActive(false);
			heal.playerSprite.animations = new[] { new UVAnimation { name = "Idle", frameCount = 18, framerate = 0f }, new UVAnimation { name = "Stab", frameCount = 18, framerate = 0f } };
			heal.pants.animations = new[] { new UVAnimation { name = "Pants" } };
			heal.partyMemberSprite.animations = new[] { "Top", "Middle", "Bottom", "Prone" }.Select(n => new UVAnimation { name = n }).ToArray();
			heal.gameObject.SetActive(true);
			Engine.Step();
			return heal;
		}

		/// <summary>A panel of the game manager's, hidden until opened, with its script wired.</summary>
		private static T Panel<T>(GameObject panel) where T : Component
		{
			// The panel is hidden before its script is added, so the script's start-up waits until
			// the panel is opened.
			panel.SetActive(false);
			return Wire(panel.AddComponent<T>());
		}


		/// <summary>Taps the first field and submits a line in each of Steam's on-screen keyboards as they come up.</summary>
		private static void Type(UITextField first, params string[] lines)
		{
			// The first line is set before the click, because the click brings up the first
			// keyboard; each later line is set before the step that brings up the next one, and
			// the last step takes the final answer.
			SteamUtils.StandInEnteredText = lines[0];
			first.Click();
			foreach (string line in lines.Skip(1))
			{
				SteamUtils.StandInEnteredText = line;
				Engine.Step();
			}
			Engine.Step();
		}

		/// <summary>The game-over scene: the tombstone and the scoring, hidden until GameOver picks one.</summary>
		private static GameOver GameOverScene()
		{
			var scene = new GameObject("GameOver");
			scene.SetActive(false);
			GameOver gameOver = Wire(scene.AddComponent<GameOver>());
			// Both children are hidden before their scripts are added, and EndTombstone's scoring
			// field points at the scoring child.
			gameOver.endTombstone.SetActive(false);
			gameOver.endTombstone.AddComponent<EndTombstone>();
			Wire(gameOver.endTombstone.GetComponent<EndTombstone>()).scoring = gameOver.endScoring;
			gameOver.endScoring.SetActive(false);
			gameOver.endScoring.AddComponent<ScoreScreen>();
			Wire(gameOver.endScoring.GetComponent<ScoreScreen>());
			scene.SetActive(true);
			Engine.Step();
			return gameOver;
		}

		/// <summary>The game-over tombstone as GameOver shows it.</summary>
		private static EndTombstone EndTombstoneScene()
		{
			// GameOver is entered first, so the loaded level and LastLevel match where this
			// tombstone is shown.
			Enter("GameOver");
			var scene = new GameObject("EndTombstone");
			scene.SetActive(false);
			EndTombstone end = Wire(scene.AddComponent<EndTombstone>());
			// The popup and the epitaph start hidden; the epitaph test waits for the popup to
			// show.
			end.popup.SetActive(false);
			end.epitaph.gameObject.SetActive(false);
			scene.SetActive(true);
			Engine.Step();
			return end;
		}

		/// <summary>The tombstone scene, its zombies and popup hidden as the scene starts them, and the grave button that clicks it.</summary>
		private static UIButton GraveAt(out Tombstone tombstone)
		{
			tombstone = Wire(SideScene<Tombstone>("Tombstone"));
			GameObject scene = tombstone.gameObject;
			tombstone._clips = new[] { new AudioClip() };
			foreach (GameObject hidden in new[] { tombstone.popup, tombstone.hand.gameObject, tombstone.zomb1.gameObject, tombstone.zomb2.gameObject, tombstone.zomb3.gameObject, tombstone.zomb4.gameObject })
				hidden.SetActive(false);
			// The grave button calls Tombstone.Click by name, so each click in the tests goes
			// through the button.
			UIButton grave = new GameObject("Grave").AddComponent<UIButton>();
			grave.transform.parent = scene.transform;
			grave.scriptWithMethodToInvoke = tombstone;
			grave.methodToInvoke = "Click";
			scene.SetActive(true);
			Engine.Step();
			return grave;
		}

		private static string SaveFile()
		{
			// The save text is read from the remote-storage folder under DataPath; the grave and
			// stop tests search it.
			return File.ReadAllText(Path.Combine(DataPath, "SteamRemoteStorage", "organtrailcloud.txt"));
		}

		/// <summary>The choice buttons shown, once they have joined the list.</summary>
		private static UIButton[] Choices(PointOfInterest poi)
		{
			// Stepping first lets choice buttons added on this frame join the list.
			Engine.Step();
			return poi.scrollList.GetComponentsInChildren<UIButton>();
		}

		private static UIButton Choice(PointOfInterest poi, string text)
		{
			// Single fails the test unless exactly one choice starts with the text, so each prefix
			// used must be unique on the page.
			return Choices(poi).Single(b => b.Text.StartsWith(text));
		}

		private static string PageText(PointOfInterest poi)
		{
			// Every text in the scroll list is joined with line breaks, so one Contains call
			// checks the whole page.
			return string.Join("\n", poi.scrollList.GetComponentsInChildren<SpriteText>().Select(t => t.Text));
		}
	}
}
