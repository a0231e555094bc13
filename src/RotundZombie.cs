/*
 * Gives a heavier zombie a two-hit death: the first hit only stuns it and the second kills it.
 * FixedUpdate cancels physics velocity each step and pins a dead body in place until it is no
 * longer visible. It also plays the eating animations, and otherwise holds base movement and
 * animation while the stun timer runs.
 */
using UnityEngine;

public class RotundZombie : Zombie
{			
	public bool bWasStunned = false;
	public float StunTime;
	public float IdleTimer = -1;

    public override void HurtZombie()
    {
        if (bWasStunned)
        {
            bIsDead = true;
            GetComponent<PackedSprite>().PlayAnim("Dead");
            DeathPosition = transform.localPosition;
            player.EnemyKilled();
            GetComponent<BoxCollider>().isTrigger = false;
            GetComponent<BoxCollider>().enabled = false;
            LevelManager.RemoveCollidableObject(this);
            LevelManager.KilledZombie();

            CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_Zombicide);
            CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_SilverBullet);

            SkullInfo.Instance.Increment(eSkull.Kill_Zombies, false);
            SkullInfo.Instance.Increment(eSkull.Kill_Fat, false);
        }
        else
        {
            bWasStunned = true;
            // The stun lasts StunTime seconds of level time. bWasStunned is never cleared, so any
            // later hit kills.
            IdleTimer = Time.timeSinceLevelLoad + StunTime;
        }
    }

    public override void FixedUpdate()
	{	
        if (GetComponent<Rigidbody>().velocity != Vector3.zero)
        {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
        if (bIsDead)
        {
            transform.localPosition = DeathPosition;
            if(GetComponent<Renderer>().isVisible == false )
            	Destroy(this.gameObject);
        }
        else if (bEating == true && GetComponent<PackedSprite>().GetAnim("Eating Up") != null)
        {
            // Movement that was downward or zero picks the downward eating animation.
            if (LastFrameMovement.y <= 0)
            {
                GetComponent<PackedSprite>().DoAnim("Eating Down");
            }
            else
            {
                GetComponent<PackedSprite>().DoAnim("Eating Up");
            }
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            MoveTarget = transform.localPosition;
            UpdateBasePosition();
        }
        else
        {
			// While stunned and before IdleTimer passes, position and animation are frozen, but
			// the move target still updates.
			if(!bWasStunned || IdleTimer <= Time.timeSinceLevelLoad)
			{
	            UpdateBasePosition();
	            UpdateBaseAnimation();
			}
			
            MoveTarget = GetCurrentTarget();
        }
	}	
}
