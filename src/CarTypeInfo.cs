/*
 * Holds per-car stat tables and display names, read for the car in Stats.CarType, and marks a car
 * type as unlocked in the saved flags. Stats are looked up by the car enum's integer value, and
 * names come from a switch over the named car types.
 */
using UnityEngine;

public static class CarTypeInfo
{
    /// <summary>
    /// Each table has six entries indexed by (int)eCar, so their order must follow the enum's
    /// values; a value of 2, for example, gives speed 4, durability 1 and relability 4.
    /// </summary>
    public static int[] speed = { 3, 1, 4, 5, 2, 5 };
    public static int[] durability = { 3, 5, 1, 3, 2, 5 };
    public static int[] relability = { 3, 3, 4, 1, 5, 5 };

    public static int Speed
    {
        get { return speed[(int)Stats.CarType]; }
    }

    public static int Durability
    {
        get { return durability[(int)Stats.CarType]; }
    }

    public static int Relability
    {
        get { return relability[(int)Stats.CarType]; }
    }

    /// <summary>
    /// Short form, lower-case for most cars. NameUp gives the capitalised form, and CarName returns
    /// the same capitalised names for any car passed in.
    /// </summary>
    public static string Name
    {
        get
        {
            switch (Stats.CarType)
            {
                case eCar.StationWagon:
                    return "station wagon";
                case eCar.Hummer:
                    return "SUV";
                case eCar.Jaguar:
                    return "jag";
                case eCar.MadMax:
                    return "interceptor";
                case eCar.SamRami:
                    return "Classic";
                case eCar.UFO:
                    return "UFO";
                default:
                    return "SHITS BROKE!";
            }
        }
    }

    public static string NameUp
    {
        get
        {
            switch (Stats.CarType)
            {
                case eCar.StationWagon:
                    return "Station wagon";
                case eCar.Hummer:
                    return "SUV";
                case eCar.Jaguar:
                    return "Jag";
                case eCar.MadMax:
                    return "Interceptor";
                case eCar.SamRami:
                    return "The Classic";
                case eCar.UFO:
                    return "UFO";
                default:
                    return "SHITS BROKE!";
            }
        }
    }

    public static string CarName(eCar car)
    {
        switch (car)
        {
            case eCar.StationWagon:
                return "Station wagon";
            case eCar.Hummer:
                return "SUV";
            case eCar.Jaguar:
                return "Jag";
            case eCar.MadMax:
                return "Interceptor";
            case eCar.SamRami:
                return "The Classic";
            case eCar.UFO:
                return "UFO";
            default:
                return "SHITS BROKE!";
        }
    }

    /// <summary>
    /// Does nothing when the current car is the UFO or when Stats.bOwnsFinalCut is false. Otherwise
    /// only the first unlock of a type sets its flag, queues a popup and saves; later calls find
    /// the flag already set and return.
    /// </summary>
    public static void UnlockCar(eCar carType)
    {
        if (Stats.CarType == eCar.UFO)
        {
            //don't allow unlocking if played as UFO (which is cheating)
            return;
        }
        if (!Stats.bOwnsFinalCut)
        {
            Debug.Log("Not unlocking " + carType + " because you don't own Final Cut.");
            return;
        }
        if (!Stats.carUnlocks[(int)carType])
        {
            Stats.carUnlocks[(int)carType] = true;
            Unlocks.Instance.QueuePopup(carType);
            Stats.SaveUnlocks(true);
        }
    }
}
