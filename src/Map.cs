/*
 * Redraws the small travel map each time it is enabled. It clears old lines, hides icons and
 * prints the distances. Then it shows the visited landmarks joined by lines, plus a partial line
 * to the current destination.
 */
using UnityEngine;
using System.Collections.Generic;

public class Map : MonoBehaviour
{
	public SpriteText nums; 
	
	public PackedSprite map;
	public GameObject PixelLinePrefab;
	private List<GameObject> lines = new List<GameObject>();
	
	protected void OnDestroy()
	{
		map = null;
	}
	
	void OnEnable()
	{
		// Lines from the previous enable are destroyed so they do not pile up.
		foreach (GameObject old in lines)
			Destroy(old);
		lines.Clear();
		// Hides all grandchildren of the map sprite before the visited landmarks are shown again
		// below.
		foreach (Transform t in map.transform)
		{
			foreach (Transform tt in t)
				tt.gameObject.SetActive(false);
		}
		if (GPS.Instance.JustOutsideLandmark())
		{	
			nums.Text = "0 miles\n" + Stats.Distance + " miles";
		}
		else
			nums.Text = GPS.Instance.DistanceToLandmark() + " miles\n" + Stats.Distance + " miles";
		
		for (int x = 0; x < Stats.VisitedLandmarks.Count; x++)
		{
			GPS.Instance.GetLandmark(Stats.VisitedLandmarks[x]).lilMapIcon.SetActive(true);
			// Each visited landmark after the first is linked to the one before it, and these
			// lines are drawn immediately.
			if (x != 0)
			{
				GameObject line = Instantiate(PixelLinePrefab) as GameObject;
				lines.Add(line);
				line.transform.parent = map.transform;
				line.transform.localPosition = Vector3.zero;
				StartCoroutine(line.GetComponent<PixelLine>().Init(GPS.Instance.GetLandmark(Stats.VisitedLandmarks[x - 1]).lilMapIcon, GPS.Instance.GetLandmark(Stats.VisitedLandmarks[x]).lilMapIcon));
				line.GetComponent<PixelLine>().bImmediate = true;
			}
		}
		
		if (Stats.VisitedLandmarks.Count > 0)
		{
			GameObject newLine = Instantiate(PixelLinePrefab) as GameObject;
			lines.Add(newLine);
			newLine.transform.parent = map.transform;
			newLine.transform.localPosition = Vector3.zero;
			StartCoroutine(newLine.GetComponent<PixelLine>().Init(GPS.Instance.GetLandmark(Stats.VisitedLandmarks[Stats.VisitedLandmarks.Count - 1]).lilMapIcon, Stats.CurrentDestination.lilMapIcon));
			// The last line is filled only to the fraction of the trip already made toward the
			// destination.
			newLine.GetComponent<PixelLine>().percent = GPS.Instance.PercentToLandmark();
		}
		Stats.CurrentDestination.lilMapIcon.SetActive(true);
	}
}
