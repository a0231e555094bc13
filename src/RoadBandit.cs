/*
 * Drives an enemy vehicle left until it passes the player, then stops level with them and fires
 * every two seconds. A ram from the player's car or a bullet calls Crash, which sends it tumbling
 * back toward its start; a second later it turns into a slide with a falling rider, and near its
 * start it reports the kill and is destroyed.
 */
using UnityEngine;

public class RoadBandit : MovingCollidableObject {
	public PlayerObject player;
	public AudioClip hitSound;
	public AudioClip shoutSound;
	public AudioClip cockSound;
	public AudioClip shootSound;

	public PackedSprite fallGuy;
	
	private bool bNextToPlayer = false;
	private bool bCrashing = false;
	private bool bCrashed = false;
	private Vector3 startPos;
	private float crashstart;
	private float crashtime = 1;
    private float shootStart;
    private float shootTime = 2;
	
	public override void Start(){
		base.Start();
		
		fallGuy.gameObject.SetActive(false);
		
		startPos = transform.localPosition;
		// The target lies 2000 local units to the left; the stop beside the player replaces it.
		MoveTarget = new Vector3(transform.localPosition.x - 2000, transform.localPosition.y, transform.localPosition.z);
	}
	
	public override void OnTriggerEnter(Collider other){
		if (other.GetComponent<PlayerCar>()) {
			Crash();
		}
	}
	
	public void Crash(){
		LevelManager.RemoveCollidableObject(this);
		// Disabling the collider keeps a later ram or bullet from crashing it a second time.
		GetComponent<Collider>().enabled = false;
		bCrashing = true;
		AudioManager.Instance.PlaySoundEffect(hitSound);
		AudioManager.Instance.PlaySoundEffect(shoutSound);
		MoveTarget = startPos;
		// Speed is quartered for the tumble and doubled when the crash lands, leaving half: 400
		// becomes 100, then 200.
		WalkSpeed = WalkSpeed / 4f;
		crashstart = GameManager.GameTime;

        SkullInfo.Instance.Increment(eSkull.Kill_Bandits, true);
	}
	
	public override void FixedUpdate(){
		UpdateBasePosition();
		if(bCrashing && !bCrashed && crashtime + crashstart < GameManager.GameTime){
			bCrashed = true;
			fallGuy.gameObject.SetActive(true);
			WalkSpeed = WalkSpeed * 2f;
			MoveTarget = startPos;
		}
		if(!bNextToPlayer){
            // Compares world x: once left of the player it halts by targeting its own position and
            // starts the shot timer.
            if (transform.position.x < player.transform.position.x)
            {
				bNextToPlayer = true;
				MoveTarget = transform.localPosition;
                shootStart = GameManager.GameTime;
				AudioManager.Instance.PlaySoundEffect(cockSound);
			}
		}
        else if (!bCrashing && shootTime + shootStart < GameManager.GameTime)
        {
            shootStart = GameManager.GameTime;
            AudioManager.Instance.PlaySoundEffect(shootSound);
            Fire();
        }
		// Removal happens only after the crash, within 50 units of the start position.
		if(bCrashed && Vector3.Distance(transform.localPosition, MoveTarget) < 50){
			player.EnemyKilled();
			Destroy(gameObject);
		}
		if(bCrashed){
			GetComponent<PackedSprite>().DoAnim("Slide");
			fallGuy.DoAnim(0);
		}
		else if(bCrashing){
			GetComponent<PackedSprite>().DoAnim("Tumble");
		}
		else if(bNextToPlayer){
            if (transform.position.y > player.transform.position.y)
            {
            	GetComponent<PackedSprite>().DoAnim("aimDown");
            }
            else
            {
            	GetComponent<PackedSprite>().DoAnim("aimUp");
            }
		}
		else{
			GetComponent<PackedSprite>().DoAnim("Drive");
		}
	}

    public void Fire()
    {
        GameObject go;
        Vector3 shootAtPos = new Vector3(transform.position.x, transform.position.y, transform.position.z - 2f);

        go = ProjectileManager.SpawnProjectile(ProjectileType.Enemy, shootAtPos, Quaternion.identity);
        go.transform.parent = transform.parent;

        // Fires straight down when above the player and straight up otherwise, matching the aim
        // animation chosen in FixedUpdate.
        if (transform.position.y > player.transform.position.y)
        {
            go.GetComponent<EnemyProjectile>().SetDirection(new Vector3(0, -1, 0));
        }
        else
        {
            go.GetComponent<EnemyProjectile>().SetDirection(new Vector3(0, 1, 0));
        }
        go.GetComponent<EnemyProjectile>().player = player;
    }
  
    /// <summary>
    /// Left empty so the base class does not change the sprite; FixedUpdate picks the animation.
    /// </summary>
    public override void UpdateFacing(Vector3 Dir)
    {
        //Don't need to set sprite animation
    }
}
