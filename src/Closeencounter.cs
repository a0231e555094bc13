/*
 * Runs a slingshot-style shooting encounter for one or two players. Player one aims by dragging a
 * touch or tilting a stick, building up a pull-back vector. Releasing the touch, or pressing
 * shoot, fires a bullet opposite to that pull once the reload slider is full. Player two joins
 * with any button on the second controller and aims only by stick. Each frame, Update refills the
 * reload bars, then advances and clears in-flight bullets, then reads input. Both players draw
 * from the one ammo count. Hit, bite and friendly-fire responses are virtual hooks. After a kill,
 * Finish saves and changes level.
 */
using UnityEngine;

public class CloseEncounter : MonoBehaviour
{
    public PackedSprite targetSprite;
    public PackedSprite playerSprite;
    public GameObject bulletPrefab;
    /// <summary>
    /// At most one bullet per player is in flight; a new one spawns only while that player's delay
    /// is -1.
    /// </summary>
    protected GameObject bullet;
    protected GameObject bullet2;
    public AudioClip cockSound;
    public AudioClip shootSound;
    public AudioClip killSound;
    public AudioClip emptySound;
    public GameObject tweetButton;
    public GameObject Player2;
    public string P2Name;

    public SpriteText ammoText;
    public UISlider reloading;
    public UISlider reloading2;
    public float reloadSpeed;
    /// <summary>
    /// These are static, so the ready state is shared by every encounter instance. UpdateReload
    /// sets them each frame.
    /// </summary>
    public static bool CanShoot;
    public static bool CanShoot2;
    public GunLine gunLine;
    public GunLine gunLine2;
    protected Vector3 ShootDirection;
    protected Vector3 ShootDirection2;
    /// <summary>
    /// The drag or stick offset; its direction, after normalising, becomes the shot direction.
    /// </summary>
    protected Vector2 AccumulatedPullBack;
    protected Vector2 AccumulatedPullBack2;
    public float PullBackThreshold;
    public bool bPullBack;
    public float bulletSpeed;

    public float soundDelay;
    public float animDelay;
    public float bulletDelay;
    /// <summary>
    /// Time since that player fired. A value of -1 means no bullet is in flight and a shot may be
    /// taken.
    /// </summary>
    protected float delay = -1;
    protected float delay2 = -1;
    /// <summary>
    /// Seconds after firing that must pass, once the target is killed, before Finish runs.
    /// </summary>
    protected float finishTime = 3.0f;
    protected bool didCockSound;
    protected bool didCockSound2 = false ;
    protected bool bHit;
    protected bool bKilled;
    /// <summary>
    /// Set on the frame player two joins, so the same button press is not also read as P2 aim or
    /// shoot input.
    /// </summary>
    public bool bSpawnedP2ThisFrame = false ;
    protected string returnLevel;
    private bool bTouchPressed;

    public virtual void Awake()
    {
        // An unfinished conversation route returns to the point of interest; "Done" or no route
        // returns to the road.
        if (!string.IsNullOrEmpty(GameManager.convGoTo))
        {
            if (GameManager.convGoTo != "Done")
                returnLevel = "PointOfInterest";
            else
                returnLevel = "Road";
        }
        else
            returnLevel = "Road";

        // check default upgrades
        if (CombatTraining.Instance.FindCombatTech("Faster Reload").bOn)
        {
            // Each enabled upgrade doubles its value once per Awake. For example, reloadSpeed 0.5
            // becomes 1, which refills the bar in about one second.
            reloadSpeed *= 2f;
        }
        if (CombatTraining.Instance.FindCombatTech("Faster Bullets").bOn)
        {
            bulletSpeed *= 2f;
        }

        // set the player skin type
        playerSprite.PlayAnim(0);
        // The first animation holds one frame per skin, so the skin index is used as the frame.
        playerSprite.SetCurFrame((int)Stats.SkinType);
    }

    public virtual void OnEnable()
    {
        reloading.gameObject.SetActive(true);
        // A value of 1 means loaded; UpdateReload reads exactly 1 as ready to fire.
        reloading.Value = 1f;
        if (reloading2)
            reloading2.Value = 1f;
        ammoText.Text = "Ammo: " + Stats.Ammo;
        if (tweetButton)
        {
            tweetButton.SetActive(false);
        }
    }

    public bool TwoPlayer
    {
        // Player two counts as present only when the object is assigned and active.
        get { return Player2 && Player2.gameObject.activeSelf; }
    }

