/*
 * Shared state and tuning for the fishing minigame: the water bounds that Fish use for spawning
 * and movement, the lure, the hooked fish, and the reel bar UI. Hooked attaches a fish and sizes
 * the good area. TryReel then checks whether the moving bar is inside that area, pulling on
 * success and shrinking the area on a miss. ChangeState, Update and the action methods are virtual
 * and do nothing or return false here unless overridden.
 */
using UnityEngine;

public class FishingController : MonoBehaviour
{
    #region Public Members
    public enum eState
    {
        Neutral = 0,
        Charging,
        Casting,
        Dropping,
        Pulling,
        Catch,
        Message,
        DisplayCase,
        TimePass,
        NONE
    }

    public enum eFishState
    {
        Neutral = 0,
        Jumping,
        Dropping,
        Diving,
    }

    public eState state = eState.Neutral;

    public bool bDesert;

    public eFishState fishState = eFishState.Neutral;

    /// <summary>
    /// Incremented by Fish.Scare.
    /// </summary>
    public int scaredFish;

    public AudioClip hookSound;
    public AudioClip pullSound;
    public AudioClip splashSound;
    public AudioClip failSound;
    public AudioClip winSound;

    public PackedSprite playerSprite;

    public string playerName;

    public GameObject barUI;

    public GameObject goodArea;
    public float minGoodArea;
    public GameObject bar;
    public GameObject failBar;

    /// <summary>
    /// Missed reels since the last failure; four misses fail the catch and reset this count.
    /// </summary>
    public int misses;
    public float fuckUpAmount;
    protected float failFlashStart;

    public bool bFailed;

    public int newFish = -1;

    public TweenFloat tf;

    public TweenFloat tf2;

    public TweenFloat barTween;

    public GameObject lure;

    public GameObject splash;

    public GunLine gunLine;

    public float startCastAngle;

    public float angle;

    protected float castAngle;

    public float dropSpeed;

    public float raiseSpeed;

    public float raiseTime;

    public float pullStrength;

    public float jumpStrength;

    public float waterTop;

    public float waterBottom;

    public float waterLeft;

    /// <summary>
    /// Computed in Start from the screen size, so it is hidden in the inspector.
    /// </summary>
    [HideInInspector]
    public float waterRight;

    protected Vector3 startLurePos;

    protected Vector3 endLurePos;

    public Fish hookedFish;

    protected Vector3 ShootDirection;

    protected Vector2 AccumulatedPullBack;

    public float PullBackThreshold;

    public bool bPullBack;

    protected float failFlashTime = 0.1f;

    protected float inputBlockTime = 1.0f;
    protected float inputBlockStart = -1;

    protected TouchPhaseEnum phase;

    protected bool bTouchPressed;
    #endregion

    #region Public Methods
    public virtual void Awake()
    {
        if (Stats.CurrentDestination.background == eBackgroundType.Desert)
        {
            // Desert stages skip the splash effect in Splash.
            bDesert = true;
        }
    }

    public virtual void Start()
    {
        // Half the screen's world width minus a 30-unit margin, so a width of 1024 gives 482.
        waterRight = GameManager.ScreenWorldSize.x * 0.5f - 30;
    }

    public virtual bool ActionPressed()
    {
        return false;
    }

    public virtual bool ActionReleased()
    {
        return false;
    }

    public virtual void Update()
    {
    }

    public virtual void TryReel()
    {
        if (bFailed)
        {
            return;
        }
        // The bar counts as in the green when its local y lies within half the good area's world
        // height of the centre.
        if (bar.transform.localPosition.y < goodArea.transform.lossyScale.y / 2 && bar.transform.localPosition.y > -goodArea.transform.lossyScale.y / 2)
        {
            AudioManager.Instance.PlaySoundEffect(pullSound);
            ChangeState(eState.Pulling); // if the bar is in the green we change the state to pulling
        }
        else
        {
            AudioManager.Instance.PlaySoundEffect(failSound);
            // A miss shrinks the good area's height by the configured amount, never below
            // minGoodArea.
            goodArea.transform.localScale = new Vector3(goodArea.transform.localScale.x,
                                                        Mathf.Max(minGoodArea, goodArea.transform.localScale.y - fuckUpAmount),
                                                        goodArea.transform.localScale.z);
            failBar.SetActive(true);
            failFlashStart = GameManager.GameTime;
            ++misses;
            if (misses >= 4)
            {
                bFailed = true;
                if (FishInfo.GetFish(hookedFish.fishType).moveSpeed == 0)
                {
                    // A stationary fish never swims off-screen, so the lure, with the fish
                    // parented to it, is moved 999 units right; Fish.OnBecameInvisible can then
                    // call GoToMessage.
                    lure.transform.Translate(Vector3.right * 999);
                }
                misses = 0; // always reset misses
            }
        }
    }

    public virtual float PullStrength()
    {
        // There is no pull within 32 units of the left edge.
        if (lure.transform.position.x < waterLeft + 32)
        {
            return 0;
        }
        return pullStrength;
    }

    public virtual void GoToMessage()
    {
        ChangeState(eState.Message);
        lure.SetActive(false);
    }

    public virtual void ChangeState(eState s)
    {
        // here to be overwritten
    }

    public virtual bool Hooked(Fish f)
    {
        // Only the first fish is accepted; later calls return false, so CatchFish leaves other
        // fish unhooked.
        if (hookedFish == null)
        {
            AudioManager.Instance.PlaySoundEffect(hookSound);
            fishState = eFishState.Neutral;
            hookedFish = f;
            hookedFish.transform.parent = lure.transform;
            tf2.percent = 0;
            barUI.SetActive(true);
            // Good-area height grows with the fish's distance from the water's top-left corner.
            // With left -300, right 300 and bottom -200 the divisor is 800, so a fish 400 units
            // away gets 100 + 300 × 0.5 = 250.
            goodArea.transform.localScale = new Vector3(goodArea.transform.localScale.x, 100 + (300 * (Vector3.Distance(new Vector3(waterLeft, waterTop, 0), hookedFish.transform.position) / (waterRight - waterLeft - waterBottom))), goodArea.transform.localScale.z);
            bar.transform.localPosition = new Vector3(0, 0, bar.transform.localPosition.z);
            // The bar restarts at the centre and ping-pongs.
            barTween.percent = 0.5f;
            barTween.bPingPong = true;
            barTween.CountUpRelative(1);
            return true;
        }

        return false;
    }

    public virtual void Splash()
    {
        if( bDesert == true )
        {
            return;
        }
        splash.transform.position = new Vector3(lure.transform.position.x, waterTop + 6, -21);
        splash.GetComponent<PackedSprite>().PlayAnim("Splash");
        AudioManager.Instance.PlaySoundEffect(splashSound);
    }
    #endregion
}
