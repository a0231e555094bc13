/*
 * Supplies radiation drips from 200 prespawned children and tracks every handed-out drip in live.
 * With the pool empty the oldest live drip is taken over, and only when both lists are empty is a
 * new one made. RecycleAll rebuilds the pool from the manager's children.
 */
using UnityEngine;
using System.Collections.Generic;

public class RadiationDripManager : MonoBehaviour {
	
	static RadiationDripManager instance;
	public GameObject radiationDripPrefab;
	private int prespawnAmount = 200;
	
	private List<GameObject> pool = new List<GameObject>();
	private List<GameObject> live = new List<GameObject>();
	
	private void Awake ()
	{
		instance = this;
		
		for (int j=0; j<prespawnAmount; j++) {
			GameObject go = (GameObject)Instantiate(radiationDripPrefab);
			go.transform.parent = transform;
			go.SetActive(false);
			pool.Add(go);
		}
	}
	
	public static GameObject SpawnRadiationDrip (Vector3 pos, Quaternion rot)
	{
		GameObject output = null;
		
		if (instance.pool.Count > 0) {
			output = instance.pool[0];
			instance.pool.Remove (output);
			
			output.transform.position = pos;
			output.transform.rotation = rot;
			
			output.SetActive (true);
		} else if(instance.live.Count > 0) {
			output = instance.live[0];
			instance.live.Remove(output);
			
			output.transform.position = pos;
			output.transform.rotation = rot;
			
			output.SetActive(true);
		}
		else {
			output = (GameObject)Instantiate (instance.radiationDripPrefab, pos, rot);
		}
		
		instance.live.Add(output);
		return output;
	}
	
	public static void RecycleAll ()
	{
		Debug.Log ("Recycling radiation drips.. count: " + instance.live.Count);
		for (int i = 0; i < instance.live.Count; i++) {
			// Spawned drips are parented to the level, so they are pulled back under the manager
			// first; the rebuild then counts only children, so 3 live plus 197 pooled give a pool
			// of 200.
			instance.live[i].transform.parent = instance.transform;       
		}
		
		instance.live.Clear ();
		instance.pool.Clear ();
		
		for (int j = 0; j < instance.transform.childCount; j++) {
			GameObject go = instance.transform.GetChild (j).gameObject;
			go.SetActive (false);
			instance.pool.Add (go);
		}
		Debug.Log ("Final total: " + instance.pool.Count);
	}
}
