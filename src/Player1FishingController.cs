/*
 * Runs player one's fishing minigame as a per-frame state machine and also coordinates an optional
 * second player. Start fills the water with randomly typed fish and spaced-out seaweed. Update
 * reads touch or controller input and moves the lure through casting, sinking, pulling, catching
 * and result screens, then a second block applies the hooked fish's own movement and the shrinking
 * good-area bar. ChangeState runs exit work for the old state before entry work for the new one.
 * Results are written by CaughtText, which also grants resources through Stats, and DoneButton
 * leaves for the "Road" scene.
 */
using UnityEngine;

public class Player1FishingController : FishingController
{
	/// <summary>
	/// Second player's controller. Its active flag defines TwoPlayer, and this class reads and
	/// changes its state, hookedFish, newFish and scaredFish.
	/// </summary>
	public Player2FishingController Player2;
	public GameObject sandObj;
	public GameObject castButton;
	public GameObject doneButton;
	/// <summary>
	/// Indexed by FishInfo size in SpawnFish, so it needs an entry for every size a fish type can
	/// have.
	/// </summary>
	public GameObject[] fishPrefabs;
	public GameObject seaweedPrefab;
	public AudioClip fishingMusic;
	/// <summary>
	/// Fish spawned in Start; forced to 0 in the desert.
	/// </summary>
	public int numFish;

	public SpriteText eventText;

	public GameObject fishPopup;
	public AudioClip openSound;
	/// <summary>
	/// Indexed by fish type in DisplayCase, so it needs at least 21 entries.
	/// </summary>
	public PackedSprite[] displayFish;
	public SpriteText popupText;
	
	/// <summary>
	/// Start time of the current flash step; the new-fish sprite toggles every newFishFlashTime
	/// seconds.
	/// </summary>
	private float newFishFlashStart;
	private float newFishFlashTime = 0.5f;
	private bool bFlashOn = false;

	public override void Awake()
	{
		base.Awake();
		playerName = Stats.players[0].playerName;
		
		playerSprite.PlayAnim(0);
		playerSprite.SetCurFrame((int)Stats.SkinType);

		// In the desert the sand is shown and Start spawns no fish.
		if (bDesert)
		{
			sandObj.SetActive(true);
			numFish = 0;
		}
	}
	
	public void OnEnable()
	{
		eventText.Text = string.Empty;
		AudioManager.Instance.PlayMusic(fishingMusic);
	}

	public override void Start()
	{
		base.Start();
		for (int i = 0; i < numFish; i++)
			SpawnFish();
		
		// The integer Random.Range excludes its maximum, so this gives 6 to 11 seaweeds.
		int seaweeds = UnityEngine.Random.Range(6, 12);
		System.Collections.Generic.List<GameObject> weedGOs = new System.Collections.Generic.List<GameObject>();
		for (int i = 0; i < seaweeds; i++)
		{
			GameObject seaweed = (GameObject)Instantiate(seaweedPrefab);
			seaweed.GetComponent<PackedSprite>().PlayAnim(0);
			seaweed.GetComponent<PackedSprite>().SetCurFrame(UnityEngine.Random.Range(0, 12));
			seaweed.transform.parent = transform;
			
			// Rejection sampling: pick a random x along the bottom and retry while the spot is
			// within 36 units of any weed already placed.
			bool locationValid = false;
			int tries = 0;
			while (!locationValid)
			{
				tries++;
				// After 1000 failed tries this weed is destroyed and i is set to seaweeds, so the
				// outer loop ends and no more seaweed is placed.
				if (tries > 1000)
				{
					Destroy(seaweed);
					i = seaweeds;
					break;
				}
				locationValid = true;
				// x stays 6 units inside each water edge; y sits 19 units above waterBottom.
				seaweed.transform.position = new Vector3(UnityEngine.Random.Range(waterLeft + 6, waterRight - 6), waterBottom + 19, -5 );
				foreach (GameObject weed in weedGOs)
				{
					if (Vector3.Distance(weed.transform.position, seaweed.transform.position) < 36)
						locationValid = false;
				}
			}
			if (seaweed != null)
				weedGOs.Add(seaweed);
		}

		
	}

