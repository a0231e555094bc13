/*
 * Provides the base for walking characters. FixedUpdate first steers toward MoveTarget by pushing
 * the Rigidbody, then picks an eight-way animation from the recorded heading. An avoid sphere
 * handed in through BaseHandleAvoid bends the path around an obstacle until the character is 1.5
 * radii from its centre. A distraction timer lets GetCurrentTarget return the second player's
 * position instead of the first, or hold still briefly.
 */
using UnityEngine;

public class MovingCollidableObject : CollidableObject
{
    /// <summary>
    /// Each direction covers a 45° sector of the heading computed in UpdateFacing.
    /// </summary>
    public enum FacingDirection
    {
        DIR_Up = 0,
        DIR_UpRight,
        DIR_Right,
        DIR_DownRight,
        DIR_Down,
        DIR_DownLeft,
        DIR_Left,
        DIR_UpLeft,
    }

    private PackedSprite _sprite;
    /// <summary>
    /// Looks up the PackedSprite on first use and caches it for later frames.
    /// </summary>
    public PackedSprite sprite
    {
        get
        {
            if (_sprite == null)
                _sprite = GetComponent<PackedSprite>();
            return _sprite;
        }
    }

    /// <summary>
    /// Scales the per-frame walk step into the force applied in UpdateBasePosition.
    /// </summary>
    private float PhysicsSpeed = 2300f;

    public float WalkSpeed;
    public float MaxTurnSpeed;

    /// <summary>
    /// A zero vector here counts as "no target set", and Start replaces it.
    /// </summary>
    public Vector3 MoveTarget = new Vector3(0f, 0f, 0f);

    protected bool bFacingRight;

    /// <summary>
    /// Is reset to 0 each physics step and stays 0 when no move happens. UpdateBaseAnimation reads
    /// it to decide whether to pause the walk cycle.
    /// </summary>
    protected float LastFrameMovementSqMagnitude = 0f;
    public Vector3 LastFrameMovement = new Vector3(0f, 0f, 0f);

    public float LastFrameAngle = 0f;

    public FacingDirection CurrentDirection;
    int collisionDirection;

    //AvoidSphere
    public float avoidStrength;
    /// <summary>
    /// Is set by BaseHandleAvoid and cleared once the next position is more than 1.5 radii away.
    /// </summary>
    protected SphereCollider avoidSphere = null;

    //distraction
    float distractChance = .1f;
    /// <summary>
    /// These start at -999 so both timers read as expired until Distract is called.
    /// </summary>
    float distractStart = -999f;
    float distractDelayStart = -999f;
    float distractTime = 5f;
    float distractDelayMove = .2f;

    public virtual void Start()
    {
        // A target that really lies at the origin is also treated as unset and replaced.
        if (MoveTarget == new Vector3(0f, 0f, 0f))
        {
            MoveTarget = LevelManager.GetLocalOffset();
        }

        bFacingRight = true;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
    }

    public virtual void OnTriggerStay(Collider other)
    {
    }

    /// <summary>
    /// Gives a step of length WalkSpeed·deltaTime in the x/y plane toward moveTarget. If the target
    /// is the current position, Normalize leaves a zero vector and the step is zero.
    /// </summary>
    public Vector3 GetWalkDistanceForDelta(Vector3 moveTarget)
    {
        Vector3 walkDistance = moveTarget - GetLocalPosition();
        walkDistance.z = 0f;
        walkDistance.Normalize();
        walkDistance = walkDistance * Time.deltaTime * WalkSpeed;

        return walkDistance;
    }

    //catches incoming spherecolliders with the avoid flag
    public void BaseHandleAvoid(SphereCollider sc)
    {
        avoidSphere = sc;
    }

