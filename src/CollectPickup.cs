/*
 * Acts as a fuel can on the level. A Player with room picks it up, and the can is destroyed. A
 * PlayerTwoCorgi that accepts it carries it as a hidden child object instead.
 */
using UnityEngine;

public class CollectPickup : CollidableObject
{
	public AudioClip pickupSound;

	private void OnEnable()
	{
		// The spawn height is kept between -300 and 275 each time the can is enabled.
		transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y, -300, 275), transform.position.z);
	}

	private void OnDestroy()
	{
		LevelManager.RemoveCollidableObject(this);
	}

	public void OnTriggerEnter(Collider other)
	{
		Player plr = other.GetComponent<Player>();
		if(plr != null)
		{
			if (plr.CanCarry())
			{
				plr.PickupFuel();
				// Destroy here is CollidableObject's version, which also removes the can from the
				// level's collidable list.
				Destroy(gameObject);
				AudioManager.Instance.PlaySoundEffect(pickupSound);
			}
		}
		else if(other.GetComponent<PlayerTwoCorgi>())
		{
			if(other.GetComponent<PlayerTwoCorgi>().GotFuel(gameObject))
			{
				AudioManager.Instance.PlaySoundEffect(pickupSound);
				transform.parent = other.transform;
				gameObject.SetActive(false);
			}
		}
	}
}
