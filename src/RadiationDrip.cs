/*
 * An animated drip whose collider turns on the first time it is seen and which destroys itself
 * when it later leaves view.
 */
using UnityEngine;

public class RadiationDrip : MonoBehaviour {
	PackedSprite sprite;
	bool bVisible;
	BoxCollider box;

	void Start () {
		sprite = GetComponent<PackedSprite>();
		sprite.DoAnim(0);
		sprite.SetCurFrame(Random.Range(0, 12));

		box = GetComponent<BoxCollider>();
		box.enabled = false;
	}

	void OnBecameVisible () {
		if (!bVisible) {
			box.enabled = true;
			bVisible = true;
		}
	}

	void OnBecameInvisible () {
		if (bVisible) {
			Destroy(gameObject);
		} else {
			if (box.enabled) {
				box.enabled = false;
			}
		}
	}
}
