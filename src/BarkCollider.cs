/*
 * Calls Distract on any MovingCollidableObject entering this trigger.
 */
using UnityEngine;

public class BarkCollider : MonoBehaviour
{	
	void OnTriggerEnter( Collider other )
	{
		if ( other.GetComponent<MovingCollidableObject>() )
		{
			other.GetComponent<MovingCollidableObject>().Distract();
		}
	}
}
