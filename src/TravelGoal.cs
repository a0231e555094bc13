/*
 * Shows the sprite animation for the chosen car when any exist, and destroys obstacles that enter
 * its trigger after removing them from LevelManager.
 */
using UnityEngine;

public class TravelGoal : CollidableObject {
	public void Start() {
		if (GetComponent<PackedSprite>().animations.Length > 0)
			GetComponent<PackedSprite>().PlayAnim((int)Stats.CarType);
	}

	public void OnTriggerEnter(Collider other) {
		if (other.GetComponent<Obstacle>()) {
			LevelManager.RemoveCollidableObject(other.GetComponent<Obstacle>());
			Destroy(other);
		}
	}
}
