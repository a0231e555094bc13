/*
 * Forwards trigger contacts from this object to the Zombie component on its parent.
 */
using UnityEngine;

public class ZombieCollider : MonoBehaviour
{
	public Zombie ZombieInst;

	void ObDestroy()
	{
		ZombieInst = null;
	}

	// Use this for initialization
	void Start ()
	{
		// Assumes the parent carries a Zombie; OnTriggerEnter calls through this reference
		// directly.
		ZombieInst = transform.parent.gameObject.GetComponent<Zombie>();
	}

	public void OnTriggerEnter(Collider other)
	{
		ZombieInst.OnTriggerEnter(other);
	}
}