    public virtual void Update()
    {
        // Reload and bullet updates run before input. Then canUpdateInput can see a bullet that
        // left the screen this frame.
        UpdateReload();
        CheckHit();

        // Input for both players is blocked while player one's bullet is in flight or after a
        // kill.
        if (canUpdateInput())
        {
            // JOIN
            CheckP2Join();

            // P1
            TouchPhaseEnum phase;
            if (TouchManager.GetTouchPhase(0, out phase))
            {
                if (phase == TouchPhaseEnum.BEGAN)
                {
                    bTouchPressed = true;
                }
                else if (bTouchPressed && phase == TouchPhaseEnum.MOVED)
                {
                    Vector2 touchDelta;
                    TouchManager.GetTouchDeltaPos(0, out touchDelta);
                    // The touch delta is scaled by 5000 and then by deltaTime in
                    // AddAccumulatedDirection, so the pull grows with drag speed over time.
                    OnAimInDirection(touchDelta*5000, bPullBack);

                    if (AccumulatedPullBack.sqrMagnitude > PullBackThreshold && !didCockSound && cockSound != null)
                    {
                        AudioManager.Instance.PlaySoundEffect(cockSound);
                        didCockSound = true;
                    }
                }
                else if (bTouchPressed && phase == TouchPhaseEnum.ENDED)
                {
                    bTouchPressed = false;
                    // Releasing below the threshold cancels the shot. Releasing while reloading
                    // also cancels it and allows the cock sound again.
                    if (AccumulatedPullBack.sqrMagnitude > PullBackThreshold)
                    {
                        if (CanShoot)
                        {
                            OnShotReady();
                        }
                        else
                        {
                            didCockSound = false;
                        }
                    }
                    else
                    {
                        didCockSound = false;
                    }
                    AccumulatedPullBack = new Vector2(0f, 0f);
                }
            }
            else if (ControllerProfiles.getInstance().GetAimVector(0).magnitude > 0.2f)
            {
                // The stick replaces the pull rather than adding to it. A tilt just over 0.2 gives
                // a length above 0.4*threshold, and bPullBack flips it so the shot goes the way
                // the stick points.
                AccumulatedPullBack = ControllerProfiles.getInstance().GetAimVector(0) * 2f * PullBackThreshold * (bPullBack? -1:1) ;
                if (!didCockSound && cockSound != null)
                {
                    AudioManager.Instance.PlaySoundEffect(cockSound);
                    didCockSound = true;
                }
                UpdateAimAppearance();
                if (ControllerProfiles.getInstance().GetShootButtonDown(0))
                {
                    if (CanShoot)
                    {
                        OnShotReady();
                    }
                    else
                    {
                        didCockSound = false;
                    }
                    AccumulatedPullBack = new Vector2(0f, 0f);
                }
            }

            // P2
            if (TwoPlayer && !bSpawnedP2ThisFrame)
            {
                if (ControllerProfiles.getInstance().GetAimVector(1).magnitude > 0.2f)
                {
                    AccumulatedPullBack2 = ControllerProfiles.getInstance().GetAimVector(1) * 2f * PullBackThreshold * (bPullBack ? -1 : 1);
                    if (!didCockSound2 && cockSound != null)
                    {
                        AudioManager.Instance.PlaySoundEffect(cockSound);
                        didCockSound2 = true;
                    }
                    UpdateAimAppearance2();
                    if (ControllerProfiles.getInstance().GetShootButtonDown(1))
                    {
                        Debug.Log("TryShoot: CanShoot2");
                        if (CanShoot2)
                        {
                            OnShotReady2();
                        }
                        else
                        {
                            didCockSound2 = false;
                        }
                        AccumulatedPullBack2 = new Vector2(0f, 0f);
                    }
                }
            }
            
            // With no touches, the press state is cleared so a later MOVED or ENDED without BEGAN
            // is ignored.
            if (TouchManager.touchCount == 0)
            {
                bTouchPressed = false;
            }
        }

        // The join flag lasts exactly one Update and is cleared whether or not input was read.
        this.bSpawnedP2ThisFrame = false;

    }

    public virtual void CheckP2Join()
    {
        // Joining needs an assigned Player2 not yet active, any button on controller 1, and no
        // tutorial. It also needs a party member other than the target player.
        if (Player2 && !TwoPlayer&&ControllerProfiles.getInstance().GetAnyButtonDown(1) && !Stats.bTutorial)
        {
            // find healthy party member
            PartyMember healthy = Stats.FirstAvailablePartyMember(GameManager.TargetPlayer);
            if (healthy != null)
            {
                Player2.gameObject.SetActive(true);
                this.bSpawnedP2ThisFrame = true;
                P2Name = healthy.playerName;
            }
            else
            {
                Debug.Log("Could not find a healthy party member for p2");
            }
        }
    }