	/// <summary>
	/// Becomes true once Update activates Player2 in response to controller 1.
	/// </summary>
	public bool TwoPlayer { get { return Player2.gameObject.activeSelf; } }
	
	/// <summary>
	/// True on the first frame of touch 0 or when controller 0's shoot button goes down, so one
	/// press can advance several states over successive frames.
	/// </summary>
	public override bool ActionPressed()
	{
		if (phase == TouchPhaseEnum.BEGAN)
			return true;
		
		if (ControllerProfiles.getInstance().GetShootButtonDown(0))
			return true;
		
		return false;
	}
	
	public override bool ActionReleased()
	{
		if (phase == TouchPhaseEnum.ENDED)
			return true;
		
		if (ControllerProfiles.getInstance().GetShootButtonUp(0))
			return true;
		
		return false;
	}
	
	public override void Update()
	{
		// Refreshed first so ActionPressed and ActionReleased see this frame's touch.
		TouchManager.GetTouchPhase(0, out phase);

		// A second controller can join with any button until this player reaches a state ordered
		// at or after Message in eState.
		if (TwoPlayer == false && state < eState.Message && ControllerProfiles.getInstance().GetAnyButtonDown(1))
		{
			Player2.gameObject.SetActive(true);
		}

		// waitingOnP2 is set in GoToMessage; once Player2 reaches Message, this player follows, so
		// both results show together.
		if (TwoPlayer && waitingOnP2 && Player2.state == eState.Message)
		{
			waitingOnP2 = false;
			ChangeState(eState.Message);
		}

		switch (state)
		{
		case eState.Neutral:
			gunLine.Aim(startCastAngle);
			break;
		case eState.Charging:
			// During Charging, tf ping-pongs between 0 and 1, sweeping the aim across 120 degrees;
			// for example, a percent of 0.5 aims at startCastAngle + 60.
			angle = startCastAngle + tf.percent * 120;
			gunLine.Aim(angle);
			if (ActionPressed())
			{
				ChangeState(eState.Casting);
			}
			break;
		case eState.Casting:
			angle = startCastAngle + tf.percent * 120;
			gunLine.Aim(angle);
			// Lerp returns startLurePos at percent 1 and endLurePos at 0, so the lure flies toward
			// its landing point as tf2 counts down.
			lure.transform.position = Vector3.Lerp(endLurePos, startLurePos, tf2.percent);
			if (tf2.percent == 0)
			{
				ChangeState(eState.Dropping);
			}
			break;
		case eState.Dropping:
			// Sampled before moving, so Splash fires only on the frame the lure crosses below
			// waterTop.
			bool aboveWater = lure.transform.position.y > waterTop;

			if (lure.transform.position.y > waterBottom)
			{
				// After a jump with no fish hooked, the lure drifts left and down as tf2 ramps up.
				// At percent 1 it is snapped just under the surface and fishState returns to
				// Neutral.
				if (hookedFish == null && fishState == eFishState.Dropping)
				{
					lure.transform.Translate(new Vector3(-jumpStrength, -jumpStrength * tf2.percent, 0) * Time.deltaTime);
					if (tf2.percent == 1)
					{
						lure.transform.position = new Vector3(lure.transform.position.x, waterTop - 1, lure.transform.position.z );
						fishState = eFishState.Neutral;
					}
					
					// If the jump carried the lure within 32 units of the left edge, the attempt
					// ends.
					if (lure.transform.position.x < waterLeft + 32)
					{
						GoToMessage();
					}
				}
				else if (!bDesert)
				{
					// The sink speed ramps with tf, which counts up over 1 second on entering
					// Dropping. In the desert the lure does not sink.
					lure.transform.Translate(Vector3.down * dropSpeed * tf.percent * Time.deltaTime);
				}
			}
			
			// A press is ignored while the jump-drop is still under way.
			if (ActionPressed() && fishState != eFishState.Dropping)
			{
				if (hookedFish == null)
				{
					ChangeState(eState.Pulling);
				}
				else
				{
					TryReel();
				}
			}
			
			if (aboveWater) // If the lure was above the water last frame
			{
				if (lure.transform.position.y <= waterTop)
				{
					Splash();
				}
			}
			break;
		case eState.Pulling:
			if (ActionPressed())
			{
				if (hookedFish == null)
				{
					ChangeState(eState.Pulling);
				}
				else
				{
					TryReel();
				}
			}
			else if (ActionReleased())
			{
				// On release the rod tips back and the lure stops being pulled left; it still
				// rises while tf lasts.
				angle = startCastAngle - 20;
				gunLine.Aim(angle);
				bPullBack = false;
			}
			
			// Holds whether the lure is under the surface at the start of this frame.
			bool aboveWater2 = lure.transform.position.y < waterTop;
			
			if (hookedFish) // If hooked a fish
			{
				if (aboveWater2)
				{
					// Every move is scaled by tf.percent, which counts down from raiseTime on
					// entering Pulling, so each press gives a fading burst. A diving fish cancels
					// the lift.
					if (fishState == eFishState.Diving)
					{
						lure.transform.Translate(new Vector3(-PullStrength() * 3, 0, 0) * tf.percent * Time.deltaTime);
					}
					else
					{
						lure.transform.Translate(new Vector3(-PullStrength() * 3, raiseSpeed, 0) * tf.percent * Time.deltaTime);
					}
				}
				else
				{
					// Out of the water the pull is stronger (×4 instead of ×3) and there is no
					// lift.
					lure.transform.Translate(new Vector3(-PullStrength() * 4, 0, 0) * tf.percent * Time.deltaTime);
				}
				
				if (lure.transform.position.x < waterLeft + 32) // If pulled to the far left, you get the fish!
				{
					// The fish counts as caught only when the lure is also above the surface.
					if (lure.transform.transform.position.y > waterTop)
					{
						ChangeState(eState.Catch);
						return;
					}
				}
			}
			else
			{
				if (aboveWater2)
				{
					// With no fish, the lure rises while under water and moves left only while
					// bPullBack is set.
					lure.transform.Translate(new Vector3(bPullBack ? -PullStrength() * tf.percent : 0, raiseSpeed * tf.percent, 0) * Time.deltaTime);
				}
				
				if (lure.transform.transform.position.y >= waterTop && !bFailed) // If it gets too close to surface, the fish jumps and starts descending
				{
					if (lure.transform.position.x < waterLeft + 32)
					{
						GoToMessage();
					}
					else
					{
						// Neutral starts a 0.2 s jump countdown. When it reaches 0, tf2 counts up
						// and the state returns to Dropping, where the descent is handled.
						if (fishState == FishingController.eFishState.Neutral)
						{
							fishState = eFishState.Jumping;
							tf2.CountDown(0.2f);
						}
						else if (fishState == FishingController.eFishState.Jumping && tf2.percent == 0)
						{
							tf2.CountUp(0.2f);
							fishState = eFishState.Dropping;
							ChangeState(eState.Dropping);
						}
						
						if (fishState == eFishState.Jumping)
						{
							lure.transform.Translate(new Vector3(-jumpStrength, jumpStrength * tf2.percent, 0) * Time. deltaTime);
						}
					}
				}
				else if (tf.percent == 0 && fishState == eFishState.Neutral)
					ChangeState(eState.Dropping);
			}
			
			if (lure.transform.position.x < waterLeft)
			{
				lure.transform.position = new Vector3( waterLeft, lure.transform.position.y, lure.transform.position.z );
			}
			
			// The lure started this frame under water and is now at or above the surface, so it
			// splashed out.
			if (aboveWater2)
			{
				if (lure.transform.position.y >= waterTop)
				{
					Splash();
				}
			}
			break;
		case eState.Catch:
			// The lure rises 50 units per second until it is 100 above the water. In two-player
			// mode it then waits for Player2 to reach Message.
			if (lure.transform.position.y < waterTop + 100)
			{
				lure.transform.Translate(Vector3.up * 50 * Time.deltaTime);
			}
			else if (!TwoPlayer)
			{
				ChangeState(eState.Message);
			}
			else if (TwoPlayer && Player2.state == eState.Message)
			{
				ChangeState(eState.Message);
			}
			break;
		case eState.Message:
			// inputBlockTime after entering the state keeps the press that ended the previous
			// state from skipping the result.
			if (ActionPressed() && inputBlockStart + inputBlockTime < GameManager.GameTime)
			{
				if (TwoPlayer == false)
				{
					// Only a real fish (no garbage) opens the collection; garbage or nothing goes
					// straight to passing time.
					if ((hookedFish != null && hookedFish.garbageType == Fish.eGarbage.None))
					{
						ChangeState(eState.DisplayCase);
					}
					else
					{
						ChangeState(eState.TimePass);
					}
				}
				else if(!bP2Messaged)
				{
					// In two-player mode the first press shows Player2's result and restarts the
					// input block; the next press moves on.
					bP2Messaged = true;
					if (Player2.hookedFish != null)
					{
						if (Player2.bFailed)
						{
							Player2.bFailed = false;
							// Removal goes through this controller, which also spawns a
							// replacement fish.
							RemoveCurrentFish(Player2.hookedFish.gameObject);
							eventText.Text = Player2.playerName + " didn't catch anything!";
						}
						else
							CaughtText(Player2.playerName, Player2.hookedFish);
					}
					else
						eventText.Text = Player2.playerName + " didn't catch anything!";
				
					inputBlockStart = GameManager.GameTime;
				}
				else if ((hookedFish != null && hookedFish.garbageType == Fish.eGarbage.None) ||
				         (Player2.hookedFish != null && Player2.hookedFish.garbageType == Fish.eGarbage.None))
				{
					ChangeState(eState.DisplayCase);
				}
				else
				{
					ChangeState(eState.TimePass);
				}
			}
			break;
		case eState.DisplayCase:
			// Every 0.5 s the newly caught fish's sprite switches between animation 0 and 1. A
			// newFish of -1 means there is nothing to flash.
			if (newFishFlashStart + newFishFlashTime < GameManager.GameTime)
			{
				newFishFlashStart = GameManager.GameTime;

				if (newFish != -1)
				{
					if (bFlashOn)
					{
						displayFish[newFish].PlayAnim(0);
					}
					else
					{
						displayFish[newFish].PlayAnim(1);
					}
					displayFish[newFish].SetCurFrame(newFish);
				}
				if (TwoPlayer && Player2.newFish != -1)
				{
					if (bFlashOn)
					{
						displayFish[Player2.newFish].PlayAnim(0);
					}
					else
					{
						displayFish[Player2.newFish].PlayAnim(1);
					}
					displayFish[Player2.newFish].SetCurFrame(Player2.newFish);
				}
				
				if (newFish != -1 || (TwoPlayer && Player2.newFish != -1))
				{
					bFlashOn = !bFlashOn;
				}
			}

			if (ActionPressed() && inputBlockStart + inputBlockTime < GameManager.GameTime)
			{
				ChangeState(eState.TimePass);
			}
			break;
		case eState.TimePass:
			// timePopup is set on entering TimePass; this waits until Unity reports it destroyed.
			// Any remaining hours allow another cast; otherwise the session ends.
			if (timePopup == null)
			{
				if (GameManager.hoursFishing > 0)
				{
					ChangeState(eState.Neutral);
				}
				else
				{
					DoneButton();
				}
			}
			break;
		}
		
		if (TouchManager.touchCount == 0)
			bTouchPressed = false;
		
		// Fish-side movement runs after the state switch, only while a fish is hooked in Pulling
		// or Dropping.
		if (hookedFish)
		{
			if (state == eState.Pulling || state == eState.Dropping)
			{
				// The good area shrinks 17 units per second down to minGoodArea; for example, 100
				// becomes 83 after one second.
				goodArea.transform.localScale = new Vector3(goodArea.transform.localScale.x, Mathf.Max(minGoodArea, goodArea.transform.localScale.y - 17 * Time.deltaTime), goodArea.transform.localScale.z);
				
				// The catch fails when the good area reaches 0 or the fish drags the lure past
				// waterRight. A fish with moveSpeed 0 would never drift right, so the lure is
				// shoved 999 units right instead.
				if (goodArea.transform.localScale.y == 0 || lure.transform.position.x > waterRight)
				{
					bFailed = true;
					if (FishInfo.GetFish(hookedFish.fishType).moveSpeed == 0)
					{
						lure.transform.Translate(Vector3.right * 999);
					}
				}
				
				// Maps barTween.percent 0..1 onto a local y of -200..200.
				bar.transform.localPosition = new Vector3(0, (-0.5f + barTween.percent) * 400, bar.transform.localPosition.z);
				
				if (lure.transform.position.y < waterTop)
				{
					if (fishState == eFishState.Diving)
					{
						// While diving, the fish pulls, sinks at half its pull and keeps any
						// leftover jump momentum, until tf2 reaches 0.
						lure.transform.Translate(new Vector3(hookedFish.PullStrength() * Time.deltaTime, -Mathf.Abs(hookedFish.PullStrength() / 2) * Time.deltaTime + tf2.percent * -jumpStrength * Time.deltaTime, 0));
						if (tf2.percent == 0)
						{
							fishState = eFishState.Neutral;
						}
					}
					else if (bFailed)
					lure.transform.Translate(Vector3.right * hookedFish.moveSpeed * 10 * Time.deltaTime);
					else
					{
						// Otherwise the fish pulls horizontally and sinks at an eighth of its
						// pull.
						lure.transform.Translate(new Vector3(hookedFish.PullStrength() * Time.deltaTime, -Mathf.Abs(hookedFish.PullStrength() / 8) * Time.deltaTime, 0));
					}
				}
				else
				{
					// At or above the surface the fish cycles Neutral → Jumping (0.2 s countdown)
					// → Dropping (count up) → Diving, snapped just under the water.
					if (fishState == eFishState.Neutral)
					{
						fishState = eFishState.Jumping;
						tf2.CountDown(0.2f);
					}
					else if (fishState == eFishState.Jumping && tf2.percent == 0)
					{
						tf2.CountUp(0.2f);
						fishState = eFishState.Dropping;
					}
					else if (fishState == eFishState.Dropping && tf2.percent == 1)
					{
						lure.transform.position = new Vector3(lure.transform.position.x, waterTop - 1, lure.transform.position.z );
						tf2.CountDown(0.2f);
						fishState = eFishState.Diving;
					}
					
					if (fishState == eFishState.Jumping)
					{
						lure.transform.Translate(new Vector3(hookedFish.PullStrength() / 2 * Time.deltaTime, tf2.percent * jumpStrength * Time.deltaTime, 0 ) );
					}
					else if (fishState == eFishState.Dropping)
					{
						if (lure.transform.position.x > waterLeft + 32)
						{
							lure.transform.Translate(new Vector3(hookedFish.PullStrength() / 2 * Time.deltaTime, tf2.percent * -jumpStrength * Time.deltaTime, 0 ) );
						}
						else
						{
							// Near the left edge the absolute pull is used, so the falling fish
							// moves right rather than further left.
							lure.transform.Translate(new Vector3(Mathf.Abs(hookedFish.PullStrength() / 2) * Time.deltaTime, tf2.percent * -jumpStrength * Time.deltaTime, 0 ) );
						}
					}
				}
				
				// Keeps the lure from going below the bottom of the water.
				if (lure.transform.position.y < waterBottom)
				{
					lure.transform.position = new Vector3( lure.transform.position.x, waterBottom, lure.transform.position.z );
				}
			}
		}
		
		// The fail bar hides itself failFlashTime after failFlashStart.
		if (failBar.activeSelf && failFlashStart + failFlashTime < GameManager.GameTime)
		{
			failBar.SetActive(false);
		}
	}
	
