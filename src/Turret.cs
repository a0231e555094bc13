/*
 * Plays the animation for the current car on enable, and shifts startPos by (-34, -4) for three
 * car types.
 */
using UnityEngine;

public class Turret : CollidableObject {
	public GameObject startPos, startPos2;

	private void Awake() {
		if (Stats.CarType == eCar.Jaguar || Stats.CarType == eCar.MadMax || Stats.CarType == eCar.SamRami)
			startPos.transform.Translate(new Vector3(-34, -4, 0));
	}

	private void OnEnable() {
		GetComponent<PackedSprite>().PlayAnim((int)Stats.CarType);
	}
}
