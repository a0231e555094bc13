/*
 * Drives the on-foot player. Each frame, Update reads mouse clicks, the move stick, touch drags
 * and controller aim. It turns them into a MoveTarget for walking and an AccumulatedPullBack
 * vector; once that vector's squared length passes PullBackThreshold, it is used to aim and fire
 * through FireProjectile. FixedUpdate advances the inherited movement toward MoveTarget, and
 * LateUpdate then clamps the position into the play space. Collisions and triggers route zombies,
 * tentacle shots, goals and radiation into kill, win or radiation calls. PlayerObject holds the
 * state, win counters and kill logic shared with PlayerCar.
 */
using UnityEngine;
using System.Collections;

public class Player : PlayerObject
{
    /// <summary>
    /// Sum of touch drag deltas, or a scaled controller aim vector, built up while aiming. It is
    /// reset to zero when a touch or controller aim ends.
    /// </summary>
    public Vector2 AccumulatedPullBack;
    private Vector3 PositionBeforeMove;
    /// <summary>
    /// Compared against the squared length of AccumulatedPullBack, so it is in squared screen
    /// units. Awake doubles it once; an inspector value of 50 becomes 100, so a drag must be longer
    /// than 10 units to count.
    /// </summary>
    public float PullBackThreshold;
    /// <summary>
    /// Parent of the aim marker dots; dot must hold at least three entries, which UpdateDots places
    /// along the aim direction.
    /// </summary>
    public GameObject dots;
    public GameObject[] dot;

    /// <summary>
    /// Sprites whose animation sets are copied onto this player's sprite. The last entry is used in
    /// collect combat; otherwise the entry is indexed by Stats.SkinType.
    /// </summary>
    public PackedSprite[] skins;
    /// <summary>
    /// Set in Awake when the "Action Hero" tech is on. It gives each ammo deduction a 10% chance to
    /// be skipped.
    /// </summary>
    private bool bActionHero;

    public AudioClip emptySound;
    public AudioClip radTouchSound;

    public AimLine aimLine;

    virtual public void Start()
    {
        AccumulatedPullBack = new Vector2();
        // Seeding MoveTarget with the current position means there is nothing to walk toward until
        // input sets a new target.
        MoveTarget = GetLocalPosition();
        // Aim visuals stay hidden until a drag or controller aim passes the threshold.
        dots.SetActive(false);
        aimLine.gameObject.SetActive(false);
        SetSkin();
    }

    virtual public void SetSkin()
    {

        // In collect combat with more than one life left, the last skin overrides the stats skin.
        if(LevelManager.getInstance().CombatType == LevelManager.CombatTypeOverride.Combat_Collect && LevelManager.CollectObj.lives > 1)
        {
            GetComponent<PackedSprite>().animations = skins[skins.Length - 1].animations;
        }
        else
        {
            GetComponent<PackedSprite>().animations = skins[(int)Stats.SkinType].animations;
        }

		// Deactivates the shared parent of the skin sprites once their animations have been
		// copied.
		skins [0].transform.parent.gameObject.SetActive (false);
        
        // Shows the "Down" animation and freezes it until movement or aiming picks another pose.
        sprite.DoAnim("Down");
        sprite.PauseAnim();
    }

    protected Vector2 StartPullBack;
    protected bool bDidFire;

    private bool bTouchPressed;

    private void Awake()
    {
        // Combat techs are read once at wake; Faster Movement raises WalkSpeed by 5%, e.g. 200
        // becomes 210.
        if (CombatTraining.Instance.FindCombatTech("Faster Movement").bOn)
        {
            WalkSpeed *= 1.05f;
        }
        if (CombatTraining.Instance.FindCombatTech("Action Hero").bOn)
        {
            bActionHero = true;
        }
        greenFlash.SetActive(false);
        PullBackThreshold *= 2;   // to avoid accidental fire
    }