    public void OnShotReady()
    {
        // Normalising makes shot speed depend only on bulletSpeed, not on how far the pull went.
        AccumulatedPullBack.Normalize();
        ShootDirection = AccumulatedPullBack;
        // The gun line is turned to the shot direction and returns the point where the bullet
        // spawns.
        Vector3 startPos = gunLine.Aim(ShootDirection);
        DoShoot(startPos);
    }

    public void OnShotReady2()
    {
        AccumulatedPullBack2.Normalize();
        ShootDirection2 = AccumulatedPullBack2;
        Vector3 startPos = gunLine2.Aim(ShootDirection2);
        DoShoot2(startPos);
    }

    public virtual void DoShoot(Vector3 shootStart)
    {
        // no ammo
        if (Stats.Ammo <= 0 && !Stats.bTutorial && string.IsNullOrEmpty(GameManager.convGoTo))
        {
            AudioManager.Instance.PlaySoundEffect(emptySound);
            didCockSound = false;
            return;
        }

        if (delay == -1)
        {
            bullet = (GameObject) Instantiate(bulletPrefab, shootStart, Quaternion.identity);
            bullet.transform.parent = transform.parent;
            // The force points against the pull, like a slingshot. A direction of (1,0) with
            // bulletSpeed 5 gives force (-500, 0, 0).
            bullet.GetComponent<Rigidbody>().AddForce(new Vector3(ShootDirection.x * -bulletSpeed * 100, ShootDirection.y * -bulletSpeed * 100, 0));

            AudioManager.Instance.PlaySoundEffect(shootSound);
            delay = 0;
            // One round is taken from the shared stock, and the reload bar restarts at 0.
            Stats.GiveResource(eResource.Ammo, -1);
            ammoText.Text = "Ammo: " + Stats.Ammo;
            reloading.Value = 0;
            CanShoot = false;
        }
    }

    public virtual void DoShoot2(Vector3 shootStart)
    {
        
        // no ammo
        if (Stats.Ammo <= 0 && !Stats.bTutorial && string.IsNullOrEmpty(GameManager.convGoTo))
        {
            AudioManager.Instance.PlaySoundEffect(emptySound);
            didCockSound2 = false;
            return;
        }

        if (delay2 == -1)
        {
            bullet2 = (GameObject)Instantiate(bulletPrefab, shootStart, Quaternion.identity);
            bullet2.transform.parent = transform.parent;
            // The bullet is flagged so hit boxes report it with the P2 overload of HitSignal.
            bullet2.GetComponent<CloseEncounterCollision>().bFromP2 = true;
            bullet2.GetComponent<Rigidbody>().AddForce(new Vector3(ShootDirection2.x * -bulletSpeed * 100, ShootDirection2.y * -bulletSpeed * 100, 0));

            AudioManager.Instance.PlaySoundEffect(shootSound);
            delay2 = 0;

            Stats.GiveResource(eResource.Ammo, -1);
            ammoText.Text = "Ammo: " + Stats.Ammo;
            reloading2.Value = 0;
            CanShoot2 = false;
        }
    }

    public virtual bool canUpdateInput()
    {
        // Only player one's delay is checked, so a P2 bullet in flight does not block input.
        return delay == -1 && !bKilled;
    }

    // called each frame.
    public void OnAimInDirection(Vector2 currentDelta, bool reverseDirection) // delta of the finger on screen
    {
        // evaluating current delta in the direction
        AddAccumulatedDirection(currentDelta * (reverseDirection ? -1f : 1f));

        // update the UI if our threshold has been hit, but only fire when when we say so
        if (AccumulatedPullBack.sqrMagnitude > PullBackThreshold)
        {
            UpdateAimAppearance();
        }
    }

    public void UpdateAimAppearance()
    {
        gunLine.Aim(AccumulatedPullBack);
    }

    public void UpdateAimAppearance2()
    {
        gunLine2.Aim(AccumulatedPullBack2);
    }

    public void AddAccumulatedDirection(Vector2 newAccumulation)
    {
        // Scaling by deltaTime keeps the pull growth tied to time, not to frame rate.
        AccumulatedPullBack += (newAccumulation * Time.deltaTime);
    }