    /// <summary>
    /// Does not move the transform itself. It clears the velocity, computes one frame's walk step,
    /// optionally bends it around the avoid sphere, and pushes the Rigidbody with a force along it.
    /// </summary>
    public virtual void UpdateBasePosition()
    {
        LastFrameMovementSqMagnitude = 0f;

        Vector3 walkDistance = MoveTarget - GetLocalPosition();
        walkDistance.z = 0f;

        // Velocity is cleared each step so the force below acts from rest and does not build up
        // over frames.
        if (!GetComponent<Rigidbody>().isKinematic)
            GetComponent<Rigidbody>().velocity = Vector3.zero;

        // Once the remaining distance is within one frame's step, nothing is applied. The
        // character stops, and the zero LastFrameMovementSqMagnitude pauses its animation.
        if (walkDistance.magnitude > WalkSpeed * Time.deltaTime)
        {
            walkDistance = GetWalkDistanceForDelta(MoveTarget);
            Vector3 ThisPosition = GetLocalPosition();

            Vector3 NewPos = new Vector3(ThisPosition.x + walkDistance.x, ThisPosition.y + walkDistance.y, 0f);
            // Uses world-space coordinates for the avoid-sphere distance tests, while NewPos stays
            // in local coordinates.
            Vector3 ModifiedPos = new Vector3(transform.position.x + walkDistance.x, transform.position.y + walkDistance.y, 0f);

            //is there an avoid sphere close enough to react to?
            if (avoidSphere)
            {
                //the position is supposed to be farther than the avoid-sphere's position
                if (Vector2.Distance(ModifiedPos, avoidSphere.transform.position) > avoidSphere.radius * 1.5f)
                    avoidSphere = null;
                else if (Vector2.Distance(ModifiedPos, avoidSphere.transform.position) < Vector2.Distance(ModifiedPos, transform.position + (MoveTarget - transform.localPosition)))
                {
                    // This is reached only when the sphere is within 1.5 radii of the next
                    // position and nearer to it than the target. The vector points from the
                    // sphere's centre toward the next position.
                    Vector3 dirToAvoidedPoint = ModifiedPos - avoidSphere.transform.position;
                    // The push falls linearly from 5 at the sphere's centre to 0 at its radius and
                    // beyond. For example, half a radius away gives 2.5.
                    float strength = 5f * Mathf.Max(0f, 1f - Vector2.Distance(transform.position, avoidSphere.transform.position) / avoidSphere.radius);
                    dirToAvoidedPoint = dirToAvoidedPoint.normalized * avoidStrength * strength * WalkSpeed * Time.deltaTime;

                    // This is the direction the character would take if aiming at the next point
                    // pushed away from the sphere.
                    Vector3 tempWalkDistance = GetWalkDistanceForDelta(NewPos + dirToAvoidedPoint);

                    // Headings use atan2(y, -x), so 0° means moving toward -x, 90° means +y, and
                    // 180° means +x.
                    float lastHeading = Mathf.Atan2(walkDistance.y, -walkDistance.x) * Mathf.Rad2Deg;
                    float avoidHeading = Mathf.Atan2(tempWalkDistance.y, -tempWalkDistance.x) * Mathf.Rad2Deg;

                    // Splits the difference between the straight and the avoiding heading, along
                    // the shorter arc.
                    float interpHeading = Mathf.LerpAngle(lastHeading, avoidHeading, .5f);

                    Debug.DrawLine(transform.position, new Vector3(transform.position.x + walkDistance.x * 30f, transform.position.y + walkDistance.y * 30f, 0f), Color.red);
                    Debug.DrawLine(transform.position, new Vector3(transform.position.x + tempWalkDistance.x * 30f, transform.position.y + tempWalkDistance.y * 30f, 0f), Color.red);

                    // Rebuilds the step from the blended heading by aiming at a point one unit
                    // from transform.localPosition in that direction.
                    walkDistance = GetWalkDistanceForDelta(transform.localPosition + new Vector3(-Mathf.Cos(interpHeading * Mathf.Deg2Rad), Mathf.Sin(interpHeading * Mathf.Deg2Rad), 0f));

                    NewPos = new Vector3(ThisPosition.x + walkDistance.x, ThisPosition.y + walkDistance.y, 0f);
                }
            }
            Debug.DrawLine(transform.position, new Vector3(transform.position.x + walkDistance.x * 50f, transform.position.y + walkDistance.y * 50f, 0f), Color.grey);

            float heading = Mathf.Atan2(walkDistance.y, -walkDistance.x) * Mathf.Rad2Deg;

            // Limits turning to MaxTurnSpeed degrees per second. For example, 360 with deltaTime
            // 0.02 allows 7.2° per step. The limited heading feeds only LastFrameAngle and facing,
            // while the force below still follows walkDistance.
            heading = Mathf.MoveTowardsAngle(LastFrameAngle, heading, MaxTurnSpeed * Time.deltaTime);
            if (MaxTurnSpeed == 0f)
            {
                Debug.LogError("MaxTurnSpeed should not be 0 on" + name + "!");
            }

            // These loops wrap the heading into 0 to 360 so UpdateFacing's sector tests apply.
            for (; heading > 360f; heading -= 360f) {}
            for (; heading < 0f; heading += 360f) {}

            // Records the intended step, not the distance the Rigidbody actually travels.
            LastFrameMovement = (NewPos - ThisPosition);
            LastFrameAngle = heading;

            LastFrameMovementSqMagnitude = (NewPos - ThisPosition).sqrMagnitude;

            // Only z changes here: the current position gets the depth that ComputeZDepthFromY
            // derives from y. The x/y movement comes from the force on the next line.
            SetLocalPosition(new Vector3(ThisPosition.x, ThisPosition.y, ComputeZDepthFromY(ThisPosition.y)));
            // For example, a step of 0.05 units gives a force of 0.05 × 2300 = 115 along the walk
            // direction.
            GetComponent<Rigidbody>().AddForce(new Vector3(walkDistance.x, walkDistance.y, 0f) * PhysicsSpeed);

        }
    }