    /// <summary>
    /// Only living zombies matter. In god mode the zombie is hurt; otherwise the player dies with
    /// the zombie-attack flag, which also bumps an achievement in KillPlayer(bool).
    /// </summary>
    public void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.GetComponent<Zombie>())
        {
            if(!other.gameObject.GetComponent<Zombie>().bIsDead)
            {
                if (godMode)
                {
                    other.gameObject.GetComponent<Zombie>().HurtZombie();
                }
                else
                {
                    KillPlayer(true);
                }
            }
                    
        }
    }
	
	/// <summary>
	/// Tentacle shots act like zombies, but the non-god path calls KillPlayer(), which lets
	/// LevelManager handle a two-player shootout first.
	/// </summary>
	public override void OnTriggerEnter(Collider other)
	{
        if (other.GetComponent<TentacleShooting>())
        {
            if (godMode)
            {
                other.GetComponent<TentacleShooting>().Hit();
            }
            else
            {
                KillPlayer();
            }
        }
	
		if (other.GetComponent<TravelGoal>())
		{
            // Tutorial state 81 rewrites Stats to fixed values. It stores and replaces player 1's
            // name, kills players 2 to 4, saves, and returns to the title instead of ending
            // combat.
            if (Stats.TutorialState == 81)
            {
                Stats.TutorialState = 9;
                // spoof a starting point
                Stats.Food = 60;
                Stats.Fuel = 0.75f;
                Stats.Pace = ePace.Normal;
                Stats.Rations = eRation.Medium;
                // Distance starts negative at three times the pace speed; a PaceSpeed of 10 gives
                // -30.
                Stats.Distance = -Stats.PaceSpeed() * 3;
                Stats.StoredTutorialPlayerName = Stats.players[1].playerName;
                Stats.players[1].playerName = "Hollister";
            Stats.players[2].Kill();
            Stats.players[3].Kill();
            Stats.players[4].Kill();
                Stats.Save(true, true);

                // The sprite is hidden before the transition so the player does not stay visible
                // during the scene change.
                GetComponent<PackedSprite>().Hide(true);
                GameManager.Transition("Title");
            }
			else if (Stats.CurrentCombat == "GraveyardTemplate")
			{
				// Got the graveyard package! Change the goal to the return trip
				LevelManager.getInstance().GotGraveyardPackage();
			}
			else
			{
				LevelManager.GameOver(true);
			}
		}

		// Reaching the graveyard exit always counts as a win.
		if(other.GetComponent<GraveyardExit>())
		{
            LevelManager.GameOver(true);
        }

	}
	
	/// <summary>
	/// Radiation comes from a drip, a pool, or any child of a pool.
	/// </summary>
	public override void OnTriggerStay(Collider other)
	{
		base.OnTriggerStay (other);
		if(other.GetComponent<RadiationDrip>() || other.GetComponent<RadiationPool>() || (other.transform.parent && other.transform.parent.GetComponent<RadiationPool>()))
		{
			// Throttled with real time, so while standing in radiation it ticks at most once per
			// radDelay seconds, regardless of time scale. With radDelay 0.5 and radLastTime 10.0,
			// the next tick comes after 10.5.
			if(radDelay+radLastTime < Time.realtimeSinceStartup)
			{
				radLastTime = Time.realtimeSinceStartup;
				TouchedRadiation();
			}
		}
	}
	
    /// <summary>
    /// Callers pass a normalized Direction. The ammo check is bypassed in the octo boss combat.
    /// Rifle and pistol each fire one projectile; the shotgun fires three, one straight and two
    /// turned 5 degrees either way. Any shot that passes both checks ends with Fired().
    /// </summary>
    public void FireProjectile(Vector2 Direction)
    {
        if (Stats.Ammo > 0 || LevelManager.getInstance().CombatType ==  LevelManager.CombatTypeOverride.Combat_BossOcto)
        {
            if (CanShoot())
            {
                switch (GameManager.gunType)
                {
                    case eGunType.Rifle:
                        {
                            // Spawn a projectile
                            GameObject Projectile = ProjectileManager.SpawnProjectile(ProjectileType.Player, transform.position, Quaternion.identity);
                            Projectile.transform.parent = LevelManager.getInstance().transform;
                            Projectile.GetComponent<Projectile>().SetDirection(Direction);
                            if (bActionHero)
                            {
                                if (UnityEngine.Random.value > 0.1f)   // 10% Chance to save ammo
                                {
                                    Stats.Ammo--;
                                }
                            }
                            else
                            {
                                Stats.Ammo--;
                            }
                            break;
                        }
                    case eGunType.Pistol:
                        {
                            // Spawn a projectile
                            GameObject Projectile = ProjectileManager.SpawnProjectile(ProjectileType.Player, transform.position, Quaternion.identity);
                            Projectile.transform.parent = LevelManager.getInstance().transform;
                            Projectile.GetComponent<Projectile>().SetDirection(Direction);
                            if (bActionHero)
                            {
                                if (UnityEngine.Random.value > 0.1f)   // 10% Chance to save ammo
                                {
                                    Stats.Ammo--;
                                }
                            }
                            else
                            {
                                Stats.Ammo--;
                            }
                            break;
                        }
                    case eGunType.Shotgun:
                        {
                            // Spawn a projectile
                            GameObject Projectile = ProjectileManager.SpawnProjectile(ProjectileType.Player, transform.position, Quaternion.identity);
                            Projectile.transform.parent = LevelManager.getInstance().transform;
                            Projectile.GetComponent<Projectile>().SetDirection(Direction);

                            // The second and third pellets are rotated by ChangeDirection, +5 and
                            // -5 degrees in the XY plane.
                            Projectile = ProjectileManager.SpawnProjectile(ProjectileType.Player, transform.position, Quaternion.identity);
                            Projectile.transform.parent = LevelManager.getInstance().transform;
                            Vector3 angle = Quaternion.AngleAxis(5, Vector3.up).eulerAngles;
                            Projectile.GetComponent<Projectile>().SetDirection(ChangeDirection(Direction, 5));
                            
                            Projectile = ProjectileManager.SpawnProjectile(ProjectileType.Player, transform.position, Quaternion.identity);
                            Projectile.transform.parent = LevelManager.getInstance().transform;
                            angle = Quaternion.AngleAxis(-5, Vector3.up).eulerAngles;
                            Projectile.GetComponent<Projectile>().SetDirection(ChangeDirection(Direction, -5));
                            if (bActionHero)
                            {
                                if (UnityEngine.Random.value > 0.1f)   // 10% Chance to save ammo
                                {
                                    // Each shotgun deduction is clamped at zero, because three
                                    // shells can exceed what remains; with 2 ammo, 2 - 3 gives 0
                                    // rather than -1.
                                    Stats.Ammo = Mathf.Max(0, Stats.Ammo - 1);
                                }
                                if (UnityEngine.Random.value > 0.1f)   // 10% Chance to save ammo
                                {
                                    Stats.Ammo = Mathf.Max(0, Stats.Ammo - 1);
                                }
                                if (UnityEngine.Random.value > 0.1f)   // 10% Chance to save ammo
                                {
                                    Stats.Ammo = Mathf.Max(0, Stats.Ammo - 1);
                                }
                            }
                            else
                            {
                                Stats.Ammo = Mathf.Max(0, Stats.Ammo - 3);
                            }
                            break;
                        }

                }
                Fired();
            }
            else
            {
                // Not allowed to shoot right now
                AudioManager.Instance.PlaySoundEffect(emptySound);
            }
        }
        else
        {
            // You have no ammo
            AudioManager.Instance.PlaySoundEffect(emptySound);
        }
        // With a controller, the aim visuals stay up during held targeting and are hidden at
        // TargetingEnd instead.
        if (ControllerProfiles.getInstance().ControllerType != ControlType.Controller)
        {
            dots.SetActive(false);
            aimLine.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Virtual hooks so subclasses can change the shooting permission and the post-shot
    /// notification; by default both defer to LevelManager.
    /// </summary>
    virtual public bool CanShoot()
    {
        return LevelManager.CanShoot;
    }

    virtual public void Fired()
    {
        LevelManager.Fired();
    }

    /// <summary>
    /// Runs after all movement this frame, so the clamp into the play space sees the final
    /// position.
    /// </summary>
    void LateUpdate()
    {
        transform.localPosition = PositionInsidePlayspace(transform.localPosition);
    }

    /// <summary>
    /// Movement only advances in full control mode. While GameManager.Targeting is set, MoveTarget
    /// is pinned to the current position so the player stands still.
    /// </summary>
    void FixedUpdate()
    {
        if (controlMode == ControlMode.Control_Full)
        {
            PositionBeforeMove = GetLocalPosition();
            Vector3 BeforeDir = LastFrameMovement;

            UpdateBasePosition();

            if (GameManager.Targeting)
            {
                MoveTarget = transform.localPosition;
            }
        }
    }

    virtual public void Update()
    {
        // In shootout mode with no pull-back in progress, the player rests in the crouch
        // animation.
        if (AccumulatedPullBack.sqrMagnitude == 0 && controlMode == ControlMode.Control_Shootout)
        {
            GetComponent<PackedSprite>().DoAnim("Crouch");
        }
        if (controlMode == ControlMode.Control_Full)
        {
            UpdateBaseAnimation();
        }
        // Animation still updates while on hold, but all input handling below is skipped.
        if (bOnHold)
        {
            return;
        }

        bool bMouseDown = false;
        // Mouse-only click: the screen point is converted to world space, then the level offset is
        // subtracted to get local coordinates comparable to transform.localPosition.
        if (Input.GetButtonDown("Fire1") && Stats.MouseOnly)
        {// A click sets the move target
            Vector3 NewTarget = GameManager.MainCamera.ScreenToWorldPoint(Input.mousePosition);
            MoveTarget = NewTarget - LevelManager.GetLocalOffset();
            bMouseDown = true;
        }


        // Input is ignored while targeting and until LevelManager reports a release after the
        // instructions.
        if (!GameManager.Targeting && LevelManager.bHasReleasedAfterInstructions)
        {
            if (!Stats.MouseOnly || ControllerProfiles.getInstance().ControllerType == ControlType.Controller)
            {
                Vector2 MoveStick = ControllerProfiles.getInstance().GetMoveVector(0);
                // A squared magnitude of 0.25 means the stick must be pushed past length 0.5. Each
                // axis is snapped to -1, 0 or 1, then scaled by 25000 * deltaTime; at 60 fps that
                // places the target about 416.7 units away per axis.
                if (MoveStick.sqrMagnitude > 0.25f)
                {
                    float YValue = 0;
                    if (MoveStick.y > 0)
                    {
                        YValue = 1;
                    }
                    else if (MoveStick.y < 0)
                    {
                        YValue = -1;
                    }

                    float XValue = 0;
                    if (MoveStick.x > 0)
                    {
                        XValue = 1;
                    }
                    else if (MoveStick.x < 0)
                    {
                        XValue = -1;
                    }


                    XValue = XValue * 25000 * Time.deltaTime;
                    YValue = YValue * 25000 * Time.deltaTime;

                    MoveTarget = transform.localPosition + new Vector3(XValue, YValue, 0);
                    bMouseDown = true;
                }
                else
                {
                    // Once the stick is released, the target snaps to the current position, which
                    // stops the walk.
                    MoveTarget = transform.localPosition;
                }
            }


            bool bControllerTargeting = false;
            TouchPhaseEnum TouchPhase;
            // Only touch 0 is read. BEGAN records the start point and arms bTouchPressed. MOVED
            // adds deltas, negated when bPullBack so pulling back aims the other way. ENDED either
            // fires or is treated as a tap.
            if (TouchManager.GetTouchPhase(0, out TouchPhase))
            {
                if (TouchPhase == TouchPhaseEnum.BEGAN)
                {
                    Vector2 TouchPosition;
                    TouchManager.GetTouchPos(0, out TouchPosition);
                    StartPullBack = TouchPosition;
                    bTouchPressed = true;
                }
                else if (bTouchPressed && TouchPhase == TouchPhaseEnum.MOVED)
                {
                    Vector2 DeltaPos;
                    TouchManager.GetTouchDeltaPos(0, out DeltaPos);
                    AccumulatedPullBack += DeltaPos * ((bPullBack) ? -1 : 1);
                    aimLine.Aim(AccumulatedPullBack);
                }
                else if (bTouchPressed && TouchPhase == TouchPhaseEnum. ENDED)
                {
                    bTouchPressed = false;
                    bAiming = false;
                    if (AccumulatedPullBack.sqrMagnitude > PullBackThreshold)
                    {// Drag too small is no firing
                        AccumulatedPullBack.Normalize();
                        FireProjectile(AccumulatedPullBack);
                    }
                    else if (!bMouseDown && controlMode == ControlMode.Control_Full)
                    {
                        if (Stats.MouseOnly)
                        {
                            Vector2 TouchPosition=new Vector2();
                            TouchManager.GetTouchPos(0, out TouchPosition);
                            Vector3 NewTarget = GameManager.MainCamera.ScreenToWorldPoint(new Vector3(TouchPosition.x, TouchPosition.y, 0f));
                            MoveTarget = NewTarget - LevelManager.GetLocalOffset();
                            bMouseDown = true;
                        }
                    }
                    if (controlMode == ControlMode.Control_Shootout)
                    {
                        GetComponent<PackedSprite>().DoAnim("Crouch");
                    }
                    // Cleared after every release, whether it fired or not, so the next drag
                    // starts from zero.
                    AccumulatedPullBack = new Vector2();
                }
            }
            else if (ControllerProfiles.getInstance().TargetingBegan(0))
            {
                // The controller start point is the player's world position, not a screen touch.
                bControllerTargeting = true;
                StartPullBack = new Vector2(transform.position.x, transform.position.y);

            }
            else if (ControllerProfiles.getInstance().TargetingHeld(0))
            {
                bControllerTargeting = true;
                // The aim vector is scaled to twice the threshold. With a full stick and a
                // threshold of 100, the length is 200 and the squared length 40000, which is far
                // above 100, so a pushed stick is always past the threshold.
                AccumulatedPullBack = ControllerProfiles.getInstance().GetAimVector(0) * 2 * PullBackThreshold * ((bPullBack) ? -1 : 1);
                aimLine.Aim(AccumulatedPullBack);
                // StickMode 0 fires while the shoot button is held, once per press. bDidFire
                // rearms when the button is released or no longer held.
                if (Stats.StickMode == 0)        // faster shooting
                {
                    if (AccumulatedPullBack.sqrMagnitude > PullBackThreshold && ControllerProfiles.getInstance().GetShootButton(0) && !bDidFire)
                    {
                        FireProjectile(AccumulatedPullBack.normalized);
                        bDidFire = true;
                    }
                    if(ControllerProfiles.getInstance().GetShootButtonUp(0) || !ControllerProfiles.getInstance().GetShootButtonDown(0) && ! ControllerProfiles.getInstance().GetShootButton(0))
                    {
                        bDidFire = false;
                    }
                }
            }
            else if (ControllerProfiles.getInstance().TargetingEnd(0))
            {
                // Other stick modes fire when targeting is released, not on the button.
                if (Stats.StickMode != 0)       // no tap
                {
                    if (AccumulatedPullBack.sqrMagnitude > PullBackThreshold)
                    {// Drag too small is no firing
                        AccumulatedPullBack.Normalize();
                        FireProjectile(AccumulatedPullBack);
                    }
                }

                AccumulatedPullBack = Vector2.zero;
                bAiming = false;
                dots.SetActive(false);
                aimLine.gameObject.SetActive(false);
            }
            // With no touches at all, the pressed flag is cleared so a stale press cannot let a
            // later MOVED or ENDED act.
            if (TouchManager.touchCount == 0)
            {
                bTouchPressed = false;
            }
            
            // Past the threshold, the player stops walking and faces the aim. Dots are only
            // activated on the first such frame, which is why bAiming is set at the end.
            if ((AccumulatedPullBack).sqrMagnitude > PullBackThreshold)
            {
                MoveTarget = transform.localPosition;

                if (!bAiming)
                {
                    dots.SetActive(true);
                    Vector3 StartPosition = GameManager.MainCamera.ScreenToWorldPoint(new Vector3(StartPullBack.x, StartPullBack.y, 0));
                    StartPosition = StartPosition - LevelManager.GetLocalOffset();
                }

                // bUseAccum faces along the accumulated vector directly. Otherwise the facing is
                // the difference between the start and current points, flipped by bPullBack.
                if (bUseAccum)
                {
                    UpdateFacing(AccumulatedPullBack);
                }
                else
                {
                    Vector2 Current;
                    if (bControllerTargeting)
                    {
                        // For a controller, Current is built as start minus accumulated, so
                        // StartPullBack - Current equals AccumulatedPullBack.
                        Current = StartPullBack - AccumulatedPullBack;
                    } else {
                        TouchManager.GetTouchPos(0, out Current);
                    }
                    if (bPullBack)
                    {
                        UpdateFacing(StartPullBack - Current);
                    }
                    else
                    {
                        UpdateFacing(Current - StartPullBack);
                    }

                }

                bAiming = true;
            }

        }
    }

    /// <summary>
    /// While walking, facing is left to the base class. Standing still, Dir in degrees is shifted
    /// by -90, wrapped into 0 to 360, and split into 22.5-degree sectors that pick one of nine
    /// right-side animations. The left half reuses those right-side animations and mirrors them by
    /// rotating 180 degrees about Y. For example, Dir 0 becomes 270, which is at least 258.75,
    /// giving "Right" mirrored and DIR_Left.
    /// </summary>
    public override void UpdateFacing(float Dir)
    {
        if (MoveTarget != transform.localPosition) // Wheter having the moving direction. If so, update base function.
        {
            base.UpdateFacing(Dir);
        }
        else
        {
            Dir -= 90;
            while (Dir > 360) Dir -= 360;
            while (Dir < 0) Dir += 360;
            
            // Exactly 180 counts as right, and falls through to "Down".
            bool bFacingRight = (Dir <= 180);
            
            if (bFacingRight)
            {
                if (Dir <= 11.25f)
                {
                    sprite.DoAnim("Up");
                    CurrentDirection = FacingDirection.DIR_Up;
                }
                else if (Dir <= 33.75f)
                {
                    sprite.DoAnim("UpAngle");
                    CurrentDirection = FacingDirection.DIR_Up;
                }
                else if (Dir <= 56.25f)
                {
                    sprite.DoAnim("UpRight");
                    CurrentDirection = FacingDirection.DIR_UpRight;
                }
                else if (Dir <= 78.75f)
                {
                    sprite.DoAnim("UpRightAngle");
                    CurrentDirection = FacingDirection.DIR_UpRight;
                }
                else if (Dir <= 101.25f)
                {
                    sprite.DoAnim("Right");
                    CurrentDirection = FacingDirection.DIR_Right;
                }
                else if (Dir <= 123.75f)
                {
                    sprite.DoAnim("RightAngle");
                    CurrentDirection = FacingDirection.DIR_Right;
                }
                else if (Dir <= 146.25f)
                {
                    sprite.DoAnim("DownRight");
                    CurrentDirection = FacingDirection.DIR_DownRight;
                }
                else if (Dir <= 168.75f)
                {
                    sprite.DoAnim("DownRightAngle");
                    CurrentDirection = FacingDirection.DIR_DownRight;
                }
                else
                {
                    sprite.DoAnim("Down");
                    CurrentDirection = FacingDirection.DIR_Down;
                }
            }
            else
            {
                if (Dir >= 348.75f)
                {
                    sprite.DoAnim("Up");
                    CurrentDirection = FacingDirection.DIR_Up;
                }
                else if (Dir >= 326.25f)
                {
                    sprite.DoAnim("UpAngle");
                    CurrentDirection = FacingDirection.DIR_Up;
                }
                else if (Dir >= 303.75f)
                {
                    sprite.DoAnim("UpRight");
                    CurrentDirection = FacingDirection.DIR_UpLeft;
                }
                else if (Dir >= 281.25f)
                {
                    sprite.DoAnim("UpRightAngle");
                    CurrentDirection = FacingDirection.DIR_UpLeft;
                }
                else if (Dir >= 258.75f)
                {
                    sprite.DoAnim("Right");
                    CurrentDirection = FacingDirection.DIR_Left;
                }
                else if (Dir >= 236.25f)
                {
                    sprite.DoAnim("RightAngle");
                    CurrentDirection = FacingDirection.DIR_Left;
                }
                else if (Dir >= 213.75f)
                {
                    sprite.DoAnim("DownRight");
                    CurrentDirection = FacingDirection.DIR_DownLeft;
                }
                else if (Dir >= 191.25f)
                {
                    sprite.DoAnim("DownRightAngle");
                    CurrentDirection = FacingDirection.DIR_DownLeft;
                }
                else
                {
                    sprite.DoAnim("Down");
                    CurrentDirection = FacingDirection.DIR_Down;
                }
            }

            if (bFacingRight)
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                transform.eulerAngles = new Vector3(0, 180, 0);
            }

            // UpdateDots receives the shifted Dir and adds the 90 back itself.
            if (dots.activeInHierarchy)
            {
                UpdateDots(Dir);
            }

            // Outside full control, the chosen pose is frozen on its current frame.
            if (controlMode != ControlMode.Control_Full)
            {
                GetComponent<PackedSprite>().PauseAnim();
            }
        }
    }


    /// <summary>
    /// Undoes UpdateFacing's -90 shift and converts to the vector (-cos, sin). A shifted Dir of 270
    /// becomes 360, giving (-1, 0).
    /// </summary>
    public void UpdateDots(float Dir)
    {
        Dir = Dir + 90;

        UpdateDots(new Vector3((-1 * Mathf.Cos(Dir * Mathf.PI / 180)), (Mathf.Sin(Dir * Mathf.PI / 180)), 0));
    }

    public void UpdateDots(Vector3 Dir)
    {
        // World rotation is forced to identity so the offsets below are applied along Dir without
        // any rotation; z is forced to -80.
        dots.transform.rotation = Quaternion.identity;
        dots.transform.position = new Vector3(dots.transform.position.x, dots.transform.position.y, -80);
        for (int i = 0; i < 3; i++)
        {
            // The three dots sit 64, 96 and 128 units along Dir for i = 0, 1 and 2.
            dot[i].transform.localPosition = new Vector3(Dir.x * (32 * (i + 2)), Dir.y * (32 * (i + 2)), 0);
        }
    }

    public GameObject greenFlash;
    
	/// <summary>
	/// radDelay is the minimum gap in seconds between radiation ticks; radLastTime is the real time
	/// of the last tick.
	/// </summary>
	public float radDelay;
	public float radLastTime;
	
	/// <summary>
	/// Each tick flashes green, adds LevelManager's RadsDone to player 0's radiation, and plays the
	/// touch sound.
	/// </summary>
	public void TouchedRadiation()
	{
		greenFlash.SetActive(true);
        StartCoroutine(CloseGreenFlash());
        Stats.players[0].ChangeRadiation(LevelManager.getInstance().RadsDone);
        AudioManager.Instance.PlaySoundEffect(radTouchSound);
	}

	public IEnumerator CloseGreenFlash()
	{
        // WaitForSeconds uses scaled time, unlike the real-time throttle in OnTriggerStay.
        yield return new WaitForSeconds(0.1f);
        greenFlash.SetActive(false);
		
	}

    /// <summary>
    /// Holding pins the player facing up on a paused frame. Releasing only clears the flag, and
    /// later updates choose the animation again.
    /// </summary>
    public void Hold(bool bHold)
    {
        bOnHold = bHold;
        if (bHold)
        {
            GetComponent<PackedSprite>().DoAnim("Up");
            CurrentDirection = FacingDirection.DIR_Up;
            GetComponent<PackedSprite>().PauseAnim();
        }
    }
}

