/*
 * Marks a close-encounter collider as either a bullet or a player. When a bullet-type trigger
 * touches a player-type collider, it calls ShotByFriend on that player's encounter.
 */
using UnityEngine;

public class CloseEncounterCollision : MonoBehaviour
{
    public enum eCollideType
    {
        bullet,
        player
    }

    public bool bFromP2;
    public CloseEncounter closeEncounter;
    public eCollideType collideType;

    public void OnTriggerEnter(Collider other)
    {
        if (collideType == eCollideType.bullet)
        {
            if (other.GetComponent<CloseEncounterCollision>() && other.GetComponent<CloseEncounterCollision>().collideType == eCollideType.player)
            {
                other.GetComponent<CloseEncounterCollision>().closeEncounter.ShotByFriend();
            }
        }
    }
}
