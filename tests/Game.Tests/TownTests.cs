/*
 * Drives town and road panels one at a time. Each test starts the game owned, sets Stats and
 * Market statics, builds a panel through Open with its buttons pointed at panel methods by name,
 * clicks, and checks statics, texts and the loaded scene. Open keeps the object inactive while it
 * is wired, so a panel starts only once its fields and buttons exist; Panels, Popup, SpriteSheet
 * and Animations supply the scene pieces panels expect. StartGame resets statics that carry over
 * between tests, Arrive sets Stats and a GPS as if a stop had just been reached, and fixed Random
 * seeds pin down rolled offers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Steamworks;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	public class TownTests : GameTest
	{
		[Fact]
		public void BuyingFoodChargesThePricePerTenOuncesTakesItOffTheShelfAndNeverMoreThanIsLeft()
		{
			StartGame();
			Stats.Money = 100;
			Stats.Food = 5;
			// Thirty ounces are on the shelf at $6 per ten. No fuel is on offer, so its row is
			// hidden.
			Market.supplyFood = 30;
			Market.valueFood = 6;
			Market.supplyFuel = 0;
			BuyPanel shop = Open<BuyPanel>(p =>
			{
				On(p.btnFood, p, "BuyFoodDisplay");
				On(p.btnPlus, p, "Plus");
				On(p.buyBtn, p, "Buy");
			});

			Assert.Equal("$6", shop.txtFood.Text);
			Assert.False(shop.objFuel.activeSelf);
			// Worked case: picking food and pressing Plus once selects 20 ounces, two lots at $6
			// for $12. Buying then takes money from 100 to 88, food from 5 to 25 and the shelf
			// from 30 to 10.
			shop.btnFood.Click();
			shop.btnPlus.Click();
			Assert.Equal("Cost: $12", shop.txtCost.Text);
			shop.buyBtn.Click();

			Assert.Equal(88, Stats.Money);
			Assert.Equal(25, Stats.Food);
			Assert.Equal(10, Market.supplyFood);
			Assert.Equal("Your Money: $88", shop.yourMoney.Text);

			// Five ounces is less than one ten-ounce lot, so Buy stays disabled rather than
			// selling more than is left.
			Market.supplyFood = 5;
			shop.btnFood.Click();
			Assert.False(shop.buyBtn.controlIsEnabled);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void SellingAmmoPaysAThirdOfThePricePerLotAndWorthlessGoodsCannotBeSold()
		{
			StartGame();
			Stats.Money = 10;
			Stats.Ammo = 60;
			Stats.Food = 50;
			Market.valueAmmo = 14;
			// Food priced at $2 is worth nothing when sold, so its button starts disabled.
			Market.valueFood = 2;
			SellPanel shop = Open<SellPanel>(p =>
			{
				On(p.btnAmmo, p, "SellAmmoDisplay");
				On(p.btnFood, p, "SellFoodDisplay");
				On(p.btnPlus, p, "Plus");
				On(p.sellBtn, p, "Sell");
			});

			Assert.False(shop.btnFood.controlIsEnabled);
			// Worked case: ammo at $14 sells for a third, $4 per lot of 20 in whole dollars.
			// Picking ammo and pressing Plus once selects two lots, 40 rounds, for $8. Money goes
			// from 10 to 18 and ammo from 60 to 20.
			shop.btnAmmo.Click();
			shop.btnPlus.Click();
			Assert.Equal("Amount: $8", shop.txtCost.Text);
			shop.sellBtn.Click();

			Assert.Equal(18, Stats.Money);
			Assert.Equal(20, Stats.Ammo);
			Assert.Equal(50, Stats.Food);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void RepairingAtTheAutoShopBuysTwentyHealthUpToFullAtTheFullPrice()
		{
			StartGame();
			Stats.Money = 100;
			Stats.CarHealth = 70;
			Market.valueRepairs = 30;
			RepairAutoShopPanel shop = Open<RepairAutoShopPanel>(p =>
			{
				Wire(p.health);
				On(p.repairButton, p, "Repair");
			});

			Assert.Equal("Pay $30 to repair the station wagon?", shop.message.Text);
			// Worked case: the first repair takes health from 70 to 90 for $30. The second caps it
			// at 100 and still costs the full $30. The third click finds the button disabled at
			// full health, so money ends at 40.
			shop.repairButton.Click();
			shop.repairButton.Click();
			shop.repairButton.Click();

			Assert.Equal(100, Stats.CarHealth);
			Assert.Equal(40, Stats.Money);
			Assert.False(shop.repairButton.controlIsEnabled);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void BuyingTheAutoShopsUpgradeFitsItInItsSlotAndTakesItOffTheShop()
		{
			StartGame();
			// The name carries a trailing space, and the lookup has to match it exactly.
			CarUp radio = Parts().List.First(p => p.name == "Radio ");
			Stats.Money = 100;
			Market.carUpgrade = radio;
			Market.valueUpgrade = 60;
			CarUpgradePanel offer = null;
			AutoShopPanel garage = Open<AutoShopPanel>(p =>
			{
				// The upgrade offer is built inside the garage's set-up so both can share one
				// panel manager. Its own wired manager is destroyed first, so only the shared one
				// runs.
				offer = Open<CarUpgradePanel>(u =>
				{
					u.carUpSpriteSheet = SpriteSheet();
					UnityEngine.Object.DestroyImmediate(u.panelManager.gameObject);
					On(u.buyButton, u, "Buy");
				});
				// The shared manager starts on the garage panel and also holds the upgrade panel,
				// so clicking the upgrade button moves between the two.
				p.panelManager = offer.panelManager = Panels(p.panelManager, p.gameObject, p.upgradePanel = offer.gameObject);
				offer.autoShopPanel = p.gameObject;
				p.upgradeSprite = SpriteSheet();
				On(p.btnUpgrade, p, "BuyUpgradeDisplay");
			});
			Engine.Step();

			garage.btnUpgrade.Click();
			Engine.Step();
			Assert.Equal("Pay $60 for", offer.newText.Text);
			Assert.Equal("Radio ", offer.name.Text);
			offer.buyButton.Click();
			Engine.Step();

			// The bought part is the very CarUp object, now fitted in the misc slot. $100 less $60
			// leaves $40, and the garage comes back with its upgrade button disabled.
			Assert.Same(radio, Stats.MiscCarPart);
			Assert.Equal(40, Stats.Money);
			Assert.True(garage.gameObject.activeSelf);
			Assert.False(garage.btnUpgrade.controlIsEnabled);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheCarPanelsDrawEachFittedPartByTheNameTheGameGivesIt()
		{
			StartGame();
			// Every part in the list is fitted, one per slot.
			foreach (CarUp part in Parts().List) Stats.GiveCarUpgrade(part);
			CarPanel car = Open<CarPanel>(p =>
			{
				// Six animations per overlay allow any index up to 5 to be shown.
				foreach (PackedSprite overlay in new[] { p.carSpr, p.topCarSpr, p.frontCarSpr, p.bottomCarSpr, p.miscCarSpr }) Animations(overlay, 6);
			});
			CarPartsPanel parts = Open<CarPartsPanel>(p =>
			{
				p.carUpSpriteSheet = SpriteSheet();
				foreach (PackedSprite overlay in new[] { p.carSpr, p.topCarSpr, p.frontCarSpr, p.bottomCarSpr, p.miscCarSpr }) Animations(overlay, 6);
				On(p.miscPartButton, p, "InfoMisc");
			});
			Engine.Step();
			parts.miscPartButton.Click();

			// The expected indices, 5, 2, 2 and 1, differ from the parts' frame fields (2, 1, 3
			// and 4), so each overlay is picked from the fitted part's name. Both panels must
			// agree.
			Assert.Equal(new[] { 5, 2, 2, 1 }, new[] { car.topCarSpr, car.frontCarSpr, car.bottomCarSpr, car.miscCarSpr }.Select(s => s.CurAnimIndex));
			Assert.Equal(new[] { 5, 2, 2, 1 }, new[] { parts.topCarSpr, parts.frontCarSpr, parts.bottomCarSpr, parts.miscCarSpr }.Select(s => s.CurAnimIndex));
			Assert.True(parts.infoWindow.activeSelf);
			Assert.Equal("Radio ", parts.currentName.Text);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AMedkitHealsAWoundedMemberAndLowersTheirRadiation()
		{
			StartGame();
			Stats.Medkit = 1;
			Stats.players[1].health = 40;
			Stats.players[1].radiation = 40;
			Stats.players[2].health = 40;
			Stats.players[2].condition = eCondition.Dead;
			MedkitPanel panel = Open<MedkitPanel>(p =>
			{
				// Five buttons, Button1 to Button5, one per party member in order, each calling
				// the method of its own name.
				p.button = Enumerable.Range(1, 5).Select(i => On(Child(p.gameObject, "Button" + i, Vector3.zero).AddComponent<BTButton>(), p, "Button" + i)).ToArray();
			});

			// Only member 1 is wounded and alive. Member 2 has the same health but is dead, so
			// their button stays off.
			Assert.Equal(new[] { false, true, false, false, false }, panel.button.Select(b => b.controlIsEnabled));
			// Worked case: the kit takes member 1's health from 40 to 70 and radiation from 40 to
			// 10. With no kits left, every button turns off.
			panel.button[1].Click();

			Assert.Equal(0, Stats.Medkit);
			Assert.Equal(70, Stats.players[1].health);
			Assert.Equal(10, Stats.players[1].radiation);
			Assert.All(panel.button, b => Assert.False(b.controlIsEnabled));
			Assert.Contains("You have 0 medkits remaining.", panel.message.Text);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheRationAndPaceButtonsShowTheStoredChoiceAndSetANewOne()
		{
			StartGame();
			Stats.Rations = eRation.Small;
			Stats.Pace = ePace.Fast;
			RationButtons rations = Open<RationButtons>(p => On(p.large, p, "SetRationLarge"));
			PaceButtons pace = Open<PaceButtons>(p => On(p.slow, p, "SetPaceSlow"));
			// One Step lets both panels start and set their toggles from the stored choices before
			// the toggles are read.
			Engine.Step();

			Assert.True(rations.small.Value);
			Assert.True(pace.fast.Value);
			Assert.Equal("The pace you travel will affect your car. Take it slow and steady at 30 mph, move with a little urgency at 45 mph, or push the car to its limits at 60 mph.", pace.infoText.Text);
			rations.large.Click();
			pace.slow.Click();

			Assert.Equal(eRation.Large, Stats.Rations);
			Assert.Equal(ePace.Slow, Stats.Pace);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TakingAJobStartsItsFightAndThePayIsHandedOverBackInTown()
		{
			StartGame();
			Stats.Food = 0;
			// A Travel job paying 30 food at difficulty 1, which the board shows as Normal. Food
			// starts at 0, so the pay stands out.
			Market.Jobs.Add(Market.GenerateJob("Travel", eResource.Food, 30, 1));
			JobsPanel board = Open<JobsPanel>(Board);

			Assert.Equal("Recovery\n\nI dropped something of great value to me just outside of town. If you find it, please return it.\n\nDifficulty:\nNormal\n\nPayment:\n30 food", board.buttons[0].Text);
			// Only one job exists, so the second button is hidden.
			Assert.False(board.buttons[1].gameObject.activeSelf);
			board.buttons[0].Click();
			// Taking the job loads the Combat scene with the job's template. No fight is played;
			// the test goes straight to a new board.
			Engine.Run(120);
			Assert.Equal("Combat", Application.loadedLevelName);
			Assert.Equal("TravelTemplate", Stats.CurrentCombat);

			// Opening the board again hands over the pay. Food goes from 0 to 30, a message popup
			// appears, no more jobs are offered and the pay resource is reset to Random.
			board = Open<JobsPanel>(Board);
			Assert.Equal(30, Stats.Food);
			Assert.Equal("You earned 30 food.", board.popup.GetComponentInChildren<BTButton>().Text);
			Assert.True(board.noMore.activeSelf);
			Assert.Equal(eResource.Random, Market.JobResource);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void RestingPassesTheChosenHoursFeedingThePartyEachHour()
		{
			StartGame();
			// The rest takes place in a city, starting at noon.
			GameManager.AtCity = true;
			Stats.Food = 100;
			Stats.Time = 12;
			RestPanel rest = Open<RestPanel>(p =>
			{
				Wire(p.health);
				p.popUpPrefab = Popup();
				On(p.restButton, p, "StartRest");
			});
			// The test expects 2/11 on the slider to mean three hours.
			rest.slider.Value = 2 / 11f;

			rest.restButton.Click();
			// Worked case: three hours take time from 12 to 15, shown as 3 p.m., and food from 100
			// to 70 at 10 per hour. When the rest is over, the panel returns to its question and
			// shows its button again.
			Engine.Run(600);

			Assert.Equal(15, Stats.Time);
			Assert.Equal(70, Stats.Food);
			Assert.Equal("Time: 3 p.m.", rest.timeText.Text);
			Assert.Equal("How long would you like to rest?", rest.restingText.Text);
			Assert.True(rest.restButton.gameObject.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void RepairingWithScrapPlaysTheWrenchGameAndMendsTheCarByTheGrade()
		{
			StartGame();
			Stats.Scrap = 10;
			Stats.CarHealth = 50;
			RepairPanel garage = Open<RepairPanel>(p =>
			{
				Wire(p.health);
				// Each wrench starts at x 0, level with its goal at x 105, moving at 600 on each
				// axis. With this layout the test expects a perfect grade without any input.
				p.moveSpeed = new Vector2(600, 600);
				p.goals = Enumerable.Range(0, 8).Select(i => Child(p.gameObject, "Goal" + i, new Vector3(105, i, 0))).ToArray();
				p.wrenches = Enumerable.Range(0, 8).Select(i => Child(p.gameObject, "Wrench" + i, new Vector3(0, i, 0))).ToArray();
				p.ComboTextPrefab = Engine.Prefab("ComboText");
				Wire(p.ComboTextPrefab.AddComponent<ComboText>());
				On(p.use8Btn, p, "StartRepair8");
			});

			// Repairing with eight scrap takes scrap from 10 to 2 at once, before the game is
			// played.
			garage.use8Btn.Click();
			Assert.Equal(2, Stats.Scrap);
			Engine.Run(900);

			Assert.True(garage.doneGameButton.activeSelf);
			Assert.Equal("Grade - AAA", garage.gradeText.Text);
			Assert.Equal("You repaired for 20+8", garage.resultText.Text);
			// Worked case: health 50 plus 20 plus the 8 shown after it gives 78.
			Assert.Equal(78, Stats.CarHealth);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AMedkitOnAPassedOutMemberIsSpentTakingThemToTheHealingScene()
		{
			StartGame();
			Stats.Medkit = 2;
			Stats.players[3].health = 10;
			Stats.players[3].condition = eCondition.PassedOut;
			MedkitPanel panel = Open<MedkitPanel>(p =>
			{
				p.button = Enumerable.Range(1, 5).Select(i => On(Child(p.gameObject, "Button" + i, Vector3.zero).AddComponent<BTButton>(), p, "Button" + i)).ToArray();
			});

			// Button index 3 is member 3, who is passed out. The kit is spent (2 to 1), but health
			// stays at 10, because the test expects the CloseEncounter scene with that member as
			// target instead.
			panel.button[3].Click();
			Engine.Run(120);

			Assert.Equal(1, Stats.Medkit);
			Assert.Equal(10, Stats.players[3].health);
			Assert.Same(Stats.players[3], GameManager.TargetPlayer);
			Assert.Equal("CloseEncounter", Application.loadedLevelName);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void ScavengingFromTheSuppliesCostsFoodAndAnHourAndAsksFirstWhenBadlyHurt()
		{
			StartGame();
			Stats.Food = 50;
			Stats.Time = 14;
			// At 20 health the leader is badly hurt, so scavenging first asks in the caution
			// popup.
			Stats.players[0].health = 20;
			UIButton scavenge = null, yes = null;
			SuppliesPanel supplies = Open<SuppliesPanel>(p =>
			{
				scavenge = On(Child(p.gameObject, "Scavenge", Vector3.zero).AddComponent<UIButton>(), p, "Scavenge");
				yes = On(Child(p.cautionPopup, "Yes", Vector3.zero).AddComponent<UIButton>(), p, "YesScavenge");
			});

			Assert.Equal("Time: 2 p.m.", supplies.timeText.Text);
			Assert.Equal("Zombie Activity: Low", supplies.zombieActivityText.Text);
			scavenge.Click();
			// Nothing is spent before Yes. After it, food goes from 50 to 40, time from 14 to 15,
			// and the Combat scene loads with the scavenge template.
			Assert.True(supplies.cautionPopup.activeSelf);
			Assert.Equal(50, Stats.Food);
			yes.Click();
			Engine.Run(120);

			Assert.Equal(40, Stats.Food);
			Assert.Equal(15, Stats.Time);
			Assert.Equal("ScavengeTemplate", Stats.CurrentCombat);
			Assert.Equal("Combat", Application.loadedLevelName);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void HiringMercenariesChargesThemAndSendsTheCarThroughTheHordeOnceTheHoursPass()
		{
			StartGame();
			Stats.Money = 60;
			Stats.Food = 100;
			Stats.Time = 8;
			MercPanel merc = Open<MercPanel>(p =>
			{
				// The fording panel manager is swapped for one that starts on the merc panel and
				// also holds a driving panel to go on to.
				p.fordingPanelManager = Panels(p.fordingPanelManager, p.gameObject, p.drivingPanel = new GameObject("DrivingPanel"));
				On(p.agreeButton, p, "Agree");
			});
			Engine.Step();

			// Agreeing charges $50 at once (60 to 10). The drive waits for four hours to pass, 8
			// to 12, which the 700 frames cover. It then shows the driving panel with a Merc horde
			// approach and no time popup.
			merc.agreeButton.Click();
			Assert.Equal(10, Stats.Money);
			Engine.Run(700);

			Assert.Equal(12, Stats.Time);
			Assert.Equal(eHordeApproach.Merc, merc.fordingState.hordeApproach);
			Assert.True(merc.drivingPanel.activeSelf);
			Assert.False(GameManager.bTimePopup);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void ArrivingInACityShowsItsNameLoadsItsMarketAndLeadsIntoTown()
		{
			StartGame();
			Market.valueFood = 7;
			Market.supplyFood = 40;
			Market.Jobs.Add(Market.GenerateJob("Defense", eResource.Money, 25, 2));
			// The market is saved and then cleared, so the values seen after arrival can only have
			// been loaded back for the stop.
			Market.Save();
			Market.valueFood = 0;
			Market.Jobs.Clear();
			GameObject menu = new GameObject("MenuPanel");

			// The picture shows the animation whose index is the landmark id, which is why
			// Animations gives it six entries.
			CityPanel arrival = Arrive(new Landmark { Name = "Pittsburgh", landmarkID = eLandmark.Pittsburgh, bCity = true }, menu);
			Engine.Step();
			Assert.Equal("Pittsburgh", arrival.locationText.Text);
			Assert.Equal((int)eLandmark.Pittsburgh, arrival.image.CurAnimIndex);
			Assert.Equal(eLocationState.ArrivedAndAfterMessages, Stats.LocationState);
			Assert.Equal(7, Market.valueFood);
			Assert.Equal(40, Market.supplyFood);
			Market.Job job = Market.Jobs.Single();
			Assert.Equal(("Defense", eResource.Money, 25, 2), (job.combat, job.payment, job.amount, job.difficulty));

			// The Continue button made in Arrive calls Close. After it, the panel hides, the town
			// is set and the menu panel opens.
			arrival.GetComponentsInChildren<UIButton>().Single(b => b.methodToInvoke == "Close").Click();
			Engine.Run(120);
			Assert.True(GameManager.SetTown);
			Assert.True(menu.activeSelf);
			Assert.False(arrival.gameObject.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void TheTownIsDressedOncePerStopWithOnlyWhatItRolledAndLooksTheSameWhenTheMenuComesBackToIt(bool city)
		{
			StartGame();
			Market.Save();
			Arrive(new Landmark { Name = "Somewhere", landmarkID = eLandmark.Pittsburgh, bCity = city }, new GameObject("MenuPanel"));
			// The scenery is all showing, as a busier stop's picture could leave it.
			TownPanel town = Open<TownPanel>(p =>
			{
				// Every child except images and the two shop buttons is moved under images, so the
				// loops below cover all the scenery.
				foreach (Transform t in p.transform.Cast<Transform>().ToList())
					if (t.gameObject != p.images && t.gameObject != p.autoShopButton && t.gameObject != p.combatTrainerButton)
						t.parent = p.images.transform;
			});
			Engine.Step();
			GameObject[] scenery = town.images.transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
			bool[] shown = scenery.Select(go => go.activeSelf).ToArray();

			// The panel is hidden, all its scenery turned off, and the panel shown again. The
			// scenery must come back exactly as first rolled, so the stop is dressed once and not
			// rolled again.
			town.gameObject.SetActive(false);
			foreach (GameObject go in scenery) go.SetActive(false);
			town.gameObject.SetActive(true);
			Engine.Step();

			Assert.Equal(shown, scenery.Select(go => go.activeSelf));
			Assert.Equal(city, town.city.activeSelf);
			Assert.Equal(city, town.autoShopButton.activeSelf);
			// A city shows between four and six people, a smaller stop between one and three.
			Assert.InRange(new[] { town.person1, town.person2, town.person3, town.person4, town.person5, town.person6 }.Count(p => p.activeSelf), city ? 4 : 1, city ? 6 : 3);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AcceptingAStrangersTradeSwapsTheGoodsAndThenNoOneElseIsLeft()
		{
			StartGame();
			foreach (eResource r in new[] { eResource.Fuel, eResource.Scrap, eResource.Food, eResource.Medkit, eResource.Ammo, eResource.Money, eResource.Tire, eResource.Battery, eResource.Muffler }) Stats.GiveResource(r, 200, false);
			// A fixed seed fixes the offer, and 200 of every resource means any asked amount can
			// be paid.
			UnityEngine.Random.InitState(5);
			TradePanel trade = Open<TradePanel>(p =>
			{
				p.supplySprites = new PackedSprite[0];
				On(p.yesButton, p, "YesButton");
			});
			// The amounts and resource names are read back out of the offer text, so the check
			// holds whatever the seed rolled.
			var offer = Regex.Match(trade.tradeText.Text, @"(\d+) of their (\w+)");
			var ask = Regex.Match(trade.tradeText.Text, @"(\d+) of your (\w+)");
			eResource theirs = Stats.GetResourceString(offer.Groups[2].Value), yours = Stats.GetResourceString(ask.Groups[2].Value);

			Assert.True(trade.yesButton.controlIsEnabled);
			trade.yesButton.Click();

			// Accepting adds what they offer and takes away what they ask. Then the stranger is
			// gone, Yes is hidden and No reads Done.
			Assert.Equal(200 + int.Parse(offer.Groups[1].Value), Stats.GetResource(theirs));
			Assert.Equal(200 - int.Parse(ask.Groups[1].Value), Stats.GetResource(yours));
			Assert.Equal("You encounter no one else to trade with.", trade.tradeText.Text);
			Assert.False(trade.yesButton.gameObject.activeSelf);
			Assert.Equal("Done", trade.noButton.Text);
			Assert.Empty(Engine.Exceptions);
		}

		[Theory]
		[InlineData(true, 2)]
		[InlineData(false, 1)]
		public void AStopsMarketIsPricedByTheTripsProgressStockedInWholeLotsAndACityOffersTwoJobs(bool city, int jobs)
		{
			StartGame();
			Arrive(new Landmark { Name = "Somewhere", landmarkID = eLandmark.Pittsburgh, bCity = city }, new GameObject("MenuPanel"));
			// Set after Arrive, which puts the distance at 300, so prices are rolled for 2850
			// miles.
			Stats.Distance = 2850;
			CarUp part = Parts().List[1];

			Market.GenerateMarket(part, null);
			Market.GenerateJobs();

			// Expected ranges: fuel between 24 and 36, repairs between four and six times the
			// scrap price, ammo in lots of 20 and food in lots of 10.
			Assert.InRange(Market.valueFuel, 24, 36);
			Assert.InRange(Market.valueRepairs, (int)(Market.valueScrap * 4), Market.valueScrap * 6);
			Assert.Equal(0, Market.supplyAmmo % 20);
			Assert.Equal(0, Market.supplyFood % 10);
			Assert.Same(part, Market.carUpgrade);
			Assert.Contains(Market.combatTech, CombatTraining.Instance.List);
			// A city rolls two jobs and a smaller stop one.
			Assert.Equal(jobs, Market.Jobs.Count);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheRouteChoiceOffersTheSameSuppliesEachTimeItOpensAtAStop()
		{
			SteamApps.StandInInstalledDlc.Add(FinalCutAppId);
			StartGame();
			Stats.Endless = false;
			Stats.Distance = 300;
			Stats.VisitedLandmarks = new List<int>();
			var city = new Landmark { Name = "Pittsburgh", landmarkID = eLandmark.Pittsburgh, bCity = true, destinations = new LandmarkDestination[0] };
			var town = new Landmark { Name = "Somewhere", landmarkID = eLandmark.Farmland, destinations = new LandmarkDestination[0] };
			// From Washington DC the routes lead to the city 300 miles on and to the town 200
			// miles on.
			var here = new Landmark { Name = "Washington DC", landmarkID = eLandmark.WashingtonDC, destinations = new[] { new LandmarkDestination { landmarkID = city.landmarkID, distance = 300 }, new LandmarkDestination { landmarkID = town.landmarkID, distance = 200 } } };
			foreach (Landmark stop in new[] { here, city, town }) stop.bigMapIcon = new GameObject(stop.Name, typeof(UIButton));
			var gps = new GameObject("GPS");
			gps.SetActive(false);
			gps.AddComponent<GPS>().Landmarks = new List<Landmark> { here, city, town };
			gps.SetActive(true);
			Stats.CurrentDestination = here;
			// One fixed seed for the first roll; the second opening must show the same offers
			// without a reseed.
			UnityEngine.Random.InitState(2);
			TravelChoicePanel choice = Open<TravelChoicePanel>(p => p.PixelLinePrefab.AddComponent<PixelLine>());
			Func<string> offers = () => string.Join(",", choice.carUpgrade.Select(c => c.name).Concat(choice.combatTech.Select(t => t.name)));
			string first = offers();

			// Turning the panel off and on runs its enable code again, which must not reroll the
			// offers.
			choice.gameObject.SetActive(false);
			choice.gameObject.SetActive(true);

			Assert.Equal(first, offers());
			Assert.Empty(Engine.Exceptions);
		}

		/// <summary>The program's own start, owned, up to the title, with the scene lists the town reads, then a new run's stats.</summary>
		private static void StartGame()
		{
			// The TimePopup prefab is built with its own message popup before RunObjects is given
			// it along with the combat tech and endless modifier names.
			StartOwned();
			GameObject timePopup = Engine.Prefab("TimePopup");
			Wire(timePopup.AddComponent<TimePopup>()).popUpPrefab = Popup();
			RunObjects(new[] { "Kick", "Block" },
				new[] { "Bad Weather", "Closer Landmarks", "Deep Sleeper", "Fortitude", "All Fat Zombies", "Baby On Board", "Infected Party", "Lone Protagonist", "No Fording", "Slow Zombies" }, timePopup);
			Parts();
			// These statics keep their values from test to test in one process, so each is set
			// back: no other active panel, normal time scale, no upgrade slot, a cleared run, and
			// an empty market holding the first combat tech.
			BetterPanelManager.hackOtherActivePanelName = null;
			GameManager.GameTimeScale = 1f;
			Stats.UpgradeSaveSlot = -1;
			Stats.ClearSaveGame(false);
			Market.Jobs = new List<Market.Job>();
			Market.combatTech = CombatTraining.Instance.List[0];
			Market.carUpgrade = null;
			Market.JobResource = eResource.Random;
			Market.JobAmount = 0;
		}

		/// <summary>The car upgrades list the scene held (CarUpgrades), named as the game's code reads them.</summary>
		private static CarUpgrades Parts()
		{
			// Returns the existing instance when there is one, so the list is built once. Tests
			// that use Assert.Same then compare against the same CarUp objects.
			if (CarUpgrades.Instance != null) return CarUpgrades.Instance;
			var go = new GameObject("CarUpgrades");
			go.SetActive(false);
			go.AddComponent<CarUpgrades>().List = new[]
			{
				new CarUp { slot = eCarSlot.Misc, name = "Radio ", description = "Music heals.", frame = 4 },
				new CarUp { slot = eCarSlot.Back, name = "Toolchest", description = "Better repairs.", frame = 7 },
				new CarUp { slot = eCarSlot.Top, name = "Tinted Windows", description = "Shade.", frame = 2 },
				new CarUp { slot = eCarSlot.Front, name = "V6 Engine", description = "Faster.", frame = 1 },
				new CarUp { slot = eCarSlot.Bottom, name = "Snow Tires", description = "Grip.", frame = 3 },
			};
			go.SetActive(true);
			return go.GetComponent<CarUpgrades>();
		}

		/// <summary>A panel as its scene held it: its object fields wired, every button with its label, the set-up's own wiring, then enabled.</summary>
		private static T Open<T>(Action<T> setUp = null) where T : Component
		{
			var go = new GameObject(typeof(T).Name);
			// Inactive until wired, set up and labelled, so the panel's start-up code sees the
			// finished object.
			go.SetActive(false);
			T panel = Wire(go.AddComponent<T>());
			setUp?.Invoke(panel);
			// Controls without a SpriteText get one so their Text can be read and set; the search
			// includes inactive children.
			foreach (AutoSpriteControlBase control in go.GetComponentsInChildren<AutoSpriteControlBase>(true))
				if (control.GetComponentsInChildren<SpriteText>(true).Length == 0) control.gameObject.AddComponent<SpriteText>();
			go.SetActive(true);
			return panel;
		}

		/// <summary>The road's GPS with its arrival panel at a stop just reached from Washington DC, as the road scene holds them when the party arrives.</summary>
		private static CityPanel Arrive(Landmark stop, GameObject menu)
		{
			CityPanel arrival = Open<CityPanel>(p =>
			{
				Animations(p.image, 6);
				p.PanelManager = Panels(p.PanelManager, p.gameObject, p.menuPanel = menu);
				On(Child(p.gameObject, "Continue", Vector3.zero).AddComponent<UIButton>(), p, "Close");
			});
			// A two-stop route from Washington DC, 300 miles long, with distance and stretch both
			// at 300 and the state Arrived. The GPS is activated last, so when it starts it finds
			// the party at the stop.
			var start = new Landmark { Name = "Washington DC", landmarkID = eLandmark.WashingtonDC, destinations = new[] { new LandmarkDestination { landmarkID = stop.landmarkID, distance = 300 } } };
			stop.destinations = new LandmarkDestination[0];
			GameManager.OnRoad = false;
			GameManager.AtCity = false;
			Stats.Distance = 300;
			Stats.CurrentStretchMiles = 300;
			Stats.VisitedLandmarks.Add((int)eLandmark.WashingtonDC);
			Stats.CurrentDestination = stop;
			Stats.LocationState = eLocationState.Arrived;
			var go = new GameObject("GPS");
			go.SetActive(false);
			GPS gps = go.AddComponent<GPS>();
			gps.Landmarks = new List<Landmark> { start, stop };
			gps.cityPanel = arrival;
			go.SetActive(true);
			return arrival;
		}

		private static void Board(JobsPanel p)
		{
			// Two job buttons calling Job1 and Job2, plus the popup used for pay messages.
			p.buttons = new[] { On(Child(p.gameObject, "Job1", Vector3.zero).AddComponent<UIButton>(), p, "Job1"), On(Child(p.gameObject, "Job2", Vector3.zero).AddComponent<UIButton>(), p, "Job2") };
			p.popUpPrefab = Popup();
		}

		private static GameObject Child(GameObject parent, string name, Vector3 position)
		{
			var child = new GameObject(name);
			child.transform.parent = parent.transform;
			// Position is set after parenting, so it is a world position.
			child.transform.position = position;
			return child;
		}

		/// <summary>
		/// Points a button at a method on target by name and returns the button, so set-ups can
		/// chain the call.
		/// </summary>
		private static TButton On<TButton>(TButton button, MonoBehaviour target, string method) where TButton : AutoSpriteControlBase
		{
			button.scriptWithMethodToInvoke = target;
			button.methodToInvoke = method;
			return button;
		}

		/// <summary>A panel manager over these panels, the first one open, as the town's menus are, in place of the wired one.</summary>
		private static BetterPanelManager Panels(BetterPanelManager wired, params GameObject[] panels)
		{
			// DestroyImmediate removes the wired manager now rather than at the end of the frame,
			// so only the new one manages the panels.
			UnityEngine.Object.DestroyImmediate(wired.gameObject);
			var go = new GameObject("PanelManager");
			go.SetActive(false);
			var manager = go.AddComponent<BetterPanelManager>();
			manager.panels = panels.Select(panel => new QuavivoPanel { panel = panel, optionalButtons = new UIButton[0] }).ToArray();
			manager.InitialPanel = panels[0];
			go.SetActive(true);
			return manager;
		}

		/// <summary>The message popup prefab: a RoadPopup with its text button.</summary>
		private static GameObject Popup()
		{
			GameObject popup = Engine.Prefab("Popup");
			RoadPopup road = popup.AddComponent<RoadPopup>();
			var button = new GameObject("Okay");
			button.transform.parent = popup.transform;
			// The button closes the popup and carries the SpriteText used as its message text.
			road.messageText = On(button.AddComponent<BTButton>(), road, "Close").gameObject.AddComponent<SpriteText>();
			return popup;
		}

		private static GameObject SpriteSheet()
		{
			GameObject sheet = Engine.Prefab("CarUpSpriteSheet");
			Animations(sheet.AddComponent<PackedSprite>(), 1);
			return sheet;
		}

		private static void Animations(PackedSprite sprite, int count)
		{
			// Count animations of eight frames, named Anim0 upward, so CurAnimIndex can hold any
			// index below count.
			sprite.animations = Enumerable.Range(0, count).Select(i => new UVAnimation { name = "Anim" + i, frameCount = 8 }).ToArray();
		}
	}
}
