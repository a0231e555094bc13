/*
 * Drives road travel as a singleton state machine over the static Stats save data. Awake picks a
 * starting state from the saved location, and repeated calls to Movement move moveState through
 * Calculate, EarlyMessage, Moving, Message and Delay. Calculate works out this step's speed and
 * pending map event, and Moving applies the step through CalculateChanges once the move duration
 * passes. The two message states turn queued text into popups one at a time. The static _popUp
 * flag set by CreatePopup and CreatePopupPrompt holds both message states until PopUpClosed clears
 * it, and the distance and landmark queries read either the current story stretch or the
 * endless-mode counters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[System.Serializable]
public class GPS : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, so the most recently woken GPS is the one Instance returns.
	/// </summary>
	private static GPS _instance;
	public static GPS Instance{get{return _instance;}}
	
	public List<Landmark> Landmarks;
	public List<AudioClip> roadTracks;
	public GameObject popUpPrefab;
	public GameObject popUpPromptPrefab;
	
	public RoadPanel roadPanel;
	public CityPanel cityPanel;
	public BetterPanelManager RoadPanelManager;
	public GameObject menuPanel;
	public BetterPanelManager MenuPanelManager;
	public GameObject travelPanel;
	public ApocoBackground backdrop;
	public ApocoBackground road;
	public int TotalDistance = 5700;

	/// <summary>
	/// Static, so one open popup blocks message handling for every GPS; OnEnable and PopUpClosed
	/// reset it.
	/// </summary>
	private static bool _popUp = false;
	public static bool PopUp{get{return _popUp;} set{_popUp = value;}}
	
	private static bool _popUpPrompt = false;
	public static bool PopUpPrompt{get{return _popUpPrompt;} set{_popUpPrompt = value;}}
	
	private eMoveState moveState;
	/// <summary>
	/// Miles for the current step, recomputed in Calculate and also read by GetSpeedModifier and
	/// the skull counters.
	/// </summary>
	private int _moveSpeed = 0;
	public int MoveSpeed{get{return _moveSpeed;} set{_moveSpeed = value;}}
	
	/// <summary>
	/// Seconds that Delay waits after _lastMove before starting the next Calculate.
	/// </summary>
	private float _movingDelay = 2f;
	public float MoveDelay{get{return _movingDelay;}}
	
	/// <summary>
	/// Seconds the Moving state lasts before the step is applied.
	/// </summary>
	private float _movingDuration = 3f;
	public float MoveDuration{get{return _movingDuration;}}
	
	public bool Move{get{return moveState == eMoveState.Moving;}}
	
	private float _timeGoal = 0;
	public float TimeGoal{get{return _timeGoal;} set{_timeGoal = value;}}
	
	/// <summary>
	/// Game time of the last finished step; -1 pauses travel, because Delay resumes only when this
	/// is not -1.
	/// </summary>
	private float _lastMove = -1;
	public float LastMove{get{return _lastMove;} set{_lastMove = value;}}
	
	private bool _startMove = false;
	private bool _stopping = false;
	public bool Stopping{get{return _stopping;}set{_stopping = value;}}
	
	/// <summary>
	/// Set when the step's speed is zero; Moving then ends without waiting, and CalculateChanges
	/// skips distance and fuel.
	/// </summary>
	private bool _skipMove = false;
	private bool _weatherChecked = false; 
	private PendingEvent _pendingEvent = null;
	
	/// <summary>
	/// Messages queued before the move (distance, weather) and after it (stat changes); both are
	/// stacks, so the last one pushed is shown first.
	/// </summary>
	private Stack<string> _earlyDisplayText;
	private Stack<string> _displayText;
	public int DisplayTextCount{get{return _displayText.Count;}}
	
	private bool _showedDistance = false;
	
	private int musicSamplePosition = 0;

	/// <summary>
	/// Picks the opening state from saved progress. A fresh game at the first landmark opens the
	/// travel menu. Standing at the first landmark in story mode queues the distance message and
	/// goes straight to Calculate. An arrival opens the city visit, Leaving transitions to Fording,
	/// and anything else waits in Delay.
	/// </summary>
	void Awake () 
	{		
		_instance = this;
		if(Stats.UpgradeSaveSlot == Stats.CurrentSaveSlot)
		{
			Stats.ParseOldSaveToNewMapData();
		}
		
		// Starting one delay ahead doubles the first wait: with GameTime 10, _lastMove is 12, and
		// Delay resumes only after 14.
		_lastMove = GameManager.GameTime + _movingDelay;
		_earlyDisplayText = new Stack<string>();
		_displayText = new Stack<string>();
		Debug.Log("GPS AWAKE: " + Stats.LocationState);
		
        if ((Stats.CurrentDestination == null || Stats.CurrentDestination == Landmarks[0]) && Stats.Distance == 0) //DC, No Prologue
		{
				Debug.Log("FIRST");
				Debug.Log("CurrentDesitination: " + Stats.CurrentDestination + " Distance: " + Stats.Distance);
				if (Stats.Endless)
					SkullInfo.Instance.Increment(eSkull.Start);
				RoadPanelManager.BringIn(menuPanel);
                MenuPanelManager.BringIn (travelPanel);
		}
        else if (TouchingLandmark() == Landmarks[0] && !Stats.Endless) //Touching DC
        {
			Debug.Log("At DC");
            moveState = eMoveState.Calculate;
            _earlyDisplayText.Push(DistanceToLandmark() + " miles to " + NextLandmarkName());
			_showedDistance = true;
            Stats.LocationState = eLocationState.NotAtCity;
			Stats.Save(true,true);
        }
		else if (Stats.LocationState == eLocationState.Arrived || Stats.LocationState == eLocationState.ArrivedAndAfterMessages)
		{
			Debug.Log("At City");
			GameManager.AtCity = true;
			if(!Stats.Endless)
                StartCoroutine(cityPanel.VisitCity(TouchingLandmark().Name, (int)TouchingLandmark().landmarkID));
			else
                StartCoroutine(cityPanel.VisitEndlessCity());
		}
        else if (Stats.LocationState == eLocationState.Leaving) //No city chosen and leaving THIS LANDMARK
        {
			Debug.Log("LEAVING");
            GameManager.Transition("Fording");
			moveState = eMoveState.Delay;
        }
        else //Leaving City
        {
			Debug.Log("LAST");
            moveState = eMoveState.Delay;
        }
	}
	
	/// <summary>
	/// Restarts the matching music and clears the shared popup flag each time the object is
	/// enabled.
	/// </summary>
	void OnEnable()
	{
		CheckMusicToPlay();
		_popUp = false;
	}

	void Start ()
	{
		CheckMusicToPlay();
	}
	
	/// <summary>
	/// Saves the playback position so that CheckMusicToPlay can resume road music from it and then
	/// reset it to zero.
	/// </summary>
	public void StoreRoadMusicPosition()
    {
        musicSamplePosition = AudioManager.Instance.GetCurrentTimeSamples();

    }

    /// <summary>
    /// In story mode next to a landmark, a party that is leaving hears the music of the route to
    /// the current destination, taken from the first landmark's entries when Distance is 0. A party
    /// still at the landmark hears the landmark's own music. Mid-stretch, the route music resumes
    /// from the stored sample position. Endless mode plays roadTracks at index EndlessMusic.
    /// </summary>
    public void CheckMusicToPlay()
	{
		if(AudioManager.Instance != null)
		{
			if(!Stats.Endless)
			{
				if(JustOutsideLandmark())
				{
					if(Stats.LocationState == eLocationState.Leaving || Stats.LocationState == eLocationState.Left)
					{
						Landmark currentLandmark = TouchingLandmark();
						if(Stats.Distance == 0)
						{
							currentLandmark = GetLandmark(eLandmark.WashingtonDC);
						}
						foreach(LandmarkDestination ld in currentLandmark.destinations)
						{
							if(ld.landmarkID == Stats.CurrentDestination.landmarkID && ld.music != null)
								AudioManager.Instance.PlayMusic(ld.music);
						}
					}else
					{
						if(TouchingLandmark().Music != null)
							AudioManager.Instance.PlayMusic(TouchingLandmark().Music);
					}
				}else
				{
					foreach(LandmarkDestination ld in Stats.GetLandmark(Stats.LastLandmark).destinations)
					{
						if(ld.landmarkID == Stats.CurrentDestination.landmarkID)
						{
                            AudioManager.Instance.PlayMusic(ld.music, musicSamplePosition);
                            musicSamplePosition = 0;
						}
					}
				}
			}else
			{
				// EndlessMusic is rolled in GenerateEndlessLandmark as 0-7 with bOwnsFinalCut or
				// 0-4 otherwise, so roadTracks needs eight entries; other values play nothing.
				switch(Stats.EndlessMusic)
				{
					case 0:
						AudioManager.Instance.PlayMusic(roadTracks[0]);
						break;
					case 1:
						AudioManager.Instance.PlayMusic(roadTracks[1]);
						break;
					case 2:
						AudioManager.Instance.PlayMusic(roadTracks[2]);
						break;
					case 3:
						AudioManager.Instance.PlayMusic(roadTracks[3]);
						break;
					case 4:
						AudioManager.Instance.PlayMusic(roadTracks[4]);
						break;
					case 5:
						AudioManager.Instance.PlayMusic(roadTracks[5]);
						break;
					case 6:
						AudioManager.Instance.PlayMusic(roadTracks[6]);
						break;
					case 7:
						AudioManager.Instance.PlayMusic(roadTracks[7]);
						break;
				}
			}
		}
	}
	
	/// <summary>
	/// Advances the travel state machine by at most one state per call and does nothing off the
	/// road, so time-based states progress only through repeated calls.
	/// </summary>
	public void Movement()
	{
		if(GameManager.OnRoad)
		{
			switch(moveState)
			{
				case eMoveState.Calculate:
					// Builds this step in turn: base pace speed, then weather and part
					// adjustments, fuel, the pending event, and whether the step reaches the
					// destination.
					MoveSpeed = Stats.PaceSpeed();
				
					if(GameManager.tempCarUpgrade != null)
					{
						GameManager.Transition("CarPartSelect");
					}

				
					// A destination still set to the first landmark while standing next to a
					// landmark is replaced with the basic route.
					if(JustOutsideLandmark () && Stats.CurrentDestination.Name == Landmarks[0].Name)
					{
						Debug.Log("Attempting to set destination to default" );
						travelPanel.GetComponent<TravelChoicePanel>().PickBasicRoute();
					}
				
					if(Stats.LocationState == eLocationState.Left)
					{
						_earlyDisplayText.Push(DistanceToLandmark() + " miles to " + NextLandmarkName());
						Stats.LocationState = eLocationState.NotAtCity;
					}

					// WeatherTime counts steps; the step that brings it to 0 restores normal
					// weather and queues a message.
					if(Stats.WeatherTime > 0)
					{
						Stats.WeatherTime--;
						if(Stats.WeatherTime == 0)
						{
							Stats.ChangeWeather(eWeather.Normal, 0);
							_earlyDisplayText.Push("The sky clears up.");
						}
					}else
					{
						if(Stats.WeatherTime<1 && Stats.Weather != eWeather.Normal)
						{
							Stats.ChangeWeather(eWeather.Normal, 0);
							_earlyDisplayText.Push("The sky clears up.");
						}
					}
				
					// A grave reached within this step replaces the usual event, and a grave
					// distance of 0 means no grave. With the grave at 300, Distance 290 and speed
					// 15, 305 >= 300, so the tombstone is queued.
					if(((!Stats.Endless && Stats.MyGraveDistance <= Stats.Distance + MoveSpeed && Stats.MyGraveDistance != 0)
						|| (Stats.Endless && Stats.EndlessGraveDistance <= Stats.Distance + MoveSpeed && Stats.EndlessGraveDistance != 0)))
					{
						_pendingEvent = MapEvents.Instance.GetMyTombstone();
					}else
					{
						_pendingEvent = MapEvents.Instance.GetPendingEvent();
						
					}
				
					if(_pendingEvent != null && _pendingEvent.mapEvent != null)
					{
						Debug.Log(_pendingEvent.mapEvent.Text);
					}
					
					// Bad weather halves speed unless the matching part is fitted; with no part in
					// that slot, the final else also halves it, so 20 becomes 10. Heat does not
					// slow travel.
					if(Stats.Weather != eWeather.Normal && Stats.Weather != eWeather.Heat)
					{
						//fog 		- fog lights
						//blizzard 	- snow tires
						//rain 		- rain tires
						//sand 		- offroad tires
						if(Stats.Weather == eWeather.Fog && Stats.FrontCarPart != null)//fog
						{
							if(Stats.FrontCarPart.name == "Fog Lights")
							{

							}else
							{
								MoveSpeed = MoveSpeed/2;
							}
						}else if(Stats.Weather == eWeather.Blizzard && Stats.BottomCarPart != null)//snow
						{
							if(Stats.BottomCarPart.name == "Snow Tires")
							{

							}else
							{
								MoveSpeed = MoveSpeed/2;
							}
						}else if(Stats.Weather == eWeather.Rain && Stats.BottomCarPart != null)//rain
						{
							if(Stats.BottomCarPart.name == "Rain Tires")
							{

							}else
							{
								MoveSpeed = MoveSpeed/2;
							}
						}else if(Stats.Weather == eWeather.Sand && Stats.BottomCarPart != null)//sand
						{
							if(Stats.BottomCarPart.name == "Offroad Tires")
							{

							}else
							{
								MoveSpeed = MoveSpeed/2;
							}
						}else
						{
							MoveSpeed = MoveSpeed/2;
						}
					}

					// The V6 adds 15 percent, truncated: 20 becomes 23, and a halved 10 becomes
					// 11.
					if(MoveSpeed > 0 && Stats.FrontCarPart != null && Stats.FrontCarPart.name == "V6 Engine")
					{
						MoveSpeed = (int)(MoveSpeed * 1.15f);
					}

					// Running out of fuel stops the car, except that a solar panel keeps a speed
					// of 5.
					if(Stats.Fuel == 0)
					{
						MoveSpeed = 0;
						if(Stats.TopCarPart != null && Stats.TopCarPart.name == "Solar Panel")
						{
							MoveSpeed = 5;
						}
					}

					if(MoveSpeed == 0)
					{
						_skipMove = true;
					}
				
					if(Stats.CarHealth == 0 || Stats.BrokenCarParts())
					{
						moveState = eMoveState.Delay;
					}

					// If this step would pass the destination, speed is clamped to the remaining
					// miles so the party stops exactly on it. The tutorial clamps without
					// arriving, and the first landmark never counts as an arrival. A pending POI
					// is dropped on arrival.
					if(DistanceToLandmark() <= MoveSpeed && Stats.LocationState == eLocationState.NotAtCity && !_skipMove && TouchingLandmark().Name != Landmarks[0].Name)
					{
						MoveSpeed = DistanceToLandmark();
						if(!Stats.bTutorial)
						{
							GameManager.AtCity = true;
							Stats.LocationState = eLocationState.Arrived;
							if(_pendingEvent != null && _pendingEvent.GetEventKind() == eEvent.POI)
								_pendingEvent = null;
						}
					}				
				
					//early messages
					if(_earlyDisplayText.Count > 0)
					{
						moveState = eMoveState.EarlyMessage;
					}else
					{
						moveState = eMoveState.Moving;
						// TimeGoal marks when Moving applies the step, MoveDuration seconds from
						// now.
						TimeGoal = GameManager.GameTime + MoveDuration;
					}
	
					break;
				case eMoveState.EarlyMessage:
					// Shows one early message per popup, and the next waits until PopUpClosed
					// clears _popUp; once the stack is empty, the move timer starts.
					if(!_popUp)
					{
						if(_earlyDisplayText.Count > 0)
						{
							CreatePopup(_earlyDisplayText.Pop());
						}else
						{
							TimeGoal = GameManager.GameTime + MoveDuration;
							moveState = eMoveState.Moving;
						}
					}
					break;
				case eMoveState.Moving:
					
					// Applies the step once the timer passes, or at once when speed was zero. A
					// pending event or queued text routes to Message; otherwise the state goes to
					// Delay.
					if(GameManager.GameTime >= TimeGoal || _skipMove)
					{
						if(_pendingEvent != null || _displayText.Count > 0)
						{
							moveState = eMoveState.Message;
						}else
						{
							_lastMove = GameManager.GameTime;
							moveState = eMoveState.Delay;
						}
						CalculateChanges();
						_skipMove = false;
                        if(roadPanel != null)
						    roadPanel.UpdateDisplay();
					}
	
					break;
				case eMoveState.Message:
					// While no popup or scene transition is running, each call handles one item in
					// priority order. It first clears the Left state once past the landmark, then
					// shows queued text, then makes the tutorial exit, then handles the pending
					// event. With nothing left, it records the time and returns to Delay.
					if(!_popUp)
					{
						if(!GameManager.Transitioning())
						{
							if(Stats.LocationState == eLocationState.Left && !JustOutsideLandmark())
							{
								Stats.LocationState = eLocationState.NotAtCity;
								Stats.Save(true,true);	
							}
							else if(_displayText.Count > 0)
							{
								CreatePopup(_displayText.Pop());
							}
							else if(Stats.TutorialState == (int)TutorialState.DontPanicMessages)
							{
								Stats.TutorialState = (int)TutorialState.DontPanicMessages+1;
								Stats.Save(true,true);
								GameManager.Transition("Title");
							}
							else if(_pendingEvent != null)
							{
								if(_pendingEvent.GetEventKind() == eEvent.Tombstone)
								{
									CreatePopupPrompt(_pendingEvent.message,eEvent.Tombstone);
									_pendingEvent = null;
								}
								else if(_pendingEvent.GetEventKind() == eEvent.POI)
								{
									CreatePopupPrompt(_pendingEvent.message,eEvent.POI);
									_pendingEvent = null;
								}
								else if(_pendingEvent.GetEventKind() == eEvent.Combat)
								{
									// Each combat name selects a template; any other name launches
									// nothing, but the event is still cleared.
									switch(_pendingEvent.mapEvent.Combat)
									{
										case "Turret":
										Stats.LaunchCombat(Stats.CombatTemplate.TurretTemplate());
										break;
										case "Hostage":
										Stats.LaunchCombat(Stats.CombatTemplate.HostageTemplate());
										break;
										case "Deer":
										Stats.LaunchCombat(Stats.CombatTemplate.DeerTemplate());
										break;
										case "BanditBus":
										Stats.LaunchCombat(Stats.CombatTemplate.BanditBusTemplate());
										break;
									}
									
									_pendingEvent = null;
								}else
								{
									// Any other event kind stays pending and ends the message
									// phase.
									_lastMove = GameManager.GameTime;
									moveState = eMoveState.Delay;
								}
							}else
							{
								_lastMove = GameManager.GameTime;
								moveState = eMoveState.Delay;
							}
						}
					}
					break;
				case eMoveState.Delay:
					// Waits between steps, with checks in priority order. It lets a transition
					// finish, then opens the car part picker, then starts the city visit when just
					// arrived somewhere other than the first landmark (any landmark in endless
					// mode). Next it opens the menu on a stop request, and finally it starts the
					// next Calculate once MoveDelay has passed, with fuel or solar remaining and
					// the car whole.
					bool bHasSolar = false;
					if(Stats.TopCarPart != null && Stats.TopCarPart.name == "Solar Panel")
					{
						bHasSolar = true;
					}
					
					bool bJustArrived = Stats.LocationState == eLocationState.Arrived;
					bool bNotDC = (TouchingLandmark() != Landmarks[0] || Stats.Endless);
				
					if(GameManager.Transitioning())
					{
						
					}
					else if(GameManager.tempCarUpgrade != null)
					{
						GameManager.Transition("CarPartSelect");
					}
					else if(bJustArrived && bNotDC)//just arrived at a city
					{
						Stopping = false;
						if(!Stats.Endless)
                        {
							CheckMusicToPlay();
                            StartCoroutine(cityPanel.VisitCity(TouchingLandmark().Name, (int)TouchingLandmark().landmarkID));
                        }
						else
                        {
                            StartCoroutine(cityPanel.VisitEndlessCity());
                        }
					}
					else if(Stopping)//just stopped
					{
						Stopping = false;
						// -1 holds travel here until something sets LastMove again, such as
						// PopUpClosed.
						_lastMove = -1;
						roadPanel.OpenMenu();
					}
					else if( !((Stats.Fuel == 0 && !bHasSolar) || 
                             Stats.CarHealth == 0 || Stats.BrokenCarParts()) &&
						    (_lastMove + MoveDelay < GameManager.GameTime && _lastMove != -1) )
					{
						moveState = eMoveState.Calculate;
						// Skull counters grow by the last step's miles; the pace and ration
						// counters grow only for the matching setting.
						if (MoveSpeed > 0)
						{
							SkullInfo.Instance.Increment(eSkull.Travel, MoveSpeed);
							if(Stats.Pace == ePace.Fast)
								SkullInfo.Instance.Increment(eSkull.Travel_Fast, MoveSpeed);
							else if(Stats.Pace == ePace.Slow)
								SkullInfo.Instance.Increment(eSkull.Travel_Slow, MoveSpeed);
							if(Stats.Rations == eRation.Large)
								SkullInfo.Instance.Increment(eSkull.Travel_Max_Rations, MoveSpeed);
							else if(Stats.Rations == eRation.Small)
								SkullInfo.Instance.Increment(eSkull.Travel_Min_Rations, MoveSpeed);
							SkullInfo.Instance.Increment(eSkull.Travel_No_Rest, MoveSpeed);
							SkullInfo.Instance.Increment(eSkull.Travel_No_Scavenge, MoveSpeed);
							SkullInfo.Instance.Increment(eSkull.Travel_No_Stop, MoveSpeed);
						}
						
					}
					break;
			}
		}
	}
	
	/// <summary>
	/// Applies one step to Stats and queues the resulting messages. The pending event is applied
	/// first for resource, sickness, weather and combat kinds. Then come health, car health, time,
	/// distance and fuel (both skipped when speed was zero), and food, followed by a save. Because
	/// _displayText is a stack, the map message pushed last is shown first.
	/// </summary>
	public void CalculateChanges()
	{
		Stack<string> eventMessages =  new Stack<string>();
		string BodyMessage = null;
		string MapMessage = null;
		
		if(_pendingEvent != null && _pendingEvent.mapEvent != null)
		{
			if(_pendingEvent.mapEvent.EventKind == eEvent.Resource || 
				_pendingEvent.mapEvent.EventKind == eEvent.Sickness || 
				_pendingEvent.mapEvent.EventKind == eEvent.Weather ||
               _pendingEvent.mapEvent.EventKind == eEvent.Combat)
			{
				MapMessage = MapEvents.Instance.ApplyPendingEvent(_pendingEvent);
			}
		}
		
		eventMessages = Stats.IncrementHealth();
		AddStringStack(eventMessages);
		eventMessages = Stats.IncrementCarHealth();
		AddStringStack(eventMessages);
		Stats.IncrementTime();
			
		if(!_skipMove)
		{
			Stats.IncrementDistance();
		}
		if(!_skipMove)
		{
			BodyMessage = Stats.IncrementFuel();
			AddStringStack(BodyMessage);
		}
		
		BodyMessage = Stats.IncrementFood();
		AddStringStack(BodyMessage);
		AddStringStack(MapMessage);
		Stats.Save(true,true);
		
	}
	
	/// <summary>
	/// Pushing while enumerating a stack keeps the source order for display. A source with A pushed
	/// before B enumerates B then A, which leaves A on top, so A pops first. Nulls are skipped, and
	/// the source is emptied.
	/// </summary>
	public void AddStringStack(Stack<string> eventMessages)
	{
		foreach(string message in eventMessages)
		{
			if(message != null)
			{
				_displayText.Push(message);
			}
		}
		eventMessages.Clear();
	}
	
	/// <summary>
	/// Queues one post-move message; null adds nothing.
	/// </summary>
	public void AddStringStack(string eventMessage)
	{
		if(eventMessage != null)
		{
			_displayText.Push(eventMessage);
		}
		eventMessage = null;
	}

	/// <summary>
	/// Queues one message to be shown before the step moves; null adds nothing.
	/// </summary>
	public void AddEarlyStringStack(string eventMessage)
	{
		if(eventMessage != null)
		{
			_earlyDisplayText.Push(eventMessage);
		}
		eventMessage = null;
	}
	
	/// <summary>
	/// Shows a text popup as a child of this object and sets the shared flag that holds both
	/// message states until PopUpClosed.
	/// </summary>
	public void CreatePopup(string text)
	{
		_popUp = true;
		GameObject spriteGO = (GameObject)Instantiate(popUpPrefab);
		spriteGO.transform.parent = this.transform;
		
		// Falls back to the popup root when there is no Spr_Message child.
		Transform messageTransform = spriteGO.transform.FindChild("Spr_Message");

		if(messageTransform == null)
			messageTransform = spriteGO.transform;
		UIButton messageLabel = (UIButton)messageTransform.GetComponentInChildren<BTButton>();
		messageLabel.Text = text;
	}
	
	/// <summary>
	/// Works like CreatePopup, but uses a prompt that carries the event kind.
	/// </summary>
	public void CreatePopupPrompt(string text,eEvent eventType)
	{
		_popUp = true;
		GameObject pupGO = (GameObject)Instantiate(popUpPromptPrefab);
		pupGO.transform.parent = this.transform;
		pupGO.GetComponent<RoadPopupPrompt>().message.Text = text;
		
		pupGO.GetComponent<RoadPopupPrompt>().eventType = eventType;
	}
	
	/// <summary>
	/// Clearing the flag lets the next message show, and resetting LastMove restarts the Delay wait
	/// from now.
	/// </summary>
	public void PopUpClosed()
	{
		PopUp = false;
		LastMove = GameManager.GameTime;
	}
	
	public void AskToStop()
	{
		Stopping = true;
	}


	
	/// <summary>
	/// Speed relative to 30: a speed of 15 gives 0.5.
	/// </summary>
	public float GetSpeedModifier()
	{
		return ((float)MoveSpeed/(float)30);
	}
	
	/// <summary>
	/// Stores the next endless landmark at an absolute distance, so Distance 400 plus 60 gives 460.
	/// Scenery and music are re-rolled only when EndlessEnvTime is 0, which is then set to 3-5 and
	/// counts down on later calls, so one setting spans several landmarks. flush is passed to both
	/// Save arguments.
	/// </summary>
	public void GenerateEndlessLandmark(string cityName, bool bCity, int distance, bool bRadiated, bool flush = true)
	{
		Stats.EndlessLocationName = cityName;
		Stats.EndlessCity = bCity;
		Stats.EndlessDistanceToLandmark = Stats.Distance + distance;
		Stats.EndlessRadiated = bRadiated;
		if(Stats.EndlessEnvTime == 0)
		{
			Stats.EndlessEnvTime = UnityEngine.Random.Range(3,6);
			Stats.EndlessBackground = UnityEngine.Random.Range(0,10);
			Stats.EndlessEnvironment = UnityEngine.Random.Range(0,10);
			if(Stats.bOwnsFinalCut)
				Stats.EndlessMusic = UnityEngine.Random.Range(0,8);
			else
				Stats.EndlessMusic = UnityEngine.Random.Range(0,5);	
		}else
		{
			Stats.EndlessEnvTime--;
		}
	
		CheckMusicToPlay();
		backdrop.CheckSetting();
		road.CheckSetting();
		Stats.SaveEndless(false);
		Stats.Save(flush,flush);
	}
	
	/// <summary>
	/// Cities keep their capitalised name, while other landmarks are lowercased to read
	/// mid-sentence, as in the miles-to message; endless mode uses the stored endless name.
	/// </summary>
	public string NextLandmarkName()
	{
        if (!Stats.Endless)
        {
			string tempName = "somewhere";
            if (Stats.CurrentDestination.bCity)
                tempName = Stats.CurrentDestination.Name;
            else
				tempName = Stats.CurrentDestination.Name.ToLower();
			
			return tempName;
            
        }
		else
			return Stats.EndlessLocationName;
		
	}
	
	public Landmark GetLandmark(int id)
	{
		return GetLandmark((eLandmark)id);
	}
	
	/// <summary>
	/// Linear search that logs an error and returns null when no entry matches.
	/// </summary>
	public Landmark GetLandmark(eLandmark inL)
	{
		foreach(Landmark l in Landmarks)
		{
			if(l.landmarkID == inL)
			{
				return l;
			}
		}
		Debug.LogError("Couldn't find landmark: " + inL);
		return null;
	}
	
	/// <summary>
	/// A negative Distance is read as the miles left, so -40 gives 40. Otherwise the result is the
	/// stretch length less the miles covered: 120 with 30 covered gives 90. Endless mode subtracts
	/// from the absolute target distance.
	/// </summary>
	public int DistanceToLandmark()
	{
		if(!Stats.Endless)
		{
			if(Stats.Distance < 0)
			{
				return -Stats.Distance;
			}
			return GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID) - Stats.CurrentStretchMiles;
		}else
		{
			return Stats.EndlessDistanceToLandmark - Stats.Distance;
		}
	}
	
	/// <summary>
	/// Story mode counts only the start of a stretch; endless mode needs the party at the target
	/// distance and in an arrived state.
	/// </summary>
	public bool AtAndInLandmark()
	{
		if(!Stats.Endless)
		{
			if(Stats.CurrentStretchMiles == 0)
			{
				return true;
			}	
			return false;
		}else
		{
			if(Stats.EndlessDistanceToLandmark == Stats.Distance)
			{
				if(Stats.LocationState == eLocationState.Arrived || Stats.LocationState == eLocationState.ArrivedAndAfterMessages)
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// True at the start of the game, or when the miles covered equal the stretch length, which is
	/// the destination end of the stretch.
	/// </summary>
	public bool JustOutsideLandmark()
	{
		if(!Stats.Endless)
		{
			Landmark l = GetLandmark(Stats.LastLandmark);
			if(Stats.Distance == 0 || l.DestinationMiles(Stats.CurrentDestination.landmarkID) == Stats.CurrentStretchMiles)
			{
				return true;
			}
			return false;
		}else
		{
			if(Stats.EndlessDistanceToLandmark == Stats.Distance)
			{
				return true;
			}
			return false;
		}
	}
	
	public int LandmarkCount()
	{
		return Stats.VisitedLandmarks.Count;
	}
	
	/// <summary>
	/// Returns the destination at the end of a stretch (or at Distance 0) and the last landmark at
	/// its start. Mid-stretch it returns a new empty Landmark, so callers get a non-null value with
	/// default fields.
	/// </summary>
	public Landmark TouchingLandmark()
	{
		if(!Stats.Endless)
		{
			if(Stats.Distance == 0 || GetLandmark(Stats.LastLandmark).DestinationMiles(Stats.CurrentDestination.landmarkID) == Stats.CurrentStretchMiles)
			{
				return Stats.CurrentDestination;
			}else if(Stats.CurrentStretchMiles == 0)
			{
				return Stats.GetLandmark(Stats.LastLandmark);
			}
		}else
		{
			if(Stats.Distance == 0 || Stats.EndlessDistanceToLandmark == Stats.Distance)
			{
				return Stats.CurrentDestination;
			}else if(Stats.CurrentStretchMiles == 0)
			{
				return Stats.GetLandmark(Stats.LastLandmark);
			}
		}
		
		return new Landmark();
	}
	
	/// <summary>
	/// Endless mode reads the stored endless city flag instead of a landmark.
	/// </summary>
	public bool IsCity()
	{
		if(!Stats.Endless)
		{
			return TouchingLandmark().bCity;
		}else
		{
			return Stats.EndlessCity;
		}
	}
	
	/// <summary>
	/// Fraction of the stretch covered: 30 of 120 miles gives 0.25.
	/// </summary>
	public float PercentToLandmark()
	{
		int distance = GetLandmark(Stats.LastLandmark).DestinationMiles(
											Stats.CurrentDestination.landmarkID);
		return (float)Stats.CurrentStretchMiles / distance;
	}
											
	/// <summary>
	/// Restores normal time scale and clears the pause flag.
	/// </summary>
	public void PauseMenuClosed()
	{
		Time.timeScale = 1;
		GameManager.Paused = false;
	}
}
