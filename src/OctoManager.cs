/*
 * Runs an octopus boss fight as a state machine. An intro walks the player onto the bridge, raises
 * a sphere and drops the floor. Driving turns the safe haven and scrolls the road while road
 * tentacles attack on a timer. SlowDown comes after a half turn, and then Shooting, where the
 * player shoots tentacles and then the stunned head. Three head defeats end the game; otherwise
 * each defeat returns to Driving with rotateGoal moved 180° and one more shooting tentacle next
 * round. ChangeState is the only place that sets state and stateStartTime, and Update reads them
 * every frame.
 */
using UnityEngine;
using System.Collections.Generic;


public class OctoManager : MonoBehaviour {
    public enum eState {
        Intro,
        IntroPartTwo,
        StartDrive,
        Driving,
        SlowDown,
        Shooting
    }

    public OctoManager.eState state;

    public bool bEndStart;
    /// <summary>
    /// Counts rounds won against the head, which is the number of OctoHeadShotThreeTimes calls. It
    /// also adds extra shooting tentacles each round.
    /// </summary>
    public int hits;

    //positions
    public GameObject playerPos;
    public GameObject playerFootPos;

    //player
    public Player playerFoot;
    public PlayerCar playerCar;


    public PackedSprite octoSpriteIntro;
    public PackedSprite octoSprite;

    public GameObject rightSideWaterFX1;
    public GameObject rightSideWaterFX2;
    public GameObject leftSideWaterFX1;

    public GameObject stunFX;

    public AudioClip octoStartSound;

    //rotation
    public SafeHavenRotate shRotate;
    public ScrollingBackground road1;
    public ScrollingBackground road2;
    /// <summary>
    /// Gives the safe haven's y rotation at which driving stops. It is advanced 180° every time
    /// SlowDown begins.
    /// </summary>
    public float rotateGoal = 170f;

    /// <summary>
    /// Tentacle attacks only happen while the haven is more than this many degrees short of
    /// rotateGoal.
    /// </summary>
    public float stopAttackingDistance;

    public GameObject safeHaven;

    //tentacles for the road
    public TentacleRoad[] roadTentacles;

    //side tentacles
    public PackedSprite[] sideTentacles;

    public GameObject tentacleShootingPrefab;

    public List<TentacleShooting> shootingTents;
    public OctoHead octoHead;
    public TentacleBlocking leftBlockTent;
    public TentacleBlocking rightBlockTent;

    //times
    public float attackTime;
    /// <summary>
    /// Records when Thrust last ran, so attacks are spaced by attackTime.
    /// </summary>
    float lastAttackTime = 0;

    /// <summary>
    /// Sets the minimum distance between shooting tentacles, which SpawnShootingTentacles enforces.
    /// </summary>
    public float shootingTentDistance;

    /// <summary>
    /// Give the durations in seconds of the walk-in, the sphere rise, and the pause before driving.
    /// </summary>
    public float startDelay1;
    public float startDelay2;
    public float startDelay3;

    float stateStartTime;

    public float sphereSpeed;
    public GameObject sphere;

    public GameObject bridgeFloor;

    /// <summary>
    /// This runs before Start. The car's animation index is twice the chosen car type, and it stays
    /// paused until it is played again.
    /// </summary>
    public void Awake() {

        playerFoot = LevelManager.getInstance()._Player.GetComponent<Player>();
        playerCar = LevelManager.getInstance()._PlayerCar.GetComponent<PlayerCar>();
        playerCar.GetComponent<PackedSprite>().PlayAnim(((int)Stats.CarType * 2));
        playerCar.GetComponent<PackedSprite>().PauseAnim();
    }

	// Use this for initialization
	public void Start () {
        // Entering Intro first stamps stateStartTime, which all the intro timings below count
        // from. The player is placed at playerPos, pinned to z 0.1, then walks toward
        // playerFootPos while held.
        ChangeState(eState.Intro);
        playerFoot.MoveTarget = playerPos.transform.position;
        playerFoot.transform.position = playerPos.transform.position;
        playerFoot.transform.position = new Vector3(playerFoot.transform.position.x, playerFoot.transform.position.y, .1f);
        playerFoot.MoveTarget = playerFootPos.transform.position;
        playerFoot.gameObject.SetActive(true);
        playerFoot.Hold(true);
        playerCar.Hold(true);
    }
	
