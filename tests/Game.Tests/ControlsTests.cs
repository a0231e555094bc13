/*
 * Drives the game's input, menu, audio and naming scripts through a simulated engine, one frame
 * per Engine.Step, and checks what they produce. Each test sets keys, mouse state or typed text,
 * advances frames with Step, Run or the Tap helper, and then asserts on the control type, the
 * cursor target, which panels are active, saved settings and party names. Most tests end by
 * requiring Engine.Exceptions to be empty. The private helpers at the bottom build scene objects
 * the way a scene would. They fill private serialized fields by reflection through Set and Get,
 * and build panels inactive so their scripts wake only when a panel is shown.
 */
using System.Collections.Generic;
using System.Reflection;
using Steamworks;
using UnityEngine;
using UnityEngine.StandIn;
using WelmeRa;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Spawn, SpawnWired, Wire, StartOwned and RunObjects are not declared here, so they come from
	/// the base class.
	/// </summary>
	public class ControlsTests : GameTest
	{
		[Fact]
		public void KeyPressesArriveAsGamepadButtonsOfTheKeyboardsPlayer()
		{
			// Both stick modes are set to 0 before the button mapping below is checked.
			Stats.StickMode = Stats.StickMode2 = 0;
			var events = new List<string>();
			// Records every button event as "button type pad index", so the list keeps the order
			// in which the events fired.
			GamepadUtil.registerDelegateForAllGamepadButtonEvents((button, type, pad, index) => events.Add(button + " " + type + " " + pad + " " + index));

			// Space and RightShift go down in the same frame. The expected events show Space as
			// FaceButtonBottom on pad Keyboard at index 0, and RightShift as the same button on
			// Keyboard2 at index 1, so two players share one keyboard.
			Input.SetKey(KeyCode.Space, true);
			Input.SetKey(KeyCode.RightShift, true);
			Engine.Step();
			// Only RightShift is released, so player 1 gets a single JustReleased. Space stays
			// held, so player 0 gets no new event.
			Input.SetKey(KeyCode.RightShift, false);
			Engine.Step();

			Assert.Equal(new[] { "FaceButtonBottom JustPressed Keyboard 0", "FaceButtonBottom JustPressed Keyboard2 1", "FaceButtonBottom JustReleased Keyboard2 1" }, events);
			// Player 0 still holds Space, so its shoot button reads true. Player 1 has released,
			// so its button reads false.
			Assert.True(ControllerProfiles.getInstance().GetShootButton(0));
			Assert.False(ControllerProfiles.getInstance().GetShootButton(1));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheControlTypeFollowsTheLastDeviceAndATextFieldBeingTypedInTakesNoButtons()
		{
			ControllerProfiles profiles = ControllerProfiles.getInstance();
			var buttons = new List<string>();
			profiles.addGamepadButtonListener((button, type, pad, index) => buttons.Add(button + " " + type));

			// A key press switches the type to Keyboard, and bUsingController is expected to be
			// true for the keyboard as well.
			Input.SetKey(KeyCode.W, true);
			Engine.Step();
			Assert.Equal(ControlType.Keyboard, profiles.ControllerType);
			Assert.True(AutoSpriteControlBase.bUsingController);

			Input.SetKey(KeyCode.W, false);
			// Moving the mouse with no key held is enough to switch to Mouse and clear
			// bUsingController.
			Input.mousePosition = new Vector3(300, 200, 0);
			Engine.Step();
			Assert.Equal(ControlType.Mouse, profiles.ControllerType);
			Assert.False(AutoSpriteControlBase.bUsingController);

			// With a text field focused, L counts as typing. The list holds only W's press and
			// release, as DpadUp, so L raised no button event and the type stays Mouse.
			UIManager.instance.FocusObject = Spawn<UITextField>();
			Input.SetKey(KeyCode.L, true);
			Engine.Step();
			Assert.Equal(new[] { "DpadUp JustPressed", "DpadUp JustReleased" }, buttons);
			Assert.Equal(ControlType.Mouse, profiles.ControllerType);
		}

		[Fact]
		public void HelpsCombatPageTellsAKeyboardPlayerToMoveWithTheKeysAndAimWithTheMouse()
		{
			Stats.MouseOnly = false;
			ControllerProfiles profiles = ControllerProfiles.getInstance();
			HelpPanel help = SpawnWired<HelpPanel>();

			// Tapping W first makes the profiles report Keyboard before the Combat page builds its
			// text.
			Tap(KeyCode.W);
			Button(help, "Combat").Click();

			Assert.Equal(ControlType.Keyboard, profiles.ControllerType);
			Assert.StartsWith("Use WASD or arrow keys to move.\n\nClick on the enemy", help.infoText.Text);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheGamepadCursorStepsToTheNextButtonClicksItAndLandsOnTheNewPanel()
		{
			StartOwned();
			Manager();
			// The cursor test runs with 3D mode off.
			GameManager.b3DMode = false;
			GlobalGamepadHandler handler = SpawnWired<GlobalGamepadHandler>();
			Engine.Step();
			UIPanel menu = new GameObject("Menu").AddComponent<UIPanel>(), options = new GameObject("Options").AddComponent<UIPanel>();
			// Options starts inactive, so its back button only joins the cursor's targets once the
			// panel is shown.
			options.gameObject.SetActive(false);
			// Play and back have importance 1 and settings has 0. The cursor is expected to start
			// on play, the importance-1 button of the visible menu, and to land on back after
			// options opens.
			UIButton play = PanelButton(menu, -100, null, 1), settings = PanelButton(menu, 100, options, 0), back = PanelButton(options, 0, menu, 1);
			Engine.Step();
			Assert.Same(play, handler.getCurrentCursorOverControl());

			// D steps the cursor right, from play at x -100 to settings at x 100.
			Tap(KeyCode.D);
			Assert.Same(settings, handler.getCurrentCursorOverControl());
			// Space clicks settings, whose PanelButton swaps menu for options. Three frames give
			// the panels time to switch and the cursor time to find back.
			Tap(KeyCode.Space);
			Engine.Run(3);

			Assert.False(menu.gameObject.activeSelf);
			Assert.True(options.gameObject.activeSelf);
			Assert.Same(back, handler.getCurrentCursorOverControl());
			Assert.True(handler.cursor.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheGamepadDragsTheMusicSliderDownAndTheBackButtonSavesTheVolume()
		{
			StartOwned();
			GameManager manager = Manager();
			GameManager.b3DMode = false;
			GlobalGamepadHandler handler = SpawnWired<GlobalGamepadHandler>();
			Engine.Step();
			// Music is 0.8 and SFX is 0.6. The third value, 0.4, is not checked.
			AudioManager.Instance.SetVolume(0.8f, 0.6f, 0.4f);
			Options options = OptionsMenu(manager);
			GameObject panel = options.gameObject;
			panel.SetActive(true);
			// Three frames after the panel shows, the cursor sits on the music slider, the control
			// OptionsMenu gave importance 1.
			Engine.Run(3);
			Assert.Same(options.musicSlider, handler.getCurrentCursorOverControl());
			Assert.Equal(0.8f, options.musicSlider.Value);

			// Space grabs the slider and holding A for 30 frames drags it down. The range 0.1 to
			// 0.7 asks only that it moved from 0.8 without reaching the ends.
			Tap(KeyCode.Space);
			Input.SetKey(KeyCode.A, true);
			Engine.Run(30);
			Input.SetKey(KeyCode.A, false);
			// The first Escape releases the slider but leaves the panel up, with the music source
			// already at the slider's value. The second Escape acts as the back button and presses
			// Done.
			Tap(KeyCode.Escape);
			float music = options.musicSlider.Value;
			Assert.InRange(music, 0.1f, 0.7f);
			Assert.Equal(music, AudioManager.Instance.music.volume);
			Assert.True(panel.activeSelf);
			Tap(KeyCode.Escape);

			Assert.False(panel.activeSelf);
			Assert.Equal(music, SaveSystem.GetFloat("MusicVolume"));
			// SFX was never moved, so the saved value is still the 0.6 set at the start.
			Assert.Equal(0.6f, SaveSystem.GetFloat("SFXVolume"));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void StartPausesTheLevelAndTheMusicAndThePauseMenusBackResumesThem()
		{
			StartOwned();
			GameManager manager = Manager();
			// A time scale of 1 and a playing track give the pause something to freeze and then
			// restore.
			GameManager.GameTimeScale = 1f;
			AudioManager.Instance.PlayMusicImmediate(new AudioClip());
			Pause pause = SpawnWired<Pause>();
			// The pause menu starts hidden. The Back button calls PauseMenu.BackButton by name.
			manager._pauseMenu.SetActive(false);
			PauseMenu menu = Wire(manager._pauseMenu.AddComponent<PauseMenu>());
			UIButton back = new GameObject("Back").AddComponent<UIButton>();
			back.scriptWithMethodToInvoke = menu;
			back.methodToInvoke = "BackButton";

			// While bTutorial is set, Escape is expected to leave the pause menu hidden.
			Stats.bTutorial = true;
			Tap(KeyCode.Escape);
			Assert.False(manager._pauseMenu.activeSelf);
			Stats.bTutorial = false;
			// Outside the tutorial, Escape shows the menu, deactivates the level manager, sets the
			// time scale to 0 and stops the music. Back must undo all four.
			Tap(KeyCode.Escape);

			Assert.True(manager._pauseMenu.activeSelf);
			Assert.False(pause.levelManager.activeSelf);
			Assert.Equal(0f, GameManager.GameTimeScale);
			Assert.False(AudioManager.Instance.music.isPlaying);
			back.Click();
			Assert.False(manager._pauseMenu.activeSelf);
			Assert.True(pause.levelManager.activeSelf);
			Assert.Equal(1f, GameManager.GameTimeScale);
			Assert.True(AudioManager.Instance.music.isPlaying);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void ALevelButtonFadesTheMusicOutAndLoadsItsLevelBehindTheTransition()
		{
			StartOwned();
			Manager();
			GameManager.GameTimeScale = 1f;
			// Full volume gives the fade a known starting point.
			AudioManager.Instance.SetVolume(1f, 1f, 1f);
			AudioManager.Instance.PlayMusicImmediate(new AudioClip());
			var go = new GameObject("Play");
			UIButton button = go.AddComponent<UIButton>();
			LevelChange change = go.AddComponent<LevelChange>();
			change.LevelToLoad = "Credits";
			change.fadeMusic = true;
			change.fadeOutTime = 0.5f;

			// After 20 frames the transition is running and the music is partway down. After 60
			// more, Credits has loaded, the music is stopped and its volume is back at 1.
			button.Click();
			Engine.Run(20);
			Assert.True(GameManager.Transitioning());
			Assert.InRange(AudioManager.Instance.music.volume, 0.2f, 0.5f);
			Engine.Run(60);

			Assert.Equal("Credits", Application.loadedLevelName);
			Assert.False(GameManager.Transitioning());
			Assert.False(AudioManager.Instance.music.isPlaying);
			Assert.Equal(1f, AudioManager.Instance.music.volume);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void AMenusTabsBringInTheirPanelsAndAnUntabbedPanelsButtonReturnsToTheLastTab()
		{
			// hackOtherActivePanelName is static, so it is cleared to keep a value left by another
			// test out of this one.
			BetterPanelManager.hackOtherActivePanelName = null;
			var go = new GameObject("Menu");
			// The menu stays inactive while tabs, panels and InitialPanel are filled, so its
			// startup sees them all set.
			go.SetActive(false);
			BetterPanelManager menu = go.AddComponent<BetterPanelManager>();
			menu.tabs = new GameObject("Tabs");
			// Road and Supplies have tabs. Trade has none and is reached only through toTrade.
			menu.panels = new[] { Entry("Road", true), Entry("Supplies", true), Entry("Trade", false) };
			menu.InitialPanel = menu.panels[0].panel;
			UIButton toTrade = new GameObject("ToTrade").AddComponent<UIButton>();
			menu.panels[2].optionalButtons = new[] { toTrade };
			go.SetActive(true);
			Engine.Step();
			Assert.True(menu.panels[0].panel.activeSelf);

			menu.panels[1].tab.Click();
			Engine.Step();
			// Clicking the Supplies tab shows only Supplies, and the toggles' state names follow
			// as the strings "False" and "True".
			Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(menu.panels, p => p.panel.activeSelf));
			Assert.Equal("False", menu.panels[0].tab.StateName);
			Assert.Equal("True", menu.panels[1].tab.StateName);
			// Opening the untabbed Trade panel hides the tab strip.
			toTrade.Click();
			Engine.Step();
			Assert.True(menu.panels[2].panel.activeSelf);
			Assert.False(menu.tabs.activeSelf);
			// Trade's own button returns to Supplies, the last tab shown, rather than to
			// InitialPanel, and brings the tabs back.
			menu.panels[2].button.Click();
			Engine.Step();

			Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(menu.panels, p => p.panel.activeSelf));
			Assert.True(menu.tabs.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void ACheatSequenceLoadsItsLevelAndALongPauseStartsItOver()
		{
			var go = new GameObject("Cheat");
			go.SetActive(false);
			LoadSceneCheat cheat = go.AddComponent<LoadSceneCheat>();
			cheat.sceneNameToLoad = "Credits";
			cheat.resetWaitSeconds = 1f;
			// The sequence is DpadUp, then a DpadHorizontal move, then FaceButtonBottom, which W,
			// D and Space produce.
			cheat.inputSequence = new List<GamepadCheatCode.GamepadButtonOrAxisDirection>
			{
				Step(GamepadUtil.GamepadButton.DpadUp, GamepadUtil.GamepadAxis.None),
				Step(GamepadUtil.GamepadButton.None, GamepadUtil.GamepadAxis.DpadHorizontal),
				Step(GamepadUtil.GamepadButton.FaceButtonBottom, GamepadUtil.GamepadAxis.None),
			};
			go.SetActive(true);

			Tap(KeyCode.W);
			Tap(KeyCode.D);
			// The 90-frame gap outlasts resetWaitSeconds, as the next assert shows. The partial
			// sequence is dropped, so Space alone does not finish it.
			Engine.Run(90);
			Tap(KeyCode.Space);
			Assert.NotEqual("Credits", Application.loadedLevelName);
			// Typed with no gap, the same three taps load Credits.
			Tap(KeyCode.W);
			Tap(KeyCode.D);
			Tap(KeyCode.Space);

			Assert.Equal("Credits", Application.loadedLevelName);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheMouseButtonIsReadAsATouchThatBeginsHoldsMovesAndEnds()
		{
			Input.mousePosition = new Vector3(100, 200, 0);
			// Holding mouse button 0 at (100, 200) makes touch 0 BEGAN there on the first frame,
			// with zero delta.
			Input.SetMouseButton(0, true);
			Engine.Step();
			Assert.Equal((TouchPhaseEnum.BEGAN, new Vector2(100, 200), Vector2.zero), Touch());
			Engine.Step();
			Assert.Equal(TouchPhaseEnum.STATIONARY, Touch().phase);
			// Moving to (130, 180) gives MOVED with delta (30, -20), the new position minus the
			// old one.
			Input.mousePosition = new Vector3(130, 180, 0);
			Engine.Step();
			Assert.Equal((TouchPhaseEnum.MOVED, new Vector2(130, 180), new Vector2(30, -20)), Touch());
			// On release touch 0 reads ENDED and still counts. One frame later touchCount is 0 and
			// GetTouchPhase returns false for indices 0 and 1.
			Input.SetMouseButton(0, false);
			Engine.Step();
			Assert.Equal(TouchPhaseEnum.ENDED, Touch().phase);
			Assert.Equal(1, TouchManager.touchCount);
			Engine.Step();

			Assert.Equal(0, TouchManager.touchCount);
			TouchPhaseEnum phase;
			Assert.False(TouchManager.GetTouchPhase(0, out phase));
			Assert.False(TouchManager.GetTouchPhase(1, out phase));
		}

		[Fact]
		public void EachLevelsMusicFadesTheLastTrackOutWhileTheSameTrackPlaysOn()
		{
			StartOwned();
			Stats.bTutorial = false;
			AudioManager.Instance.SetVolume(1f, 1f, 1f);
			AudioSource music = AudioManager.Instance.music;
			AudioClip road = new AudioClip(), town = new AudioClip();
			// With nothing playing, the first DefaultMusic starts road at once.
			Spawn<DefaultMusic>().musicTrack = road;
			Engine.Step();
			Assert.Same(road, music.clip);
			Assert.True(music.isPlaying);

			// A different track fades road out first. After 24 frames road still plays near half
			// volume, and after 30 more town plays at full volume.
			Spawn<DefaultMusic>().musicTrack = town;
			Engine.Run(24);
			Assert.Same(road, music.clip);
			Assert.InRange(music.volume, 0.4f, 0.6f);
			Engine.Run(30);
			Assert.Same(town, music.clip);
			Assert.Equal(1f, music.volume);
			// timeSamples marks the play position. A DefaultMusic asking for the track already
			// playing must keep it playing from that same position.
			music.timeSamples = 1234;
			Spawn<DefaultMusic>().musicTrack = town;
			Engine.Step();

			Assert.Equal(1234, music.timeSamples);
			Assert.True(music.isPlaying);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheLeaderTypedInTheSteamKeyboardStartsANewPartyAndABlankNameIsRefused()
		{
			StartOwned();
			// A name in slot 1 lets the test see that entering a new leader empties the rest of
			// the party.
			Stats.CreatePlayerAtIndex("Old Friend", 1);
			GameObject leaderPanel = StoryPanel("Leader"), partyPanel = StoryPanel("Party");
			NameEntryPlayer leader = leaderPanel.AddComponent<NameEntryPlayer>();
			// panelManager and nextPanel are private, so Set fills them by reflection. Wire hands
			// back the leader, whose playerNameEntry field Get reads.
			Set(leader, "panelManager", Story(leaderPanel, partyPanel));
			Set(leader, "nextPanel", partyPanel);
			UITextField field = Get<UITextField>(Wire(leader), "playerNameEntry");
			Engine.Step();

			// A name of only spaces is refused, and the party panel stays hidden.
			Type(field, "   ");
			Assert.False(partyPanel.activeSelf);
			// "Ann~Marie" is stored with ~ turned into -. The party panel replaces the leader
			// panel and slot 1 is emptied.
			Type(field, "Ann~Marie");

			Assert.True(partyPanel.activeSelf);
			Assert.False(leaderPanel.activeSelf);
			Assert.Equal("Ann-Marie", Stats.players[0].playerName);
			Assert.Equal("", Stats.players[1].playerName);
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void FourCompanionsTypedInTheSteamKeyboardShowYesAndYesNamesTheParty()
		{
			StartOwned();
			Stats.CreatePlayerAtIndex("Ann", 0);
			ControllerProfiles.getInstance();
			Tap(KeyCode.DownArrow);
			GameObject partyPanel = StoryPanel("Party"), nextPanel = StoryPanel("Difficulty");
			var fields = new UITextField[4];
			NameEntryParty party = PartyEntry(partyPanel, nextPanel, fields);
			UIButton yes = Get<UIButton>(party, "yesButton");
			Engine.Step();
			Assert.Equal("Ann", Get<SpriteText>(party, "partyLeaderName").Text);

			string[] names = { "Bo", "Cy", "Di", "Ed" };
			// The fields are filled last to first. Yes stays hidden until all four hold a name and
			// shows one frame after the last one.
			for (int i = 3; i >= 0; i--)
			{
				Assert.False(yes.gameObject.activeSelf);
				Type(fields[i], names[i]);
			}
			Engine.Step();
			Assert.True(yes.gameObject.activeSelf);
			yes.Click();
			Engine.Step();

			Assert.True(nextPanel.activeSelf);
			// Yes keeps the leader in slot 0, puts the companions in slots 1 to 4, and brings in
			// the next panel.
			Assert.Equal(new[] { "Ann", "Bo", "Cy", "Di", "Ed" }, System.Array.ConvertAll(Stats.players, p => p.playerName));
			Assert.Empty(Engine.Exceptions);
		}

		[Fact]
		public void TheTypedLeaderAndFourRandomCompanionsAreConfirmedWithYes()
		{
			StartOwned();
			// Five empty slots give Naming a fresh party to write into.
			Stats.players = new PartyMember[5];
			GameObject leaderPanel = StoryPanel("Leader"), companionPanel = StoryPanel("Companions"), nextPanel = StoryPanel("Difficulty");
			BetterPanelManager story = Story(leaderPanel, companionPanel, nextPanel);
			SpriteText[] names = System.Array.ConvertAll(new string[5], n => new GameObject("Name").AddComponent<SpriteText>());
			Naming leader = NamingField(leaderPanel, names, story, companionPanel);
			leader.GetComponent<UITextField>().methodToInvoke = "FirstNameEnter";
			Naming companions = NamingField(companionPanel, names, story, nextPanel);
			companions.firstNamePanel = leaderPanel;
			// With randomizeAllButFirst, Yes is already showing as soon as the leader is entered,
			// with no companions typed.
			companions.randomizeAllButFirst = true;
			UIButton yes = companions.yesButton = new GameObject("Yes").AddComponent<UIButton>();
			yes.methodToInvoke = "Yes";
			Engine.Step();

			Enter(leader, "  ");
			Assert.False(companionPanel.activeSelf);
			Enter(leader, "Ann~Lee");
			Assert.True(companionPanel.activeSelf);
			Assert.True(yes.gameObject.activeSelf);
			yes.Click();
			Engine.Step();

			Assert.True(nextPanel.activeSelf);
			// The five names must be distinct, none may be empty or "[Nameless]", and the leader's
			// ~ becomes -.
			string[] party = System.Array.ConvertAll(Stats.players, p => p.playerName);
			Assert.Equal("Ann-Lee", party[0]);
			Assert.Equal(5, new HashSet<string>(party).Count);
			Assert.DoesNotContain("", party);
			Assert.DoesNotContain("[Nameless]", party);
			Assert.Empty(Engine.Exceptions);
		}


		/// <summary>The run's managers, the GameManager's camera the main one.</summary>
		private static GameManager Manager()
		{
			// RunObjects is given two empty name lists. Tagging the GameManager's camera
			// "MainCamera" makes it the run's main camera.
			GameManager manager = RunObjects(new string[0], new string[0]);
			manager._mainCamera.tag = "MainCamera";
			return manager;
		}


		/// <summary>A menu panel entry with its button, and its tab if it has one.</summary>
		private static QuavivoPanel Entry(string name, bool tabbed)
		{
			// optionalButtons is an empty array rather than null. The test replaces Trade's array
			// afterwards.
			return new QuavivoPanel
			{
				panel = new GameObject(name),
				button = new GameObject(name + "Button").AddComponent<UIButton>(),
				tab = tabbed ? new GameObject(name + "Tab").AddComponent<UIStateToggleBtn>() : null,
				optionalButtons = new UIButton[0],
			};
		}

		/// <summary>
		/// One cheat step: either a button with axis None, or button None with the axis to move.
		/// </summary>
		private static GamepadCheatCode.GamepadButtonOrAxisDirection Step(GamepadUtil.GamepadButton button, GamepadUtil.GamepadAxis axis)
		{
			return new GamepadCheatCode.GamepadButtonOrAxisDirection { button = button, axis = axis };
		}

		/// <summary>Touch 0 as the game's touch readers see it.</summary>
		private static (TouchPhaseEnum phase, Vector2 position, Vector2 delta) Touch()
		{
			TouchPhaseEnum phase;
			Vector2 position, delta;
			// Fails the test if touch 0 is not live. The position and delta calls' results are not
			// checked.
			Assert.True(TouchManager.GetTouchPhase(0, out phase));
			TouchManager.GetTouchPos(0, out position);
			TouchManager.GetTouchDeltaPos(0, out delta);
			return (phase, position, delta);
		}

		/// <summary>The story menu's panel manager: the first panel shows, the others come in as it is told.</summary>
		private static BetterPanelManager Story(params GameObject[] panels)
		{
			BetterPanelManager.hackOtherActivePanelName = null;
			BetterPanelManager story = new GameObject("Story").AddComponent<BetterPanelManager>();
			// Only activePanel is set here. The panels keep whatever activity they were built
			// with.
			story.panels = System.Array.ConvertAll(panels, panel => new QuavivoPanel { panel = panel, optionalButtons = new UIButton[0] });
			story.activePanel = panels[0];
			return story;
		}

		/// <summary>A panel not yet shown, so its scripts wake when the story brings it in.</summary>
		private static GameObject StoryPanel(string name)
		{
			var panel = new GameObject(name);
			panel.SetActive(false);
			return panel;
		}

		/// <summary>A scene-serialized private field, as the scene set it.</summary>
		private static void Set(object target, string field, object value)
		{
			// Looks up an instance non-public field by exact name. If the name is wrong, GetField
			// returns null and the call throws.
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
		}

		private static T Get<T>(object target, string field)
		{
			// Uses the same lookup as Set. The cast throws if the field holds a value of another
			// type.
			return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		/// <summary>The options menu as the scene holds it under the GameManager, not yet shown: its sliders, the music one where the cursor starts, and Done as the back button.</summary>
		private static Options OptionsMenu(GameManager manager)
		{
			// _options is deactivated before Options is added, so its startup waits until the test
			// shows the panel.
			manager._options.SetActive(false);
			Options options = manager._options.AddComponent<Options>();
			options.am = AudioManager.Instance;
			// Wire returns the options. Importance 1 puts the cursor on the music slider, and a
			// width of 100 gives the drag a known length.
			Wire(options).musicSlider.targetOnEnableImportance = 1;
			options.musicSlider.width = 100;
			UIButton done = new GameObject("Done").AddComponent<UIButton>();
			done.transform.parent = options.transform;
			// Done sits under the options at y -200 and calls Options.Done by name. Being the back
			// button, it is what Escape presses.
			done.transform.localPosition = new Vector3(0, -200, 0);
			done.SetSize(80, 40);
			done.scriptWithMethodToInvoke = options;
			done.methodToInvoke = "Done";
			done.isBackButton = true;
			return options;
		}

		/// <summary>The companions' name entry on its panel, four fields with their texts, Yes leading on to the next panel.</summary>
		private static NameEntryParty PartyEntry(GameObject partyPanel, GameObject nextPanel, UITextField[] fields)
		{
			NameEntryParty party = partyPanel.AddComponent<NameEntryParty>();
			for (int i = 0; i < fields.Length; i++)
			{
				fields[i] = new GameObject("Name" + i).AddComponent<UITextField>();
				// Each field gets a child SpriteText to display its text.
				new GameObject("Text").AddComponent<SpriteText>().transform.parent = fields[i].transform;
			}
			Set(party, "partyNameEntries", fields);
			// One TapToType object per field.
			Set(party, "tapToType", System.Array.ConvertAll(fields, f => new GameObject("TapToType")));
			Set(party, "panelManager", Story(partyPanel, nextPanel));
			Set(party, "nextPanel", nextPanel);
			// Wire returns the party. Its yesButton calls Yes by name.
			Get<UIButton>(Wire(party), "yesButton").methodToInvoke = "Yes";
			return party;
		}

		/// <summary>The player taps a name field and submits text in Steam's gamepad keyboard, which answers on the next frame.</summary>
		private static void Type(UITextField field, string text)
		{
			// The answer is set before the click, so the keyboard the click opens replies with it
			// on the following Step.
			SteamUtils.StandInEnteredText = text;
			field.Click();
			Engine.Step();
		}

		/// <summary>A naming text field on a panel, the Naming script beside it as the scene set it up.</summary>
		private static Naming NamingField(GameObject panel, SpriteText[] names, BetterPanelManager story, GameObject next)
		{
			var go = new GameObject(panel.name + "Field");
			// Parenting the field under the panel makes it wake along with the panel.
			go.transform.parent = panel.transform;
			UITextField field = go.AddComponent<UITextField>();
			Naming naming = go.AddComponent<Naming>();
			// The field calls Naming by method name, and the tests set that name per field.
			field.scriptWithMethodToInvoke = naming;
			naming.names = names;
			naming.mainPanelManager = story;
			naming.nextPanel = next;
			return naming;
		}

		/// <summary>The player types into a naming field and presses Return.</summary>
		private static void Enter(Naming naming, string text)
		{
			UITextField field = naming.GetComponent<UITextField>();
			// The click focuses the field, Text fills it directly, and Commit submits it as Return
			// would. The Step lets the panel switch.
			field.Click();
			field.Text = text;
			field.Commit();
			Engine.Step();
		}

		/// <summary>A key pressed for a frame and let go the next.</summary>
		private static void Tap(KeyCode key)
		{
			// One frame down and one frame up, so a single press registers and its release lands
			// on the next frame.
			Input.SetKey(key, true);
			Engine.Step();
			Input.SetKey(key, false);
			Engine.Step();
		}

		/// <summary>A menu button on a panel, 80 x 40 at x, that brings in the next panel (PanelButton wires its click).</summary>
		private static UIButton PanelButton(UIPanel panel, float x, UIPanel next, int importance)
		{
			var go = new GameObject(panel.name + "Button" + x);
			// The button stays inactive until its size, importance and PanelButton are set, so its
			// enable sees the finished setup.
			go.SetActive(false);
			go.transform.parent = panel.transform;
			go.transform.localPosition = new Vector3(x, 0, 0);
			UIButton button = go.AddComponent<UIButton>();
			button.SetSize(80, 40);
			button.targetOnEnableImportance = importance;
			go.AddComponent<PanelButton>().nextPanel = next;
			go.SetActive(true);
			return button;
		}
	}
}
