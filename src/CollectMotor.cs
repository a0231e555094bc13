/*
 * Acts as a fixed drop-off point: a Player carrying fuel who enters it unloads through
 * DropOffFuel, and the pickup sound plays.
 */
using UnityEngine;

public class CollectMotor : CollidableObject
{
	public AudioClip pickupSound;

	private void OnDestroy()
	{
		pickupSound = null;
	}

	public void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<Player>() && other.GetComponent<Player>().carryingFuel > 0)
		{
			other.GetComponent<Player>().DropOffFuel();
			AudioManager.Instance.PlaySoundEffect(pickupSound);
		}
	}

	private void Update()
	{
		GetComponent<Rigidbody>().velocity = Vector3.zero;
	}
}
