/*
 * Ends the run with the game-over explosion when the car enters its trigger.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class FuckWater : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<CarControls>())
		{
			FuckStats.Instance.Explode();
		}
	}	
}
