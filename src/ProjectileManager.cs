/*
 * Keeps a pool of inactive projectile objects per type so bullets are reused rather than created
 * and destroyed. Awake fills the pools and stores the instance that every static call reads, so it
 * must run before any spawn.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProjectileManager : MonoBehaviour {
	private Dictionary<ProjectileType, GameObject> map = new Dictionary<ProjectileType, GameObject> ();
	private Dictionary<ProjectileType, List<GameObject>> pools = new Dictionary<ProjectileType, List<GameObject>> ();

	public List<ProjectileMap> projectiles;
	public int prespawnAmount = 15;

	private static ProjectileManager instance;

	[System.Serializable]
	public class ProjectileMap {
		public ProjectileType Type;
		public GameObject Prefab;
	}

	private void Awake () {
		instance = this;
		
		for (int i = 0; i < projectiles.Count; i++) {
			ProjectileMap dp = projectiles[i];
			List<GameObject> p = new List<GameObject>();
			
			for (int j = 0; j < prespawnAmount; j++) {
				GameObject item = (GameObject)Instantiate(dp.Prefab);
				item.transform.parent = transform;
				item.SetActive(false);
				p.Add(item);
			}
			
			// Dictionary.Add throws on a repeated key, so each type may appear only once in the
			// list.
			pools.Add(dp.Type, p);
			map.Add(dp.Type, dp.Prefab);
		}
	}

	public static GameObject SpawnProjectile (ProjectileType type, Vector3 pos, Quaternion rot) {
		List<GameObject> p = instance.pools[type];
		GameObject go = null;
		
		if (p.Count > 0) {
			go = p[0];
			p.Remove(go);
			
			go.transform.position = pos;
			go.transform.rotation = rot;
			go.SetActive(true);
		} else {
			// An empty pool falls back to a new instance that is not parented; recycling it later
			// adds it to the pool, which then grows.
			go = (GameObject)Instantiate(instance.map[type], pos, rot);
		}
		
		return go;
	}
	
	public static void RecycleProjectile (ProjectileType type, GameObject gobj) {
        List<GameObject> p = instance.pools[type];

        // Recycling the same object twice before it is spawned again would otherwise put it in the
        // pool twice and hand it out to two shooters.
        if (!p.Contains(gobj))
        {
            p.Add(gobj);
            gobj.SetActive(false);
            gobj.transform.parent = instance.transform;
        }
	}
}
