/*
 * Runs a tentacle that creeps in from the screen side it was placed on, pauses, lunges to its
 * placed x, waits and withdraws. Attack restarts the cycle from off screen, and Update advances
 * one eState at a time through entering, aiming, attacking, attacked and retracting, mirrored for
 * the right side. Hitting a PlayerCar damages it once and skips straight to retracting.
 */
using UnityEngine;

public class TentacleRoad : MonoBehaviour {

	[System.Serializable]
	public enum eState {
		none,
		entering,
		aiming,
		attacking,
		attacked,
		retracting
	}

	public int dmg;
	public AudioClip creepSound, attackSound, hitSound;
	public float attackSpeed, attackDelay, aimingDistance;
	public float attackedDelay;

	/// <summary>
	/// Chosen once from the sign of the placed x, so the direction each state moves in is fixed.
	/// </summary>
	private bool bLeft;

	private float centeredX;
	private float startX, aimingX;

	public eState state;
	private float aimStartTime;

	private void Awake() {
		bLeft = transform.position.x < 0;
		centeredX = transform.position.x;
		if (bLeft) {
			// Starts off screen by half the screen width plus half the scaled sprite height plus
			// 10 units; aimingX lies aimingDistance back toward the centre.
			startX = -(GameManager.ScreenWorldSize.x * 0.5f) - GetComponent<PackedSprite>().height * transform.localScale.y / 2.0f - 10;
			aimingX = startX + aimingDistance;
		}
		else {
			startX = (GameManager.ScreenWorldSize.x * 0.5f) + GetComponent<PackedSprite>().height * transform.localScale.y / 2.0f + 10;
			aimingX = startX - aimingDistance;
		}
		transform.position = new Vector3(startX, transform.position.y, transform.position.z);
	}

	private void Update() {
		if (bLeft) {
			switch (state) {
			case eState.entering:
				// Entering moves at a quarter of attackSpeed and retracting at half, which gives
				// 100 and 200 units per second for an attackSpeed of 400.
				transform.Translate(Vector3.right * (attackSpeed / 4) * Time.deltaTime);
				if (transform.position.x > aimingX) {
					state = eState.aiming;
					aimStartTime = GameManager.GameTime;
					// Frame rates are 3 while creeping, aiming or pausing, 12 while lunging and 4
					// while retracting.
					GetComponent<PackedSprite>().SetFramerate(3);
				}
				break;
			case eState.aiming:
				if (aimStartTime + attackDelay < GameManager.GameTime) {
					state = eState.attacking;
					GetComponent<PackedSprite>().SetFramerate(12);
					AudioManager.Instance.PlaySoundEffect(attackSound);
				}
				break;
			case eState.attacking:
				transform.Translate(Vector3.right * attackSpeed * Time.deltaTime);
				if (transform.position.x > centeredX) {
					state = eState.attacked;
					// aimStartTime is reused here to time the attackedDelay pause.
					aimStartTime = GameManager.GameTime;
					GetComponent<PackedSprite>().SetFramerate(3);
				}
				break;
			case eState.attacked:
				if (aimStartTime + attackedDelay < GameManager.GameTime) {
					state = eState.retracting;
					GetComponent<PackedSprite>().SetFramerate(4);
				}
				break;
			case eState.retracting:
				transform.Translate(-Vector3.right * (attackSpeed / 2) * Time.deltaTime);
				// Reaching startX leaves the state at none, which no case handles, so the tentacle
				// waits until Attack is called again.
				if (transform.position.x < startX) {
					state = eState.none;
					GetComponent<PackedSprite>().SetFramerate(3);
				}
				break;
			}
		}
		else {
			switch (state) {
			case eState.entering:
				transform.Translate(-Vector3.right * (attackSpeed / 4) * Time.deltaTime);
				if (transform.position.x < aimingX) {
					state = eState.aiming;
					aimStartTime = GameManager.GameTime;
					GetComponent<PackedSprite>().SetFramerate(3);
				}
				break;
			case eState.aiming:
				if (aimStartTime + attackDelay < GameManager.GameTime) {
					state = eState.attacking;
					GetComponent<PackedSprite>().SetFramerate(12);
					AudioManager.Instance.PlaySoundEffect(attackSound);
				}
				break;
			case eState.attacking:
				transform.Translate(-Vector3.right * attackSpeed * Time.deltaTime);
				if (transform.position.x < centeredX) {
					state = eState.attacked;
					aimStartTime = GameManager.GameTime;
					GetComponent<PackedSprite>().SetFramerate(3);
				}
				break;
			case eState.attacked:
				if (aimStartTime + attackedDelay < GameManager.GameTime) {
					state = eState.retracting;
					GetComponent<PackedSprite>().SetFramerate(4);
				}
				break;
			case eState.retracting:
				transform.Translate(Vector3.right * (attackSpeed / 2) * Time.deltaTime);
				if (transform.position.x > startX) {
					state = eState.none;
					GetComponent<PackedSprite>().SetFramerate(3);
				}
				break;

			}
		}
	}

	public void Attack() {
		transform.position = new Vector3(startX, transform.position.y, transform.position.z);
		state = eState.entering;
		GetComponent<PackedSprite>().SetFramerate(3);
		// Re-enables the collider that a previous hit turned off.
		GetComponent<Collider>().enabled = true;
		AudioManager.Instance.PlaySoundEffect(creepSound);
	}

	public void OnTriggerEnter(Collider other) {
		if (other.GetComponent<PlayerCar>()) {
			other.GetComponent<PlayerCar>().HitCar(dmg);
			// Turning the collider off limits each attack to one hit on the car.
			GetComponent<Collider>().enabled = false;
			AudioManager.Instance.PlaySoundEffect(hitSound);
			state = eState.retracting;
			GetComponent<PackedSprite>().SetFramerate(4);
		}
	}
}
