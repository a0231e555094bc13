/*
 * Shows a four-marker reticle that starts spread out, closes in, holds for a moment and then
 * removes itself, clearing GameManager.Targeting. Fire picks a random point inside the reticle,
 * aims the Player's shot through it, and ends targeting at once.
 */
using UnityEngine;

public class Targeting : MonoBehaviour {

	public GameObject tleft, tright, tup, tdown;

	public UIButton button;
	
	private float startTime;
	public float spread = 100;
	public float zoomSpeed = 100;
	public float holdTime = 1.0f;

	private void OnDestroy() {
		tleft = null;
		tright = null;
		tup = null;
		tdown = null;
		button = null;
	}

	private void Awake () {
		// The flag stays set until Update's hold expires or Fire runs.
		GameManager.Targeting = true;
		tleft.transform.localPosition = new Vector3(tleft.transform.localPosition.x - spread, tleft.transform.localPosition.y, 0.0f);
		tright.transform.localPosition = new Vector3(tright.transform.localPosition.x + spread, tright.transform.localPosition.y, 0.0f);
		tup.transform.localPosition = new Vector3(tup.transform.localPosition.x, tup.transform.localPosition.y - spread, 0.0f);
		tdown.transform.localPosition = new Vector3(tdown.transform.localPosition.x, tdown.transform.localPosition.y + spread, 0.0f);
	}

	private void Update() {
		// All four markers move at the same rate, so tleft's x alone decides when the zoom ends;
		// at zoomSpeed 100 and a 0.02 s frame, each marker moves 2 units inward.
		if (tleft.transform.localPosition.x < -24.0f) {
			tleft.transform.localPosition = new Vector3(
					tleft.transform.localPosition.x + Time.deltaTime * zoomSpeed,
					tleft.transform.localPosition.y, 0.0f);
			tright.transform.localPosition = new Vector3(tright.transform.localPosition.x - Time.deltaTime * zoomSpeed,
			                                             tright.transform.localPosition.y, 0.0f);
			tup.transform.localPosition = new Vector3(tup.transform.localPosition.x,
			                                          tup.transform.localPosition.y + Time.deltaTime * zoomSpeed, 0.0f);
			tdown.transform.localPosition = new Vector3(tdown.transform.localPosition.x,
			                                            tdown.transform.localPosition.y - Time.deltaTime * zoomSpeed, 0.0f);
		}
		else if (startTime == 0.0f) {
			// Zero means the hold has not started; the first frame after the zoom ends records the
			// game time.
			startTime = GameManager.GameTime;
		}
		if (startTime != 0.0f && startTime + holdTime < GameManager.GameTime) {
			GameManager.Targeting = false;
			Destroy(gameObject);
		}
	}
	
	public void Fire() {
		// The point is drawn from the area between the markers, inset by 10 units on each side and
		// offset by this object's local position.
		Vector2 dir = new Vector2(
			Random.Range(
				tleft.transform.localPosition.x + 10 + transform.localPosition.x, 
				tright.transform.localPosition.x - 10 + transform.localPosition.x
			), 
			Random.Range(
				tup.transform.localPosition.y + 10 + transform.localPosition.y,
				tdown.transform.localPosition.y - 10 + transform.localPosition.y));
		GameObject player = GameObject.Find("Player");
		// Adding the parent-minus-player offset turns the point into a direction from the player,
		// which is normalised before firing.
		dir += new Vector2(transform.parent.localPosition.x - player.transform.localPosition.x, transform.parent.localPosition.y - player.transform.localPosition.y);
		dir.Normalize();
		player.GetComponent<Player>().FireProjectile(dir);
		GameManager.Targeting = false;
		Destroy(gameObject);
	}
}
