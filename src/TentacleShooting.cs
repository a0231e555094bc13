/*
 * Extends a tentacle upward along its own axis each frame. Hit pulls it back for retractTime
 * before it extends again, while RetractFull pulls it back until it drops below its y from
 * OnEnable and then destroys it.
 */
using UnityEngine;

public class TentacleShooting : MonoBehaviour {

	public float speed;
	public float retractSpeed;
	public float retractTime;

	private float startRetract;

	private bool bRetracting;
	private bool bRetractFull;

	private float startYPos;

	private void OnEnable() {
		startYPos = transform.localPosition.y;
	}

	private void Update() {
		if (bRetracting || bRetractFull) {
			transform.Translate(Vector3.down * retractSpeed * Time.deltaTime, Space.Self);
			if (bRetractFull) {
				if (transform.localPosition.y < startYPos) {
					Destroy(gameObject);
				}
			}
			// A full retraction never ends this way, because bRetractFull stays set.
			if (startRetract + retractTime < GameManager.GameTime) {
				bRetracting = false;
			}
		}
		else {
			transform.Translate(Vector3.up * speed * Time.deltaTime, Space.Self);
		}
	}

	public void Hit() {
		bRetracting = true;
		startRetract = GameManager.GameTime;
	}

	public void RetractFull() {
		bRetractFull = true;
	}
}
