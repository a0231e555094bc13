/*
 * Gives a random living party member dysentery each time the car enters its trigger.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class FuckRuins : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<CarControls>())
		{
			FuckStats.Instance.Dysentery();
		}
	}
}
