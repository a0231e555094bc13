/*
 * Blocks in three stages with one collider active per stage: each Hit swaps to the next collider
 * and animation, and the third hit hides the object until Init resets it.
 */
using UnityEngine;

public class TentacleBlocking : MonoBehaviour {

	public GameObject[] colliders;
	private int hits;

	public void Init() {
		gameObject.SetActive(true);
		hits = 0;
		colliders[0].SetActive(true);
		colliders[1].SetActive(false);
		colliders[2].SetActive(false);
		GetComponent<PackedSprite>().PlayAnim(hits);
		GetComponent<GrowShrinkSprite>().Grow(1.0f);
	}

	public void Hit() {
		colliders[hits].SetActive(false);
		hits++;
		if (hits < 3) {
			colliders[hits].SetActive(true);
			GetComponent<PackedSprite>().PlayAnim(hits);
		}
		else {
			gameObject.SetActive(false);
		}
	}
}
