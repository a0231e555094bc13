/*
 * Removes the parent FuckZombie through FuckSpawner.ZombieDead on contact with a Ramps-tagged
 * collider, or when the car hits it faster than 20 units per second. The explode prefab is spawned
 * only in the car case.
 */
using System;
using UnityEngine;

public class ZombieTrigger : MonoBehaviour
{
	public GameObject explode;
	public GameObject parent;

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Ramps")
		{
			FuckSpawner.Instance.ZombieDead(this.parent.GetComponent<FuckZombie>());
		}
		// A car moving at speed 15 passes through without killing the zombie.
		if (other.GetComponent<CarControls>() && other.GetComponent<Rigidbody>().velocity.magnitude > 20f)
		{
			UnityEngine.Object.Instantiate(this.explode, base.transform.position, Quaternion.identity);
			FuckSpawner.Instance.ZombieDead(this.parent.GetComponent<FuckZombie>());
		}
	}
}
