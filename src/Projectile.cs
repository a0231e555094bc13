/*
 * Moves a pooled player bullet in a straight line each frame and decides what happens when it
 * touches something. ProjectileManager hands the object out and takes it back. Activation plays
 * the shot sound and may double the speed, and deactivation restores the speed cached in Awake.
 * SetDirection sets Direction, optionally turning it toward the nearest enemy found by a fan of
 * raycasts filtered through IsEnemy, and Update moves along it. OnTriggerEnter and leaving the
 * screen both return the object to the Player pool; Direction is not reset on return, so it keeps
 * its last value until SetDirection runs again.
 */
using UnityEngine;

public class Projectile : MovingCollidableObject
{
	/// <summary>
	/// Movement vector read by Update; it is unit length when aim assist chose it, otherwise it
	/// keeps the length of the vector passed to SetDirection, which scales the travel speed.
	/// </summary>
	public Vector3 Direction;
	public float ProjectileSpeed;
	/// <summary>
	/// Inspector speed captured once in Awake so OnDisable can undo the doubling applied in
	/// OnEnable.
	/// </summary>
	private float cachedProjectileSpeed;

    public AudioClip shootSound;
    public AudioClip hitSound;
    public AudioClip failSound;
    public Vector3[] rays;

    private void Awake() {
    	cachedProjectileSpeed = ProjectileSpeed;
    }

    void OnEnable()
    {
        // The shot sound plays only when an audio manager exists and the player is in game.
        if (AudioManager.Instance != null && CoreStuff.Instance.PlayerInGame)
        {
            AudioManager.Instance.PlaySoundEffect(shootSound);
        }

        // Pooled bullets are re-enabled on every reuse and the boost multiplies the current speed,
        // so it stays at double only because OnDisable resets it: 400 becomes 800, then returns to
        // 400 on recycle.
        if (CombatTraining.Instance != null && CombatTraining.Instance.FindCombatTech("Faster Bullets").bOn)
        {
            ProjectileSpeed *= 2f;
        }
    }

    void OnDisable() {
    	ProjectileSpeed = cachedProjectileSpeed;
    }

