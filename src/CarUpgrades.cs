/*
 * Holds the full list of car upgrades set in the inspector and sorts it by slot into five lists
 * when it wakes, exposing itself through a static Instance. GetRandomPart picks a random part,
 * either from a random slot or from a given one. CarUp is the serializable record of one upgrade:
 * its slot, name, description and sprite frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarUpgrades : MonoBehaviour
{
    private static CarUpgrades _instance;
    public CarUp[] List;
    List<CarUp> frontParts, topParts, bottomParts, backParts, miscParts;

    public static CarUpgrades Instance
    {
        get { return _instance; }
    }

    void OnDestroy()
    {
        // Instance reads as null once this object is destroyed.
        _instance = null;
        List = null;
        frontParts = null;
        topParts = null;
        bottomParts = null;
        backParts = null;
        miscParts = null;
    }

    void Awake()
    {
        _instance = this;
        frontParts = new List<CarUp>();
        topParts = new List<CarUp>();
        bottomParts = new List<CarUp>();
        backParts = new List<CarUp>();
        miscParts = new List<CarUp>();
        // A part whose slot is none of the five named values is left out of every list.
        foreach (CarUp cu in List)
        {
            switch (cu.slot)
            {
                case eCarSlot.Front:
                    frontParts.Add(cu);
                    break;
                case eCarSlot.Top:
                    topParts.Add(cu);
                    break;
                case eCarSlot.Bottom:
                    bottomParts.Add(cu);
                    break;
                case eCarSlot.Back:
                    backParts.Add(cu);
                    break;
                case eCarSlot.Misc:
                    miscParts.Add(cu);
                    break;
                default:
                    break;
            }
        }
    }

    public CarUp GetRandomPart()
    {
        // Range(0, 6) on ints returns 0 to 5; 4 and 5 both fall to the default, so misc parts are
        // picked with chance 2/6 and each other slot with 1/6.
        switch (UnityEngine.Random.Range(0,6))
        {
            case 0:
                // Each slot list must hold at least one part: for an empty list Range(0, 0)
                // returns 0 and the indexing throws.
                return frontParts[UnityEngine.Random.Range(0, frontParts.Count)];
            case 1:
                return topParts[UnityEngine.Random.Range(0, topParts.Count)];
            case 2:
                return bottomParts[UnityEngine.Random.Range(0, bottomParts.Count)];
            case 3:
                return backParts[UnityEngine.Random.Range(0, backParts.Count)];
            default:
                return miscParts[UnityEngine.Random.Range(0, miscParts.Count)];
        }
    }

    public CarUp GetRandomPart(eCarSlot slot)
    {
        switch (slot)
        {
            case eCarSlot.Front:
                return frontParts[UnityEngine.Random.Range(0, frontParts.Count)];
            case eCarSlot.Top:
                return topParts[UnityEngine.Random.Range(0, topParts.Count)];
            case eCarSlot.Bottom:
                return bottomParts[UnityEngine.Random.Range(0, bottomParts.Count)];
            case eCarSlot.Back:
                return backParts[UnityEngine.Random.Range(0, backParts.Count)];
            // Any slot other than the four named here draws from the misc list.
            default:
                return miscParts[UnityEngine.Random.Range(0, miscParts.Count)];
        }
    }
}

[System.Serializable]
public class CarUp
{
    public eCarSlot slot;
    public string name;
    public string description;
    /// <summary>
    /// Index of the upgrade's frame in the sprite sheet, passed to SetCurFrame.
    /// </summary>
    public int frame;

    public void Serialize(string SlotPrefix, bool bSaving)
    {
    }
}
