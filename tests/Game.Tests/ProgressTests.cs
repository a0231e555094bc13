using System;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.StandIn;
using WelmeRa;
using Xunit;
using Ach = AchievementManager.EAchievementNames;

namespace Game.Tests
{
	public class ProgressTests : GameTest
	{
		/// <summary>A popup scrolls out, shows 3 s and scrolls back: 4 s at 60 frames a second, and a little.</summary>
		const int PopupFrames = 250;

		/// <summary>
		/// The seven skull types in the order WithSkulls lists them; the tests rely on this order
		/// to tell which skulls are active and which one fills a freed slot.
		/// </summary>
		static readonly eSkull[] SkullTypes = { eSkull.Kill_Zombies, eSkull.Kill_Crawlers, eSkull.Kill_Infected, eSkull.Kill_Incapped, eSkull.Kill_Fat, eSkull.Kill_Bandits, eSkull.Visit_Tombstones };

		// Achievements

		[Fact]
		public void EachAchievementUnlocksItsOwnSteamAchievementOnReachingItsGoalAndTheProgressIsSaved()
		{
			StartGame();

			// The index is also the achievement's position in the semicolon-separated
			// AchievementsOffline save string checked below.
			for (int i = 0; i < (int)Ach.ACH_Max; i++)
			{
				var name = (Ach)i;
				OrganTrailAchievement achievement = CoreStuff.Instance.GetAchievement(name);
				Assert.Equal(name, achievement.achievement);
				// Brings progress to one below unlockValue, so Steam must not report it yet; with
				// an unlockValue of 5, for example, the loop runs four times.
				for (int n = 1; n < achievement.unlockValue; n++)
					CoreStuff.Instance.IncrementAchievement(name);
				Assert.False(SteamAchieved(achievement), name + " unlocked early");
				// Two more increments: the first reaches the goal and the second goes past it, yet
				// the assertion below expects the saved count to stay at unlockValue.
				CoreStuff.Instance.IncrementAchievement(name);
				CoreStuff.Instance.IncrementAchievement(name);
				Assert.True(SteamAchieved(achievement), name + " not unlocked on Steam");
				Assert.Equal(achievement.unlockValue.ToString(), Saved("AchievementsOffline").Split(';')[i]);
			}
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void SavedAchievementProgressResumesAtStartUpAndABadEntryCountsAsNone()
		{
			// Builds 28 entries: 26 zeros, then a 4 and the unparsable "bad". They are set in the
			// callback, before any step, so start-up loads them.
			StartGame(core => SaveSystem.SetString("AchievementsOffline", string.Concat(Enumerable.Repeat("0;", 26)) + "4;bad;"));

			Assert.Equal(0, CoreStuff.Instance.GetAchievementProgress(Ach.ACH_TheLoner));
			CoreStuff.Instance.IncrementAchievement(Ach.ACH_Marathon);

			Assert.True(SteamAchieved(CoreStuff.Instance.GetAchievement(Ach.ACH_Marathon)));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AtTheTitleSteamsAchievementDataAndTheLocalProgressCatchUpWithEachOther()
		{
			// Locally only ACH_Medic has progress (10), while Steam's MedkitsUsed stat below is
			// lower (4). The test expects the higher local value to be pushed to Steam, and
			// Steam's kill stat and BigBoss achievement to be pulled into local progress.
			StartGame(core => SaveSystem.SetString("AchievementsOffline", string.Concat(Enumerable.Range(0, 28).Select(i => i == (int)Ach.ACH_Medic ? "10;" : "0;"))));
			SteamUserStats.SetStat("NumZombiesKilled", 250);
			SteamUserStats.SetStat("MedkitsUsed", 4);
			SteamUserStats.SetAchievement("BigBoss");

			// One call syncs both ways; TrueSurvivor, with nothing on either side, stays at 0.
			SteamPlatform.Instance().UpdateAchievementsFromSteamData();

			Assert.Equal(250, CoreStuff.Instance.GetAchievementProgress(Ach.ACH_Zombicide));
			Assert.Equal("250", Saved("AchievementsOffline").Split(';')[(int)Ach.ACH_Zombicide]);
			Assert.Equal(1, CoreStuff.Instance.GetAchievementProgress(Ach.ACH_BigBoss));
			Assert.Equal(0, CoreStuff.Instance.GetAchievementProgress(Ach.ACH_TrueSurvivor));
			int medkits;
			Assert.True(SteamUserStats.GetStat("MedkitsUsed", out medkits));
			Assert.Equal(10, medkits);
			Assert.Empty(Engine.Exceptions);
		}

		// Skulls and unlocks

		[Fact]
		public void EarningASkullShowsItFillsItsSlotWithTheNextSkullAndSavesTheChallenges()
		{
			StartGame(core => WithSkulls(core));
			SpawnUnlocks();
			// Skull counts advance only in Endless, as the next test shows.
			Stats.Endless = true;

			// One crawler kill stays below the goal of 3, while three zombie kills earn
			// Kill_Zombies.
			SkullInfo.Instance.Increment(eSkull.Kill_Crawlers);
			SkullInfo.Instance.Increment(eSkull.Kill_Zombies, 3);
			// One step lets the earned skull's popup appear.
			Engine.Step();

			Assert.True(SkullInfo.Instance.GetSkull(eSkull.Kill_Zombies).bEarned);
			// Kill_Zombies leaves the five active slots and the next unused type, Kill_Bandits,
			// fills the freed one, so the active skulls are SkullTypes entries 1 to 5.
			Assert.Equal(SkullTypes.Skip(1).Take(5), SkullInfo.Instance.ActiveSkulls.Select(s => s.type));
			Assert.Equal("1,0,0,0,0,1000000", Saved("SkullInfo"));
			Assert.Equal(new[] { "Kill_Zombies skull" }, Shown());
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void SkullChallengesResumeFromTheSaveAndCountOnlyInEndless()
		{
			StartGame(core =>
			{
				WithSkulls(core);
				// A save present before start-up, loaded when the engine steps to the title.
				SaveSystem.SetString("SkullInfo", "2,1,0,0,0,1000000");
			});
			SpawnUnlocks();

			// Outside Endless the increment is ignored, so the saved string is unchanged.
			SkullInfo.Instance.Increment(eSkull.Kill_Crawlers);
			Assert.Equal("2,1,0,0,0,1000000", Saved("SkullInfo"));
			Stats.Endless = true;
			// In Endless one more crawler kill reaches the goal from the resumed progress.
			SkullInfo.Instance.Increment(eSkull.Kill_Crawlers);

			Assert.True(SkullInfo.Instance.GetSkull(eSkull.Kill_Crawlers).bEarned);
			Assert.Equal("1,0,0,0,0,1100000", Saved("SkullInfo"));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void UnlockPopupsTakeTurnsAndAnUnlockIsShownAndSavedOnce()
		{
			// With Final Cut installed, car and skin unlocks are allowed; the next test checks
			// that without it they are refused.
			SteamApps.StandInInstalledDlc.Add(FinalCutAppId);
			StartGame(core => WithSkulls(core));
			Unlocks unlocks = SpawnUnlocks();
			Stats.Endless = true;

			// Four unlocks are queued within one frame, and the repeated Hummer unlock must not
			// add a second popup.
			SkullInfo.Instance.Increment(eSkull.Kill_Zombies, 3);
			CarTypeInfo.UnlockCar(eCar.Hummer);
			CarTypeInfo.UnlockCar(eCar.Hummer);
			SkullInfo.Instance.Increment(eSkull.Kill_Crawlers, 3);
			Stats.UnlockSkin(eSkin.TheSurvivor);
			Engine.Step();

			// Only the first popup shows; each later one waits until the one before it has
			// scrolled away, PopupFrames steps apart.
			Assert.Equal(new[] { "Kill_Zombies skull" }, Shown());
			Engine.Run(PopupFrames);
			Assert.Equal(new[] { "New car unlocked", "SUV" }, Shown());
			Engine.Run(PopupFrames);
			Assert.Equal(new[] { "New character unlocked", "Survivor" }, Shown());
			Engine.Run(PopupFrames);
			Assert.Equal(new[] { "Kill_Crawlers skull" }, Shown());
			Engine.Run(PopupFrames);
			Assert.Empty(Shown());
			// Both queues must be empty once the last popup has gone.
			Assert.True(unlocks.NoPopups() && SkullInfo.Instance.NoPopups());
			Assert.Equal("010000", Saved("Cars"));
			Assert.Equal("00000000000001110", Saved("Skins"));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void WithoutFinalCutOrDrivingTheUfoNothingUnlocksAndAStorePurchaseCannotGrantFinalCut()
		{
			StartGame();
			Unlocks unlocks = SpawnUnlocks();
			IAPManager.Init();

			// Record.Exception catches anything the purchase callback throws, because the test
			// only checks that no Final Cut ownership results from it.
			Record.Exception(() => IAPIntegration.StandInRaisePurchaseStateChange(true, "IAP_FinalCut"));
			Stats.AwardPurchase(IAPManager.EProductNames.IAP_FinalCut);
			CarTypeInfo.UnlockCar(eCar.Hummer);
			Stats.UnlockSkin(eSkin.TheKing);

			Assert.False(Stats.bOwnsFinalCut);
			Assert.False(Stats.carUnlocks[(int)eCar.Hummer]);
			Assert.False(Stats.skinUnlocks[(int)eSkin.TheKing]);

			// Final Cut is now installed, but the car is the UFO, and unlocks are still expected
			// to be refused while driving it.
			SteamApps.StandInInstalledDlc.Add(FinalCutAppId);
			Stats.CarType = eCar.UFO;
			CarTypeInfo.UnlockCar(eCar.Hummer);
			Stats.UnlockSkin(eSkin.TheKing);

			Assert.False(Stats.carUnlocks[(int)eCar.Hummer]);
			Assert.False(Stats.skinUnlocks[(int)eSkin.TheKing]);
			Assert.True(unlocks.NoPopups());
			// Nothing was written to the save either.
			Assert.Equal("000000", Saved("Cars"));
		}

		// Leaderboards

		[Fact]
		public void ASubmittedScoreIsRankedOnTheOnlineBoard()
		{
			StartGame();
			// Two other entries on the CampaignEasy board, set before InitHighScores so that it
			// sees them.
			SteamUserStats.StandInSetEntry("CampaignEasy", 2, "Rival", 300);
			SteamUserStats.StandInSetEntry("CampaignEasy", 3, "Ace", 700);
			Stats.InitHighScores();

			// Submits 500 and gives the upload a few frames to finish.
			ScoreScreen.SetHighScore("CampaignEasy", "Ann", 500);
			Engine.Run(5);
			HighScore screen = OpenOnlineScores();

			Assert.Equal("Online Easy\n1 - 10", screen.title.Text);
			// Rows are in descending score order, and the player's own row reads Player, not the
			// name passed to SetHighScore.
			Assert.Equal("Ace\nPlayer\nRival\n", screen.names.Text);
			Assert.Equal("700\n500\n300\n", screen.scores.Text);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheOnlineBoardPagesByTenWithinTheRanksAndJumpsToMyBest()
		{
			StartGame();
			// 24 rivals scoring 990 down to 760 in steps of 10. Ann's 835 falls between Rival16
			// (840) and Rival17 (830), so her rank is 17 of 25.
			for (int i = 1; i <= 24; i++)
				SteamUserStats.StandInSetEntry("CampaignEasy", (ulong)(100 + i), "Rival" + i, 1000 - 10 * i);
			Stats.InitHighScores();
			ScoreScreen.SetHighScore("CampaignEasy", "Ann", 835);
			Engine.Run(5);
			HighScore screen = OpenOnlineScores();

			Assert.StartsWith("Rival1\nRival2\n", screen.names.Text);
			// On the first page there is nothing to go back to.
			Assert.False(screen.backTen.controlIsEnabled);
			screen.forwardTen.Click();
			Engine.Run(10);
			Assert.EndsWith("11 - 20", screen.title.Text);
			Assert.StartsWith("Rival11\n", screen.names.Text);
			Assert.Contains("Rival16\nPlayer\nRival17\n", screen.names.Text);
			screen.forwardTen.Click();
			Engine.Run(10);
			Assert.EndsWith("21 - 30", screen.title.Text);
			// The third page holds ranks 21 to 25 (Rival20 to Rival24), only five rows, so forward
			// is disabled while the title still reads 21 - 30.
			Assert.Equal("Rival20\nRival21\nRival22\nRival23\nRival24\n", screen.names.Text);
			Assert.False(screen.forwardTen.controlIsEnabled);
			screen.myBest.Click();
			Engine.Run(10);
			// From rank 17 the expected page is 12 - 21.
			Assert.EndsWith("12 - 21", screen.title.Text);
			Assert.Empty(Engine.Exceptions);
		}

		// Store, demo and the full game

		[Fact]
		public void TheStorePromptKeepsWaitingWhilePausedUntilCancelled()
		{
			Spawn<AudioManager>();
			StorePopupPrompt prompt = SpawnWired<StorePopupPrompt>();
			Button(prompt, "Cancel");
			// With time stopped, the prompt text is still expected to keep cycling.
			Time.timeScale = 0f;

			var shown = new List<string>();
			// Records each change of text, stopping after 8 changes or 400 steps.
			for (int i = 0; i < 400 && shown.Count < 8; i++)
			{
				Engine.Step();
				if (shown.LastOrDefault() != prompt.text.Text) shown.Add(prompt.text.Text);
			}
			// Clicks the Cancel button added above, which is expected to hide the prompt.
			prompt.GetComponentInChildren<UIButton>().Click();

			const string waiting = "Waiting for response from store";
			// The dots grow to four, then wrap to none and start again.
			string cycle = string.Join("|", waiting + ".", waiting + "..", waiting + "...", waiting + "....", waiting, waiting + ".");
			Assert.Contains(cycle, string.Join("|", shown));
			Assert.False(prompt.gameObject.activeSelf);
		}

		[Fact]
		public void TheDemoTimerNeverSendsASteamCopyToTheBuyScreen()
		{
			StartGame();
			FreeDemoManager demo = Spawn<FreeDemoManager>();
			// A zero countdown would expire at once if the timer ran for this copy.
			demo.countdownDurationSecs = 0f;

			FreeDemoManager.onRoadLoadedPostTutorial();
			Application.LoadLevel("Road");
			Engine.Run(10);

			Assert.Equal("Road", Application.loadedLevelName);
			// The test expects the timer's start key never to be written.
			Assert.False(PlayerPrefs.HasKey("PPKEY_OLD_TIMER_STARTED_TIME"));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void BuyingTheExpansionFromTheBuyScreenRestartsAtTheExpansionPanelWithoutGrantingIt()
		{
			StartGame();
			// The field is static and steers the panel manager, so it is cleared before the buy
			// screen sets it.
			BetterPanelManager.hackOtherActivePanelName = null;
			SpawnWired<GlobalGamepadHandler>();
			FullGameUnlock buyScreen = Spawn<FullGameUnlock>();
			Engine.Step();

			Button(buyScreen, "BuyExpansion").Click();
			Engine.Step();
			// Buying goes back to the initializer scene and CoreStuff is torn down, so the
			// start-up is run again by hand.
			Assert.Equal("GameIntializer", Application.loadedLevelName);
			Assert.Null(CoreStuff.Instance);
			Program.LoadFirstScene();
			Engine.Run(30);

			Assert.Equal("Title", Application.loadedLevelName);
			Assert.Equal("3_ExpansionPanel", BetterPanelManager.hackOtherActivePanelName);
			Assert.False(Stats.bOwnsFinalCut);
			Assert.Empty(Engine.Exceptions);
			BetterPanelManager.hackOtherActivePanelName = null; // it would force every later panel manager onto that panel
		}

		[Fact]
		public void TheAchievementsLightTheFrameOfEachEarnedOneOnEveryVisit()
		{
			StartGame();
			// One Chevy entry for each of the 28 achievement indices.
			SpawnUnlocks().List = Enumerable.Range(0, 28).Select(i => new Chevy { AchID = (Ach)i }).ToArray();
			Ach[] earned = { Ach.ACH_Marathon, Ach.ACH_BigBoss, Ach.ACH_Medic };
			foreach (Ach name in earned)
				while (!Platform.IsAchievementUnlocked(CoreStuff.Instance.GetAchievement(name))) CoreStuff.Instance.IncrementAchievement(name);
			var go = new GameObject("AchievementPanel");
			go.SetActive(false);
			AchievementPanel panel = go.AddComponent<AchievementPanel>();
			panel.buttonChevy = Prefab<ChevyButton>();
			panel.chevySprites = Engine.Prefab("ChevySprite");
			panel.chevySprites.AddComponent<PackedSprite>().animations = new[] { new UVAnimation() };
			Wire(panel);

			// The second visit checks that the frames are lit again when the panel is shown again,
			// not only the first time.
			for (int visit = 0; visit < 2; visit++)
			{
				go.SetActive(true);
				Engine.Step();
				// The earned IDs in ascending order, matching the buttons' child order.
				Assert.Equal(earned.Select(a => (int)a).OrderBy(i => i), panel.chevyHolder.GetComponentsInChildren<ChevyButton>().Where(b => b.frame.activeSelf).Select(b => b.chevyID));
				Assert.Equal("Earned: 3/28", panel.earned.Text);
				go.SetActive(false);
			}
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void WithoutFinalCutTheFirstFourCharactersMoveOnceIntoTheSpaceTheOthersLeave()
		{
			StartGame();
			var go = new GameObject("SkinPanel");
			go.SetActive(false);
			SkinPanel panel = go.AddComponent<SkinPanel>();
			// Ten character buttons, each with its own PackedSprite.
			panel.selectedButton = Enumerable.Range(1, 10).Select(i => Button(panel, "Character" + i)).ToArray();
			panel.littleSprite = panel.selectedButton.Select(b => b.gameObject.AddComponent<PackedSprite>()).ToArray();
			Wire(panel).PanelManager.gameObject.SetActive(false); // the title's panels, which these visits leave alone

			// Three visits: the move must happen once and not add up over visits.
			for (int visit = 0; visit < 3; visit++)
			{
				go.SetActive(true);
				Engine.Step();
				go.SetActive(false);
			}

			Assert.Equal(new Vector3(70f, -75f, 0f), panel.selectedButton[0].transform.position);
			// Without Final Cut the fifth character's button is hidden.
			Assert.False(panel.selectedButton[4].gameObject.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}

		/// <summary>The owned start-up up to the title (with the title's GameManager), from an empty save; scene adds the first scene's inspector data.</summary>
		static void StartGame(Action<CoreStuff> scene = null)
		{
			// The save is wiped here as well as in the constructor, before the scene callback
			// writes any save data.
			SaveSystem.WipeSaveData();
			SteamApps.StandInOwned = true;
			Program.LoadFirstScene();
			// The callback runs after the first scene loads but before any engine step, so what it
			// sets is in place when start-up runs.
			if (scene != null) scene(CoreStuff.Instance);
			for (int i = 0; i < 600 && Application.loadedLevelName != "Title"; i++)
				Engine.Step();
			Assert.Equal("Title", Application.loadedLevelName);
			Stats.players = null;
			// Stands in for the title's GameManager.
			SpawnWired<GameManager>();
			Stats.bTutorial = false;
			Stats.Endless = false;
			Stats.CarType = eCar.StationWagon;
		}

		/// <summary>The SkullInfo prefab's list (seven skulls, goal 3 each) and popup, as the scene held them.</summary>
		static void WithSkulls(CoreStuff core)
		{
			// The first of CoreStuff's info objects that carries a SkullInfo.
			SkullInfo info = core.infoObjects.Select(o => o.GetComponent<SkullInfo>()).First(s => s != null);
			info.List = SkullTypes.Select(t => new Skull { type = t, text = t + " skull", goal = 3 }).ToArray();
			info.skullPopup = Prefab<SkullPopup>();
		}

		static Unlocks SpawnUnlocks()
		{
			Unlocks unlocks = Spawn<Unlocks>();
			unlocks.achievementPopup = Prefab<AchievementPopup>();
			return unlocks;
		}

		/// <summary>
		/// A prefab object named after T, with a wired T on it.
		/// </summary>
		static GameObject Prefab<T>() where T : Component
		{
			GameObject prefab = Engine.Prefab(typeof(T).Name);
			Wire(prefab.AddComponent<T>());
			return prefab;
		}


		/// <summary>The high score screen, opened and switched to the online board of its first mode (campaign, easy).</summary>
		static HighScore OpenOnlineScores()
		{
			HighScore screen = SpawnWired<HighScore>();
			// Binds each of the screen's buttons to its handler by name, as the scene did.
			foreach (var pair in new Dictionary<UIButton, string> { { screen.onlineButton, "GetOnlineScores" }, { screen.backTen, "BackTen" }, { screen.forwardTen, "ForwardTen" }, { screen.myBest, "MyBest" } })
			{
				pair.Key.scriptWithMethodToInvoke = screen;
				pair.Key.methodToInvoke = pair.Value;
			}
			// A button under onlineSelect that picks the Online board.
			UIButton online = Button(screen, "Online", screen.onlineSelect);
			screen.gameObject.SetActive(true);
			// Clicking onlineButton opens the choice and clicking Online opens the board; ten
			// steps let the entries arrive.
			screen.onlineButton.Click();
			online.Click();
			Engine.Run(10);
			return screen;
		}

		static bool SteamAchieved(OrganTrailAchievement achievement)
		{
			bool achieved;
			// platformData holds the Steam achievement name as a string.
			SteamUserStats.GetAchievement(achievement.platformData as string, out achieved);
			return achieved;
		}

		static string Saved(string key)
		{
			string saved = null;
			// Reads through the same routine Stats uses to save, so the test sees the stored
			// string.
			Stats.SerializeString(key, ref saved, false);
			return saved;
		}

		/// <summary>The texts of the popups on screen.</summary>
		static string[] Shown()
		{
			return UnityEngine.Object.FindObjectsOfType<SkullPopup>().SelectMany(p => p.GetComponentsInChildren<SpriteText>()).Select(t => t.Text).ToArray();
		}
	}
}
