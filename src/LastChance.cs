/*
 * Runs a scripted escape scene. The player taps to crawl upward, a half zombie follows, and
 * clements walks up, shoots it and ends the level as a win. MoveUp counts taps, and every third
 * tap advances a crawl-frame cycle. The third frame of that cycle moves the player up by
 * moveDistance and, the first time, wakes the leg zombies and switches the music. Update scrolls
 * the scene as the player climbs and reacts to height thresholds measured against the half zombie
 * and fixed y values. The last threshold sends clements to y 1600, and his arrival starts the
 * Crouch coroutine.
 */
using UnityEngine;

public class LastChance : MonoBehaviour 
{
	public GameObject player;
	public PackedSprite playerSprite;
	public ShakePos shake;
	public ShakePos shakeP2;
	public float moveDistance;
	public float cameraSpeed;
	public PackedSprite carSprite;

    public TutorialDude clements;

    public GameObject[] lost;
    public GameObject[] legZombs;

    public HalfZombie halfZombie;

    public GameObject iveGotText;

    /// <summary>
    /// True from a tap until the stick's y drops to zero or below, so holding the stick up counts
    /// as one tap.
    /// </summary>
    private bool wasPressed = false;
    private int taps = 0;

    private bool bTriggeredLegZombs = false;
    private bool bTriggeredHalfGrabby = false;
    private bool bTriggeredHalfMove = false;
    private bool bTriggeredClementsShoot = false;
    private bool bTriggeredClementsWalk = false;
    private bool bTriggeredClementsCrouch = false;

    /// <summary>
    /// Crawl frame state: -1 before the first cycle, then 1, 2, 3 in a repeating loop.
    /// </summary>
    private int frame = -1;

    public void Awake()
    {
        // Set in Awake, before Start calls SetGoal on clements.
        clements.bLastChance = true;
    }

    public void OnEnable()
    {
        playerSprite.DoAnim((int)Stats.SkinType);
    }

    public void Start()
    {
        playerSprite.DoAnim((int)Stats.SkinType);

        clements.SetGoal(clements.transform.position);
        
        Debug.Log("friends lost: " + GameManager.friendsLostInFinale);

        // lost[i] is shown when more than i friends were lost in the finale. For example, 2 lost
        // shows lost[0] and lost[1]. At least four entries are required.
        lost[0].SetActive(GameManager.friendsLostInFinale > 0);
        lost[1].SetActive(GameManager.friendsLostInFinale > 1);
        lost[2].SetActive(GameManager.friendsLostInFinale > 2);
        lost[3].SetActive(GameManager.friendsLostInFinale > 3);
    }

    public void SetMoveGoal()
    {
        // In mouse-only mode, taps come through this method, and Update skips the controller
        // check.
        if (Stats.MouseOnly)
            MoveUp();
    }

