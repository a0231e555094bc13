/*
 * A fish in the fishing minigame that wanders between two random x goals inside its
 * FishingController's water bounds and reacts to the lure through eState. FishVision and CatchFish
 * triggers move it into Curious, Neutral or Hooked, and Scare and Caught are public entry points.
 * A TweenFloat drives its motion: it eases swim speed at turns, blends the fish toward the lure
 * while curious, and times the side-to-side struggle while hooked, which also varies PullStrength.
 * Facing is stored as the sign of the x scale.
 */
using UnityEngine;

public class Fish : MonoBehaviour
{
    #region Public Members
    public enum eState
    {
        Neutral = 0,
        Hooked,
        Scared,
        Curious,
        Caught
    }

    public enum eGarbage
    {
        None = 0,
        Boot,
        Scrap1,
        Scrap2,
        Tire,
        Head,
        Muffler,
        Torso
    }

    public eState state = eState.Neutral;

    public eFishType fishType = eFishType.Bass;

    public eGarbage garbageType = eGarbage.None;

    [HideInInspector]
    public float moveSpeed;
    public float pullStrength;
    public float pullStrengthMod;

    public float leftGoal;

    public float rightGoal;

    public float turnBuffer;

    public bool bMoveLeft;

    public bool bTurning;

    public bool bFlipPull;

    public Vector3 startLookPos;

    public PackedSprite sprite;
    public PackedSprite fishSprite;

    public TweenFloat tf;

    public FishingController fc;
    #endregion

    #region Private Members
    private GameObject lure;

    /// <summary>
    /// Half the sprite's world width, used to offset the fish from the lure.
    /// </summary>
    private float width;
    #endregion

    #region Public Methods
    public void Init(eFishType inType)
    {
        sprite = GetComponent<PackedSprite>();
        width = (sprite.width * transform.lossyScale.x) / 2;

        moveSpeed = FishInfo.GetFish(inType).moveSpeed * Random.Range(0.5f, 1.5f);

        bool bOK = false;

        // Retries until the spot is at least 75 units from every other Fish under the controller.
        // There is no attempt limit, so the water must have room.
        while (!bOK)
        {
            // With waterLeft 0 and waterRight 500, leftGoal falls in 30..300, and for leftGoal
            // 100, rightGoal falls in 300..470.
            leftGoal = Random.Range(fc.waterLeft + 30, fc.waterLeft + (fc.waterRight - fc.waterLeft) * 0.6f);
            rightGoal = Random.Range(leftGoal + (fc.waterRight - fc.waterLeft) * 0.4f, fc.waterRight - 30);

            if (FishInfo.GetFish(inType).bBottomFeeder == true)
            {
                // Bottom feeders sit 14 units below waterBottom; other fish spawn at least 30
                // units inside the top and bottom.
                transform.position = new Vector3(Random.Range(leftGoal, rightGoal), fc.waterBottom - 14, transform.position.z);
            }
            else
            {
                transform.position = new Vector3(Random.Range(leftGoal, rightGoal), Random.Range(fc.waterBottom + 30, fc.waterTop - 30), transform.position.z);
            }

            bOK = true;

            foreach (Fish child in fc.GetComponentsInChildren<Fish>())
            {
                if (child != this && Vector3.Distance(child.transform.position, transform.position) < 75)
                {
                    bOK = false;
                }
            }
        }

        bMoveLeft = Random.value > 0.5f;

        ChangeDirection();

        fishSprite.PlayAnim(0);

        this.fishType = inType;

        // The sprite frame index equals the eFishType value, so the enum order must match the
        // sprite sheet.
        fishSprite.SetCurFrame((int) fishType);

        // Species with zero speed can't be scared and get a centred, doubled catch collider.
        if (FishInfo.GetFish(inType).moveSpeed == 0)
        {
            GetComponentInChildren<ScareFish>().enabled = false;

            BoxCollider boxCollider = GetComponentInChildren<CatchFish>().GetComponent<BoxCollider>();
            boxCollider.center = Vector3.zero;
            boxCollider.size *= 2;
        }
    }

    public void SetGarbage(eGarbage g)

    {
        garbageType = g;

        // Each garbage kind selects a fixed sprite frame; None leaves the frame unchanged.
        switch (g)
        {
            case eGarbage.Boot:
                fishSprite.SetCurFrame(21);
                break;
            case eGarbage.Scrap1:
                fishSprite.SetCurFrame(22);
                break;
            case eGarbage.Scrap2:
                fishSprite.SetCurFrame(23);
                break;
            case eGarbage.Tire:
                fishSprite.SetCurFrame(24);
                break;
            case eGarbage.Head:
                fishSprite.SetCurFrame(25);
                break;
            case eGarbage.Muffler:
                fishSprite.SetCurFrame(26);
                break;
            case eGarbage.Torso:
                fishSprite.SetCurFrame(27);
                break;
        }
    }

