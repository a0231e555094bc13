/*
 * Shows and hides scenery around its zone number when the car enters its trigger.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class FuckLoadZone : MonoBehaviour
{
	public int zone;

	void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<CarControls>())
		{
			FuckStats.Instance.LoadZone(zone);
		}
	}
}
