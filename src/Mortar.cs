/*
 * Implements a timed blast hazard. After a randomized fuse it plays the explosion sound and
 * animation and switches on its trigger collider. While anything overlaps it, the player is killed
 * and living zombies are hurt. The object destroys itself explodeTime seconds later.
 */
using UnityEngine;

public class Mortar : MonoBehaviour {

    public AudioClip explodeSound;
    public float existTime;

    public float explodeTime;

    float startTime;

    bool bExploded = false;

    void Start () {

        //randomize existTime to create stepped wave
        existTime *= Random.Range(0.4f, 1.1f);

        // Fuse and blast timing are measured on GameManager.GameTime from this moment, using the
        // already scaled existTime.
        startTime = GameManager.GameTime;
	}
	
	void Update () {

        // The bExploded flag makes this branch run once. For example, existTime 2 scaled by 0.5
        // explodes 1 s after Start.
        if (!bExploded && existTime + startTime < GameManager.GameTime) {

            //exploded!
            bExploded = true;
            AudioManager.Instance.PlaySoundEffect(explodeSound);
            GetComponent<PackedSprite>().PlayAnim(1);
            // The trigger only becomes live here, so OnTriggerStay cannot damage anything during
            // the fuse.
            GetComponent<SphereCollider>().enabled = true;
            //move it back so the explosion effect will always appear on top
            transform.Translate(Vector3.back * 10f);
        } else if (bExploded && ((existTime + explodeTime) + startTime) < GameManager.GameTime) {

            //destroy
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// This runs on every physics step of overlap. A player is checked before zombies, and dead
    /// zombies are skipped.
    /// </summary>
    void OnTriggerStay (Collider other) {
        //Player takes damage
        if (other.GetComponent<Player>()) {
            other.GetComponent<Player>().KillPlayer();
        }
        else if (other.GetComponent<Zombie>() && !other.GetComponent<Zombie>().bIsDead) {
            other.GetComponent<Zombie>().HurtZombie();
        }
    }

}
