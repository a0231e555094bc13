/*
 * Provides a collectible item that gets its z depth from its position whenever it is enabled. A
 * player touching it collects it, plays a sound and destroys it. The corgi carries it as a hidden
 * child if GotItem accepts it, and a StealthBandit only starts rummaging, leaving the item in
 * place.
 */
using UnityEngine;

public class Pickup : CollidableObject
{
    public enum ItemType
    {
        Item_Food = 0,
        Item_Scrap,
        Item_Money,
        Item_Medkit

    }

    public AudioClip pickupSound;

    public ItemType Type;

    public int Quantity;

    public void OnEnable()
    {
        transform.position = ComputeZDepthPosition(transform.position);
    }

    public void UseItem()
    {
        // Adds Quantity items of Type to LevelManager's totals.
        LevelManager.AddItem(Type, Quantity);
    }


    public void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Player>())
        {
            other.GetComponent<Player>().PickupItem(this);
            AudioManager.Instance.PlaySoundEffect(pickupSound);
            Destroy(gameObject);
        }
        else if (other.GetComponent<PlayerTwoCorgi>())
        {
            // When GotItem returns false, the item stays in the world untouched.
            if (other.GetComponent<PlayerTwoCorgi>().GotItem(this))
            {
                AudioManager.Instance.PlaySoundEffect(pickupSound);
                // The item is kept as an inactive child of the corgi instead of being destroyed,
                // so it travels with the corgi until delivered.
                transform.parent = other.transform;
                gameObject.SetActive(false);
            }
        }
        else if(other.GetComponent<StealthBandit>())
        {
            other.GetComponent<StealthBandit>().StartRummage();
        }
    }

    /// <summary>
    /// Delivers the item to a player the same way a direct touch does, destroying this object.
    /// </summary>
    public void GiveItem(Player player)
    {
        player.PickupItem(this);
        AudioManager.Instance.PlaySoundEffect(pickupSound);
        Destroy(gameObject);
    }
}