    /// <summary>
    /// Branches are tested in order and only the first match acts. A live target gets its damage
    /// call, hitSound plays and the bullet is recycled; dead zombies and bandits and the
    /// pass-through list leave the bullet flying, as does a hitbox whose parent has none of the
    /// three handled types or any moving object not listed.
    /// </summary>
    public override void OnTriggerEnter(Collider other)
    {
        bool bDidHitEnemy = false;
        if (other.GetComponent<ZombieHitbox>())
        {
            if(other.transform.parent.GetComponent<Zombie>()) {
                if (other.transform.parent.GetComponent<Zombie>().bIsDead)
                    bDidHitEnemy = true; //So we don't hit dead zombies
                else {
                    other.transform.parent.GetComponent<Zombie>().HurtZombie();
                    AudioManager.Instance.PlaySoundEffect(hitSound);
                    ProjectileManager.RecycleProjectile(ProjectileType.Player, gameObject);
                }
            }
            else if(other.transform.parent.GetComponent<StealthBandit>()) {
                if (other.transform.parent.GetComponent<StealthBandit>().bIsDead)
                    bDidHitEnemy = true; //So we don't hit dead bandits
                else {
                    other.transform.parent.GetComponent<StealthBandit>().Die();
                    AudioManager.Instance.PlaySoundEffect(hitSound);
                    ProjectileManager.RecycleProjectile(ProjectileType.Player, gameObject);
                }
            }
            else if (other.transform.parent.GetComponent<BanditKing>())
            {
                other.transform.parent.GetComponent<BanditKing>().Shot();
                AudioManager.Instance.PlaySoundEffect(hitSound);
                ProjectileManager.RecycleProjectile(ProjectileType.Player, gameObject);
            }
        }
        else if (other.GetComponent<ShootoutBandit>())
        {
            if (other.GetComponent<ShootoutBandit>().bAiming)
            {
                other.GetComponent<ShootoutBandit>().Kill();
                AudioManager.Instance.PlaySoundEffect(hitSound);
                ProjectileManager.RecycleProjectile(ProjectileType.Player, gameObject);
            }
            else
            {
                AudioManager.Instance.PlaySoundEffect(failSound);
                ProjectileManager.RecycleProjectile(ProjectileType.Player, gameObject);
            }
        }
        else if (other.GetComponent<UFOBoss>())
        {
            other.GetComponent<UFOBoss>().Hit(Direction);
            AudioManager.Instance.PlaySoundEffect(hitSound);
            ProjectileManager.RecycleProjectile(ProjectileType.Player, gameObject);
        }
        else if (other.GetComponent<RoadBandit>())
        {
            other.GetComponent<RoadBandit>().Crash();
            AudioManager.Instance.PlaySoundEffect(hitSound);
            ProjectileManager.RecycleProjectile(ProjectileType.Player, gameObject);
        }
        else if (other.GetComponent<ZombieDeer>()) {
            other.GetComponent<ZombieDeer>().Shot();
            AudioManager.Instance.PlaySoundEffect(hitSound);
            ProjectileManager.RecycleProjectile(ProjectileType.Player, gameObject);
        }
        else if (other.GetComponent<RoadZombie>()) {
            other.GetComponent<RoadZombie>().KillZombie();
            AudioManager.Instance.PlaySoundEffect(hitSound);
            ProjectileManager.RecycleProjectile(ProjectileType.Player, gameObject);
        }
        else if (other.GetComponent<RoadObstacle>()) {
            other.GetComponent<RoadObstacle>().Hit();
            AudioManager.Instance.PlaySoundEffect(hitSound);
            ProjectileManager.RecycleProjectile(ProjectileType.Player, gameObject);
        }
        else if (other.GetComponent<TentacleShooting>()) {
            other.GetComponent<TentacleShooting>().Hit();
            AudioManager.Instance.PlaySoundEffect(hitSound);
            ProjectileManager.RecycleProjectile(ProjectileType.Player, gameObject);
        }
        else if (other.transform.parent != null && other.transform.parent.GetComponent<TentacleBlocking>()) {
            other.transform.parent.GetComponent<TentacleBlocking>().Hit();
            AudioManager.Instance.PlaySoundEffect(hitSound);
            ProjectileManager.RecycleProjectile(ProjectileType.Player, gameObject);
        }
        else if (other.GetComponent<OctoHead>()) {
            other.GetComponent<OctoHead>().Hit();
            AudioManager.Instance.PlaySoundEffect(hitSound);
            ProjectileManager.RecycleProjectile(ProjectileType.Player, gameObject);
        }
        else if (other.GetComponent<PlayerTwoCorgi>()) {
            AudioManager.Instance.PlaySoundEffect(hitSound);
            ProjectileManager.RecycleProjectile(ProjectileType.Player, gameObject);
        }
        else if (other.GetComponent<Sandbag>() || other.GetComponent<EnemyProjectile>() || other.GetComponent<RadiationDrip>() || other.gameObject.layer == 14
            || other.GetComponent<Turret>() || other.GetComponent<TutorialDude>() || other.GetComponent<Collect>()
            || other.GetComponent<Projectile>() || other.GetComponent<BarkCollider>()
            || (other.GetComponent<Obstacle>() && other.GetComponent<Obstacle>().bCanShootThrough) 
            || other.GetComponent<PlayerCar>() || (other.transform.parent && (other.transform.parent.GetComponent<Projectile>() || (other.transform.parent.GetComponent<Obstacle>() && other.transform.parent.GetComponent<Obstacle>().bCanShootThrough))))
        {
            bDidHitEnemy = true;
        }
        else if (!bDidHitEnemy && !other.GetComponent<MovingCollidableObject>()) {
            CoreStuff.Instance.ResetAchievement(AchievementManager.EAchievementNames.ACH_SilverBullet);
            Debug.Log("Bullet stopped on " + other);
            AudioManager.Instance.PlaySoundEffect(failSound);
            ProjectileManager.RecycleProjectile(ProjectileType.Player, gameObject);
        }
    }