/// <summary>
/// Shared base for Player and PlayerCar, holding control mode, win counters, fuel carrying and kill
/// handling.
/// </summary>
public class PlayerObject : MovingCollidableObject
{
    public enum ControlMode
    {
        Control_Full,
        Control_Shootout,
        Control_Turret,
        Control_Car
    }
    /// <summary>
    /// In Player, Control_Full enables movement and tap-to-move, and Control_Shootout uses the
    /// crouch pose.
    /// </summary>
    public ControlMode controlMode;
    /// <summary>
    /// Counts down on pickups and fuel drop-offs; the win only fires when it reaches exactly 0.
    /// </summary>
    public int ItemsToCollect;
    /// <summary>
    /// A value of 0 disables the kill-count win in EnemyKilled.
    /// </summary>
    public int EnemiesToKill;
    public int EnemiesKilled;

    /// <summary>
    /// bPullBack reverses drag input so the aim points opposite the drag; bUseAccum makes facing
    /// follow the accumulated vector.
    /// </summary>
    public bool bPullBack;
    public bool bUseAccum;

    public bool godMode;

    public bool bAiming;

    public int carryingFuel;
    public bool bDead;
    public bool bOnHold;

    /// <summary>
    /// LevelManager gets the first chance to handle the death; the normal loss only runs when
    /// CheckTwoPlayerShootoutGameOver returns false.
    /// </summary>
    public virtual void KillPlayer()
    {
        if (!LevelManager.getInstance().CheckTwoPlayerShootoutGameOver(this))
        {
            KillPlayer(false);
        }
    }