	/// <summary>
	/// Writes the catch message and grants resources. A real fish gives size + 1 oz of food, so a
	/// size-2 fish gives 3; an oyster also gives $5. Scrap, tires and mufflers are granted; a boot
	/// or zombie parts give nothing.
	/// </summary>
	public void CaughtText(string name, Fish fish)
	{
		if (fish.garbageType == Fish.eGarbage.None)
		{
			string pearl = ".";
			if (fish.fishType == eFishType.Oyster)
			{
				pearl = "\nand a pearl worth $5!";
				Stats.GiveResource(eResource.Money, 5, true);
			}

			eventText.Text = name + " caught " + (fish.fishType == eFishType.Oyster ? "an " : "a ") + FishInfo.GetFish(fish.fishType).name + "!\nYou gain " + (FishInfo.GetFish(fish.fishType).size + 1) + "oz. of food" + pearl;
			Stats.GiveResource(eResource.Food, FishInfo.GetFish(fish.fishType).size + 1, true);
		}
		else
		{
			string item = string.Empty;
			
			switch(fish.garbageType)
			{
			case Fish.eGarbage.Boot:
				item = "a boot...";
				break;
			case Fish.eGarbage.Scrap1:
				item = "some scrap.";
				Stats.GiveResource(eResource.Scrap, 1, true);
				break;
			case Fish.eGarbage.Scrap2:
				item = "a pile of 5 scrap.";
				Stats.GiveResource(eResource.Scrap, 5, true);
				break;
			case Fish.eGarbage.Tire:
				item = "a tire!";
				Stats.GiveResource(eResource.Tire, 1, true);
				break;
			case Fish.eGarbage.Head:
				item = "a zombie head...";
				break;
			case Fish.eGarbage.Muffler:
				item = "a muffler!";
				Stats.GiveResource(eResource.Muffler, 1, true);
				break;
			case Fish.eGarbage.Torso:
				item = "half a zombie...";
				break;
			}
			
			eventText.Text = name + " caught " + item;
		}
		
		
		
	}

