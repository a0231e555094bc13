/*
 * Fires a one-time roadside event when the car first enters: safe haven, city, ordinary location,
 * or the win at the destination once the route is reversed.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class FuckLocation : MonoBehaviour
{
	public bool bCity;
	public bool bSafeHaven;
	public bool bDC;

	public bool bVisited;
	
	void OnTriggerEnter(Collider other)
	{		
		if (!bVisited && other.GetComponent<CarControls>())
		{
			if (bSafeHaven)
			{
				FuckStats.Instance.SafeHaven();
			}
			else if (bDC && FuckSpawner.Instance.bReverse)
			{
				FuckStats.Instance.Win();
			}
			else if (bCity && !bDC)
			{
				FuckStats.Instance.CityEvent();
			}
			else if (!bDC)
			{
				FuckStats.Instance.LocationEvent();
			}

			bVisited = true;

			// The destination stays unvisited on the outbound trip, so it can still trigger the
			// win later.
			if (bDC && !FuckSpawner.Instance.bReverse)
			{
				bVisited = false;
			}
		}
	}
}
