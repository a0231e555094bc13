/*
 * Kills any RoadZombie whose collider enters this trigger.
 */
using UnityEngine;

public class RunOverCollider : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<RoadZombie>())
		{
			other.GetComponent<RoadZombie>().KillZombie();
		}
	}
}