    void Update()
    {
        if (state == eState.Caught)
        {
            GetComponent<MeshRenderer>().enabled = false;
        }

        if (state == eState.Scared)
        {
            transform.Translate(Vector3.right * moveSpeed * 10 * Time.deltaTime);
        }
        else if (state == eState.Neutral)
        {
            // tf.percent scales the speed, so the fish slows to a stop while turning.
            transform.Translate((bMoveLeft == true ? Vector3.left : Vector3.right) * moveSpeed * tf.percent * Time.deltaTime);
            if (!bTurning)
            {
                // Turning starts turnBuffer units before the goal: tf counts down over 2 s, then
                // at 0 the fish flips and tf counts back up over 2 s.
                if ((bMoveLeft == true && transform.position.x < leftGoal + turnBuffer) ||
                    (bMoveLeft == false && transform.position.x > rightGoal - turnBuffer))
                {
                    tf.CountDown(2.0f);
                    bTurning = true;
                }
            }
            else if (tf.percent == 0)
            {
                bMoveLeft = !bMoveLeft;
                ChangeDirection();
                tf.CountUp(2.0f);
                bTurning = false;
            }
        }
        else if (state == eState.Curious)
        {
            // Moves from where the fish first saw the lure toward the lure's x and y as tf rises,
            // but never higher than 30 units below waterTop.
            transform.position = Vector3.Lerp(startLookPos, new Vector3(lure.transform.position.x, lure.transform.position.y, startLookPos.z), tf.percent);
            if (transform.position.y > fc.waterTop - 30)
            {
                transform.position = new Vector3(transform.position.x, fc.waterTop - 30, transform.position.z);
            }
        }
        else if (state == eState.Hooked)
        {
            if (fc.bFailed)
            {
                // After a failed reel the fish stays on the lure's left, facing right.
                bMoveLeft = false;
                ChangeDirection();
                transform.position = new Vector3(lure.transform.position.x - width, lure.transform.position.y - 12, transform.position.z);
            }
            else if (tf.percent == 1 && bFlipPull)
            {
                // Each time tf reaches an end, the fish jumps to the other side of the lure and
                // restarts tf over a random 0.1–1 s, so a hooked fish flips back and forth.
                bFlipPull = false;
                tf.CountDown(Random.Range(0.1f, 1.0f));
                bMoveLeft = true;
                ChangeDirection();
                transform.position = new Vector3(lure.transform.position.x + width, lure.transform.position.y - 12, transform.position.z);
            }
            else if (tf.percent == 0 && !bFlipPull)
            {
                bFlipPull = true;
                tf.CountUp(Random.Range(0.1f, 1.0f));
                bMoveLeft = false;
                ChangeDirection();
                transform.position = new Vector3(lure.transform.position.x - width, lure.transform.position.y - 12, transform.position.z);
            }
        }
    }

    public void LateUpdate()
    {
        if (state == eState.Hooked)
        {
            // Passes one minus the share of the sprite above waterTop. With y 100, height 40 and
            // waterTop 110, the top edge is at 120, giving 1 - 10/40 = 0.75.
            sprite.TruncateTop(1 - (((transform.position.y + sprite.height / 2) - fc.waterTop) / sprite.height));
        }
    }

    public void OnBecameInvisible()
    {
        // Once the controller has failed, the fish going off-screen sends the controller to its
        // message state.
        if (fc.bFailed)
        {
            fc.GoToMessage();
        }
    }

    public float PullStrength()
    {
        // Base pull plus the species pull weighted by tf: base 10, species 75 and tf 0.4 give 40.
        return pullStrength + tf.percent * FishInfo.GetFish(fishType).pullStrength;
    }

    public void Hook(GameObject l)
    {
        state = eState.Hooked;
        lure = l;
        // The controller is taken from the lure, replacing any previous fc.
        fc = l.GetComponent<Lure>().fc;
        bMoveLeft = false;
        ChangeDirection();
        bFlipPull = false;
        transform.position = new Vector3(lure.transform.position.x - width, lure.transform.position.y - 12, transform.position.z);
        // tf counts down and bFlipPull is false, so the Hooked branch next acts when tf reaches 0.
        tf.CountDown(Random.Range(0.1f, 1.0f));
    }

    public void Scare()
    {
        // Adds to the controller's scaredFish total; scared fish then swim right at ten times
        // their speed.
        fc.scaredFish++;
        state = eState.Scared;
        bMoveLeft = false;
        ChangeDirection();
    }

    public void Caught()
    {
        state = eState.Caught;
        // Clears the left flip and rotates 90 degrees so the fish hangs below the lure.
        transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        transform.eulerAngles = Vector3.forward * 90;
        transform.position = new Vector3(lure.transform.position.x - 3, lure.transform.position.y - 12 - width, transform.position.z);
    }

    public void SeeHook(GameObject l)
    {
        state = eState.Curious;
        lure = l;
        tf.CountUp(Random.Range(0.5f, 2.0f));
        startLookPos = transform.position;
    }

    public void UnSeeHook()
    {
        state = eState.Neutral;
    }
    #endregion

    #region Private Methods
    private void ChangeDirection()
    {
        if (bMoveLeft)
        {
            // A negative x scale mirrors the sprite to face left.
            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
        else
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
    }
    #endregion
}
