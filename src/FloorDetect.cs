/*
 * Reports whether this trigger touches ground, meaning any collider that is not a zombie, zombie
 * trigger, location or load zone.
 */
using UnityEngine;

public class FloorDetect : MonoBehaviour
{
	public bool bOnFloor;

	void FixedUpdate()
	{
		// Cleared every physics step and set again by the trigger callbacks that follow, so it
		// stays true only while contact lasts.
		bOnFloor = false;
	}

	void OnTriggerStay(Collider other)
	{
		if (!other.GetComponent<FuckZombie>() && !other.GetComponent<ZombieTrigger>() && !other.GetComponent<FuckLocation>()  && !other.GetComponent<FuckLoadZone>())
		{
			bOnFloor = true;
		}
	}
}