    /// <summary>
    /// With aim assist on and a gun other than the shotgun, casts a fan of rays 2 degrees apart
    /// centred on NewDirection: 5 rays give offsets -4, -2, 0, 2, 4 and shootout's 7 give -6 to 6.
    /// The ray with the nearest enemy hit wins; with no enemy hit the raw direction is used. Z is
    /// always zeroed.
    /// </summary>
    public void SetDirection(Vector2 NewDirection)
    {
        if (Platform.AimAssist() && GameManager.gunType != eGunType.Shotgun)
        {
            float aimAngleAdjust = 2f;
            // Sentinel far point; still equal to it after the loop means no enemy was hit.
            Vector3 closestPoint = Vector3.one * 9999f;
            Vector3 closesRayDirection = Vector3.zero;

            int maxRays = LevelManager.getInstance().CombatType == LevelManager.CombatTypeOverride.Combat_Shootout ? 7 : 5; //7 for Shootout Bandit, 5 for Others.

            for (int i = 0; i < maxRays; i++)
            {
                Vector3 tempDirection = AdjustedDirection(NewDirection, (-((maxRays - 1f) / 2f) * aimAngleAdjust) + (i * aimAngleAdjust));

                Ray rayToUse = new Ray(transform.position, tempDirection);
                // RaycastAll returns hits in no guaranteed order, so every enemy hit is compared
                // by distance.
                RaycastHit[] hits = Physics.RaycastAll(rayToUse, 2000f);

                foreach (RaycastHit hit in hits)
                {
                    if (IsEnemy(hit.collider.gameObject))
                    {
                        if(Vector3.Distance(transform.position, hit.point) < Vector3.Distance(transform.position, closestPoint))
                        {
                           closestPoint = hit.point;
                           closesRayDirection = tempDirection;
                        }
                        // Second test against the hit object's origin: if that origin is nearer
                        // than the stored point, this ray wins too, though the stored value is
                        // still the surface hit point.
                        if (Vector3.Distance(transform.position, hit.collider.gameObject.transform.position) < Vector3.Distance(transform.position, closestPoint))
                        {
                           closestPoint = hit.point;
                           closesRayDirection = tempDirection;
                        }
                    }
                }
            }


            if (closestPoint != Vector3.one * 9999f)
            {
                Direction = new Vector3(closesRayDirection.x, closesRayDirection.y, 0);
            }
            else
            {
                Direction = new Vector3(NewDirection.x, NewDirection.y, 0);
            }
        }
        else
        {
            Direction = new Vector3(NewDirection.x, NewDirection.y, 0);
        }
    }

    /// <summary>
    /// Rotates a direction by angleToAdd degrees and returns a unit vector with z zero. The angle
    /// is measured with x negated and x is negated again on return, so the mirroring cancels and a
    /// positive angle turns clockwise: (1, 0) gives 180, plus 2 is 182, returning about (0.999,
    /// -0.035, 0).
    /// </summary>
    public Vector3 AdjustedDirection(Vector3 currentDirection, float angleToAdd) {
        float currentAngle = Mathf.Atan2(currentDirection.y, -currentDirection.x) * 57.29578f;
        currentAngle += angleToAdd;

        return new Vector3(-Mathf.Cos(currentAngle * (float)0.017453292), Mathf.Sin(currentAngle * (float)0.017453292), 0);
    }

    /// <summary>
    /// Mirrors OnTriggerEnter's damaging branches for the aim-assist filter: dead zombies and
    /// bandits, pass-through objects and everything else return false, and hitbox colliders are
    /// judged by their parent.
    /// </summary>
    public bool IsEnemy(GameObject go)
    {
        if (go.GetComponent<ZombieHitbox>())
        {
            if (go.transform.parent.GetComponent<Zombie>())
            {
                if (go.transform.parent.GetComponent<Zombie>().bIsDead)
                    return false; //So we don't hit dead zombies
                else
                    return true;
            }
            else if (go.transform.parent.GetComponent<StealthBandit>())
            {
                if (go.transform.parent.GetComponent<StealthBandit>().bIsDead)
                    return false; //So we don't hit dead bandits
                else
                    return true;
            }
            else if (go.transform.parent.GetComponent<BanditKing>())
                return true;
        }
        else
        {
            if (go.GetComponent<ShootoutBandit>())
            {
                return true;
            }
            else if (go.GetComponent<UFOBoss>())
            {
                return true;
            }
            else if (go.GetComponent<RoadBandit>())
            {
                return true;
            }
            else if (go.GetComponent<ZombieDeer>()) {
                return true;
            }
            else if (go.GetComponent<RoadZombie>()) {
                return true;
            }
            else if (go.GetComponent<RoadObstacle>()) {
                return true;
            }
        }

        return false;
    }

	public override void Update ()
	{
		transform.position += Direction * Time.deltaTime * ProjectileSpeed;
        
        // Off-screen test with a 32-unit margin beyond a screen centred on the origin: a width of
        // 1024 recycles the bullet past x = ±544. Leaving the screen counts as a miss and breaks
        // the SilverBullet achievement.
        if (transform.position.x < -GameManager.ScreenWorldSize.x / 2f - 32f || transform.position.x > GameManager.ScreenWorldSize.x / 2f + 32f ||
            transform.position.y < -GameManager.ScreenWorldSize.y / 2f - 32f || transform.position.y > GameManager.ScreenWorldSize.y / 2f + 32f)
        {
            CoreStuff.Instance.ResetAchievement(AchievementManager.EAchievementNames.ACH_SilverBullet);
            ProjectileManager.RecycleProjectile(ProjectileType.Player, gameObject);
        }
	}
	
	/// <summary>
	/// Empty override, so no base fixed-step logic runs for bullets; all movement happens in
	/// Update.
	/// </summary>
	public override void FixedUpdate ()
	{
	}
}