	// Update is called once per frame
	public void Update () {
	    switch(state){
            case eState.Intro:
                // The foot player's z is re-pinned to 0.1 every intro frame.
                playerFoot.transform.position = new Vector3(playerFoot.transform.position.x, playerFoot.transform.position.y, .1f);
                // For example, with startDelay1 2 and startDelay2 3, the player walks for 2 s and
                // the sphere rises for the next 3 s. At 5 s the floor is hidden and the player is
                // sent back toward playerPos.
                if (stateStartTime + startDelay1 > GameManager.GameTime) {
                    playerFoot.MoveTarget = playerFootPos.transform.position;
                } else if (stateStartTime + startDelay1 + startDelay2 > GameManager.GameTime) {
                    sphere.transform.Translate(Vector3.up * sphereSpeed * Time.deltaTime);
                } else {
                        bridgeFloor.SetActive(false);
                        playerFoot.MoveTarget = playerPos.transform.position;
                        ChangeState(eState.IntroPartTwo);
                }
                break;
            case eState.IntroPartTwo:
                playerFoot.transform.position = new Vector3(playerFoot.transform.position.x, playerFoot.transform.position.y, .1f);
                // Waits startDelay3 seconds, then starts the boss through LevelManager and begins
                // driving.
                if(stateStartTime + startDelay3 < GameManager.GameTime) {
                    LevelManager.getInstance().OctoBossStart();
                    ChangeState(eState.Driving);
                }
                break;
            // This state has no per-frame work.
            case eState.StartDrive:
                break;
            case eState.Driving:
                // Swaps the intro sprite for the main one once the haven has turned past 27°,
                // re-parenting the water effects to it. The activeSelf check makes this happen
                // once.
                if (octoSpriteIntro.gameObject.activeSelf) {
                    if (safeHaven.transform.rotation.eulerAngles.y > 27f) {
                        octoSpriteIntro.gameObject.SetActive(false);
                        octoSprite.gameObject.SetActive(true);
                        octoSprite.PlayAnim("Swim");
                        leftSideWaterFX1.transform.parent = octoSprite.transform;
                        rightSideWaterFX1.transform.parent = octoSprite.transform;
                    }
                }
                // DeltaAngle gives the signed shortest turn from the current angle to the goal, so
                // passing the goal (a negative value) also triggers. For example, 168° against a
                // goal of 170° gives 2, so SlowDown starts and the goal becomes 350°.
                if (Mathf.DeltaAngle(safeHaven.transform.rotation.eulerAngles.y, rotateGoal) < 5f) {
                        rotateGoal += 180f;
                        ChangeState(eState.SlowDown);
                }else if(Mathf.DeltaAngle(safeHaven.transform.rotation.eulerAngles.y, rotateGoal) > stopAttackingDistance && attackTime + lastAttackTime < GameManager.GameTime) {
                    lastAttackTime = GameManager.GameTime;
                    Thrust();
                }
                break;
            case eState.SlowDown:
                // This matches the 2 s CountDown tweens that ChangeState starts for SlowDown.
                if(stateStartTime + 2f < GameManager.GameTime) {
                    ChangeState(eState.Shooting);
                }
                break;
            case eState.Shooting:
                // The foot player is kept at the car's y plus 43, in front at z -10.
                playerFoot.transform.position = new Vector3(playerFoot.transform.position.x, playerCar.transform.position.y + 43f, -10f);
                // Once both blocking tentacles are inactive, the head becomes shootable and
                // stunned. Because the collider is enabled inside the branch, this runs only once
                // per Shooting round.
                if (!leftBlockTent.isActiveAndEnabled && !rightBlockTent.isActiveAndEnabled && !octoHead.GetComponent<BoxCollider>().enabled) {
                    octoHead.GetComponent<BoxCollider>().enabled = true;
                    octoSprite.PlayAnim("Stun");
                    stunFX.SetActive(true);
                }
                break;
        }
	}

