/*
 * Kills any Player staying inside this trigger, checked every physics step.
 */
using UnityEngine;

public class BeamHitBox : MonoBehaviour {


	public void OnTriggerStay(Collider other)
	{
		if ( other.GetComponent<Player>() )
		{
			other.GetComponent<Player>().KillPlayer();
		}
	}
}