	/// <summary>
	/// Set by GoToMessage while this player is done but Player2 is still fishing.
	/// </summary>
	bool waitingOnP2;
	/// <summary>
	/// In single-player mode this goes straight to Message. In two-player mode it goes to Message
	/// only if Player2 is already there; otherwise it hides the lure and bar and lets Update switch
	/// later.
	/// </summary>
	public override void GoToMessage()
	{
		if (TwoPlayer == false)
		{
			ChangeState(eState.Message);
		}
		else if (TwoPlayer)
		{
			if (Player2.state == eState.Message)
			{
				ChangeState(eState.Message);
			}
			else
			{
				lure.SetActive(false);
				barUI.SetActive(false);
				waitingOnP2 = true;
			}
		}
	}

	bool bPearlMessaged;
	/// <summary>
	/// Set once Player2's result has been shown during the current Message; cleared on leaving
	/// Message.
	/// </summary>
	bool bP2Messaged;

	GameObject timePopup;
	/// <summary>
	/// The exit switch runs before state changes, so Charging's exit reads the tf.percent the cast
	/// ended on before Casting's entry restarts tf.
	/// </summary>
	public override void ChangeState(eState s)
	{
		switch (state) // Leaving a state
		{
		case eState.Neutral:
			castButton.SetActive(false);
			doneButton.SetActive(false);
			break;
		case eState.Charging:
			// The landing x scales linearly with castAngle across the water; for example, a
			// castAngle of 60 lands midway between waterLeft and waterRight.
			castAngle = tf.percent * 120;
			lure.SetActive(true);
			endLurePos = new Vector3(waterLeft + castAngle / 120 * (waterRight - waterLeft), waterTop, 0);
			startLurePos = lure.transform.position = gunLine.gunEnd.transform.position;
			break;
		case eState.Casting:
			// Snaps the lure to its landing point before the splash.
			lure.transform.position = new Vector3(waterLeft + castAngle / 120 * (waterRight - waterLeft), waterTop, lure.transform.position.z);
			lure.SetActive(true);
			Splash();
			break;
		case eState.Dropping:
			break;
		case eState.Pulling:
			break;
		case eState.Catch:
			break;
		case eState.Message:
			bP2Messaged = false;
			break;
		case eState.DisplayCase:
			fishPopup.SetActive(false);
			break;
		case eState.TimePass:
			
			break;
		}
		
		state = s;
		
		switch (state) // Starting a state
		{
		case eState.Neutral:
			castButton.SetActive(true);
			doneButton.SetActive(true);
			eventText.Text = string.Empty;
			angle = startCastAngle;
			gunLine.Aim(angle);
			lure.SetActive(false);
			// Player2 is reset to Neutral together with this player.
			if (TwoPlayer)
			{
				Player2.ChangeState(eState.Neutral);
			}
			if (hookedFish != null)
				RemoveCurrentFish(hookedFish.gameObject);
			if (TwoPlayer && Player2.hookedFish != null)
			{
				RemoveCurrentFish(Player2.hookedFish.gameObject);
				Player2.fishState = eFishState.Neutral;
			}
			// Replaces the fish both players scared off, then clears both counts.
			for (int i = 0; i < scaredFish + Player2.scaredFish; i++)
				SpawnFish();
			scaredFish = 0;
			Player2.scaredFish = 0;
			break;
		case eState.Charging:
			eventText.Text = string.Empty;
			// Ping-pongs over 1 second so the aim swings until the next press.
			tf.bPingPong = true;
			tf.CountUp(1);
			break;
		case eState.Casting:
			tf.bPingPong = false;
			tf.CountDownRelative(0.25f);
			// The flight lasts 0.25 s plus castAngle/120, so the widest cast takes 1.25 s.
			tf2.CountDown(0.25f + castAngle / 120 );
			break;
		case eState.Dropping:
			angle = startCastAngle - 60;
			gunLine.Aim(angle);
			// tf counts up over 1 second so the sink speed in Dropping ramps up.
			tf.CountUp(1);
			break;
		case eState.Pulling:
			angle = startCastAngle + 20;
			gunLine.Aim(angle);
			bPullBack = true;
			// Starts the fading pull burst used in Pulling.
			tf.CountDown(raiseTime);
			break;
		case eState.Catch:
			AudioManager.Instance.PlaySoundEffect(winSound);
			barUI.SetActive(false);
			hookedFish.Caught();
			angle = startCastAngle;
			gunLine.Aim(angle);
			// The lure is fixed at the catch x while it rises in Catch.
			lure.transform.position = new Vector3(waterLeft + 32, lure.transform.position.y, -5);
			break;
		case eState.Message:
			// Single-player mode says "You", while two-player mode uses each player's name; failed
			// catches are removed and respawned.
			fishState = eFishState.Neutral;
			if (TwoPlayer == false)
			{
				if (hookedFish != null)
				{
					if (bFailed)
					{
						bFailed = false;
						barUI.SetActive(false);
						RemoveCurrentFish(hookedFish.gameObject);
						eventText.Text = "It got away...";
					}
					else
						CaughtText("You", hookedFish);
				}
				else
					eventText.Text = "You didn't catch anything!";
			}
			else
			{
				if (hookedFish != null)
				{
					if (bFailed)
					{
						bFailed = false;
						barUI.SetActive(false);
						Player2.barUI.SetActive(false);
						RemoveCurrentFish(hookedFish.gameObject);
						eventText.Text = playerName + " didn't catch anything!";
					}
					else
						CaughtText(playerName, hookedFish);
				}
				else
					eventText.Text = playerName + " didn't catch anything!";
			}
			
			inputBlockStart = GameManager.GameTime;
			break;
		case eState.DisplayCase:
			fishPopup.SetActive(true);
            AudioManager.Instance.PlaySoundEffect(openSound);

            // -1 marks no new fish to flash, for both players.
            newFish = -1;
			Player2.newFish = -1;
			popupText.Text = "Fishing Collection";
			
			// A real fish type never caught before is recorded and saved, and its sprite flashes;
			// the same check runs for Player2.
			if (hookedFish != null && hookedFish.garbageType == Fish.eGarbage.None && !Stats.FishCaught[(int)hookedFish.fishType])
			{
				popupText.Text = "New Catch!";
				newFish = (int)hookedFish.fishType;
				bFlashOn = false;
				newFishFlashStart = GameManager.GameTime;
				Stats.CatchFish((int)hookedFish.fishType);
				Stats.SaveFish(true);
			}
			if (TwoPlayer && Player2.hookedFish != null && Player2.hookedFish.garbageType == Fish.eGarbage.None && !Stats.FishCaught[(int)Player2.hookedFish.fishType])
			{
				popupText.Text = "New Catch!";
				Player2.newFish = (int)Player2.hookedFish.fishType;
				bFlashOn = false;
				newFishFlashStart = GameManager.GameTime;
				Stats.CatchFish((int)Player2.hookedFish.fishType);
				Stats.SaveFish(true);
			}
			
			// 21 fish types, matching Random.Range(0, 21) in SpawnFish. Caught types play
			// animation 0 and uncaught ones animation 1, on the frame equal to their type index.
			for (int i = 0; i < 21; i++)
			{
				if (Stats.FishCaught[i])
				{
					displayFish[i].PlayAnim(0);
				}
				else
				{
					displayFish[i].PlayAnim(1);
				}
				displayFish[i].SetCurFrame(i);
			}
			inputBlockStart = GameManager.GameTime;
			break;
		case eState.TimePass:
			eventText.Text = string.Empty;
			// A city location counts as fishing time; anywhere else, or without GPS, it counts as
			// rest. The desert spends all remaining hours at once; otherwise 1 hour passes.
			if (GPS.Instance)
				timePopup = GameManager.TimePopup(bDesert ? GameManager.hoursFishing : 1, (GPS.Instance.IsCity()) ? eTimeChange.Fish : eTimeChange.Rest);
			else
				timePopup = GameManager.TimePopup(bDesert ? GameManager.hoursFishing : 1, eTimeChange.Rest);
			// Subtracts the same hours, so in the desert the next TimePass check ends the session.
			GameManager.hoursFishing -= bDesert ? GameManager.hoursFishing : 1;
			break;
		}
		
	}
	