    public void CheckHit()
    {
        // P1
        if (delay != -1)
        {
            delay += Time.deltaTime;

            if (!bKilled)
            {
                // HitTarget runs on every frame that bHit is set while a bullet is in flight.
                if (bHit)
                    HitTarget();
            
                // bullet collisions
                if (bullet != null)
                {
                    // Horizontally, the bullet must be 9 units past the edge; vertically, it is
                    // removed 9 units before the edge. With a width of 100, that means x <= -59 or
                    // x >= 59.
                    if (bullet.transform.localPosition.x + 9 <= -GameManager.ScreenWorldSize.x/2|| bullet.transform.localPosition.x - 9 >= GameManager.ScreenWorldSize.x/2
                        || bullet.transform.localPosition.y - 9 <= -GameManager.ScreenWorldSize.y / 2 || bullet.transform.localPosition.y + 9 >= GameManager.ScreenWorldSize.y / 2)
                    {
                        Destroy(bullet);
                        // Resetting delay frees player one to aim and fire again.
                        delay = -1;
                        didCockSound = false;
                    }
                }
            }

            // After a kill, the delay keeps counting until finishTime (3 s) has passed, so the
            // result stays on screen before leaving.
            if (delay > finishTime && bKilled)
            {
                delay = -1;
                Finish();
            }
        }

        // P2
        if (delay2 != -1)
        {
            delay2 += Time.deltaTime;

            if (!bKilled)
            {
                if (bHit)
                    HitTarget(true);
            
                // bullet2 collisions
                if (bullet2 != null)
                {
                    if (bullet2.transform.localPosition.x + 9 <= -GameManager.ScreenWorldSize.x/2|| bullet2.transform.localPosition.x - 9 >= GameManager.ScreenWorldSize.x/2
                        || bullet2.transform.localPosition.y - 9 <= -GameManager.ScreenWorldSize.y / 2 || bullet2.transform.localPosition.y + 9 >= GameManager.ScreenWorldSize.y / 2)
                    {
                        Destroy(bullet2);
                        delay2 = -1;
                        didCockSound2 = false;
                    }
                }
            }

            if (delay2 > finishTime && bKilled)
            {
                delay2 = -1;
                Finish();
            }
        }
    }

    /// <summary>
    /// The base hit, signal and bite versions only log an error; the real responses come from
    /// overrides.
    /// </summary>
    public virtual void HitTarget()
    {
        Debug.LogError("CloseEncounter.HitSignal() not being overritten");
    }

    public virtual void HitTarget(bool bP2)
    {
        Debug.LogError("CloseEncounter.HitTarget() not being overritten");
    }

    /// <summary>
    /// Clears the current combat before saving, so the saved game no longer points at this
    /// encounter.
    /// </summary>
    public virtual void Finish()
    {
        Debug.Log("FINISH CLOSE ENCOUNTER- SAVING");
        Stats.CurrentCombat = string.Empty;
        Stats.Save(true, true);
        GameManager.Transition(returnLevel);
    }

    public virtual void HitSignal(CloseEncounterHitBox.eHitArea hitArea)
    {
        Debug.LogError("CloseEncounter.HitSignal() not being overritten");
    }

    public virtual void HitSignal(CloseEncounterHitBox.eHitArea hitArea, bool bP2Shot)
    {
        Debug.LogError("CloseEncounter.HitSignal() not being overritten");
    }

    public virtual void Bit()
    {
        Debug.LogError("CloseEncounter.Bit() not being overritten");
    }

    /// <summary>
    /// The bar must reach exactly 1 to count as loaded; until then it grows by reloadSpeed per
    /// second, while CanShoot keeps any earlier value. For example, 0.5 per second refills from 0
    /// in about 2 s.
    /// </summary>
    public void UpdateReload()
    {
        if (reloading.Value == 1)
        {
            reloading.gameObject.SetActive(false);
            CanShoot = true;
        }
        else
        {
            reloading.gameObject.SetActive(true);
            reloading.Value += (reloadSpeed * Time.deltaTime);
        }

        if (reloading2)
        {
            if (reloading2.Value == 1)
            {
                reloading2.gameObject.SetActive(false);
                CanShoot2 = true;
            }
            else
            {
                reloading2.gameObject.SetActive(true);
                reloading2.Value += (reloadSpeed * Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// Friendly fire has no effect unless overridden.
    /// </summary>
    public virtual void ShotByFriend()
    {
    }
}