    /// <summary>
    /// Each case sets state and stateStartTime before doing its entry actions. A value not listed
    /// leaves everything unchanged.
    /// </summary>
    public void ChangeState(eState newState) {
        switch (newState) {
            case eState.Intro:
                state = eState.Intro;
                stateStartTime = GameManager.GameTime;
                octoSpriteIntro.GetComponent<GrowShrinkSprite>().Grow(3f, 2.5f);
                foreach (PackedSprite pSprite in sideTentacles) {
                    pSprite.GetComponent<GrowShrinkSprite>().Grow(8f, 1.5f);
                }
                AudioManager.Instance.PlaySoundEffect(octoStartSound, startDelay2);
                break;
            case eState.IntroPartTwo:
                state = eState.IntroPartTwo;
                stateStartTime = GameManager.GameTime;
                break;
            case eState.StartDrive:
                state = eState.StartDrive;
                stateStartTime = GameManager.GameTime;
                break;
            // Starts the haven rotation and both roads, with their speed tweens ramping up over 2
            // s. It releases the car and its button collider, stops and hides the foot player, and
            // disables the second player's shootout collider in two-player games.
            case eState.Driving:
                state = eState.Driving;
                stateStartTime = GameManager.GameTime;
                LevelManager.getInstance().OctoBossDrivingInfo();
                octoSpriteIntro.PlayAnim("Swim");
                octoSprite.PlayAnim("Swim");
                rightSideWaterFX1.SetActive(false);
                rightSideWaterFX2.SetActive(false);
                stunFX.SetActive(false);
                shRotate.bMove = true;
                shRotate.GetComponent<TweenFloat>().CountUp(2f);
                road1.bAutoScroll = true;
                road1.GetComponent<TweenFloat>().CountUp(2f);
                road2.bAutoScroll = true;
                road2.GetComponent<TweenFloat>().CountUp(2f);
                playerCar.Hold(false);
                playerCar.GetComponentInChildren<UIButton>().GetComponent<BoxCollider>().enabled = true;
                playerFoot.GetComponent<Rigidbody>().velocity = Vector3.zero;
                playerFoot.gameObject.SetActive(false);

                if (LevelManager.getInstance().TwoPlayer())
                {
                    LevelManager.getInstance()._Player2Shootout.GetComponent<BoxCollider>().enabled = false;
                }

                break;
            // Ramps rotation and road speed down over 2 s, shrinks the side tentacles, holds the
            // car, sends it to playerPos, and disables its button.
            case eState.SlowDown:
                state = eState.SlowDown;
                stateStartTime = GameManager.GameTime;
                shRotate.GetComponent<TweenFloat>().CountDown(2f);
                road1.GetComponent<TweenFloat>().CountDown(2f);
                road2.GetComponent<TweenFloat>().CountDown(2f);
                foreach(PackedSprite pSprite in sideTentacles)
                {
                    pSprite.GetComponent<GrowShrinkSprite>().Shrink(2.5f, .5f);
                }
                playerCar.Hold(true);
                playerCar.MoveTarget = playerPos.transform.position;
                playerCar.GetComponentInChildren<UIButton>().GetComponent<BoxCollider>().enabled = false;
                break;
            // Stops rotation and scrolling, parks the car at this manager's position, and releases
            // the foot player for shooting.
            case eState.Shooting:
                state = eState.Shooting;
                stateStartTime = GameManager.GameTime;
                LevelManager.getInstance().OctoBossShootingInfo();
                octoSprite.RevertToStatic();
                rightSideWaterFX1.SetActive(true);
                rightSideWaterFX2.SetActive(true);
                shRotate.bMove = false;
                road1.bAutoScroll = false;
                road2.bAutoScroll = false;
                playerCar.MoveTarget = transform.position;
                playerCar.Hold(true);
                playerFoot.Hold(false);

                // In one-player games the foot player becomes the turret shooter at playerPos. In
                // two-player games the second player's shootout object takes that role.
                if (!LevelManager.getInstance().TwoPlayer())
                {
                    playerFoot.transform.position = playerPos.transform.position;
                    playerFoot.transform.position = new Vector3(playerFoot.transform.position.x, playerFoot.transform.position.y, -10f);
                    LevelManager.getInstance().PlayerInst = playerFoot;
                    playerFoot.controlMode = PlayerObject.ControlMode.Control_Turret;
                    playerFoot.gameObject.SetActive(true);
                    playerFoot.GetComponent<PackedSprite>().DoAnim("Up");

                }
                else
                {
                    LevelManager.getInstance().PlayerInst = LevelManager.getInstance()._Player2Shootout.GetComponent<PlayerObject>();
                    LevelManager.getInstance()._Player2Shootout.GetComponent<BoxCollider>().enabled = true;
                    LevelManager.getInstance()._Player2Shootout.GetComponent<PackedSprite>().DoAnim("Up");
                }

                // Resets the head's hit count and collider, and both blocking tentacles, for the
                // new round.
                octoHead.Init();
                leftBlockTent.Init();
                rightBlockTent.Init();

                // Spawns 3 tentacles in round one, 4 in round two and 5 in round three. Each one
                // is added before the next spawn, so later spawns keep their distance from it.
                for(int i = 0; i < (3 + hits); i++) {
                    shootingTents.Add(SpawnShootingTentacles().GetComponent<TentacleShooting>());
                }
                break;
        }
    }