    /// <summary>
    /// Always ends combat as a loss; the zombie flag also increments an achievement.
    /// </summary>
    public virtual void KillPlayer(bool bZombieAttack)
    {
        LevelManager.GameOver(false);

        if (bZombieAttack)
        {
            CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_ZombieChewToy);
        }
    }

    /// <summary>
    /// The win test is exact equality, so a count that starts at 0 goes negative and never triggers
    /// a win here.
    /// </summary>
    public void PickupItem(Pickup Item)
    {
        Debug.Log("Picked up item with type:");
        Debug.Log(Item.Type);
        Item.UseItem();
        ItemsToCollect--;
        if(ItemsToCollect == 0)
        {// Picked it all up! Win game
            LevelManager.GameOver(true);
        }
    }

    public void PickupFuel()
    {
        carryingFuel++;
        LevelManager.SetFuelDisplay(carryingFuel);
    }

    /// <summary>
    /// Every carried unit is taken off ItemsToCollect; carrying 2 with 5 left leaves 3. The display
    /// is refreshed to 0 afterwards.
    /// </summary>
    public void DropOffFuel()
    {
        while(carryingFuel > 0)
        {
            carryingFuel--;
            ItemsToCollect--;
        }
        LevelManager.SetFuelDisplay(carryingFuel);
        if (ItemsToCollect == 0)
        {// Dropped it all off! Win game
            LevelManager.GameOver(true);
        }
    }

    public bool CanCarry()
    {
        // At most two fuel units can be carried at once.
        return carryingFuel < 2;
    }

    /// <summary>
    /// Wins when the kill count reaches a nonzero target. It also advances tutorial state: 2 goes
    /// to 3, 4 goes to 5 on the third kill, and 7 goes to 8 on the ninth kill, which saves and
    /// returns to the title.
    /// </summary>
    public virtual void EnemyKilled()
    {
        EnemiesKilled++;
        if (EnemiesKilled == EnemiesToKill && EnemiesToKill != 0)
        {// Killed them all! Win game
            LevelManager.GameOver(true);
        }

        if(Stats.TutorialState == 2)
        {
            Stats.TutorialState = 3;
        }
        else if(Stats.TutorialState == 4)
        {
            if(EnemiesKilled == 3)
            {
                Stats.TutorialState = 5;
            }
        }
        else if (Stats.TutorialState == 7)
        {
            if (EnemiesKilled == 9)
            {
                Stats.TutorialState = 8;
                Stats.Save(true, true);
                Stats.SavePOI(true);
                Stats.SaveTombstones(true);
                GameManager.Transition("Title");
            }
        }
    }

    /// <summary>
    /// Rotates dir counterclockwise by angle degrees using the standard 2D rotation. (1, 0) rotated
    /// by 5 degrees gives about (0.996, 0.087).
    /// </summary>
    public Vector2 ChangeDirection(Vector2 dir, float angle)
    {
        // original dir
        float x1 = dir.x;
        float y1 = dir.y;
        float angle1 = angle * Mathf.PI / 180;

        //rotated
        float cosA = Mathf.Cos(angle1);
        float sinA = Mathf.Sin(angle1);
        float x2 = x1 * cosA - y1 * sinA;
        float y2 = x1 * sinA + y1 * cosA;
        return new Vector2(x2, y2);
    }
}
