/*
 * Places a landmark sprite on the x axis from the remaining distance and slides it while the GPS
 * reports movement. It recomputes the position when movement stops and again on the second frame
 * after each enable.
 */
using UnityEngine;

public class Locations : MonoBehaviour
{
	bool didCalc = false;
	public float speed = 150f;
	private float avgMoveSpeed = 30f;
	
	private int landmarkID;
	
	void Start()
	{
		landmarkID = (int)Stats.CurrentDestination.landmarkID;
		if (GPS.Instance != null)
		{
			CalcLocation();
		}
	}
	
	private int delayUpdate = 1;
	void OnEnable()
	{
		delayUpdate = 1;
	}
	
	/// <summary>
	/// Outside endless mode, a stretch shorter than the distance to the landmark shows the last
	/// landmark, placed by the stretch miles. The distance is then negated and scaled: 10 miles,
	/// with speed 150 and a MoveDuration of 2, gives x = -10 * 150 * 2 / 30 = -100.
	/// </summary>
	public void CalcLocation()
	{
		float dist;
		if (!Stats.Endless)
		{
			if (Stats.Distance <= 0)
			{
				dist = -Stats.Distance;
			}
			else
			{
				if (Stats.CurrentStretchMiles < GPS.Instance.DistanceToLandmark())
				{
					GetComponent<PackedSprite>().PlayAnim(Stats.LastLandmark);
					dist = -Stats.CurrentStretchMiles;
				}
				else
				{
					GetComponent<PackedSprite>().PlayAnim((int)Stats.CurrentDestination.landmarkID);
					dist = GPS.Instance.DistanceToLandmark();
				}
			}
		}
		else
		{
			if (Stats.EndlessCity)
			{
				GetComponent<PackedSprite>().PlayAnim(3);
			}
			else
			{
				GetComponent<PackedSprite>().PlayAnim(6);
			}
			dist = Stats.EndlessDistanceToLandmark - Stats.Distance;
		}
		dist = -dist;
		dist = dist * speed * GPS.Instance.MoveDuration / avgMoveSpeed;
		transform.position = new Vector3(dist, transform.position.y, transform.position.z);
		didCalc = true;
	}
	
	void Update()
	{
		if (GPS.Instance.Move)
		{
			didCalc = false;
			transform.localPosition = transform.localPosition + new Vector3(speed * GPS.Instance.GetSpeedModifier() * Time.deltaTime, 0f, 0f);
		}	
		else if (!didCalc)
		{
			CalcLocation();
		}
		// After OnEnable, delayUpdate counts 1 then 2, so CalcLocation runs once more on the
		// second Update after enabling.
		if (delayUpdate == 1)
		{
			delayUpdate = 2;
		}
		else if (delayUpdate == 2)
		{
			delayUpdate = 0;
			if (GPS.Instance != null)
			{
				CalcLocation();
			}
		}
	}
}
