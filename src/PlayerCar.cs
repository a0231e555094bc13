/*
 * Drives the car variant of the player. Update runs the inherited update, then nudges MoveTarget.y
 * from the stick and clamps it through SetMoveGoal to the normal or boss lane bounds. The
 * horizontal target and jump flag come only from SetMoveGoalWithHorizontal. UpdateBasePosition
 * ends the jump once x is within 10 units of the target. Road zombies die on contact.
 */
using UnityEngine;

public class PlayerCar : PlayerObject
{
    public UIButton moveButton;

    public int yTop;
    public int yBottom;

    public int EndBossyTop;
    public int EndBossyBottom;

    void OnDestroy()
    {
        moveButton = null;
    }


    private bool bJumping;

    void Awake()
    {
        // The button invokes methods on this script.
        moveButton.scriptWithMethodToInvoke = this;
    }

    public override void Start()
    {
        bFacingRight = true;
    }

    public override void KillPlayer()
    {
        Debug.Log("Combat over! Player lost!");
        LevelManager.GameOver(false);
    }

    public void HitCar(int damage)
    {
        Stats.CarHealth = Mathf.Max(0, Stats.CarHealth - damage);
        if (Stats.CarHealth == 0)
        {
            KillPlayer();
        }

    }

    public override void Update()
	{
        base.Update();
        if (bOnHold)
        {
            return;
        }

        if (!Stats.MouseOnly)
        {
            float YMove = 0;
            // Stick dead zone of 0.2; inside it, the target y snaps to the current y so vertical
            // motion stops.
            if (ControllerProfiles.getInstance().GetMoveVector(0).y > 0.2f)
            {
                YMove = ControllerProfiles.getInstance().GetMoveVector(0).y;
            }
            else if (ControllerProfiles.getInstance().GetMoveVector(0).y < -0.2f)
            {
                YMove = ControllerProfiles.getInstance().GetMoveVector(0).y;
            }
            else
            {
                MoveTarget = new Vector3(MoveTarget.x, transform.localPosition.y, MoveTarget.z);
            }

            // Scaled to 250 units per second; a full stick at 60 fps moves the target about 4.17
            // units per frame.
            YMove = YMove * 250 * Time.deltaTime;
            MoveTarget = new Vector3(MoveTarget.x, MoveTarget.y + YMove, MoveTarget.z);

            SetMoveGoal();
        }
	}

	public override void UpdateBaseAnimation()
	{	
        if (bOnHold)
        {
            return;
        }
        Vector3 TargetDir = MoveTarget - GetLocalPosition();
		UpdateFacing(TargetDir);
	}
	
	public override void UpdateFacing(Vector3 Dir)
	{
        if (bOnHold)
        {
            return;
        }
        if (bJumping)
        {
            // Animation index is CarType * 2 for driving and + 1 for jumping; CarType 1 gives 2 or
            // 3.
            GetComponent<PackedSprite>().DoAnim((int)Stats.CarType * 2 + 1);
        }
        else
        {
            GetComponent<PackedSprite>().DoAnim((int)Stats.CarType * 2);
        }
	}
	
	/// <summary>
	/// Keeps the current x, lets mouse-only mode replace the target with the mouse world point,
	/// then clamps y. A y of 500 with bounds 100 to 300 becomes 300.
	/// </summary>
	public void SetMoveGoal()
	{
		float FinalX = MoveTarget.x;
        if (Stats.MouseOnly)
        {
            MoveTarget = GameManager.MainCamera.ScreenToWorldPoint(Input.mousePosition);
        }
        float FinalY = 0;
        if (LevelManager.getInstance().CombatType == LevelManager.CombatTypeOverride.Combat_BossOcto)
        {
            FinalY = Mathf.Min(Mathf.Max(MoveTarget.y, EndBossyBottom), EndBossyTop);
        }
        else
        {
            FinalY = Mathf.Min(Mathf.Max(MoveTarget.y, yBottom), yTop);
        }
        MoveTarget = new Vector3(FinalX, FinalY, transform.localPosition.z);
	}

    public void SetMoveGoalWithHorizontal(Vector3 newMoveTarget, bool bJump)
    {
        MoveTarget = newMoveTarget;

        bJumping = bJump;
    }
	
	public override void UpdateBasePosition()
	{
        if (bOnHold)
        {
            // On hold, velocity is zeroed so the car stops immediately instead of drifting.
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            return;
        }
        base.UpdateBasePosition();
        if (bJumping)
        {
            if (Mathf.Abs((MoveTarget - GetLocalPosition()).x) < 10) // Arrive at the target x axis. Not jumpping anymore.
            {
                bJumping = false;
            }
        }

        // In the bandit bus combat, passing BanditBusEdge to the right loses the combat.
        if (LevelManager.getInstance().CombatType == LevelManager.CombatTypeOverride.Combat_BanditBus)
        {
            if (transform.position.x > LevelManager.BanditBusEdge())
            {
                LevelManager.GameOver(false);
            }
        }
	}

    public void Hold(bool bHold)
    {
        bOnHold = bHold; 
        if (bHold)
        {
            GetComponent<PackedSprite>().PauseAnim();
        }
    }

    public override void OnTriggerEnter(Collider other)
    {
        
        if(other.GetComponent<RoadZombie>())
        {
            other.GetComponent<RoadZombie>().KillZombie();
        }
        
    }
}
