/*
 * Adds this pickup's ammo to the player's resources when a Player enters its trigger, refreshes
 * the ammo display, removes the pickup and plays its sound.
 */
using UnityEngine;

public class AmmoPickup : CollidableObject 
{
    public AudioClip pickupSound;
    public int amount;

    void OnDestroy()
    {
        pickupSound = null;
    }
    
    public void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Player>())
        {
            Stats.GiveResource(eResource.Ammo, amount, false);
            LevelManager.UpdateAmmoDisplay();
            Destroy(gameObject);
            // Destroy only takes effect at the end of the frame, so OnDestroy has not yet cleared
            // pickupSound when the clip is played here.
            AudioManager.Instance.PlaySoundEffect(pickupSound);
        }
    }
}
