/*
 * Holds game-wide state in static fields and runs per-frame upkeep for a singleton that persists
 * across scenes. Awake stores the instance, records the camera's starting size, position and
 * culling mask, and derives screen-to-world scale values; the static accessors that read through
 * _Inst depend on Awake having run. Each Update advances the real and scaled clocks, picks the
 * quest or normal camera setup, applies shake and triggers game over once. In debug builds it also
 * handles right-shift hotkeys that change saved progress. Scene changes go through Transition,
 * which instantiates the transition prefab, and popups and the high-score screen are opened and
 * closed through static helpers.
 */
using UnityEngine;
using WelmeRa;
using System.Collections.Generic;
using System;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; any static property that reads _Inst (camera, panels, loaded level, shake)
	/// throws a NullReferenceException before then.
	/// </summary>
	private static GameManager _Inst = null;
	
	/// <summary>
	/// Filled by SetScreenScale, which runs from Awake and again whenever DoubleCheckScreenSize
	/// sees the view change.
	/// </summary>
	private static float _scale = 0.0f;
	private static float _pixelScale = 0.0f;
	private static float _widthScale = 0.0f;
	private static Vector3 _pixelScreen = new Vector3(0,0,0);
	
	public Camera _mainCamera;
	public static bool b3DMode = false;

	public bool _bAllUnlocked = false;
	
	/// <summary>
	/// The rest of the code reads this static copy through AutoReposition; Awake forces it to true
	/// regardless of the public autoReposition field.
	/// </summary>
	private static bool _autoReposition = false;
	public bool autoReposition = false;
	
	public GameObject debugDisplay;
	public static GameObject DebugDisplay;
	/// <summary>
	/// Records what the right-shift+Y hotkey last did so it can toggle; CloseDebug also clears it.
	/// </summary>
	private bool _debugDisplayShow = false;
	
	public GameObject _options;
	public GameObject _controls;
	public GameObject _achievementPanel;
	public GameObject _pauseMenu;
	public GameObject _helpMenu;
	
	public GameObject _skullPanel;
	public GameObject _tombstonePanel;
	public GameObject _resumePanel;
	
	public static bool Paused = false;
	
	private static bool _onRoad = false;
	
	static bool _targeting = false;
	
	
	public static bool bSacrifice = false;
	public static bool bDidSacrifice = false;
	
	public static int gasCansLeft = 0;
	public static int hoursFishing = 0;
	public static int friendsLostInFinale = 0;
	
	public GameObject bleedPrefab;
	public static GameObject RoadRoot = null;
	
	public GameObject transitionPrefab;
	/// <summary>
	/// Prefab template copied from transitionPrefab in Awake; transitionObject below is the live
	/// instance.
	/// </summary>
	private static GameObject transit;
	/// <summary>
	/// Non-null while a transition object exists; Transitioning reports on this.
	/// </summary>
	public static GameObject transitionObject;
	
	public GameObject timePopupPrefab;
	private static GameObject timePop;
	/// <summary>
	/// Set true each time a time popup is spawned.
	/// </summary>
	public static bool bTimePopup = false;
	
	public GameObject menuMessagePopupPrefab;
	private static GameObject menuMessagePop;
	public static bool bMenuMessagePopup = false;
	
	/// <summary>
	/// Full visible width and height in world units, taken as double the top-right screen corner's
	/// world point.
	/// </summary>
	private static Vector2 _screenWorldSize = Vector2.zero;
	
	/// <summary>
	/// _lastTime holds the previous frame's real-time stamp, so _deviceTime is the real seconds
	/// between Updates and is unaffected by Time.timeScale.
	/// </summary>
	private static float _lastTime = 0.0f;
	private static float _deviceTime = 0.0f;
	
	/// <summary>
	/// Accumulates Time.deltaTime multiplied by _gameTimeScale, so a scale of 0 freezes it and 0.5
	/// halves its rate.
	/// </summary>
	private static float _gameTime = 0.0f;
	private static float _gameTimeScale = 1.0f;
	
	private static PartyMember _targetPlayer = null;
	public static eGunType gunType = eGunType.Pistol;

	public static bool AtCity = false;
	
	private static BetterPanelManager _topPanelManager = null;
	private static string _topRoadPanel = null;
	
	private static string _menuRoadPanel = null;
	
	/// <summary>
	/// Name of the last level requested through the string overloads of Transition; Awake starts it
	/// as "GameInitializer".
	/// </summary>
	private static string _lastLevel = null;
	
	/// <summary>
	/// Set only by the GameObject overload of OpenHighScores; when non-null, CloseHighScores
	/// returns to it instead of the panel manager.
	/// </summary>
	private static GameObject _scoreScreen = null;
	
	
	public static string convGoTo = null;
	public static eResource convResource = 0;
	public static int convAmount = 0;
	public static PartyMember convPlayer = null;
	public static CarUp convCarUpgrade = null;
	public static CarUp tempCarUpgrade = null;
	
	public static bool SetTown = false;
	/// <summary>
	/// Latches once game over is triggered so GameOver runs only once; StartOver clears it.
	/// </summary>
	public static bool bKilled = false;
	
	public static Camera MainCamera
	{
		get{ return _Inst._mainCamera; }
	}
	
	public static bool AllUnlocked 
	{
		get{ return _Inst._bAllUnlocked; }
	}
	
	public static bool AutoReposition
	{
		get{ return _autoReposition; }
		set { _autoReposition = value; }
	}
	
	public static GameObject options
	{
		get{ return _Inst._options; }
	}	
	public static GameObject controls
	{
		get{ return _Inst._controls; }
	}
	public static GameObject achievementPanel
	{
		get{ return _Inst._achievementPanel; }
	}
	
	public static GameObject pauseMenu
	{
		get{ return _Inst._pauseMenu; }
	}
	
	public static GameObject helpMenu
	{
		get{ return _Inst._helpMenu; }
	}
	
	public static GameObject skullPanel
	{
		get{ return _Inst._skullPanel; }
	}
	public static GameObject tombstonePanel
	{
		get{ return _Inst._tombstonePanel; }
	}
	public static GameObject resumePanel
	{
		get{ return _Inst._resumePanel; }
	}

	public static bool OnRoad
	{
		get{ return _onRoad; } 
		set{ _onRoad = value; }
	}
	
	public static bool Targeting
	{
		get{ return _targeting; } 
		set{ _targeting = value; }
	} 
	
	public static GameObject Transit
	{
		get{ return transit; }
		set{ transit = value; }
	}
	
	public static GameObject TimePop
	{
		get{ return timePop; }
		set{ timePop = value; }
	}
	
	public static GameObject MenuMessagePop
	{
		get{ return menuMessagePop; }
		set{ menuMessagePop = value; }
	}
	
	public static float Scale
	{
		get{ return _scale; }
	}
	
	public static float PixelScale
	{
		get{ return _pixelScale; }
	}
	
	public static float WidthScale
	{
		get{ return _widthScale; }
	}
	
	public static Vector2 ScreenWorldSize
	{
		get{ return _screenWorldSize; }
	}
	
	public static float DeviceTime
	{
		get{ return _deviceTime; }
	}
	
	public static float GameTime
	{
		get{ return _gameTime;}
	}
	
	public static float GameTimeScale
	{
		get{ return _gameTimeScale; }
		set{ _gameTimeScale = value; }
	}
	
	public static PartyMember TargetPlayer
	{
		// Lazily picks a random party member on the first read and keeps returning that one until
		// it is assigned again; assigning null makes the next read pick afresh.
		get
		{
			if ( _targetPlayer == null )
			{
				_targetPlayer = Stats.RandomPartyMember();
			}
			return _targetPlayer;

		} 
		set { _targetPlayer = value; } 
	}
	
	public static BetterPanelManager TopPanelManager
	{
		get{ return _topPanelManager; }
		set{ _topPanelManager = value; }
	}
	
	public static string TopRoadPanel
	{
		get{ return _topRoadPanel; }
		set{ _topRoadPanel = value; }
	}	
	
	public static string MenuRoadPanel
	{
		get{ return _menuRoadPanel; }
		set{ _menuRoadPanel = value; }
	}
	
	public static string LastLevel
	{
		get{ return _lastLevel; }
		set{ _lastLevel = value; }
	}	
	
	private string _loadedLevel = string.Empty;
	public static string LoadedLevel
	{
		get { return _Inst._loadedLevel; }
	}
	
	void Awake ()
	{
		_Inst = this;
		// Keeps this component across scene loads, so its per-scene caches (_loadedLevel,
		// RoadRoot) are refreshed in OnLevelWasLoaded rather than by a new instance.
		DontDestroyOnLoad(this);
		
		LastLevel = "GameInitializer";
		
		AutoReposition = true;
		
		Application.targetFrameRate = 60;
		
		// AutoReposition was just set to true, so this always hides the bleed object at startup.
		bleedPrefab.SetActive( !AutoReposition );
		Transit = transitionPrefab;
		TimePop = timePopupPrefab;
		MenuMessagePop = menuMessagePopupPrefab;
		// Screen.width and Screen.height give the top-right corner in pixels; doubling its world
		// point gives the full view size when the camera is centred on the world origin, e.g. a
		// corner at (6.4, 4.8) gives 12.8 by 9.6.
		Vector3 screenWorldSize = MainCamera.ScreenToWorldPoint( 
			new Vector3( Screen.width, Screen.height, 0.0f ) );
		
		_screenWorldSize = new Vector2( screenWorldSize.x * 2.0f, screenWorldSize.y * 2.0f );
		SetScreenScale();
		
		debugDisplay.gameObject.SetActive( false );
		DebugDisplay = debugDisplay;
		
		// Update restores these starting values every frame the quest view is off, so they must be
		// captured before any Update changes the camera.
		originalCamOrthoSize = MainCamera.orthographicSize;
		originalCamPosition = MainCamera.transform.position;
		originalCamLayers = MainCamera.cullingMask;
	}
	
	void OnLevelWasLoaded()
	{
		_loadedLevel = Application.loadedLevelName;
		
		// RoadRoot is looked up by name only for the "Road" scene; on other scenes it keeps its
		// previous value.
		if ( _loadedLevel == "Road" )
		{
			RoadRoot = GameObject.Find("RoadRoot");
		}
	}
	
	public static void LogToPlayerPrefs(string LogMessage)
	{
	}

	void Update ()
	{
		// The difference must be taken before _lastTime is overwritten with the current stamp.
		_deviceTime = Time.realtimeSinceStartup - _lastTime;
		_lastTime = Time.realtimeSinceStartup;
		// e.g. a deltaTime of 0.016 with a scale of 0.5 adds 0.008.
		_gameTime += Time.deltaTime * _gameTimeScale;
		
		FuckStats fucker = FuckStats.Instance;
		// The camera is rewritten every frame. While the quest flag is on it copies the quest
		// camera's size and position and adds that named layer to the mask; otherwise it restores
		// the values captured in Awake.
		if (CoreStuff.Instance.InClementsQuest)
		{
			MainCamera.orthographicSize = fucker.QuestCamera.orthographicSize;
			MainCamera.transform.position = fucker.QuestCamera.transform.position;
			MainCamera.cullingMask = MainCamera.cullingMask | (1 << LayerMask.NameToLayer("Fuck"));
		}
		else
		{
			// The saved size is divided by the platform display ratio, e.g. 5 with a ratio of 1.25
			// gives 4.
			MainCamera.orthographicSize = originalCamOrthoSize * 1f / Platform.SystemDisplayRatio();
			MainCamera.transform.position = originalCamPosition;
			MainCamera.cullingMask = originalCamLayers;
		}
		// Shake runs after the reset above and overwrites the camera's local position with a
		// random offset inside a sphere of radius shakeAmount. shake counts down by
		// deltaTime*decreaseFactor, so 0.5 with a factor of 1 lasts about half a second; after
		// that the next frame's reset puts the camera back.
		if ( shake > 0f )
		{
            MainCamera.transform.localPosition = UnityEngine.Random.insideUnitSphere * shakeAmount;
            shake -= Time.deltaTime * decreaseFactor;
		}
		else
		{
			shake = 0f;
		}
		
		// Game over is checked in every scene except the title. On the road the check waits until
		// GPS shows no popup and has no pending display text.
		if ( Stats.players != null && LoadedLevel != "Title" )
		{
			bool checkGameOver = false;
			if ( LoadedLevel == "Road" )
			{
				if ( GPS.Instance != null )
				{
					if ( !GPS.PopUp && GPS.Instance.DisplayTextCount < 1 )
					{
						checkGameOver = true;
					}
					else
					{
						checkGameOver = false;
					}
				}
				else
				{
					checkGameOver = true;
				}
			}
			else
			{
				checkGameOver = true;
			}
			
			// Triggers only when player one's slot exists, that player is dead and the latch is
			// clear; the latch stops GameOver repeating each frame.
			if ( Stats.players[0] != null && checkGameOver && !Stats.PlayerOneAlive() && !bKilled )
			{
				bKilled = true;
				GameOver();
				Debug.Log( "GAME OVER DUDE!" );
			}
		}
		
		if ( GPS.Instance != null )
		{
			// GPS movement is driven from here each frame whenever a GPS instance exists, in any
			// scene.
			GPS.Instance.Movement();
		}

		// debug =================================================
		
		if(Debug.isDebugBuild)
		{
			
			
			// Every hotkey below needs a debug build and right shift held, with the key pressed
			// that frame.
			if ( Input.GetKey(KeyCode.RightShift) )
			{
				
				if ( Input.GetKeyDown(KeyCode.Q) && LoadedLevel == "Title" )
				{
					GameObject titlePanelManager = GameObject.Find("TitlePanelManager");
					if ( titlePanelManager != null )
					{	
						titlePanelManager.GetComponent<BetterPanelManager>().BringIn( "3_TitlePanel" );
						MainCamera.backgroundColor = Color.black;
					}
				}	
				
				if ( Input.GetKeyDown(KeyCode.G) && LevelManager.getInstance() )
				{
					// Toggles god mode on both player components; the log shows player one's new
					// value.
					LevelManager.getInstance()._Player.GetComponent<Player>().godMode = !LevelManager.getInstance()._Player.GetComponent<Player>().godMode;
					LevelManager.getInstance()._Player2Corgi.GetComponent<PlayerTwoCorgi>().godMode = !LevelManager.getInstance()._Player2Corgi.GetComponent<PlayerTwoCorgi>().godMode;
					Debug.Log("Toggle God Mode: " + LevelManager.getInstance()._Player.GetComponent<Player>().godMode);
				}
				
				// Wipes all saved data and flushes the change to storage.
				if ( Input.GetKeyDown(KeyCode.X) )
				{
					SaveSystem.DeleteAll();
					SaveSystem.Flush(true);
				}
				
				if ( Input.GetKeyDown(KeyCode.J) )
				{
					Debug.LogError("Hotkey to reset and display achievement progress has been removed!");
				}
				
				if ( Input.GetKeyDown(KeyCode.K) )
				{
					Debug.LogError( "Before: " + CoreStuff.Instance.GetAchievementProgress(AchievementManager.EAchievementNames.ACH_TheLoner) );
					
					CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_TheLoner);
					Debug.Log( "After: " + CoreStuff.Instance.GetAchievementProgress(AchievementManager.EAchievementNames.ACH_TheLoner) );
				}
				
				if ( Input.GetKeyDown(KeyCode.O) )
				{
					Stats.Baby = true;
				}
				
				if ( Input.GetKeyDown( KeyCode.B ) )
				{
					// Both ownership flags take the same toggled value, and each is saved.
					Stats.bOwnsEndlessExpansion = !Stats.bOwnsEndlessExpansion;
					Stats.SaveOwnsEndlessExpansion();
					
					Stats.bOwnsFinalCut = Stats.bOwnsEndlessExpansion;
					Stats.SaveOwnsFinalCut();
					Debug.Log( "Endless: " + Stats.bOwnsEndlessExpansion + " Final: " + Stats.bOwnsFinalCut);
				}
				
				if ( Input.GetKeyDown(KeyCode.Y) )
				{
					Debug.Log( _debugDisplayShow ? "Closing Debug" : "Opening Debug" );
					// Debug Menu over ride
					if ( _debugDisplayShow )
					{
						_debugDisplayShow = false;
						debugDisplay.SetActive(false);
					}
					else
					{
						_debugDisplayShow = true;
						debugDisplay.SetActive(true);
					}
				}
				
				if (Input.GetKeyDown(KeyCode.P)) {
					Stats.GiveCarUpgrade(CarUpgrades.Instance.GetRandomPart(eCarSlot.Misc));
				}

				if ( Input.GetKeyDown(KeyCode.T) )
				{
					// Counts the tombstones already found, then grants up to 50 more.
					int numFound = 0;
					foreach (bool foundTomb in Stats.Tombstones)
					{
						if (foundTomb)
							numFound++;
					}
					
					int tombsLeft = Epitaphs.Instance.Epitaph.Count - numFound;
					int numLeave = 50;
					
					int tombsToGive = Mathf.Min (numLeave, tombsLeft);
						
					if (tombsLeft != 0)
					{
						int typeLoop = 0;
						for (int i = 0; i < tombsToGive; i++)
						{
							// The branch is chosen from tombsLeft as it stood before any were
							// given. While more than 20% of the epitaph count remains, random
							// unfound slots are picked; otherwise typeLoop scans from the start
							// and carries on across iterations. E.g. with 100 epitaphs and 30
							// found, 70 remain (above 20), so 50 are chosen at random; with 85
							// found, the first 15 unfound slots are set in order.
							if (tombsLeft > (Epitaphs.Instance.Epitaph.Count * 0.2f))
							{
								bool notFound = true;
				
								while (notFound)
								{
									int random = UnityEngine.Random.Range(0, Epitaphs.Instance.Epitaph.Count);
									if (!Stats.Tombstones[random])
									{
										Stats.Tombstones[random] = true;
										notFound = false;
									}
								}
							}
							else
							{
								bool notFound = true;
				
								while (notFound)
								{
									if (Stats.Tombstones[typeLoop] == false)
									{
										Stats.Tombstones[typeLoop] = true;
										notFound = false;
									}
									typeLoop++;
								}
							}
						}
						
						// Saved once, after the whole batch.
						Stats.SaveTombstones(true);
					}
				}
				
				// ===========================================================
				// SKILL TESTING
				// ===========================================================
				if ( Input.GetKeyDown(KeyCode.U) )
				{
					Debug.Log("[Activating Random Combat Tech]");
					CombatTraining.Instance.List[UnityEngine.Random.Range(0, CombatTraining.Instance.List.Length)].bOn = true;
				}
				
				if ( Input.GetKeyDown(KeyCode.I) )
				{
					Debug.Log("[Deactivating Combat Techs]");
					foreach( CombatTech tech in CombatTraining.Instance.List )
					{
						tech.bOn = false;
					}
				}

				//while driving only, not endless
				if ( !Stats.Endless )
				{
					// Outside endless mode the digit keys jump the trip. Each sets Distance to
					// that many tenths of the GPS TotalDistance, makes one landmark the only
					// visited one, targets the next landmark and sets the stretch to 30 short of
					// it. E.g. key 3 with a TotalDistance of 6000 sets Distance to 1800, visited
					// to {6} and the destination to landmark 7.
					if ( Input.GetKeyDown(KeyCode.Alpha0) )
					{
						Stats.Distance = 0;
						List<int> visited0 = new List<int>();
						visited0.Add( 0 );
						Stats.VisitedLandmarks = visited0;
						Stats.CurrentDestination = Stats.GetLandmark(1);
						// The stretch is the distance from Stats.LastLandmark to the new
						// destination minus 30; LastLandmark is read after VisitedLandmarks has
						// been replaced.
						Stats.CurrentStretchMiles = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID)-30;
						Debug.Log( "Setting location just outside of " + Stats.CurrentDestination.Name );
					}
					if ( Input.GetKeyDown(KeyCode.Alpha1) )
					{
						Stats.Distance = (int)( (GPS.Instance.TotalDistance / 10.0f) * 1 );
						List<int> visited0 = new List<int>();
						visited0.Add( 2 );
						Stats.VisitedLandmarks = visited0;
						Stats.CurrentDestination = Stats.GetLandmark(3);
						Stats.CurrentStretchMiles = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID)-30;
						Debug.Log( "Setting location just outside of " + Stats.CurrentDestination.Name ); 
					}
					if ( Input.GetKeyDown(KeyCode.Alpha2) )
					{
						Stats.Distance = (int)( (GPS.Instance.TotalDistance / 10.0f) * 2 );
						List<int> visited0 = new List<int>();
						visited0.Add( 4 );
						Stats.VisitedLandmarks = visited0;
						Stats.CurrentDestination = Stats.GetLandmark(5);
						Stats.CurrentStretchMiles = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID)-30;
						Debug.Log( "Setting location just outside of " + Stats.CurrentDestination.Name ); 
					}
					if ( Input.GetKeyDown(KeyCode.Alpha3) )
					{
						Stats.Distance =  (int)( (GPS.Instance.TotalDistance / 10.0f) * 3 );
						List<int> visited0 = new List<int>();
						visited0.Add( 6 );
						Stats.VisitedLandmarks = visited0;
						Stats.CurrentDestination = Stats.GetLandmark(7);
						Stats.CurrentStretchMiles = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID)-30;
						Debug.Log( "Setting location just outside of " + Stats.CurrentDestination.Name ); 
					}
					if ( Input.GetKeyDown(KeyCode.Alpha4) )
					{
						Stats.Distance = (int)( (GPS.Instance.TotalDistance / 10.0f) * 4 );
						List<int> visited0 = new List<int>();
						visited0.Add( 8 );
						Stats.VisitedLandmarks = visited0;
						Stats.CurrentDestination = Stats.GetLandmark(9);
						Stats.CurrentStretchMiles = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID)-30;
						Debug.Log( "Setting location just outside of " + Stats.CurrentDestination.Name ); 
					}
					if ( Input.GetKeyDown(KeyCode.Alpha5) )
					{
						Stats.Distance = (int)( (GPS.Instance.TotalDistance / 10.0f) * 5 ); 
						List<int> visited0 = new List<int>();
						visited0.Add( 11 );
						Stats.VisitedLandmarks = visited0;
						Stats.CurrentDestination = Stats.GetLandmark(12);
						Stats.CurrentStretchMiles = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID)-30;
						Debug.Log( "Setting location just outside of " + Stats.CurrentDestination.Name ); 
					}
					if ( Input.GetKeyDown(KeyCode.Alpha6) )
					{
						Stats.Distance = (int)( (GPS.Instance.TotalDistance / 10.0f) * 6 );
						List<int> visited0 = new List<int>();
						visited0.Add( 13 );
						Stats.VisitedLandmarks = visited0;
						Stats.CurrentDestination = Stats.GetLandmark(14);
						Stats.CurrentStretchMiles = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID)-30;
						Debug.Log( "Setting location just outside of " + Stats.CurrentDestination.Name ); 
					}
					if ( Input.GetKeyDown(KeyCode.Alpha7) )
					{
						Stats.Distance = (int)( (GPS.Instance.TotalDistance / 10.0f) * 7 );
						List<int> visited0 = new List<int>();
						visited0.Add( 15 );
						Stats.VisitedLandmarks = visited0;
						Stats.CurrentDestination = Stats.GetLandmark(16);
						Stats.CurrentStretchMiles = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID)-30;
						Debug.Log( "Setting location just outside of " + Stats.CurrentDestination.Name ); 
					}
					if ( Input.GetKeyDown(KeyCode.Alpha8) )
					{
						Stats.Distance = (int)( (GPS.Instance.TotalDistance / 10.0f) * 8 );
						List<int> visited0 = new List<int>();
						visited0.Add( 17 );
						Stats.VisitedLandmarks = visited0;
						Stats.CurrentDestination = Stats.GetLandmark(18);
						Stats.CurrentStretchMiles = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID)-30;
						Debug.Log( "Setting location just outside of " + Stats.CurrentDestination.Name ); 
					}
					if ( Input.GetKeyDown(KeyCode.Alpha9) )
					{
						// Key 9 uses a fixed distance rather than nine tenths of the total.
						Stats.Distance = 5660;
						List<int> visited0 = new List<int>();
						visited0.Add( 19 );
						Stats.VisitedLandmarks = visited0;
						Stats.CurrentDestination = Stats.GetLandmark(20);
						Stats.CurrentStretchMiles = Stats.GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID)-30;
						Debug.Log( "Setting location just outside of " + Stats.CurrentDestination.Name ); 
					}
				}
				else
				{
					if ( Input.GetKeyDown(KeyCode.Alpha1) )
					{
						// In endless mode keys 1 to 5 increment the active skulls at indexes 0 to
						// 4 by the default amount, and keys 6 to 9 and 0 increment the same five
						// by 1000 each.
						SkullInfo.Instance.Increment(SkullInfo.Instance.ActiveSkulls[0].type, true);
					}
					
					if ( Input.GetKeyDown(KeyCode.Alpha2) )
					{
						SkullInfo.Instance.Increment(SkullInfo.Instance.ActiveSkulls[1].type, true);
					}
					
					if ( Input.GetKeyDown(KeyCode.Alpha3) )
					{
						SkullInfo.Instance.Increment(SkullInfo.Instance.ActiveSkulls[2].type, true);
					}
					
					if ( Input.GetKeyDown(KeyCode.Alpha4) )
					{
						SkullInfo.Instance.Increment(SkullInfo.Instance.ActiveSkulls[3].type, true);
					}
					
					if ( Input.GetKeyDown(KeyCode.Alpha5) )
					{
						SkullInfo.Instance.Increment(SkullInfo.Instance.ActiveSkulls[4].type, true);
					}
					
					if ( Input.GetKeyDown(KeyCode.Alpha6) )
					{
						SkullInfo.Instance.Increment(SkullInfo.Instance.ActiveSkulls[0].type, 1000, true);
					}
					
					if ( Input.GetKeyDown(KeyCode.Alpha7) )
					{
						SkullInfo.Instance.Increment(SkullInfo.Instance.ActiveSkulls[1].type, 1000, true);
					}
					
					if ( Input.GetKeyDown(KeyCode.Alpha8) )
					{
						SkullInfo.Instance.Increment(SkullInfo.Instance.ActiveSkulls[2].type, 1000, true);
					}
					
					if ( Input.GetKeyDown(KeyCode.Alpha9) )
					{
						SkullInfo.Instance.Increment(SkullInfo.Instance.ActiveSkulls[3].type, 1000, true);
					}
					
					if ( Input.GetKeyDown(KeyCode.Alpha0) )
					{
						SkullInfo.Instance.Increment(SkullInfo.Instance.ActiveSkulls[4].type, 1000, true);
					}
				}
				if ( Input.GetKeyDown(KeyCode.Period) )
				{
					// Steps car and skin forward together, wrapping from MAX back to StationWagon
					// and WhiteMale. Comma steps both back but stops at those first values instead
					// of wrapping.
					Stats.CarType = (eCar) (((int)Stats.CarType)+1);
					if (Stats.CarType == eCar.MAX)
					{
						Stats.CarType = eCar.StationWagon;
					}
					Debug.Log("Car changed to: " + Stats.CarType);
					Stats.SkinType = (eSkin) ((int)Stats.SkinType + 1);
					if (Stats.SkinType == eSkin.MAX)
					{
						Stats.SkinType = eSkin.WhiteMale;
					}
					Debug.Log("Skin changed to: " + Stats.SkinType);
				}
				else if ( Input.GetKeyDown(KeyCode.Comma) )
				{
					if (Stats.CarType != eCar.StationWagon)
					{
						Stats.CarType = (eCar) (((int)Stats.CarType)-1);
					}
					Debug.Log("Car changed to: " + Stats.CarType);
					if (Stats.SkinType != eSkin.WhiteMale)
					{
						Stats.SkinType = (eSkin) ((int)Stats.SkinType - 1);
					}
					Debug.Log("Skin changed to: " + Stats.SkinType);
				}
				
				if ( Input.GetKeyDown(KeyCode.H) )
				{
					// Cycles Easy, Medium, Hard, Suicide and back to Easy; Suicide is reached
					// through SetDifficultyHarder.
					switch(Stats.Difficulty)
					{
					case Difficulty.Easy:
						Stats.SetDifficultyMedium();
						Debug.Log("Difficulty changed to medium");
						break;
					case Difficulty.Medium:
						Stats.SetDifficultyHard();
						Debug.Log("Difficulty changed to hard");
						break;
						case Difficulty.Hard:
						Stats.SetDifficultyHarder();
						Debug.Log("Difficulty changed to suicide");
						break;
						case Difficulty.Suicide:
						Stats.SetDifficultyEasy();
						Debug.Log("Difficulty changed to easy");
						break;
					}
				}
				if ( Input.GetKeyDown(KeyCode.A) )
				{
					// Slot 13 of skinUnlocks sets the direction. When it is clear, the listed
					// skins and cars are unlocked through their unlock methods; when it is set, a
					// fixed group of skin and car slots is cleared and saved.
					if (!Stats.skinUnlocks[13]) {
						Debug.Log("Unlocking everything");
						Stats.UnlockSkin(eSkin.NotClements);
						Stats.UnlockSkin(eSkin.RoadWarrior);
						Stats.UnlockSkin(eSkin.TheKing);
						Stats.UnlockSkin(eSkin.TheDirector);
						Stats.UnlockSkin(eSkin.TheSurvivor);
						Stats.UnlockSkin(eSkin.TheStranger);
						CarTypeInfo.UnlockCar(eCar.Hummer);
						CarTypeInfo.UnlockCar(eCar.Jaguar);
						CarTypeInfo.UnlockCar(eCar.MadMax);
						CarTypeInfo.UnlockCar(eCar.SamRami);
						CarTypeInfo.UnlockCar(eCar.UFO);
					}
					else {
						Debug.Log("Locking everything?");
						Stats.skinUnlocks[8] = false;
						Stats.skinUnlocks[9] = false;
						Stats.skinUnlocks[10] = false;
						Stats.skinUnlocks[11] = false;
						Stats.skinUnlocks[13] = false;
						Stats.skinUnlocks[16] = false;
						
						Stats.carUnlocks[1] = false;
						Stats.carUnlocks[2] = false;
						Stats.carUnlocks[3] = false;
						Stats.carUnlocks[4] = false;
						Stats.carUnlocks[5] = false;
						Stats.SaveUnlocks(true);
					}
				}
				if ( Input.GetKeyDown(KeyCode.M) )
				{
					// Toggles all three volumes between 0 and 1, based only on whether the music
					// volume is exactly 0.
					if(AudioManager.Instance.musicVolume == 0)
					{
						AudioManager.Instance.SetVolume(1f, 1f, 1f);
					}
					else
					{
						AudioManager.Instance.SetVolume(0f, 0f, 0f);
					}
				}
			}
		}
		
	}
	
	void FixedUpdate ()
	{
		// Rechecks the view size on the fixed-step loop, so resizes and rotations are picked up
		// without a scene change.
		DoubleCheckScreenSize();
	}

	void DoubleCheckScreenSize()
	{
		Vector3 screenWorldSize = MainCamera.ScreenToWorldPoint( 
			new Vector3( Screen.width, Screen.height, 0.0f ) );
		
		// Recomputes when the stored size is taller than it is wide, or when the new doubled width
		// differs at all from the stored one; otherwise the scale values stay as they are.
		if ( (ScreenWorldSize.x < ScreenWorldSize.y) || ((screenWorldSize.x * 2.0f ) != _screenWorldSize.x) )
		{
			_screenWorldSize = new Vector2( screenWorldSize.x * 2.0f, screenWorldSize.y * 2.0f );
			
			SetScreenScale();
		}
	}
	
	private void SetScreenScale()
	{
		_scale = 0.20833333f; // 800 / _scale is a good number for what we are doing so using an arbitrary interger
		// Both ratios use a 1024x768 reference: a screen 1536 pixels high gives a pixel scale of
		// 2.0, and a world width of 20.48 gives a width scale of 0.02. _scale stays fixed whatever
		// the screen.
		_pixelScale = Screen.height / 768.0f;
		_widthScale = ScreenWorldSize.x / 1024.0f;
	}

	public static void GameOver()
	{
		// Saves first, then fades to the title music and starts the transition to "GameOver".
		Stats.Save( true, true );
		AudioManager.Instance.FadeOutMusic(0.8f, AudioManager.MUSIC_TRACK.TITLEMENU);
		Transition( "GameOver" );
	}
	
	public static void StartOver()
	{
		bKilled = false;
	}
	
	public static void ReturnToRoadScreen(GameObject topPanel, GameObject menuPanel)
	{
		// Stores only the panels' names, for restoring the road screen later.
		TopRoadPanel = topPanel.name;
		MenuRoadPanel = menuPanel.name;
	}
	
	public void DebugMenuLeft()
	{
		_debugLeft = true;
	}
	
	static bool _debugLeft = false;
	static bool _debugRight = false;
	public void DebugMenuRight()
	{
		_debugRight = true;
	}
	
	public static void OpenDebug()
	{
		if(Debug.isDebugBuild)
		{
			// Shows the debug panel only in debug builds, and leaves _debugDisplayShow unchanged,
			// unlike the hotkey and CloseDebug.
			DebugDisplay.SetActive(true);
		}
	}	
	
	public void LaunchDebug()
	{
		OpenDebug();
	}
	
	public void CloseDebug()
	{		
		_debugDisplayShow = false;
		debugDisplay.SetActive(false);
	}
	
	public static void Transition( string level )
	{
		Transition( level, false );
	}

	public static void Transition( string level, bool bImmediate )
	{
		// A request for the level already held in LastLevel is ignored, so two calls for the same
		// scene spawn one transition. LastLevel is updated before the object is created.
		if ( level != LastLevel ) // prevents repeat level loading
		{
			LastLevel = level;
			transitionObject = (GameObject)GameObject.Instantiate( Transit );
			transitionObject.GetComponent<Transition>().Init( level, bImmediate );
		}
	}
	
	/// <summary>
	/// The panel overload has no LastLevel check and creates a new transition object on every call.
	/// </summary>
	public static void Transition( BetterPanelManager bpm, GameObject panel ) 
	{
		transitionObject = (GameObject)GameObject.Instantiate( Transit );
		transitionObject.GetComponent<Transition>().Init( bpm, panel );
	}
	
	public static bool Transitioning()
	{
		// Unity's overloaded equality makes a destroyed object compare equal to null, so this
		// turns false once the transition object is destroyed.
		return transitionObject != null;
	}

	public static GameObject TimePopup( int hours, eTimeChange timeChange )
	{
		// Each call spawns a new popup from the stored prefab and sets its hours and change type
		// before returning it.
		GameObject out1 = (GameObject)GameObject.Instantiate( TimePop );
		out1.GetComponent<TimePopup>().hours = hours;
		out1.GetComponent<TimePopup>().timeChange = timeChange;
		bTimePopup = true;

		return out1;
	}
	
	public static void MenuMessagePopup(string message )
	{
		// When the road menu panel is inactive, the message is queued on GPS through
		// AddEarlyStringStack instead of shown now; either way GPS.Instance must exist.
		if ( GPS.Instance.menuPanel.activeInHierarchy )
		{
			GameObject popupObj = (GameObject)GameObject.Instantiate(MenuMessagePop);
			popupObj.GetComponent<RoadPopup>().messageText.Text = message;
			bMenuMessagePopup = true;
		}
		else
		{
			GPS.Instance.AddEarlyStringStack( message );
		}
	}

	public static void ResetAllData()
	{
	}
	
	public static void OpenHighScores(BetterPanelManager bpm, string currentPanel )
	{
		// Remembers the manager and panel name so CloseHighScores can bring that panel back, then
		// hides the manager's object and shows the high-score screen.
		_topPanelManager = bpm;
		_topRoadPanel = currentPanel;
		bpm.gameObject.SetActive(false);
		HighScore.Instance.gameObject.SetActive(true);
		Stats.LoadHighScores();
	}
	
	public static void OpenHighScores( GameObject scoreScreen )
	{
		_scoreScreen = scoreScreen;
		_scoreScreen.SetActive(false);
		HighScore.Instance.gameObject.SetActive(true);
		Stats.LoadHighScores();
	}
	
	public static void CloseHighScores()
	{
		// A stored score screen takes precedence; otherwise the panel manager is restored only
		// when both it and the panel name were recorded.
		HighScore.Instance.gameObject.SetActive(false);
		
		if ( _scoreScreen != null )
		{
			_scoreScreen.SetActive(true);
		}
		else
		{
			if ( _topPanelManager != null && _topRoadPanel != null )
			{
				_topPanelManager.gameObject.SetActive(true);
				_topPanelManager.BringIn( _topRoadPanel );
			}
		}
	}

	public void CallbackGooglePlayAuthenticated( string bValidAuthentication )
	{
		// Logs the authentication result, which arrives as a string.
		Debug.LogError("Google play is authenticated " + bValidAuthentication);
	}
	
	// if the user earns an achievement that had gone offline, the previous call will have failed
	// when we try to report it.  We need to signal to the user that the achievement has been 
	// earned so they don't fall out of sync with the server when they earn something offline
	public void CallbackGooglePlayAchievementAlreadyUnlocked( string AchievementID )
	{
		Debug.LogError("Google play achievement " + AchievementID + " has already been earned!");
		
		// Marks the achievement as fully complete (1.0) locally, when CoreStuff exists.
		if (CoreStuff.Instance != null)
			CoreStuff.Instance.UpdateAchievementWithNetDataPercent(AchievementID, 1.0f );
	}
	
	public void ProductPurchased (string  Product)
	{
		// The purchase callbacks pass their string argument straight to IAPIntegration.
		IAPIntegration.ProductPurchased(Product);
	}
	
	public void ProductFailedPurchase (string  Product)
	{
		IAPIntegration.ProductFailedPurchase(Product);
	}
	
	public void IAPIsSupported (string  IsSupported)
	{
		IAPIntegration.IAPIsSupported(IsSupported);
	}
	
	public static void RemoveCore()
	{
		// Destroys this object's parent and everything under it, this manager included; the
		// manager must have a parent.
		Destroy( _Inst.transform.parent.gameObject );
	}
	
	/// <summary>
	/// Update reads shake as the remaining shake time; shakeAmount is the radius of the random
	/// offset and decreaseFactor the countdown rate.
	/// </summary>
	public float shake = 0f;
	public float shakeAmount = 0.7f;
	public float decreaseFactor = 1.0f;
	/// <summary>
	/// Captured in Awake and used by Update to restore the normal camera.
	/// </summary>
	private float originalCamOrthoSize;
	private Vector3 originalCamPosition;
	private int originalCamLayers;
	
	public static void ScreenShake( float inShake )
	{
		// Sets only the duration; amount and rate keep whatever the last three-argument call or
		// the inspector set.
		_Inst.shake = inShake;
	}
	
	public static void ScreenShake( float inShake, float inShakeAmount, float inDecreaseFactor )
	{
		_Inst.shake = inShake;
		_Inst.shakeAmount = inShakeAmount;
		_Inst.decreaseFactor = inDecreaseFactor;
	}
}