    /// <summary>
    /// Only tentacles in state none are candidates. One of them is chosen uniformly at random, and
    /// nothing happens if all are busy.
    /// </summary>
    public void Thrust() {
        List<TentacleRoad> availableTents = new List<TentacleRoad>();
        foreach(TentacleRoad tent in roadTentacles) {
            if(tent.state == TentacleRoad.eState.none) {
                availableTents.Add(tent);
            }
        }

        if(availableTents.Count > 0) {
            availableTents[Random.Range(0, availableTents.Count)].Attack();
        }
    }

    /// <summary>
    /// The third call ends the game with LevelManager.GameOver(true) and skips the reset below.
    /// Earlier calls retract and forget all shooting tentacles, regrow the side tentacles and
    /// resume driving.
    /// </summary>
    public void OctoHeadShotThreeTimes() {
        hits++;
        if(hits == 3) {
            LevelManager.GameOver(true);
            return;
        }
        foreach (TentacleShooting tent in shootingTents) {
            tent.RetractFull();
        }
        shootingTents.Clear();

        foreach(PackedSprite pSprite in sideTentacles) {
            pSprite.GetComponent<GrowShrinkSprite>().Grow(8f, 1.5f);
        }
        ChangeState(eState.Driving);
    }

    /// <summary>
    /// Repeats random draws until a spot is at least 400 from x = 0 and at least
    /// shootingTentDistance from every existing shooting tentacle. The tentacle is then rotated
    /// about z to face the foot player.
    /// </summary>
    public GameObject SpawnShootingTentacles() {
        GameObject tent = (GameObject)Instantiate(tentacleShootingPrefab);
        tent.transform.parent = transform;

        Vector3 pos = Vector3.zero;
        bool testIt = true;
        while (testIt)
        {
            testIt = false;
            // The margin is 1.5 times the tentacle sprite's height scaled by this object's world y
            // scale, so spawns start beyond the edge.
            pos = ValidSpawnLocation(tent.GetComponent<PackedSprite>().height * GetComponent<Transform>().lossyScale.y * 1.5f);
            if (Mathf.Abs(pos.x) < 400f)
            {
                testIt = true;
            }

            foreach (TentacleShooting tentInList in shootingTents)
            {
                if (Vector3.Distance(pos, tentInList.transform.position) < shootingTentDistance)
                {
                    testIt = true;
                }
            }
        }

        tent.transform.position = pos;
        tent.transform.Rotate(Vector3.forward * Mathf.Rad2Deg * Mathf.Atan2(playerFoot.transform.position.y - pos.y, playerFoot.transform.position.x - pos.x));
        return (tent);
    }

    /// <summary>
    /// Picks an edge with odds proportional to its length. The draw spans ±(W+H), and values past
    /// ±W select a side. For example, W 1000 and H 600 give sides 1200 out of 3200, which is 37.5%,
    /// and the top otherwise. Side spawns sit distanceFromEdge outside the left or right bound at a
    /// random y. Top spawns sit distanceFromEdge above H at a random x across the level.
    /// </summary>
    public Vector3 ValidSpawnLocation(float distanceFromEdge)
    {
        float spawnx = 0f;
        float spawny = 0f;

        float spawnchance = Random.Range(-LevelManager.GetScreenWidth() - LevelManager.GetScreenHeight(), LevelManager.GetScreenWidth() + LevelManager.GetScreenHeight());
        if (spawnchance < -LevelManager.GetScreenWidth() || spawnchance > LevelManager.GetScreenWidth())
        {
            spawny = Random.Range(0f, LevelManager.GetScreenHeight());
            if (Random.Range(0f, 10f) > 5f)
            {
                spawnx = -LevelManager.GetScreenWidth() - distanceFromEdge;
            }
            else
            {
                spawnx = LevelManager.GetLevelWidthInPixels() - LevelManager.GetScreenWidth() + distanceFromEdge;
            }
        }
        else
        {
            spawnx = Random.Range(-LevelManager.GetScreenWidth(), LevelManager.GetLevelWidthInPixels() - LevelManager.GetScreenWidth());
            spawny = LevelManager.GetScreenHeight() + distanceFromEdge;
        }

        return new Vector3(spawnx, spawny, -15f);
    }
}
