/*
 * Counts hits on the octopus head. Its collider starts off, and the third hit notifies
 * OctoManager.
 */
using UnityEngine;

public class OctoHead : MonoBehaviour {

    public OctoManager octoManager;
    public int hits;

	public void Init () {
        GetComponent<BoxCollider>().enabled = false;//enable this when enabling blocking tentacles
        hits = 0;
	}

    public void Hit()
    {
        hits++;
        // Uses equality, so only the third hit reports. Init resets the count.
        if(hits == 3) {
            octoManager.OctoHeadShotThreeTimes();
        }
    }
}
