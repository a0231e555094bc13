/*
 * Tests a road step's distance, fuel, food, car damage and clock, weather events and fitted parts,
 * the stop and pause buttons, hourly meals and health, the garden and radio, applied road events,
 * pausing with Escape, and steering the chase car. StartGame runs the owned start-up to the title,
 * adds the run's managers with RunObjects and loads Road. It then sets Stats to a known state:
 * easy, a five-member party, 100 food, 10 fuel, noon, 100 miles and no parts. StartRoad adds GPS
 * on a two-landmark route, a MapEvents that can roll only the given event, and the road panel
 * under its panel manager. StepUntil and Popups drive and observe the road.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class RoadTests : GameTest
	{
		[Fact]
		public void ARoadStepMovesTheCarAppliesItsEventAndSpendsAnHour()
		{
			// The only event is a fixed 10 food with weight 1, so the first roll has to give it.
			GPS gps = StartRoad(new EventResource { Text = "You find [resource].", EventKind = eEvent.Resource, Resource = eResource.Food, MinMax = new Vector2(10, 10), Weight = 1 });

			StepUntil(() => Popups(gps).Any());

			// One step moves 45 miles, from 100 to 145, and burns fuel from 10 to 9.75.
			Assert.Equal(145, Stats.Distance);
			Assert.Equal(145, Stats.CurrentStretchMiles);
			Assert.Equal(9.75f, Stats.Fuel);
			// The event's 10 food less 15 eaten: 5 members times 3 at Large rations.
			Assert.Equal(100 + 10 - 5 * 3, Stats.Food);
			Assert.InRange(Stats.CarHealth, 95, 99);
			// Noon plus one hour.
			Assert.Equal(13, Stats.Time);
			Assert.Equal(new[] { "You find 10 food." }, Popups(gps));
			// The step is also saved in the current slot's stats string.
			Assert.Contains("~9.75~" + Stats.Scrap + "~95~", WelmeRa.SaveSystem.GetString("StatsString" + Stats.CurrentSaveSlot));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AWeatherEventTellsOfTheFittedPartThatMeetsTheNewWeather()
		{
			GPS gps = StartRoad(new EventWeather { Text = "A heavy fog rolls in.", WeatherCondition = eWeather.Fog, Weight = 1, Length = 3 });
			// The front part the weather message is expected to name.
			Stats.FrontCarPart = new CarUp { slot = eCarSlot.Front, name = "Fog Lights" };

			StepUntil(() => Popups(gps).Any());

			Assert.Equal(eWeather.Fog, Stats.Weather);
			Assert.Equal(new[] { "A heavy fog rolls in but your fog lights make the path clear." }, Popups(gps));
			Assert.Empty(Engine.Exceptions);
		}

		/// <summary>
		/// Fog and rain halve the 45-mile step to 22 unless their part is fitted; Snow Tires do not
		/// count for rain, and heat does not slow the car.
		/// </summary>
		[Theory]
		[InlineData(eWeather.Fog, null, null, 22)]
		[InlineData(eWeather.Fog, "Fog Lights", null, 45)]
		[InlineData(eWeather.Rain, null, "Snow Tires", 22)]
		[InlineData(eWeather.Heat, null, null, 45)]
		public void BadWeatherHalvesTheStepUnlessItsPartIsFitted(eWeather weather, string frontPart, string bottomPart, int miles)
		{
			StartRoad(null);
			Stats.ChangeWeather(weather, 5);
			Stats.FrontCarPart = frontPart == null ? null : new CarUp { slot = eCarSlot.Front, name = frontPart };
			Stats.BottomCarPart = bottomPart == null ? null : new CarUp { slot = eCarSlot.Bottom, name = bottomPart };

			// Distance starts at 100 from StartGame, so any change marks the first step.
			StepUntil(() => Stats.Distance != 100);

			Assert.Equal(100 + miles, Stats.Distance);
			Assert.Equal(weather, Stats.Weather);
		}

		[Fact]
		public void TheStopButtonHaltsTheCarAndOpensTheRoadMenu()
		{
			GPS gps = StartRoad(null);
			UIButton stop = gps.roadPanel.menuButton;
			stop.scriptWithMethodToInvoke = gps.roadPanel;
			stop.methodToInvoke = "MenuButton";

			stop.Click();
			// The label changes at once, while the car halts over the steps that follow.
			Assert.Equal("...", stop.Text);
			StepUntil(() => gps.menuPanel.activeInHierarchy);

			Assert.True(gps.menuPanel.activeInHierarchy);
			Assert.False(gps.roadPanel.gameObject.activeInHierarchy);
			Assert.False(GameManager.OnRoad);
			Assert.Equal("Stop", stop.Text);
			// The car stopped before gaining any distance.
			Assert.Equal(100, Stats.Distance);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void ThePauseButtonHoldsTheCarStillUnderThePauseMenu()
		{
			GPS gps = StartRoad(null);

			Button(gps.roadPanel, "PauseButton").Click();
			// Many steps under the pause menu, yet the distance must stay at 100.
			Engine.Run(600);

			Assert.True(GameManager.pauseMenu.activeSelf);
			Assert.Equal(100, Stats.Distance);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheHourlyMealEatsByRationsAndAnEmptyLarderStarvesTheParty()
		{
			// Calls Stats directly, without the start-up.
			Stats.Endless = false;
			Stats.players = Party();
			Stats.players[4].condition = eCondition.Dead;
			Stats.players[3].condition = eCondition.PassedOut;
			Stats.Rations = eRation.Large;
			Stats.Food = 13;
			Stats.Baby = false;

			// 13 food does not cover the meal, so food falls to 0 with this message; the next
			// hour, with nothing left, returns null.
			Assert.Equal("You are out of food. Try scavenging for more.", Stats.IncrementFood());
			Assert.Equal(0, Stats.Food);
			Assert.Null(Stats.IncrementFood());
			Stats.Baby = true;
			// With a baby and no food, the baby is lost instead.
			Assert.Equal("You weren't able to feed the baby any longer.", Stats.IncrementFood());
			Assert.False(Stats.Baby);

			Stats.players = Party();
			Stats.players[0].condition = Stats.players[2].condition = eCondition.Sick;
			Stats.players[0].sicknessTerm = Stats.players[2].sicknessTerm = 5;
			Stats.players[2].infected = true;
			Stats.ChangeWeather(eWeather.Blizzard, 5);
			Stats.TopCarPart = Stats.MiscCarPart = null;
			Stats.IncrementHealth();

			// Sick members 0 and 2 (2 also infected), in a blizzard with no top or misc part, are
			// expected to end at these health values.
			Assert.Equal(new[] { 98, 91, 88, 91, 91 }, Stats.players.Select(p => p.health));
		}

		[Fact]
		public void AnHourWrapsTheClockAtMidnightAndTheGardenAndRadioWorkAsItPasses()
		{
			StartGame();
			Stats.players = Party();
			foreach (PartyMember p in Stats.players) p.health = 50;
			// 23:00, so one hour wraps the clock to 0.
			Stats.Time = 23;
			Stats.TimeTaken = 40;
			Stats.Food = 0;
			Stats.ChangeWeather(eWeather.Rain, 1);
			Stats.BackCarPart = new CarUp { slot = eCarSlot.Back, name = "EZ Grow Garden" };
			Stats.MiscCarPart = new CarUp { slot = eCarSlot.Misc, name = "Radio " };

			Stats.IncrementTime();
			Assert.Equal(0, Stats.Time);
			Assert.Equal(41, Stats.TimeTaken);
			// From an empty larder, the garden is expected to yield 1 food this hour.
			Assert.Equal(1, Stats.Food);
			// The rain was set for one hour and has run out.
			Assert.Equal(0, Stats.WeatherTime);
			// Seeded so the radio's random effect lands at the same hour on every run.
			UnityEngine.Random.InitState(1);
			// Advances hours until any member's health changes, for at most 100 hours; exactly one
			// should then be at 70.
			for (int hour = 0; hour < 100 && Stats.players.All(p => p.health == 50); hour++) Stats.IncrementTime();

			Assert.Single(Stats.players, p => p.health == 70);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AppliedRoadEventsTakeNoMoreThanThereIsAndSickenOnlyTheHealthy()
		{
			StartGame();
			MapEvents events = Spawn<MapEvents>();
			var robbed = new EventResource { Text = "Bandits take [resource].", EventKind = eEvent.Resource, Resource = eResource.Ammo };
			Stats.Ammo = 3;

			// Takes only the 3 held, though the event asks for 5; with none left nothing happens
			// and null is returned.
			Assert.Equal("Bandits take 3 ammo.", events.ApplyPendingEvent(new PendingEvent { mapEvent = robbed, num = -5 }));
			Assert.Equal(0, Stats.Ammo);
			Assert.Null(events.ApplyPendingEvent(new PendingEvent { mapEvent = robbed, num = -5 }));

			Stats.players = Party();
			Stats.players[1].condition = Stats.players[2].condition = eCondition.Sick;
			Stats.players[3].condition = eCondition.Dead;
			Stats.players[4].infected = true;
			var flu = new EventSickness { Name = "the flu", InfectName = "zombie flu", Length = 3 };

			// P1 and P2 are already sick and P3 is dead, so the flu strikes P4, named with the
			// infected name and a term of 5; next comes the healthy P0, then nobody.
			Assert.Equal("P4 has zombie flu", events.ApplyPendingEvent(new PendingEvent { mapEvent = flu }));
			Assert.Equal(eCondition.Sick, Stats.players[4].condition);
			Assert.Equal(5, Stats.players[4].sicknessTerm);
			Assert.Equal("P0 has the flu", events.ApplyPendingEvent(new PendingEvent { mapEvent = flu }));
			Assert.Null(events.ApplyPendingEvent(new PendingEvent { mapEvent = flu }));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void StartPausesTheRoadUnlessTheEmbarkPanelIsOpen()
		{
			StartGame();
			PauseOnRoad pause = SpawnWired<PauseOnRoad>();

			// Escape while the embark panel is open does nothing.
			Input.SetKey(KeyCode.Escape, true);
			Engine.Step();
			Assert.False(GameManager.Paused);
			// Released for one step so the next press counts as a new one.
			Input.SetKey(KeyCode.Escape, false);
			Engine.Step();
			pause.embarkPanel.SetActive(false);
			Input.SetKey(KeyCode.Escape, true);
			Engine.Step();

			Assert.True(GameManager.Paused);
			Assert.True(GameManager.pauseMenu.activeSelf);
			Assert.Equal(0f, Time.timeScale);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheStickMovesTheCarsTargetAStepAtATimeAndKeepsItOnTheRoad()
		{
			var level = new GameObject("LevelManager");
			level.SetActive(false);
			LevelManager levelManager = level.AddComponent<LevelManager>();
			levelManager.CombatType = LevelManager.CombatTypeOverride.Combat_Chase;
			levelManager._PlayerCar = new GameObject("PlayerCar");
			levelManager._PlayerCar.transform.parent = level.transform;
			PlayerCar car = levelManager._PlayerCar.AddComponent<PlayerCar>();
			// Starts just below 200; with W and D held, x moves one step to 101 and y is expected
			// to stop at 200.
			car.transform.localPosition = car.MoveTarget = new Vector3(100, 199.5f, 0);
			var handler = new GameObject("DrivingGamepadHandler");
			handler.SetActive(false);
			handler.AddComponent<DrivingGamepadHandler>().levelManager = levelManager;
			handler.SetActive(true);

			Input.SetKey(KeyCode.D, true);
			Input.SetKey(KeyCode.W, true);
			Engine.Step();

			Assert.Equal(new Vector3(101, 200, 0), car.MoveTarget);
			Assert.Empty(Engine.Exceptions);
		}

		/// <summary>The start-up to the title as the program runs it, then the run's managers (with the given time popup) and the Road level with a fresh five-member party.</summary>
		private static void StartGame(GameObject timePopupPrefab = null)
		{
			StartOwned();
			// One endless modifier, with the pause menu hidden until a test opens it.
			RunObjects(new string[0], new[] { "Deep Sleeper" }, timePopupPrefab)._pauseMenu.SetActive(false);
			GameManager.GameTimeScale = 1;
			GameManager.StartOver();
			GameManager.tempCarUpgrade = null;
			GameManager.Paused = false;
			Application.LoadLevel("Road");
			Engine.Step();

			Stats.bTutorial = false;
			Stats.TutorialState = 0;
			Stats.Endless = false;
			Stats.Halloween = false;
			Stats.SetDifficultyEasy();
			Stats.players = Party();
			Stats.CarType = eCar.StationWagon;
			Stats.CarHealth = 100;
			Stats.Pace = ePace.Normal;
			Stats.Rations = eRation.Large;
			Stats.Food = 100;
			Stats.Fuel = 10;
			Stats.Baby = false;
			Stats.Time = 12;
			Stats.ChangeWeather(eWeather.Normal, 0);
			Stats.FrontCarPart = Stats.TopCarPart = Stats.BottomCarPart = Stats.BackCarPart = Stats.MiscCarPart = null;
			// No parts fitted, but spares on hand.
			Stats.HasTire = Stats.HasBattery = Stats.HasMuffler = true;
			Stats.MyGraveDistance = 0;
			Stats.Distance = 100;
			Stats.CurrentStretchMiles = 100;
			// The first landmark counts as visited.
			Stats.VisitedLandmarks = new List<int> { 0 };
			Stats.LocationState = eLocationState.NotAtCity;
		}

		/// <summary>StartGame, then the road as its scene held it: GPS on a long stretch out of the first landmark, MapEvents giving only the given event (null: nothing), and the road panel under its panel manager.</summary>
		private static GPS StartRoad(MapEvent onlyEvent)
		{
			StartGame();
			var gpsObject = new GameObject("GPS");
			gpsObject.SetActive(false);
			GPS gps = gpsObject.AddComponent<GPS>();
			gps.Landmarks = new List<Landmark>
			{
				new Landmark { Name = "Washington DC", landmarkID = eLandmark.WashingtonDC, destinations = new[] { new LandmarkDestination { landmarkID = eLandmark.Pittsburgh, distance = 1000 } } },
				new Landmark { Name = "Pittsburgh", landmarkID = eLandmark.Pittsburgh, bCity = true, destinations = new LandmarkDestination[0] },
			};
			gps.popUpPrefab = Engine.Prefab("RoadPopup");
			var message = new GameObject("Spr_Message");
			message.transform.parent = gps.popUpPrefab.transform;
			message.AddComponent<BTButton>();

			var manager = new GameObject("RoadPanelManager");
			manager.SetActive(false);
			var panels = manager.AddComponent<BetterPanelManager>();
			var roadPanel = new GameObject("RoadPanel");
			var menuPanel = new GameObject("MenuPanel");
			// Both panels sit under the manager.
			roadPanel.transform.parent = menuPanel.transform.parent = manager.transform;
			panels.panels = new[] { new QuavivoPanel { panel = roadPanel, optionalButtons = new UIButton[0] }, new QuavivoPanel { panel = menuPanel, optionalButtons = new UIButton[0] } };
			panels.InitialPanel = roadPanel;
			gps.roadPanel = roadPanel.AddComponent<RoadPanel>();
			gps.roadPanel.MainPanelManager = gps.RoadPanelManager = panels;
			gps.roadPanel.menuPanel = gps.menuPanel = menuPanel;
			// Wires the road panel and then its stat display; the health bars are wired on their
			// own.
			Wire(Wire(gps.roadPanel).statDisplay);
			Wire(gps.roadPanel.healthBars);
			// The trip heads for Pittsburgh, 1000 miles away.
			Stats.CurrentDestination = gps.Landmarks[1];

			var eventsObject = new GameObject("MapEvents");
			eventsObject.SetActive(false);
			MapEvents events = eventsObject.AddComponent<MapEvents>();
			// Only the chosen kind of event gets a weight, so nothing else can be rolled.
			if (onlyEvent is EventResource resource) { events.EventWeightResource = 1; events.EventResourceList.Add(resource); }
			else if (onlyEvent is EventWeather weather) { events.EventWeightWeather = 1; events.EventWeatherList.Add(weather); }
			else events.EventWeightNothing = 1;
			// MapEvents is activated before GPS, and the panel manager last.
			eventsObject.SetActive(true);
			gpsObject.SetActive(true);
			manager.SetActive(true);
			return gps;
		}

		private static PartyMember[] Party()
		{
			return Enumerable.Range(0, 5).Select(i => new PartyMember { playerName = "P" + i }).ToArray();
		}

		private static void StepUntil(Func<bool> done)
		{
			// Stops after 1200 steps without failing; the test's own assertions catch a condition
			// that never came true.
			for (int i = 0; i < 1200 && !done(); i++) Engine.Step();
		}

		private static string[] Popups(GPS gps)
		{
			return gps.GetComponentsInChildren<BTButton>().Select(b => b.Text).ToArray();
		}
	}
}
