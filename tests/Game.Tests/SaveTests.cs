/*
 * Exercises saving and loading end to end: runs are written into numbered slots, the process is
 * restarted by resetting the engine and emptying the in-memory save table, and the slot panel or
 * conflict panel is then clicked to bring a run back. Within a test the helpers go in the order
 * StartGame, SaveRun, SlotPanel. SaveRun writes through Stats once the game has started, and
 * SlotPanel reads the slots when it starts. Other cases check which local file becomes active, how
 * an older save file is folded into the slots, and how global data merges with a cloud copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Steamworks;
using UnityEngine;
using UnityEngine.StandIn;
using WelmeRa;
using Xunit;

namespace Game.Tests
{
	public class SaveTests : GameTest
	{
		[Fact]
		public void ASavedRunComesBackFromTheSteamFileWhenItsSlotIsPickedAfterARestart()
		{
			StartGame();
			// The leader's name holds the " : " and " ; " separators the save file puts between a
			// key, its value, its type and the next entry, so loading it back shows such text
			// survives the round trip.
			SaveRun(2, "Ada : Jr ; RIP", 80, false);
			Stats.players[1].infected = true;
			Stats.Food = 120;
			Stats.Fuel = 12.5f;
			Stats.FrontCarPart = new CarUp { slot = eCarSlot.Front, name = "Plow", description = "Clears the road", frame = 3 };
			Stats.VisitedLandmarks = new List<int> { 0, 1, 2 };
			// Saved with both flags set, unlike SaveRun, after the extra fields have been changed.
			// The assertions below expect every one of them back from disk.
			Stats.Save(true, true);

			Restart();
			// Restart leaves these Stats statics as they were, so each is zeroed here. Otherwise
			// the asserts could pass on leftover values rather than on what the slot loaded.
			Stats.players = null;
			Stats.Food = 0;
			Stats.Fuel = 0f;
			Stats.Distance = 0;
			Stats.FrontCarPart = null;
			Stats.VisitedLandmarks = new List<int>();
			SaveSlotPanel panel = SlotPanel();
			panel.saveSlotButtons[2].Click();
			// Ninety frames give the load time to switch to the Road scene. The 640 checked below
			// comes from SaveRun's distance.
			Engine.Run(90);

			Assert.Equal("Road", Application.loadedLevelName);
			Assert.Equal("Ada : Jr ; RIP", Stats.players[0].playerName);
			Assert.Equal(80, Stats.players[0].health);
			Assert.True(Stats.players[1].infected);
			Assert.Equal(120, Stats.Food);
			Assert.Equal(12.5f, Stats.Fuel);
			Assert.Equal(640, Stats.Distance);
			Assert.Equal("Plow", Stats.FrontCarPart.name);
			Assert.Equal(new[] { 0, 1, 2 }, Stats.VisitedLandmarks);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheSlotListPreviewsLiveAndTutorialRunsOffersNewGameForEmptyAndDeadSlotsAndResumesATutorial()
		{
			StartGame();
			SaveRun(0, "Ada", 80, false);
			// Set before slot 1 is saved. After that slot is picked, the test expects
			// TutorialState 1, not the 3 stored here.
			Stats.TutorialState = 3;
			SaveRun(1, "Bo", 80, true);
			// A leader at 0 health makes slot 2 a dead run. The list offers it as New Game with no
			// delete button, the same as the untouched slot 3.
			SaveRun(2, "Cy", 0, false);

			SaveSlotPanel panel = SlotPanel();

			// A preview is the leader's name, the mode, the difficulty and the distance, one per
			// line. SaveRun's SetDifficultyMedium shows as Normal.
			Assert.Equal("Ada\nCampaign Mode\nNormal\n640 miles", panel.saveSlotButtons[0].Text);
			Assert.Equal("Bo\nCampaign Mode\nNormal\n640 miles", panel.saveSlotButtons[1].Text);
			Assert.True(panel.deleteButtons[0].gameObject.activeSelf);
			Assert.True(panel.deleteButtons[1].gameObject.activeSelf);
			for (int i = 2; i < 4; i++)
			{
				Assert.Equal("New Game", panel.saveSlotButtons[i].Text);
				Assert.False(panel.deleteButtons[i].gameObject.activeSelf);
			}

			// One Step is enough because picking a tutorial slot goes on to the next panel here
			// instead of loading a scene.
			panel.saveSlotButtons[1].Click();
			Engine.Step();
			Assert.Equal("Bo", Stats.players[0].playerName);
			Assert.Equal(1, Stats.TutorialState);
			Assert.True(panel.nextPanel.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void NewGameOnAnEmptySlotStartsATutorialRunThatIsNotWrittenToDiskYet()
		{
			StartGame();
			// Cleared first, so the assertion below can only pass if NewGame turned the tutorial
			// on.
			Stats.bTutorial = false;
			SaveSlotPanel panel = SlotPanel();
			// The popup starts hidden, so seeing it afterwards can only come from clicking the
			// empty slot.
			panel.newGamePopup.SetActive(false);
			UIButton newGame = Spawn<UIButton>("NewGameButton");
			newGame.scriptWithMethodToInvoke = panel;
			newGame.methodToInvoke = "NewGame";

			panel.saveSlotButtons[0].Click();
			Assert.True(panel.newGamePopup.activeSelf);
			newGame.Click();
			Engine.Step();

			Assert.False(panel.newGamePopup.activeSelf);
			Assert.True(panel.nextPanel.activeSelf);
			Assert.False(panel.gameObject.activeSelf);
			Assert.True(Stats.bTutorial);
			Assert.True(Stats.HasSavegame());
			// The new run is already in the local save table under slot 0, but the remote file
			// lacks that key.
			Assert.StartsWith("1~True~", SaveSystem.GetString("StatsString0"));
			Assert.DoesNotContain("StatsString0", RemoteSave());
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void VolumesSetInTheOptionsAreSavedAndSetOnTheAudioAtTheNextStart()
		{
			StartGame();
			var go = new GameObject("Options");
			// The object stays inactive until Wire has filled the Options fields, so its start-up
			// code finds the sliders in place.
			go.SetActive(false);
			Options options = go.AddComponent<Options>();
			options.am = AudioManager.Instance;
			Wire(options);
			go.SetActive(true);
			UIButton done = Spawn<UIButton>("DoneButton");
			done.scriptWithMethodToInvoke = options;
			done.methodToInvoke = "Done";
			// Three frames let the options panel start before the sliders are moved.
			Engine.Run(3);

			options.musicSlider.Value = 0.25f;
			options.sfxSlider.Value = 0.5f;
			options.clickSlider.Value = 0.75f;
			// A Step between moving the sliders and clicking Done lets the panel take up the new
			// values before they are saved.
			Engine.Step();
			done.Click();
			// Restart empties the save table before the game starts again, so the volumes asserted
			// below can only come from the saved file.
			Restart();

			Assert.Equal(0.25f, AudioManager.Instance.music.volume);
			Assert.Equal(0.5f, AudioManager.Instance.sfx.volume);
			Assert.Equal(0.75f, AudioManager.Instance.click.volume);
			Assert.Empty(Engine.Exceptions);
		}

		[Theory]
		[InlineData(true, true, "PlayerPrefs2.txt")]
		[InlineData(true, false, "PlayerPrefs1.txt")]
		[InlineData(false, true, "PlayerPrefs2.txt")]
		public void TheActiveLocalSaveIsTheNewerOfTheCompleteFiles(bool firstExists, bool secondComplete, string active)
		{
			// File 1 is an hour older than file 2 and always complete. Case one: both are
			// complete, so the newer file 2 wins. Case two: file 2 lacks the end marker, so the
			// older file 1 wins. Case three: file 1 is missing, so file 2 wins.
			if (firstExists) WriteLocalSave("PlayerPrefs1.txt", DateTime.Now.AddHours(-1), true);
			WriteLocalSave("PlayerPrefs2.txt", DateTime.Now, secondComplete);

			SaveSystem.DetermineActiveSaveFile();

			Assert.Equal(Path.Combine(DataPath, active), SaveSystem.GetCurrentFileName());
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void AnOldEditionSaveIsMergedIntoTheFirstFreeSlotAtTheFirstStart(bool ownRunInFirstSlot)
		{
			// In this case slot 0 already holds the player's own run, flushed to disk. The engine
			// reset and the emptied table make the next start read it back from the file, so the
			// old run has to go to slot 1 instead.
			if (ownRunInFirstSlot)
			{
				StartGame();
				SaveRun(0, "Ada", 80, false);
				SaveSystem.Flush(false);
				Engine.Reset();
				SaveSystem.WipeSaveData();
			}
			// This text is expected to reach the remote file unchanged under the chosen slot's
			// key.
			string oldRun = "0~False~~Old Ada~70~0~~0~False~Old Bo~60~0~~0~False~" + string.Concat(Enumerable.Repeat("~0~0~~0~False~", 3)) +
				"5~0~88~0~False~0~False~0~False~0~0~0~1~1~700~";
			string oldAchievements = "0.5;1;" + string.Concat(Enumerable.Repeat("0;", 25)) + "1;";
			Directory.CreateDirectory(DataPath);
			// Written as key : value : type entries joined by " ; ". The achievement list puts a
			// backslash before each of its semicolons so they are not read as entry breaks.
			File.WriteAllText(Path.Combine(DataPath, "PlayerPrefs.txt"),
				"StatsString : " + oldRun + " : System.String ; EndlessProgress : False~False~0~ : System.String ; Tombstone : 0110 : System.String ; " +
				"AchievementsOffline : " + oldAchievements.Replace(";", "\\;") + " : System.String ; Christmas : True : System.Boolean\n");
			// A static keeps its value across tests in the same process, so this flag is set back
			// before the start that should perform the merge.
			SetStatic(typeof(SaveSystem), "bUpgradedOnce", false);
			Stats.CurrentSaveSlot = 1;

			StartGame();
			SaveSlotPanel panel = SlotPanel();

			// With no own run, the old run fills slot 0. With one, slot 0 keeps Ada and the old
			// run takes slot 1. The remaining slots stay New Game.
			int oldSlot = ownRunInFirstSlot ? 1 : 0;
			for (int i = 0; i < 4; i++)
				Assert.Equal(i == oldSlot ? "Old Ada" : i == 0 ? "Ada" : "New Game", panel.saveSlotButtons[i].Text.Split('\n')[0]);
			Assert.Equal("0110", SaveSystem.GetString("Tombstone"));
			Assert.Equal(15, CoreStuff.Instance.GetAchievementProgress(AchievementManager.EAchievementNames.ACH_GraveRobber));
			Assert.Equal(1, CoreStuff.Instance.GetAchievementProgress(AchievementManager.EAchievementNames.ACH_TheLoner));
			Assert.True(SaveSystem.GetBool("OwnsFullGame"));
			// Besides landing under its new slot key in the remote file, the merge leaves a backup
			// of the local save file.
			Assert.Contains("StatsString" + oldSlot + " : " + oldRun + " : System.String", RemoteSave());
			Assert.True(File.Exists(Path.Combine(DataPath, "PlayerPrefs2.txt.bak")));

			panel.saveSlotButtons[oldSlot].Click();
			Engine.Run(90);

			Assert.Equal("Road", Application.loadedLevelName);
			Assert.Equal(new[] { "Old Ada", "Old Bo" }, Stats.players.Take(2).Select(p => p.playerName));
			Assert.Equal(88, Stats.Food);
			Assert.Equal(700, Stats.Distance);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void CloudGlobalDataMergeKeepsEveryUnlockTheTopScoresAndTheHigherAchievementProgress()
		{
			var local = new Hashtable
			{
				{ "POIs", "0000100" }, { "Skins", "01" },
				{ "EasyNames", "Ann~Bob~" }, { "EasyScores", "50~20~" },
				{ "AchievementsOffline", "3;7;" + string.Concat(Enumerable.Repeat("0;", 26)) },
			};
			var cloud = new Hashtable
			{
				{ "POIs", "0011000" }, { "Skins", "0010" },
				{ "EasyNames", "Cy~Ann~" }, { "EasyScores", "30~50~" },
				{ "AchievementsOffline", "5;2;" + string.Concat(Enumerable.Repeat("0;", 26)) },
			};

			// Worked cases from these tables. POIs and Skins are combined character by character,
			// with the shorter one padded: 0000100 with 0011000 gives 0011100, and 01 with 0010
			// gives 0110. Cars, absent from both, comes out empty. The score tables merge without
			// repeating Ann 50, sort to Ann 50, Cy 30, Bob 20, and pad to ten entries with a blank
			// name and 0. Achievement progress keeps the larger value per entry: 3 against 5 and 7
			// against 2 give 5;7.
			Hashtable merged = new CloudSyncManager().MergeGlobalData(local, cloud);

			Assert.Equal("0011100", merged["POIs"]);
			Assert.Equal("0110", merged["Skins"]);
			Assert.Equal("", merged["Cars"]);
			Assert.Equal("Ann~Cy~Bob~" + string.Concat(Enumerable.Repeat(" ~", 7)), merged["EasyNames"]);
			Assert.Equal("50~30~20~" + string.Concat(Enumerable.Repeat("0~", 7)), merged["EasyScores"]);
			Assert.StartsWith("5;7;0;", (string)merged["AchievementsOffline"]);
		}

		[Fact]
		public void ChoosingTheCloudCopyInAConflictLoadsItsRunAndDrivesOn()
		{
			StartGame();
			SaveRun(2, "Cloud Ada", 80, false);
			// The cloud copy is taken from the table right after slot 2 holds Cloud Ada, marked
			// with a device id other than this one.
			var cloud = new Hashtable { { "StatsString2", SaveSystem.GetString("StatsString2") }, { "CloudSaveUDID2", "OtherDevice" } };
			// Slot 2 is then overwritten with a tutorial run, which becomes the local copy. The
			// conflict panel is expected to preview it as NEW_GAME, although the slot list shows
			// tutorial runs by name.
			SaveRun(2, "Local Bo", 80, true);
			var local = new Hashtable { { "StatsString2", SaveSystem.GetString("StatsString2") } };
			CloudConflict conflict = SpawnWired<CloudConflict>();
			UIButton useCloud = Spawn<UIButton>("UseCloud");
			useCloud.scriptWithMethodToInvoke = conflict;
			useCloud.methodToInvoke = "UseCloud";

			conflict.SetSaveBlobs(local, cloud);
			Assert.Equal(CloudConflict.NEW_GAME, conflict.localSave.Text);
			Assert.Equal("Cloud Ada\nCampaign Mode\nNormal\n640 miles", conflict.cloudSave.Text);
			useCloud.Click();
			Engine.Run(90);

			Assert.Equal("Road", Application.loadedLevelName);
			Assert.Equal("Cloud Ada", Stats.players[0].playerName);
			Assert.False(Stats.bTutorial);
			// Choosing the cloud copy marks it with this device's id and writes it to the remote
			// file.
			Assert.Equal(Platform.GetDeviceID(), SaveSystem.GetString("CloudSaveUDID2"));
			Assert.Contains("Cloud Ada", RemoteSave());
			Assert.Empty(Engine.Exceptions);
		}

		/// <summary>The owned start, with four epitaphs and the persistent objects the title scene holds (GameManager with its transition, Stats, combat techs, endless modifiers), from an empty party as a new process has.</summary>
		private static void StartGame()
		{
			// Ownership must be set before the first scene loads; StartTests shows that an unowned
			// start quits.
			SteamApps.StandInOwned = true;
			Stats.players = new PartyMember[5];
			Program.LoadFirstScene();
			foreach (GameObject info in CoreStuff.Instance.infoObjects)
				if (info.GetComponent<Epitaphs>()) info.GetComponent<Epitaphs>().Epitaph = new List<string> { "Here lies", "Bit", "Chewed", "Gone" };
			Engine.Run(30);
			// Both lists are empty here, unlike TownTests, where they carry combat tech and
			// endless modifier names.
			RunObjects(new string[0], new string[0]);
		}

		/// <summary>A new process: the engine's objects go, the save table is empty and the game starts again from its files.</summary>
		private static void Restart()
		{
			Engine.Reset();
			// Set again after the reset, so the new start reads and writes the directory the
			// test's files are in.
			Application.persistentDataPath = DataPath;
			// With the table emptied, every value after the start has to come from the files.
			SaveSystem.WipeSaveData();
			StartGame();
		}

		/// <summary>
		/// Stores a fresh party in the slot, led by the given name and health, at medium difficulty
		/// and 640 miles. Calling it twice for one slot overwrites that slot and leaves Stats
		/// holding the last run.
		/// </summary>
		private static void SaveRun(int slot, string leader, int health, bool tutorial)
		{
			Stats.CurrentSaveSlot = slot;
			Stats.players = new PartyMember[5];
			// checkInitPlayers fills the new empty array before the leader's fields are set on it.
			Stats.checkInitPlayers();
			Stats.players[0].playerName = leader;
			Stats.players[0].health = health;
			Stats.bTutorial = tutorial;
			Stats.NotCleared = true;
			Stats.Endless = false;
			Stats.CurrentCombat = "";
			Stats.SetDifficultyMedium();
			Stats.Distance = 640;
			Stats.Save(false, false);
		}

		/// <summary>The title's save slot panel in its panel manager, beside the panel a new game goes on to.</summary>
		private static SaveSlotPanel SlotPanel()
		{
			var root = new GameObject("TitlePanelManager");
			// The root stays inactive while the panel and its buttons are built, so the panel
			// manager and the panel start only once all the wiring is in place.
			root.SetActive(false);
			var slots = new GameObject("SaveSlotPanel");
			slots.transform.parent = root.transform;
			var next = new GameObject("NamingPanel");
			next.transform.parent = root.transform;
			var manager = root.AddComponent<BetterPanelManager>();
			manager.panels = new[]
			{
				new QuavivoPanel { panel = slots, optionalButtons = new UIButton[0] },
				new QuavivoPanel { panel = next, optionalButtons = new UIButton[0] },
			};
			manager.InitialPanel = slots;
			var panel = slots.AddComponent<SaveSlotPanel>();
			panel.panelManager = manager;
			panel.nextPanel = next;
			panel.saveSlotButtons = new UIButton[4];
			panel.deleteButtons = new UIButton[4];
			panel.skipButtons = new UIButton[4];
			for (int i = 0; i < 4; i++)
			{
				panel.saveSlotButtons[i] = Spawn<UIButton>("Slot" + (i + 1));
				panel.saveSlotButtons[i].scriptWithMethodToInvoke = panel;
				// Each slot button calls Slot1 to Slot4, one higher than its index.
				panel.saveSlotButtons[i].methodToInvoke = "Slot" + (i + 1);
				panel.deleteButtons[i] = Spawn<UIButton>("Delete" + (i + 1));
				panel.skipButtons[i] = Spawn<UIButton>("Skip" + (i + 1));
			}
			Wire(panel);
			root.SetActive(true);
			// One Step runs the panel's start, which fills the slot texts the tests read straight
			// after.
			Engine.Step();
			return panel;
		}

		/// <summary>
		/// File.ReadAllText throws if nothing has been written to the remote file yet.
		/// </summary>
		private static string RemoteSave()
		{
			return File.ReadAllText(Path.Combine(DataPath, "SteamRemoteStorage", "organtrailcloud.txt"));
		}

		/// <summary>
		/// A one-line local save: the timestamp, one entry, and the end marker only when complete.
		/// The timestamp and the marker are what the active-file choice compares.
		/// </summary>
		private static void WriteLocalSave(string file, DateTime time, bool complete)
		{
			File.WriteAllText(Path.Combine(Application.persistentDataPath, file),
				time + " ; MusicVolume : 0.5 : System.Single" + (complete ? " ; SAVEFILEEND1234" : "") + "\n");
		}

		/// <summary>Static game state a new process starts with, which the engine reset does not reach.</summary>
		private static void SetStatic(Type type, string field, object value)
		{
			// GetField returns null when no non-public static of that name exists, so a renamed
			// field fails here with a NullReferenceException.
			type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
		}
	}
}
