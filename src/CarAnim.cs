/*
 * Plays the car sprite's animation chosen by Stats.CarType while GPS reports movement, and pauses
 * it when the car stops.
 */
using UnityEngine;

public class CarAnim : MonoBehaviour {

	public PackedSprite sprite;
	
	void Awake() {
		if (sprite == null) {
			sprite = GetComponent<PackedSprite>();
		}
	}
	
	// Use this for initialization
	void Start () {
		GetComponent<PackedSprite>().DoAnim((int)Stats.CarType);
		// Paused straight away so the car stays still until Update sees movement.
		sprite.PauseAnim();
	}
	
	// Update is called once per frame
	void Update () {
		// The animation is started only when it is not already running, so it is not started again
		// on every frame of movement.
		if (GPS.Instance.Move && !(sprite.IsAnimating() ) ) {	
			GetComponent<PackedSprite>().DoAnim((int)Stats.CarType);
		} else if (!GPS.Instance.Move && sprite.IsAnimating()) {
			sprite.PauseAnim();
		}
	}
}
