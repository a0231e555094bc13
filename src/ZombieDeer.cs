/*
 * Runs a deer that walks 2000 units to the left from where it spawns, drawn as a buck about half
 * the time. Hitting the car deals dmg, then the deer's collider is switched off and it is knocked
 * away at half speed. Being shot applies the same knockback with no damage.
 */
using UnityEngine;

public class ZombieDeer : MovingCollidableObject {
	public PlayerObject player;
	public bool bBuck;
	public AudioClip hitSound;
	public int dmg = 15;

	public override void Start() {
		base.Start();
		
		// The target is fixed at spawn, 2000 units to the left at the same height.
		MoveTarget = new Vector3(transform.position.x - 2000, transform.position.y, transform.position.z);
		
		// random chance of being a buck
		if(Random.value > 0.5f) {
			bBuck = true;
		}
	}

	public override void OnTriggerEnter (Collider other) {
		// hit car
		PlayerCar car = other.GetComponent<PlayerCar>();
		if(car) {
			car.HitCar(dmg);
			
			// play sound & knock the deer away
			GetComponent<Collider>().enabled = false;
			AudioManager.Instance.PlaySoundEffect(hitSound);
			// Knocked 300 left and 800 toward whichever side of y = 0 it is on. Disabling the
			// collider prevents repeat hits, and halving WalkSpeed slows the exit.
			if(transform.position.y > 0) {
				MoveTarget = new Vector3(transform.position.x-300, transform.position.y+800, transform.position.z);
			} else {
				MoveTarget = new Vector3(transform.position.x-300, transform.position.y-800, transform.position.z);
			}
			WalkSpeed = WalkSpeed/2;
		}
	}
	public void Shot()
	{
		GetComponent<Collider>().enabled = false;
		if(transform.position.y > 0) {
			MoveTarget = new Vector3(transform.position.x-300, transform.position.y+800, transform.position.z);
		} else {
			MoveTarget = new Vector3(transform.position.x-300, transform.position.y-800, transform.position.z);
		}
		WalkSpeed = WalkSpeed/2;
	}


	/// <summary>
	/// The animation is fixed by bBuck, and only the mirroring depends on the angle. Example: Dir
	/// 270 becomes 180, so no rotation; Dir 300 becomes 210, so it rotates 180.
	/// </summary>
	public override void UpdateFacing(float Dir) {
		Dir -= 90;
		while(Dir > 360) Dir -= 360;
		while(Dir < 0) Dir += 360;

		if(bBuck) {
			GetComponent<PackedSprite>().DoAnim("Buck");
		} else {
			GetComponent<PackedSprite>().DoAnim("Deer");
		}
		// if we're facing back ways swap to a 180 rotation.
		if(Dir <= 180) transform.eulerAngles = new Vector3(0, 0, 0);
		else transform.eulerAngles = new Vector3(0, 180, 0);
	}
}