    public void Update()
    {
        carSprite.DoAnim((int)Stats.CarType);

        if (!Stats.MouseOnly)
        {
            Vector2 move = ControllerProfiles.getInstance().GetMoveVector(0);

            // An upward stick push counts once it passes a magnitude of 0.5 (0.25 squared), and
            // only after the previous push was released. Any button on controller 0 also counts as
            // a tap.
            if ((!wasPressed && move.sqrMagnitude > 0.25f && move.y > 0.0f) || ControllerProfiles.getInstance().GetAnyButtonDown(0))
            {
                MoveUp();
            }

            if (move.y <= 0.0f)
                wasPressed = false;
        }

        if (ControllerProfiles.getInstance().GetAnyButtonDown(1))
        {
            // Player two's buttons only shake the shakeP2 target and do not move anything.
            shakeP2.Do(3.0f, 0.3f);
        }

        if (player.transform.position.y > 54f)
        {
            // The scroll speed grows with the player's height. At y 200 with a cameraSpeed of 0.5,
            // the object moves down 100 units per second.
            transform.Translate(Vector3.down * cameraSpeed * player.transform.position.y * Time.deltaTime);
        }

        // Until the player is 100 units above the half zombie, it is reset every frame to a paused
        // body on frame 1 of "UpRight", facing up-left and aimed at the player. Once that gap is
        // passed, it is revived and mirrored, and the flag stops the reset.
        if (!bTriggeredHalfGrabby && player.transform.position.y - 100 > halfZombie.transform.position.y)
        {
            bTriggeredHalfGrabby = true;
            halfZombie.bIsDead = false;
            halfZombie.transform.localScale = new Vector3(-halfZombie.transform.localScale.x, halfZombie.transform.localScale.y, halfZombie.transform.localScale.z);
        }
        else if (!bTriggeredHalfGrabby)
        {
            halfZombie.DeathPosition = halfZombie.transform.localPosition;
            halfZombie.bIsDead = true;
            halfZombie.GetComponent<PackedSprite>().DoAnim("UpRight");
            halfZombie.GetComponent<PackedSprite>().SetCurFrame(1);
            halfZombie.GetComponent<PackedSprite>().PauseAnim();
            halfZombie.CurrentDirection = MovingCollidableObject.FacingDirection.DIR_UpLeft;
            halfZombie.forcedMoveTarget = player.transform;
        }

        // Once the gap reaches 300 units, the speed formula below starts to apply.
        if (!bTriggeredHalfMove && player.transform.position.y - 300f > halfZombie.transform.position.y)
        {
            bTriggeredHalfMove = true;
        }

        if (bTriggeredHalfMove && !bTriggeredClementsShoot)
        {
            // Speed is 80 times the gap divided by 500, clamped to between 0.5 and 1. A gap of 300
            // gives 48, a gap of 500 or more gives 80, and anything under 250 gives 40.
            halfZombie.WalkSpeed = 80 * Mathf.Clamp(((player.transform.position.y - halfZombie.transform.position.y)/ 500f), 0.5f, 1f);
        }

        // Uses local y, unlike the world-space checks above. Crossing 1500 stops further crawl
        // frames in MoveUp and sends clements to y 1600 at his current x.
        if (!bTriggeredClementsWalk && player.transform.localPosition.y > 1500f)
        {
            bTriggeredClementsWalk = true;
            halfZombie.WalkSpeed *= 0.75f;
            clements.SetGoal(new Vector3(clements.transform.position.x, 1600f, clements.transform.position.z));
        }

        // clements reports bInPosition when he reaches that goal. The shot is fired once, and the
        // ending sequence begins.
        if (bTriggeredClementsWalk && !bTriggeredClementsShoot && clements.bInPosition)
        {
            bTriggeredClementsShoot = true;
            clements.FireAtHalfZombie(halfZombie.gameObject);

            StartCoroutine(Crouch());
        }

        // Re-applies and pauses the crouch pose every frame while the flag is set, so the sprite
        // stays on that pose.
        if (bTriggeredClementsCrouch)
        {
            clements.GetComponent<PackedSprite>().DoAnim("Crouch");
            clements.GetComponent<PackedSprite>().PauseAnim();
        }
    }

    /// <summary>
    /// Timed ending that runs about 7.7 seconds in total (1 + 1 + 0.5 + 3 + 0.2 + 2). It resets the
    /// player's frame, holds clements crouched while the text shows for 3 seconds, lays him down,
    /// and then reports a win to LevelManager.GameOver.
    /// </summary>
    public System.Collections.IEnumerator Crouch()
    {
        yield return new WaitForSeconds(1f);
        playerSprite.SetCurFrame(0);
        yield return new WaitForSeconds(1f);
        bTriggeredClementsCrouch = true;
        clements.dontUpdateAnim = true;
        clements.GetComponent<PackedSprite>().DoAnim("Crouch");
        clements.GetComponent<PackedSprite>().PauseAnim();
        yield return new WaitForSeconds(0.5f);
        iveGotText.SetActive(true);

        yield return new WaitForSeconds(3f);
        iveGotText.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        bTriggeredClementsCrouch = false;
        clements.GetComponent<PackedSprite>().DoAnim("Down");
        clements.GetComponent<PackedSprite>().PauseAnim();
        yield return new WaitForSeconds(2f);
        LevelManager.GameOver(true);
    }

    public void MoveUp()
    {
        // Taps do nothing once clements has fired.
        if (bTriggeredClementsShoot)
            return;

        wasPressed = true;
        taps++;

        // Every third tap advances the frame. The first cycle starts at -1 and only sets frame to
        // 1, so the first move happens on tap 9 and every 9 taps after that (tap 18, 27 and so
        // on). Frames stop advancing once clements starts walking.
        if (taps == 3 && !bTriggeredClementsWalk)
        {
            taps = 0;
            if (frame == -1)
            {
                frame = 1;
            }
            else if (frame == 1)
            {
                playerSprite.SetCurFrame(2);
                frame = 2;
            }
            else if (frame == 2)
            {
                playerSprite.SetCurFrame(3);
                frame = 3;

                player.transform.Translate(Vector3.up * moveDistance);

                if (!bTriggeredLegZombs)
                {
                    bTriggeredLegZombs = true;

                    foreach (GameObject c in legZombs)
                        c.SetActive(true);

                    AudioManager.Instance.PlayMusicImmediate(LevelManager.getInstance().lastChanceMoveMusic, 0);
                }
            }
            else if (frame == 3)
            {
                playerSprite.SetCurFrame(1);
                frame = 1;
            }
        }

        // Every tap shakes the player, including taps that do not advance a frame.
        shake.Do(0.5f, 0.3f);
    }
}
