/*
 * Holds one map landmark's settings and the routes leaving it, whose mile lengths scale with
 * difficulty.
 */
using UnityEngine;

[System.Serializable]
public class Landmark {
	public string Name;
	public eLandmark landmarkID;
	
	public int Location;
	public LandmarkDestination[] destinations;
	
	public AudioClip Music;
	public bool bCity;
	public bool bFording;
	public bool bChased;
	public bool bRadiated;
	
	public eWeatherSide weatherSide;
	
	public GameObject lilMapIcon;
	public GameObject bigMapIcon;
	public eBackgroundType background;
	
	
	/// <summary>
	/// Lake_Solitude always returns -Stats.Distance, and an unknown target logs an error and
	/// returns 0.
	/// </summary>
	public int DestinationMiles(eLandmark l)
	{
		if(l == eLandmark.Lake_Solitude)
		{
			return -Stats.Distance;
		}
		
		foreach(LandmarkDestination ld in destinations)
		{
			if(ld.landmarkID == l)
			{
				// Each difficulty level above 1 adds 20 percent, so 100 miles at difficulty 2
				// becomes 120.
				return (int)(ld.distance * (1 + ((Stats.Difficulty - 1) * .2f)));
			}
		}
		Debug.LogError("Could not find: " + l + " destination");
		return 0;
	}
	
}

[System.Serializable]
public class LandmarkDestination
{
	public eLandmark landmarkID;
	public int distance;
	public AudioClip music;	
}