	/// <summary>
	/// A replacement is spawned before the old fish is destroyed, keeping the count steady. This
	/// controller's fishState is reset even when the fish belongs to Player2.
	/// </summary>
	public void RemoveCurrentFish(GameObject fish)
	{
		SpawnFish();
		Destroy(fish);
		fishState = eFishState.Neutral;
	}
	
	/// <summary>
	/// Picks one of 21 types, instantiates the prefab for its size and links it to this controller.
	/// With Random.value above 0.7 (about 30%) it becomes garbage by size: size 0 → boot 2/3, scrap
	/// 1/3; size 1 → 5 scrap 2/5, tire 1/5, head 2/5; size 2 → muffler 1/5, torso 4/5.
	/// </summary>
	public void SpawnFish()
	{
		eFishType type = (eFishType)UnityEngine.Random.Range(0, 21);
		GameObject go = (GameObject)Instantiate(fishPrefabs[FishInfo.GetFish(type).size]);
		go.transform.parent = transform;
		go.GetComponent<Fish>().fc = this;
		go.GetComponent<Fish>().Init(type);
		if (UnityEngine.Random.value > 0.7f)
		{
			if (FishInfo.GetFish(type).size == 0)
			{
				switch (UnityEngine.Random.Range(1, 4))
				{
				case 1:
				case 2:
					go.GetComponent<Fish>().SetGarbage(Fish.eGarbage.Boot);
					break;
				case 3:
					go.GetComponent<Fish>().SetGarbage(Fish.eGarbage.Scrap1);
					break;
				}
			}
			else if (FishInfo.GetFish(type).size == 1)
			{
				switch (UnityEngine.Random.Range(1, 6))
				{
				case 1:
				case 2:
					go.GetComponent<Fish>().SetGarbage(Fish.eGarbage.Scrap2);
					break;
				case 3:
					go.GetComponent<Fish>().SetGarbage(Fish.eGarbage.Tire);
					break;
				case 4:
				case 5:
					go.GetComponent<Fish>().SetGarbage(Fish.eGarbage.Head);
					break;
				}
			}
			else if (FishInfo.GetFish(type).size == 2)
			{
				switch (UnityEngine.Random.Range(1, 6))
				{
				case 1:
					go.GetComponent<Fish>().SetGarbage(Fish.eGarbage.Muffler);
					break;
				case 2:
				case 3:
				case 4:
				case 5:
					go.GetComponent<Fish>().SetGarbage(Fish.eGarbage.Torso);
					break;
				}
			}
		}
	}
	
	public void Cast()
	{
		// Ignored until the input block after the last state change has passed.
		if (inputBlockStart + inputBlockTime < GameManager.GameTime)
			ChangeState(eState.Charging);
	}
	
	/// <summary>
	/// Ends the session: hides the buttons, enters NONE, clears the remaining hours and loads
	/// "Road".
	/// </summary>
	public void DoneButton()
	{
		castButton.SetActive(false);
		doneButton.SetActive(false);
		ChangeState(eState.NONE);
		GameManager.hoursFishing = 0;
		GameManager.Transition("Road");
	}
}
