/*
 * While its zombie lives, spawns a radiation drip 26 units below it at random intervals drawn from
 * dripRange, taking drips from the shared pool and parenting each to the level.
 */
using UnityEngine;

public class RadZombie : MonoBehaviour {
	public Zombie zombie;
	public GameObject radiationDripPrefab;
	public Vector2 dripRange;
	private float dripTime;
	public float lastDripTime;

	private void Awake () {
		dripTime = Random.Range(dripRange.x, dripRange.y);
	}

	public void Update () {
		// With lastDripTime starting at 0, the first drip comes once game time passes the first
		// interval.
		if (!zombie.bIsDead && dripTime + lastDripTime < GameManager.GameTime) {
			lastDripTime = GameManager.GameTime;
			
			Vector3 pos = new Vector3(transform.position.x, transform.position.y - 26f, transform.position.z + 0.5f);
			GameObject drip = RadiationDripManager.SpawnRadiationDrip(pos, Quaternion.identity);
			drip.transform.parent = LevelManager.getInstance().transform;
			
			dripTime = Random.Range(dripRange.x, dripRange.y);
		}
	}
}
