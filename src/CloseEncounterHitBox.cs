/*
 * Turns trigger contacts on one body region into calls on the owning encounter. A bullet reports
 * its region, flagged as second-player when it came from P2, and is then destroyed. A player-type
 * collider instead counts as a bite.
 */
using UnityEngine;

public class CloseEncounterHitBox : MonoBehaviour
{
    public enum eHitArea
    {
        Head,
        Torso,
        Junk,
        Legs
    }

    public CloseEncounter closeEncounter;
    public eHitArea hitArea;

    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<CloseEncounterCollision>())
        {
            if (other.GetComponent<CloseEncounterCollision>().collideType == CloseEncounterCollision.eCollideType.bullet)
            {
                if( other.GetComponent<CloseEncounterCollision>().bFromP2)
                    closeEncounter.HitSignal(this.hitArea, true);
                else
                    closeEncounter.HitSignal(this.hitArea);

                // The bullet is removed at once, so one shot cannot report a hit on several
                // regions.
                Destroy(other.gameObject);
            }
            else if (other.GetComponent<CloseEncounterCollision>().collideType == CloseEncounterCollision.eCollideType.player)
            {
                closeEncounter.Bit();
            }
        }
        
    }
}
