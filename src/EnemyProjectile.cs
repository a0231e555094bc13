/*
 * Moves an enemy shot in a straight line every frame and decides, on trigger contact, whether it
 * hits, is blocked, or passes through. Every way a shot can end returns the object to
 * ProjectileManager's Enemy pool rather than destroying it. SetDirection sets the heading, and
 * ProjectileSpeed scales it.
 */
using UnityEngine;

public class EnemyProjectile : MovingCollidableObject {
	public Vector3 Direction;
	public float ProjectileSpeed;
	public PlayerObject player;
	public AudioClip shootSound;
	public AudioClip hitSound;
	public AudioClip failSound;
	private void OnEnable()
	{
		// OnEnable runs each time the pool reactivates the object, so the shoot sound plays once
		// per shot. It is skipped when there is no AudioManager or no player in game.
		if( AudioManager.Instance != null && CoreStuff.Instance.PlayerInGame ){
			AudioManager.Instance.PlaySoundEffect( this.shootSound );
		}
	}
	public override void OnTriggerEnter( Collider other ) {
		bool bPassThrough = false;
		// Only the Player stored in player counts here. That player dies only while aiming;
		// otherwise the shot is blocked with the fail sound. Any other Player falls through to the
		// final check and ends the shot there.
		if(((other.GetComponent<Player>()) && (other.GetComponent<Player>() == this.player))){
			if(other.GetComponent<Player>().bAiming){
				other.GetComponent<Player>().KillPlayer();
				AudioManager.Instance.PlaySoundEffect( this.hitSound );
			}else{
				AudioManager.Instance.PlaySoundEffect( this.failSound );
			}
			ProjectileManager.RecycleProjectile(ProjectileType.Enemy, base.gameObject);
			bPassThrough = true;
		}
		if(((other.GetComponent<PlayerCar>()))){
			// The car takes a fixed 15 damage per shot.
			other.GetComponent<PlayerCar>().HitCar( 15 );
			AudioManager.Instance.PlaySoundEffect( this.hitSound );
			ProjectileManager.RecycleProjectile(ProjectileType.Enemy, base.gameObject);
			bPassThrough = true;
		}
		if(((other.GetComponent<Sandbag>()))){
			// This tests the aiming state of this shot's own player, not of anything on the
			// collider.
			if(this.player.bAiming){
				bPassThrough = true;
			}else{
				AudioManager.Instance.PlaySoundEffect( this.failSound );
				ProjectileManager.RecycleProjectile(ProjectileType.Enemy, base.gameObject);
				bPassThrough = true;
			}
		}
		// Other projectiles, road bandits and UI buttons never stop the shot.
		if(((((other.GetComponent<Projectile>()) || (other.GetComponent<RoadBandit>())) || (other.GetComponent<UIButton>())))){
			bPassThrough = true;
		}
		// Anything not marked as pass-through ends the shot, except shootout bandits, so a shot
		// can clear its own shooter. A hit already handled above is marked pass-through so it is
		// not recycled again.
		if(!bPassThrough && !(other.GetComponent<ShootoutBandit>())){
			AudioManager.Instance.PlaySoundEffect( this.failSound );
			ProjectileManager.RecycleProjectile(ProjectileType.Enemy, base.gameObject);
		}
	}
	public void SetDirection( Vector2 NewDirection ){
		this.Direction = new Vector3(NewDirection.x, NewDirection.y, 0f);
	}
	private void Update(){
		// Direction is not normalized here, so its length multiplies ProjectileSpeed.
		base.transform.position = (base.transform.position + ((this.Direction * Time.deltaTime) * this.ProjectileSpeed));
		// The shot is recycled once it is more than 32 units past any screen edge. For example,
		// with ScreenWorldSize.x of 640 that means x below -352 or above 352.
		if((((((base.transform.position.x < (((-GameManager.ScreenWorldSize.x / 2f) - 32f))) || (base.transform.position.x > ((GameManager.ScreenWorldSize.x / 2f) + 32f)))) || (base.transform.position.y < (((-GameManager.ScreenWorldSize.y / 2f) - 32f))))) || (base.transform.position.y > ((GameManager.ScreenWorldSize.y / 2f) + 32f))){
			ProjectileManager.RecycleProjectile(ProjectileType.Enemy, base.gameObject);
		}
	}
	/// <summary>
	/// This empty override replaces the base per-physics-step behaviour, so only Update moves the
	/// shot.
	/// </summary>
	public override void FixedUpdate(){
	}
}