    public virtual void UpdateBaseAnimation()
    {
        // The threshold grows with deltaTime. At 0.02 it is 0.008, so steps shorter than about
        // 0.089 units count as standing still and pause the sprite.
        if (LastFrameMovementSqMagnitude > Time.deltaTime * .4f)
        {
            UpdateFacing(LastFrameAngle);

            if (!sprite.IsAnimating())
            {
                sprite.UnpauseAnim();
            }
        }
        else
        {
            sprite.PauseAnim();
        }
    }

    /// <summary>
    /// Converts a direction vector into the same atan2(y, -x) heading that UpdateBasePosition uses.
    /// </summary>
    public virtual void UpdateFacing(Vector3 Dir)
    {
        UpdateFacing(Mathf.Atan2(Dir.y, -Dir.x) * Mathf.Rad2Deg);
    }

    /// <summary>
    /// A heading of 90° (moving +y) becomes 0 after the shift and picks "Up". A heading of 180°
    /// (moving +x) becomes 90 and picks "Right".
    /// </summary>
    public virtual void UpdateFacing(float Dir)
    {
        //adjust for direction default being down
        Dir -= 90f;

        for (; Dir > 360f; Dir -= 360f) { }
        for (; Dir < 0f; Dir += 360f) { }

        // This local shadows the field and is used only within this call. Exactly 180 (moving
        // down) counts as facing right.
        bool bFacingRight = Dir <= 180f;

        if (bFacingRight)
        {
            if (Dir <= 22.5f)
            {
                sprite.DoAnim("Up");
                CurrentDirection = FacingDirection.DIR_Up;
            }
            else if (Dir <= 67.5f)
            {
                sprite.DoAnim("UpRight");
                CurrentDirection = FacingDirection.DIR_UpRight;

            }
            else if (Dir <= 112.5f)
            {
                sprite.DoAnim("Right");
                CurrentDirection = FacingDirection.DIR_Right;
            }
            else if (Dir <= 157.5f)
            {
                sprite.DoAnim("DownRight");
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
            // Left-facing sectors reuse the right-facing animation names, and the 180° Y rotation
            // below mirrors them. For example, Dir 270 plays "Right" shown mirrored, with
            // CurrentDirection set to DIR_Left.
            if (Dir >= 337.5f)
            {
                sprite.DoAnim("Up");
                CurrentDirection = FacingDirection.DIR_Up;
            }
            else if (Dir >= 292.5f)
            {
                sprite.DoAnim("UpRight");
                CurrentDirection = FacingDirection.DIR_UpLeft;
            }
            else if (Dir >= 247.5f)
            {
                sprite.DoAnim("Right");
                CurrentDirection = FacingDirection.DIR_Left;
            }
            else if (Dir >= 202.5f)
            {
                sprite.DoAnim("DownRight");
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
            transform.eulerAngles = new Vector3(0f, 0f, 0f);
        }
        else
        {
            transform.eulerAngles = new Vector3(0f, 180f, 0f);
        }
    }
    
    public virtual void Update()
    {
    }

    /// <summary>
    /// Position is updated before animation so the animation reads this step's movement and
    /// heading.
    /// </summary>
    public virtual void FixedUpdate()
    {
        UpdateBasePosition();
        UpdateBaseAnimation();
    }

    public bool Distracted
    {
        // Stays true for distractTime (5 s) after the last successful Distract roll.
        get { return distractStart + distractTime > GameManager.GameTime; }
    }

    //distract can be called multiple times per frame, but this will be smoothed with distract_delay
    public virtual void Distract()
    {
        // Each call has a 10% chance to start a full distraction. Otherwise it restarts the short
        // delay, so repeated calls keep the character paused for 0.2 s after the latest call.
        if (Random.value < distractChance)
        {
            distractStart = GameManager.GameTime;
        }
        else
        {
            distractDelayStart = GameManager.GameTime;
        }
    }

    public virtual Vector3 GetCurrentTarget()
    {
        // While the delay is running, returning the current position makes the character stand
        // still.
        if (distractDelayStart + distractDelayMove > GameManager.GameTime)
            return transform.localPosition;

        // The second player is chased only while the distraction lasts and the corgi on
        // _Player2Corgi is not dead. Otherwise the first player is the target.
        if (distractStart + distractTime > GameManager.GameTime && !LevelManager.getInstance()._Player2Corgi.GetComponent<PlayerTwoCorgi>().bIsDead)
        {
            return LevelManager.GetPlayer2Position();
        }
        else
        {
            return LevelManager.GetPlayerPosition();
        }
    }

}
