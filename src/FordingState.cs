/*
 * Holds the current horde and the chosen approach, which the fording panel, car, text and drive
 * all read. Awake rolls the horde and gives a 1-in-2 chance of mercenaries.
 */
using UnityEngine;

public class FordingState : MonoBehaviour
{
    public eHordeSize hordeSize;
    public eHordeDisposition hordeDisposition;
    public eHordeApproach hordeApproach;
    public bool hasMercs;

    private void Awake()
    {
        CalculateHorde();
        if (Random.Range(0, 2) == 1)
        {
            hasMercs = true;
        }
    }

    public void CalculateHorde()
    {
        // Range(0, 4) returns 0 to 3, so each disposition has a 1-in-4 chance.
        switch (Random.Range(0, 4))
        {
            case 0:
                hordeDisposition = eHordeDisposition.Docile;
                break;
            case 1:
                hordeDisposition = eHordeDisposition.Alert;
                break;
            case 2:
                hordeDisposition = eHordeDisposition.Agitated;
                break;
            case 3:
                hordeDisposition = eHordeDisposition.Ravenous;
                break;
        }
        // Size follows Stats.Time: 22 to 2 gives Massive, 3-6 and 18-21 Large, 7-9 and 15-17
        // Moderate, and 10-14 Small. At 20, for example, the horde is Large.
        if (Stats.Time <= 2 || Stats.Time >= 22)
        {
            hordeSize = eHordeSize.Massive;
        }
        else if ((Stats.Time >= 3 && Stats.Time <= 6) || (Stats.Time >= 18 && Stats.Time <= 21))
        {
            hordeSize = eHordeSize.Large;
        }
        else if ((Stats.Time >= 7 && Stats.Time <= 9) || (Stats.Time >= 15 && Stats.Time <= 17))
        {
            hordeSize = eHordeSize.Moderate;
        }
        else if (Stats.Time >= 10 && Stats.Time <= 14)
        {
            hordeSize = eHordeSize.Small;
        }
    }
}
