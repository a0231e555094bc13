/*
 * Builds weighted random map events for each travel step and applies their effects to the shared
 * `Stats` state. `Start` adjusts the inspector weights for mode, difficulty, modifiers and car. It
 * then precomputes running-sum thresholds for the top-level categories and for the resource,
 * sickness and weather lists. `GetPendingEvent` rolls once against those thresholds and hands off
 * to a category generator, which fills a `PendingEvent` with the chosen event, an amount and
 * sometimes a custom message. `ApplyPendingEvent` later dispatches on the event kind to change
 * resources, health, sickness, weather or combat targeting, and returns the text to show. Several
 * generators and appliers return null when the event should silently not happen, so callers must
 * handle a null result.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapEvents : MonoBehaviour
{
    #region FIELDS -----------------------------------

    /// <summary>
    /// Backing field for `Instance`; it stays null until this component's `Start` has run.
    /// </summary>
    private static MapEvents instance;

    /// <summary>
    /// Relative chances of each top-level category, set in the inspector; `Start` modifies these
    /// values in place before building the thresholds.
    /// </summary>
    public float EventWeightNothing;
    public float EventWeightResource;
    public float EventWeightSickness;
    public float EventWeightPOI;
    public float EventWeightWeather;
    public float EventWeightTombstone;
    public float EventWeightCombat;

    /// <summary>
    /// Running-sum upper bounds in the order Nothing, Resource, Sickness, POI, Tombstone, Weather,
    /// Combat; a roll belongs to the first bound it does not exceed.
    /// </summary>
    private float _sumNothing;
    private float _sumResource;
    private float _sumSickness;
    private float _sumPOI;
    private float _sumWeather;
    private float _sumTombstone;
    private float _sumCombat;
    /// <summary>
    /// Upper end of the top-level roll; it adds the same terms in the same order as `_sumCombat`,
    /// so the two are equal.
    /// </summary>
    private float _totalWeight;

    /// <summary>
    /// Resource total reached before the expansion entries were appended; a roll above it falls in
    /// the expansion part of `_resourceSums`. It is only set when the expansion is owned.
    /// </summary>
    private float _expansionStarts;
    /// <summary>
    /// Resource total reached before the Final Cut entries were appended, only set when Final Cut
    /// is owned.
    /// </summary>
    private float _finalCutStarts;
    /// <summary>
    /// Cumulative resource weights laid out as base list, then expansion list, then combined Final
    /// Cut list, so index i of a later list lives at i plus the counts of the lists before it.
    /// </summary>
    private List<float> _resourceSums;
    private List<float> _sicknessSums;
    private List<float> _weatherSums;
    private float _resourceTotal;
    private float _sicknessTotal;
    private float _weatherTotal;
    /// <summary>
    /// Base resource events; the first `Infect` entry and the broken-arm entry are also looked up
    /// by the tutorial generators.
    /// </summary>
    public List<EventResource> EventResourceList;
    public List<EventResource> ExpansionEventResourceList;
    public List<EventResource> FinalCutResourceList1;
    public List<EventResource> FinalCutResourceList2;
    /// <summary>
    /// Final Cut lists 1 and 2 concatenated in `Start`; stays null when Final Cut is not owned.
    /// </summary>
    private List<EventResource> FinalCutResourseListCombined;
    public List<EventSickness> EventSicknessList;
    public List<EventWeather> EventWeatherList;
    public List<EventCombat> EventCombatList;

    #endregion

    #region PROPERTIES -------------------------------

    /// <summary>
    /// Last `MapEvents` whose `Start` ran; null before that.
    /// </summary>
    public static MapEvents Instance
    {
        get { return instance; }
    }

    #endregion

    #region METHODS ----------------------------------

    /// <summary>
    /// One-time setup: modifiers must be applied to the weights before the running sums are built,
    /// because `GetPendingEvent` reads only the sums. Running it twice would stack the multipliers
    /// and double-count the list totals.
    /// </summary>
    private void Start()
    {
        instance = this;

        // The additive Halloween shift happens before difficulty scaling. For example, Nothing 20
        // on easy becomes 15, then 15 × 1.4 = 21.
        if (Stats.Halloween)
        {
            EventWeightNothing -= 5;
            EventWeightResource += 7;
        }

        // Endless mode uses the hard multipliers and ignores `Stats.Difficulty`.
        if (Stats.Endless)
        {
            EventWeightNothing *= 0.8f;
            EventWeightSickness *= 1.2f;
            EventWeightWeather *= 1.2f;
            EventWeightCombat *= 1.1f;
        }
        else
        {
            // A difficulty outside 1 to 4 leaves the weights unscaled.
            switch (Stats.Difficulty)
            {
                case 1: //easy
                    EventWeightNothing *= 1.4f;
                    EventWeightSickness *= 0.8f;
                    EventWeightWeather *= 0.8f;
                    EventWeightCombat *= 0.8f;
                    break;
                case 2: //normal
                    EventWeightNothing *= 1.0f;
                    EventWeightSickness *= 1.0f;
                    EventWeightWeather *= 1.0f;
                    EventWeightCombat *= 1.0f;
                    break;
                case 3: //hard
                    EventWeightNothing *= 0.8f;
                    EventWeightSickness *= 1.2f;
                    EventWeightWeather *= 1.2f;
                    EventWeightCombat *= 1.1f;
                    break;
                case 4: //bloodbath
                    EventWeightNothing *= 0.8f;
                    EventWeightSickness *= 1.4f;
                    EventWeightWeather *= 1.4f;
                    EventWeightCombat *= 1.2f;
                    break;
            }    
        }

        // These stack on the endless multipliers: Weather ends at 1.2 × 1.5 = 1.8 times its
        // inspector value with Bad Weather on.
        if (Stats.Endless)
        {
            if (EndlessModifiers.Instance.CheckModifierOn("Bad Weather"))
            {
                EventWeightWeather *= 1.5f;
            }

            if (EndlessModifiers.Instance.CheckModifierOn("Fortitude"))
            {
                EventWeightSickness *= 0.5f;
            }
        }

        if (Stats.CarType == eCar.SamRami)
        {
            EventWeightTombstone *= 2;
        }

        if (Stats.CarType == eCar.Jaguar)
        {
            EventWeightPOI *= 2;
        }
        
        // Tombstone is summed before Weather here, so the threshold order differs from the field
        // order and matches the checks in `GetPendingEvent`. Example: weights 10, 5, 2, 1, 1, 3, 3
        // give bounds 10, 15, 17, 18, 19, 22, 25, and a roll of 12 picks Resource.
        _sumNothing = EventWeightNothing;
        _sumResource = _sumNothing + EventWeightResource;
        _sumSickness = _sumResource + EventWeightSickness;
        _sumPOI = _sumSickness + EventWeightPOI;
        _sumTombstone = _sumPOI + EventWeightTombstone;
        _sumWeather = _sumTombstone + EventWeightWeather;
        _sumCombat = _sumWeather + EventWeightCombat;
        _totalWeight = EventWeightNothing + EventWeightResource + EventWeightSickness + EventWeightPOI + EventWeightTombstone + EventWeightWeather + EventWeightCombat;

        _resourceSums = new List<float>();
        _sicknessSums = new List<float>();
        _weatherSums = new List<float>();
        
        // Car-part event weight shift from reliability: 5 gives −1 (rarer breakdowns), 1 gives +1
        // and 3 gives 0. It is applied to the listed event objects themselves.
        float carPartImpact = -(CarTypeInfo.Relability - 3) / 2;
        foreach (var r in EventResourceList)
        {
            if (r.EventSubtype == eEventSubtype.CarPart)
            {
                r.Weight += carPartImpact;
            }    
            // `_resourceTotal` is never reset, so it keeps growing across the three loops and
            // forms one continuous range for `GetResourceEvent`.
            _resourceTotal += r.Weight;
            _resourceSums.Add(_resourceTotal);
        }

        if (Stats.bOwnsEndlessExpansion)
        {
            // Recorded before the expansion weights are added, so it marks where the expansion
            // range begins.
            _expansionStarts = _resourceTotal;
            foreach (var r in ExpansionEventResourceList)
            {
                if (r.EventSubtype == eEventSubtype.CarPart)
                {
                    r.Weight += carPartImpact;
                }    
                _resourceTotal += r.Weight;
                _resourceSums.Add(_resourceTotal);
            }    
        }

        if (Stats.bOwnsFinalCut)
        {
            // The two Final Cut lists are merged so that one index maps straight onto
            // `_resourceSums`.
            FinalCutResourseListCombined = new List<EventResource>();
            FinalCutResourseListCombined.AddRange(FinalCutResourceList1);
            FinalCutResourseListCombined.AddRange(FinalCutResourceList2);

            // Equals the base total, or base plus expansion, depending on ownership;
            // `GetResourceEvent` picks its index offset to match.
            _finalCutStarts = _resourceTotal;
            foreach (var r in FinalCutResourseListCombined)
            {
                if (r.EventSubtype == eEventSubtype.CarPart)
                {
                    r.Weight += carPartImpact;
                }
                _resourceTotal += r.Weight;
                _resourceSums.Add(_resourceTotal);
            }
        }

        foreach (var s in EventSicknessList)
        {
            _sicknessTotal += s.Weight;
            _sicknessSums.Add(_sicknessTotal);
        }

        foreach (var w in EventWeatherList)
        {
            _weatherTotal += w.Weight;
            _weatherSums.Add(_weatherTotal);
        }
    }

    /// <summary>
    /// Picks one event per call. In the tutorial, states 9, 10 and 11 each return a scripted event
    /// and advance the state, and the third also saves. Other tutorial states fall through to the
    /// normal roll.
    /// </summary>
    public PendingEvent GetPendingEvent()
    {
        if (Stats.bTutorial)
        {
            if (Stats.TutorialState == 9)
            {
                Stats.TutorialState = 10;
                return GenerateBrokenArm();
            }
            else if (Stats.TutorialState == 10)
            {
                Stats.TutorialState = 11;
                return GenerateDysentery();
            }
            else if (Stats.TutorialState == 11)
            {
                Stats.TutorialState = 12;
                Stats.Save(true, true);
                return GenerateZombieBite();
            }
        }
        
        // `Random.Range` with floats includes both ends, so the roll can equal `_totalWeight` and
        // still hit the last bound.
        float rand = UnityEngine.Random.Range(0f, _totalWeight);

        // Bounds are tested with `<=` in ascending order, so a roll exactly on a boundary goes to
        // the earlier category, and a zero-weight category is skipped because its bound equals the
        // previous one.
        if (rand <= _sumNothing)
        {
            //do nothing!
            Debug.Log(rand + " Nothing");
            // A `PendingEvent` with a null `mapEvent` means nothing happens; `GetEventKind`
            // reports it as Special.
            return new PendingEvent();
        }
        if (rand <= _sumResource)
        {
            Debug.Log(rand + " Resource");
            return GetResourceEvent();
        }
        if (rand <= _sumSickness)
        {
            Debug.Log(rand + " Sickness");
            return GetSicknessEvent();
        }
        if (rand <= _sumPOI)
        {
            Debug.Log(rand + " POI");
            return GetPOIEvent();
        }
        if (rand <= _sumTombstone)
        {
            Debug.Log(rand + " Tombstone");
            return GetTombstoneEvent();
        }
        if (rand <= _sumWeather)
        {
            Debug.Log(rand + " Weather");
            return GetWeatherEvent();
        }
        if (rand <= _sumCombat)
        {
            Debug.Log(rand + " Combat");
            return GetCombatEvent();
        }

        // Reached only if the roll exceeds `_sumCombat`.
        Debug.LogError("GetEvent error!");
        return new PendingEvent();
    }

    /// <summary>
    /// Chooses a weighted resource event, or uses a caller-given roll in `[0, _resourceTotal]`; −1
    /// means roll here. It may return null (Hummer SUV case) or an event whose text has been
    /// swapped for a car-part message.
    /// </summary>
    public PendingEvent GetResourceEvent(float rand = -1)
    {
        if (rand == -1)
        {
            rand = UnityEngine.Random.Range(0f, _resourceTotal);
        }

        var pe = new PendingEvent();
        EventResource e = null;

        // The roll is first matched to the sub-range it falls in (Final Cut, then expansion, then
        // base) and only that list is scanned, with the index offset by the lengths of the lists
        // in front of it.
        if (Stats.bOwnsEndlessExpansion && Stats.bOwnsFinalCut && rand > _finalCutStarts)
        {
            // With both packs owned, Final Cut entries sit after base and expansion in
            // `_resourceSums`.
            var staterLength = EventResourceList.Count + ExpansionEventResourceList.Count;
            
            for (int i = 0; i < FinalCutResourseListCombined.Count; i++)
            {
                if (rand <= _resourceSums[i + staterLength])
                {
                    e = FinalCutResourseListCombined[i];
                    break;
                }
            }
        }
        else if (!Stats.bOwnsEndlessExpansion && Stats.bOwnsFinalCut && rand > _finalCutStarts)
        {
            // Without the expansion, Final Cut entries follow the base list directly.
            var staterLength = EventResourceList.Count;
            
            for (int i = 0; i < FinalCutResourseListCombined.Count; i++)
            {
                if (rand <= _resourceSums[i + staterLength])
                {
                    e = FinalCutResourseListCombined[i];
                    break;
                }
            }
        }
        else if (Stats.bOwnsEndlessExpansion && rand > _expansionStarts)
        {
            var staterLength = EventResourceList.Count;

            for (int i = 0; i < ExpansionEventResourceList.Count; i++)
            {
                if (rand <= _resourceSums[i + staterLength])
                {
                    e = ExpansionEventResourceList[i];
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < EventResourceList.Count; i++)
            {
                if (rand <= _resourceSums[i])
                {
                    e = EventResourceList[i];
                    break;
                }
            }
        }

        // The amount is a float drawn between `MinMax.x` and `MinMax.y`; its sign decides gain or
        // loss later in `ApplyResourceEvent`.
        pe.num = Random.Range(e.MinMax.x, e.MinMax.y);
        pe.mapEvent = e;

        // Halloween-tagged events are rerolled outside Halloween with a fresh roll, so a
        // caller-given roll is dropped on reroll.
        if (!Stats.Halloween && pe.mapEvent.Text.Contains("[Halloween]"))
        {
            return GetResourceEvent();
        }

        // A Hummer ignores SUV-type events half the time; null tells the caller there is no event.
        if (Stats.CarType == eCar.Hummer && pe.mapEvent.EventSubtype == eEventSubtype.SUV)
        {
            if (UnityEngine.Random.value > 0.5f)
            {
                return null;
            }
        }

        // An owned car part that counters this subtype replaces the event with an empty
        // `EventResource`, a zero amount and flavour text. The `else if` chain means only the
        // first matching subtype is checked.
        if (Stats.FrontCarPart != null && pe.mapEvent.EventSubtype == eEventSubtype.Cowcatcher)
        {
            if (Stats.FrontCarPart.name == "Cowcatcher")
            {
                switch (UnityEngine.Random.Range(0, 4))
                {
                    case 0:
                        pe.message = "You plow through some rubble.";
                        break;
                    case 1:
                        pe.message = "You plow through some corpses.";
                        break;
                    case 2:
                        pe.message = "You plow through cars blocking the road.";
                        break;
                    case 3:
                        pe.message = "You plow through a military blockade.";
                        break;
                }
                pe.num = 0;
                pe.mapEvent = new EventResource();
            }
        }
        else if (Stats.MiscCarPart != null && pe.mapEvent.EventSubtype == eEventSubtype.GPS)
        {
            if (Stats.MiscCarPart.name == "GPS")
            {
                switch (UnityEngine.Random.Range(0, 2))
                {
                    case 0:
                        pe.message = "You almost lose the road but your GPS guides you back.";
                        break;
                    case 1:
                        pe.message = "You almost take a wrong turn but the GPS keeps you on track.";
                        break;
                }
                pe.num = 0;
                pe.mapEvent = new EventResource();
            }
        }
        else if (Stats.TopCarPart != null && pe.mapEvent.EventSubtype == eEventSubtype.Carrier)
        {
            if (Stats.TopCarPart.name == "Carrier")
            {
                switch (UnityEngine.Random.Range(0, 2))
                {
                    case 0:
                        pe.message = "You hit a nasty bump but your carrier keeps anything from falling off.";
                        break;
                    case 1:
                        pe.message = "You catch a bandit trying to steal gas cans but the carrier is locked tight.";
                        break;
                }
                pe.num = 0;
                pe.mapEvent = new EventResource();
            }
        }
        else if (Stats.TopCarPart != null && pe.mapEvent.EventSubtype == eEventSubtype.ArmoredWindows)
        {
            if (Stats.TopCarPart.name == "Armored Windows")
            {
                pe.message = "[Player] almost gets bit by a passing zombie but the armored windows keeps them safe.";
                pe.num = 0;
                pe.mapEvent = new EventResource();
            }
        }

        // Time events take effect right away by scaling GPS speed by 1 + the truncated amount. For
        // example, 2.7 gives ×3, while −0.5 truncates to 0 and gives ×1. `ApplyResourceEvent`
        // makes no further change for Time.
        if (pe.mapEvent.Resource == eResource.Time)
        {
            GPS.Instance.MoveSpeed = GPS.Instance.MoveSpeed * (1 + (int)pe.num);
        }

        return pe;
    }

    /// <summary>
    /// Weighted pick from `EventSicknessList` against `_sicknessSums`; −1 means roll here. The
    /// event is only chosen, and the sick party member is picked in `ApplySicknessEvent`.
    /// </summary>
    public PendingEvent GetSicknessEvent(float rand = -1)
    {
        if (rand == -1)
        {
            rand = UnityEngine.Random.Range(0f, _sicknessTotal);
        }

        var pe = new PendingEvent();
        EventSickness e = null;
        
        for (int i = 0; i < EventSicknessList.Count; i++)
        {
            if (rand <= _sicknessSums[i])
            {
                e = EventSicknessList[i];
                break;
            }
        }

        pe.mapEvent = e;

        return pe;
    }

    /// <summary>
    /// POI events carry no data besides a prompt; integer `Random.Range` excludes its upper bound,
    /// so 0 to 3 covers all four messages and `default` is never hit.
    /// </summary>
    public PendingEvent GetPOIEvent()
    {
        var pe = new PendingEvent();
        pe.mapEvent = new EventPOI();

        var rand = Random.Range(0, 4);
        switch (rand)
        {
            case 0:
                pe.message = "It looks like something interesting is happening off to the side of the road. Would you like to get out and look?";
                break;
            case 1:
                pe.message = "Something catches your eye off the road. Would you like to get out and investigate?";
                break;
            case 2:
                pe.message = "You notice something going on a ways off from the road. Will you get out and look?";
                break;
            case 3:
                pe.message = "You think you see something going on in the distance. Will you get out of the car to investigate?";
                break;
            default:
                break;
        }

        return pe;
    }
    
    /// <summary>
    /// Same pattern as `GetPOIEvent`, with tombstone prompts.
    /// </summary>
    public PendingEvent GetTombstoneEvent()
    {
        var pe = new PendingEvent();
        pe.mapEvent = new EventTombstone();

        var rand = Random.Range(0, 4);
        switch (rand)
        {
            case 0:
                pe.message = "You see a tombstone by the side of the road. Would you like to stop and investigate?";
                break;
            case 1:
                pe.message = "You see the remains of another party before you. Would you like to stop and look?";
                break;
            case 2:
                pe.message = "You see the grave of some poor soul buried at the side of the road. Will you stop to look?";
                break;
            case 3:
                pe.message = "There is a tombstone in the distance. Will you get out and look?";
                break;
            default:
                break;
        }

        return pe;
    }

    /// <summary>
    /// Uniform pick from `EventCombatList`; without Final Cut the exclusive upper bound `Count-1`
    /// leaves out the last entry.
    /// </summary>
    public PendingEvent GetCombatEvent()
    {
        var pe = new PendingEvent();

        int rand = 0;

        if (Stats.bOwnsFinalCut)
        {
            rand = Random.Range(0, EventCombatList.Count);
        }
        else
        {
            rand = Random.Range(0, EventCombatList.Count-1);
        }
        
        pe.mapEvent = EventCombatList[rand];
        pe.message = pe.mapEvent.Text;

        // A MadMax car avoids Interceptor combat half the time, signalled by null.
        if (Stats.CarType == eCar.MadMax && pe.mapEvent.EventSubtype == eEventSubtype.Interceptor)
        {
            if (UnityEngine.Random.value > 0.5f)
            {
                return null;
            }
        }
        
        // Hostage combat needs a party member from `RandomPartyMember(ref Stats.players[0])`; when
        // that returns null, the event is dropped.
        if (pe.mapEvent.Combat == "Hostage")
        {
            if (Stats.RandomPartyMember(ref Stats.players[0]) == null)
            {
                return null;
            }
        }

        return pe;
    }

    /// <summary>
    /// Rolls weighted weather, rerolling until the pick passes every filter. A caller-given roll is
    /// used for the first attempt only, because each rejection resets it to −1.
    /// </summary>
    public PendingEvent GetWeatherEvent(float rand = -1)
    {
        var pe = new PendingEvent();
        pe.mapEvent = new EventWeather();

        var exception = false;
        
        // Outside endless mode, non-neutral weather must match the weather side of the current
        // destination.
        if (!Stats.Endless)
        {
            while (!exception)
            {
                exception = true;
            
                if (rand == -1)
                {
                    rand = UnityEngine.Random.Range(0f, _weatherTotal);
                }
        
                for (int i = 0; i < EventWeatherList.Count; i++)
                {
                    if (rand <= _weatherSums[i])
                    {
                        pe.mapEvent = EventWeatherList[i];
                        break;
                    }
                }

                if (pe.mapEvent.WeatherSide != eWeatherSide.Neutral && pe.mapEvent.WeatherSide != Stats.CurrentDestination.weatherSide)
                {
                    rand = -1;
                    exception = false;
                }

                // Rerolls so the weather always changes from what `Stats.Weather` holds now.
                if (pe.mapEvent.WeatherCondition == Stats.Weather)
                {
                    rand = -1;
                    exception = false;
                }

                // The condition rejects every time except exactly 8, so Heat is only accepted when
                // `Stats.Time` is 8.
                if (pe.mapEvent.WeatherCondition == eWeather.Heat)
                {
                    if (Stats.Time < 8 || Stats.Time > 8)
                    {
                        rand = -1;
                        exception = false;
                    }
                }
            }
        }
        else
        {
            // Endless mode applies the same filters except the destination side check.
            while (!exception)
            {
                exception = true;

                if (rand == -1)
                {
                    rand = UnityEngine.Random.Range(0f, _weatherTotal);
                }

                for (int i = 0; i < EventWeatherList.Count; i++)
                {
                    if (rand <= _weatherSums[i])
                    {
                        pe.mapEvent = EventWeatherList[i];
                        break;
                    }
                }

                if (pe.mapEvent.WeatherCondition == Stats.Weather)
                {
                    rand = -1;
                    exception = false;
                }

                if (pe.mapEvent.WeatherCondition == eWeather.Heat)
                {
                    if (Stats.Time < 8 || Stats.Time > 8)
                    {
                        rand = -1;
                        exception = false;
                    }
                }
            }
        }

        // The messages below only change the text for a matching car part. `ApplyWeatherEvent`
        // still applies the weather condition and length unchanged.
        pe.message = pe.mapEvent.Text;

        if (Stats.FrontCarPart != null && pe.mapEvent.WeatherCondition == eWeather.Fog)
        {
            if (Stats.FrontCarPart.name == "Fog Lights")
            {
                pe.message = "A heavy fog rolls in but your fog lights make the path clear.";
            }
        }

        if (Stats.BottomCarPart != null && pe.mapEvent.WeatherCondition == eWeather.Blizzard)
        {
            if (Stats.BottomCarPart.name == "Snow Tires")
            {
                pe.message = "You get caught in a blizzard. The cold will tax your health but your snow tires keep you moving at your pace.";
            }
        }

        if (Stats.BottomCarPart != null && pe.mapEvent.WeatherCondition == eWeather.Rain)
        {
            if (Stats.BottomCarPart.name == "Rain Tires")
            {
                pe.message = "It starts raining heavily but your rain tires take care of that problem.";
            }
        }

        if (Stats.BottomCarPart != null && pe.mapEvent.WeatherCondition == eWeather.Sand)
        {
            if (Stats.BottomCarPart.name == "Offroad Tires")
            {
                pe.message = "A sandstorm kicks up but your offroad tires mean it's not a problem.";
            }
        }

        if (Stats.TopCarPart != null && pe.mapEvent.WeatherCondition == eWeather.Heat)
        {
            if (Stats.TopCarPart.name == "Tinted Windows")
            {
                pe.message = "Your tinted windows keep you protected from the heat wave.";
            }
        }
        
        return pe;
    }

    /// <summary>
    /// Tutorial helper returning the first base resource event flagged `Infect`; `mapEvent` is null
    /// if none is flagged.
    /// </summary>
    public PendingEvent GenerateZombieBite()
    {
        var pe = new PendingEvent();
        EventResource e = null;

        for (int i = 0; i < EventResourceList.Count; i++)
        {
            if (EventResourceList[i].Infect)
            {
                e = EventResourceList[i];
                break;
            }
        }

        pe.mapEvent = e;

        return pe;
    }

    /// <summary>
    /// Tutorial helper found by an exact text match, so editing that event's text in the list
    /// breaks the lookup.
    /// </summary>
    public PendingEvent GenerateBrokenArm()
    {
        var pe = new PendingEvent();
        EventResource e = null;

        for (int i = 0; i < EventResourceList.Count; i++)
        {
            if (EventResourceList[i].Text == "[Player] has a broken arm.")
            {
                e = EventResourceList[i];
                break;
            }
        }

        pe.mapEvent = e;

        return pe;
    }

    /// <summary>
    /// Tutorial helper found by the sickness name "dysentery", matched exactly.
    /// </summary>
    public PendingEvent GenerateDysentery()
    {
        var pe = new PendingEvent();
        EventSickness e = null;

        for (int i = 0; i < EventSicknessList.Count; i++)
        {
            if (EventSicknessList[i].Name == "dysentery")
            {
                e = EventSicknessList[i];
                break;
            }
        }

        pe.mapEvent = e;

        return pe;
    }

    /// <summary>
    /// A fixed tombstone prompt built without weights or randomness.
    /// </summary>
    public PendingEvent GetMyTombstone()
    {
        return new PendingEvent
               {
                   mapEvent = new EventTombstone(),
                   message = "You see a familiar looking tombstone. The mere sight of it sends chills up your spine. Will you get out and look?"
               };
    }

    /// <summary>
    /// Dispatches on the event kind and returns the text to display. POI, tombstone and any other
    /// kind return null here, and a null `mapEvent` would throw, so callers use `GetEventKind`
    /// first.
    /// </summary>
    public string ApplyPendingEvent(PendingEvent pe)
    {
        switch (pe.mapEvent.EventKind)
        {
            case eEvent.Resource:
                return ApplyResourceEvent(pe);
            case eEvent.Sickness:
                return ApplySicknessEvent(pe);
            case eEvent.Weather:
                return ApplyWeatherEvent(pe);
            case eEvent.Combat:
                return ApplyCombatEvent(pe);
            default:
                return null;
        }
    }

    /// <summary>
    /// Applies a resource event in stages: resolve which resource is affected, change `Stats`,
    /// apply damage, infection and upgrades, then fill the text placeholders. Returning null means
    /// the event is dropped.
    /// </summary>
    public string ApplyResourceEvent(PendingEvent pe)
    {
        bool carPartMissing = false;
        bool explicitCarPart = false;
        bool canRepairCarPart = true;
        eResource resource = pe.mapEvent.Resource;

        // Events that exclude the first player need another party member outside the tutorial.
        if (pe.mapEvent.NotP1)
        {
            if (pe.mapEvent.Text.Contains("[Player]"))
            {
                if (!Stats.bTutorial && Stats.RandomPartyMember(ref Stats.players[0]) == null)
                {
                    return null;
                }
            }
        }

        // Resource Nothing means "lose or gain something random held": a random stocked resource
        // is picked and the amount is rescaled for it.
        if (resource == eResource.Nothing)
        {
            carPartMissing = true;
            resource = RandomResource();

            if (resource == eResource.Nothing)
            {
                return null;
            }

            // The rescaled amount is kept at least 1 for gains and at most −1 for losses. For
            // example, a loss that `GetResourceAmount` turns into −0.2 becomes −1.
            if (pe.num > 0)
            {
                pe.num = Mathf.Max(1, Stats.GetResourceAmount(resource, pe.num));
            }
            else
            {
                pe.num = Mathf.Min(-1, Stats.GetResourceAmount(resource, pe.num));
            }
        }
        else if ((resource == eResource.CarParts || resource == eResource.Battery || resource == eResource.Muffler || resource == eResource.Tire))
        {
            // `carPartMissing` is only set in the Nothing branch, so here it is always false and
            // every car-part event is marked explicit.
            if (!carPartMissing)
            {
                explicitCarPart = true;
            }

            if (resource == eResource.CarParts)
            {
                resource = RandomCarPart();
            }

            // Premium parts guard their slot: Nev-R-Break always cancels the breakdown, and
            // Sup-R-Last cancels it on a 50% roll.
            if (resource == eResource.Muffler && Stats.BackCarPart != null)
            {
                if (Stats.BackCarPart.name == "Nev-R-Break Muffler")
                {
                    return null;
                }
                if (Stats.BackCarPart.name == "Sup-R-Last Muffler")
                {
                    if (UnityEngine.Random.Range(0, 2) == 1)
                        return null;
                }
            }
            else if (resource == eResource.Tire && Stats.BottomCarPart != null)
            {
                if (Stats.BottomCarPart.name == "Nev-R-Break Tires")
                {
                    return null;
                }
                if (Stats.BottomCarPart.name == "Sup-R-Last Tires")
                {
                    if (UnityEngine.Random.Range(0, 2) == 1)
                        return null;
                }
            }
            else if (resource == eResource.Battery && Stats.FrontCarPart != null)
            {
                if (Stats.FrontCarPart.name == "Nev-R-Break Battery")
                {
                    return null;
                }
                if (Stats.FrontCarPart.name == "Sup-R-Last Battery")
                {
                    if (UnityEngine.Random.Range(0, 2) == 1)
                        return null;
                }
            }

            // `RandomCarPart` returns Nothing when no part is owned, which cancels the event.
            if (resource == eResource.Nothing)
            {
                return null;
            }
        }

        if (resource == eResource.Time)
        {
        }
        else
        {
            // A broken car part with no spare in stock breaks the part on the car, and the message
            // later says it could not be replaced.
            if (explicitCarPart)
            {
                if (Stats.GetResource(resource) == 0 && pe.num < 0)
                {
                    Stats.BreakCarPart(resource);
                    canRepairCarPart = false;
                }
            }
            else
            {
                // A loss from an empty stock is dropped unless a message was already set, such as
                // the car-part flavour text from `GetResourceEvent`.
                if (resource != eResource.Nothing && IsNoChange(resource, pe.num))
                    if (string.IsNullOrEmpty(pe.message)) return null;
            }

            // Losses are capped at the current stock. For example, stock 3 and amount −5 becomes
            // −3, so the resource never goes negative.
            if (-pe.num > Stats.GetResource(resource))
            {
                pe.num = -Stats.GetResource(resource);
            }

            Stats.GiveResource(resource, pe.num);
        }

        Debug.Log(pe.num + " " + resource);

        if (string.IsNullOrEmpty(pe.message))
        {
            pe.message = pe.mapEvent.Text;
        }

        // With `TargetAll` every player takes the damage here, and the single-player damage below
        // is skipped to avoid hitting twice.
        if (pe.mapEvent.TargetAll)
        {
            foreach (var p in Stats.players)
            {
                p.ChangeHealth(-pe.mapEvent.Damage);
            }
        }

        if (pe.mapEvent.TargetCar)
        {
            Stats.CarHealth -= pe.mapEvent.Damage;
        }

        if (pe.mapEvent.CarUpgrade)
        {
            var part = Stats.GetRandomCarUpgrade();
            Stats.AttemptGiveCarUpgrade(part);
        }

        // The Chuck Norris rewrite must run before "[Player]" is replaced, because
        // `ChuckNorrisException` matches raw templates that still contain the placeholder.
        if (pe.message.Contains("[Player]"))
        {
            PartyMember p;

            if (Stats.bTutorial)
            {
                p = Stats.players[1];
            }
            else if (pe.mapEvent.NotP1)
            {
                p = Stats.RandomPartyMember(ref Stats.players[0]);
            }
            else
            {
                p = Stats.RandomPartyMember();
            }

            if (p.playerName.ToLower() == "chuck norris")
            {
                pe.message = ChuckNorrisException(pe.message);
            }

            pe.message = pe.message.Replace("[Player]", p.playerName);

            if (!pe.mapEvent.TargetAll)
                p.ChangeHealth(-pe.mapEvent.Damage);

            p.Infect(pe.mapEvent.Infect);

            // Only the first lost party member is recorded; later LostParty events leave
            // `Stats.LostPartyMember` unchanged.
            if (string.IsNullOrEmpty(Stats.LostPartyMember))
            {
                if (pe.mapEvent.EventSubtype == eEventSubtype.LostParty)
                {
                    Stats.LostPartyMember = p.playerName;
                }
            }
        }

        // "[car part]" becomes the part name when replaced from stock; when nothing was in stock,
        // the whole message is replaced.
        if (pe.message.Contains("[car part]"))
        {
            if (!canRepairCarPart)
            {
                pe.message = "A " + Stats.GetResourceString(resource) + " has broken. You don't have the supplies to replace it. Try trading for one.";
            }
            else
            {
                pe.message = pe.message.Replace("[car part]", Stats.GetResourceString(resource, pe.num));
            }
        }
        else if (explicitCarPart)
        {
            if (!canRepairCarPart)
            {
                pe.message += " You don't have the supplies to replace it. Try trading for one.";
            }
            else
            {
                pe.message += " You replace it from supplies.";
            }
        }

        // Amounts are shown without a sign. For example, −3 Food gives "3 " followed by the
        // resource name for −3.
        if (pe.message.Contains("[resource]"))
        {
            pe.message = pe.message.Replace("[resource]", Mathf.Abs(pe.num) + " " + Stats.GetResourceString(resource, pe.num));
        }

        if (pe.message.Contains("[Halloween]"))
        {
            pe.message = pe.message.Replace("[Halloween]", string.Empty);
        }

        if (pe.message.Contains("[car]"))
        {
            pe.message = pe.message.Replace("[car]", CarTypeInfo.Name);
        }

        return pe.message;
    }

    /// <summary>
    /// Maps exact unsubstituted templates to alternate lines. The four disappearance templates also
    /// count toward the Chuck Norris achievement each time they match. Any other text is returned
    /// unchanged.
    /// </summary>
    public string ChuckNorrisException(string message)
    {
        if (message == "[Player] was bitten by a zombie.")
        {
            return "[Player] bit a zombie.";
        }
        if (message == "[Player] walks off to take a piss and comes back with a bite wound.")
        {
            return "[Player] walks off to take a piss and comes back with ten bite wounds.";
        }
        if (message == "A zombie manages to grasp and bite [Player].")
        {
            return "[Player] manages to grasp and bite a zombie.";
        }
        if (message == "[Player] was bitten while trying to steal [resource] from a corpse.")
        {
            return "A zombie was bitten while trying to steal [resource] from [Player].";
        }
        if (message == "[Player] has a broken arm.")
        {
            return "[Player] did an awesome karate chop that broke his arm.";
        }
        if (message == "[Player] breaks a rib.")
        {
            return "[Player] dares you to punch him in the ribs as hard as you can.";
        }
        if (message == "[Player] sits down wrong.")
        {
            return "[Player] sits down wrong.";
        }
        if (message == "[Player] gets mauled by a wild dog.")
        {
            return "[Player] plays with a wild bear too rougly and gets lightly mauled.";
        }
        if (message == "[Player] has a broken leg.")
        {
            return "[Player] did a spinning kick in the car and broke his leg.";
        }
        if (message == "[Player] gets shot by a stray bullet.")
        {
            return "[Player] takes a bullet for you.";
        }
        if (message == "[Player] gets stabbed in an argument.")
        {
            return "[Player] stabs himself in an argument with himself.";
        }
        if (message == "[Player] cracks their skull.")
        {
            return "[Player] headbutts a piece of wood for some reason.";
        }
        if (message == "[Player] wandered off and can't be found.")
        {
            CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_ChuckNorris);
            return "Suddenly, you spot an incoming nuclear missile. [Player] knows what must be done. He bursts from the roof of the car and grapples the missile, dragging it into space with him. After a moment of silence you see a radiant burst of light. You look to the sky and shed a single tear.";
        }
        if (message == "[Player] gets out to take a piss. They never return.")
        {
            CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_ChuckNorris);
            return "Suddenly, you spot an incoming nuclear missile. [Player] knows what must be done. He bursts from the roof of the car and grapples the missile, dragging it into space with him. After a moment of silence you see a radiant burst of light. You look to the sky and shed a single tear.";
        }
        if (message == "[Player] gets surrounded by zombies. You don't go back for them.")
        {
            CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_ChuckNorris);
            return "Suddenly, you spot an incoming nuclear missile. [Player] knows what must be done. He bursts from the roof of the car and grapples the missile, dragging it into space with him. After a moment of silence you see a radiant burst of light. You look to the sky and shed a single tear.";
        }
        if (message == "You get in an argument with [Player] and they walk off.")
        {
            CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_ChuckNorris);
            return "Suddenly, you spot an incoming nuclear missile. [Player] knows what must be done. He bursts from the roof of the car and grapples the missile, dragging it into space with him. After a moment of silence you see a radiant burst of light. You look to the sky and shed a single tear.";
        }
        return message;
    }

    /// <summary>
    /// Makes one party member sick; picks `players[1]` in the tutorial and otherwise a random
    /// healthy member, and returns null when there is none.
    /// </summary>
    public string ApplySicknessEvent(PendingEvent pe)
    {
        PartyMember p;
        if (Stats.bTutorial)
        {
            p = Stats.players[1];
        }
        else
        {
            p = Stats.RandomHealthyPartyMember();
        }

        if (p == null)
        {
            return null;
        }

        p.condition = eCondition.Sick;

        // An infected member gets the event's infected variant, lasting two steps longer than its
        // listed length.
        if (p.infected && !string.IsNullOrEmpty(pe.mapEvent.InfectName))
        {
            p.sickness = pe.mapEvent.InfectName;
            p.sicknessTerm = pe.mapEvent.Length + 2;
        }
        else
        {
            p.sickness = pe.mapEvent.Name;
            p.sicknessTerm = pe.mapEvent.Length;
        }
        
        if (Stats.Halloween && pe.mapEvent.Name == "exhaustion")
        {
            p.sickness = "too much candy";
            pe.message = p.playerName + " ate too much candy and got an upset tummy.";
        }
        else if (p.playerName.ToLower() == "chuck norris")
        {
            // Capitalises the sickness and swaps subject and object. For example, "dysentery"
            // gives "Dysentery has Chuck Norris".
            var sick = p.sickness;
            sick = sick.Substring(0, 1).ToUpper() + sick.Substring(1, sick.Length - 1);
            pe.message = sick + " has " + p.playerName;
        }
        else
        {
            pe.message = p.playerName + " has " + p.sickness;
        }

        return pe.message;
    }

    /// <summary>
    /// Sets the new weather and its duration; the message was already chosen in `GetWeatherEvent`.
    /// </summary>
    public string ApplyWeatherEvent(PendingEvent pe)
    {
        Stats.ChangeWeather(pe.mapEvent.WeatherCondition, pe.mapEvent.Length);
        return pe.message;
    }

    /// <summary>
    /// Picks a party member through `RandomPartyMember` given `players[0]` and stores them in
    /// `GameManager.TargetPlayer` for the combat that follows. When none exists, the target is
    /// cleared and the event dropped. Messages without "[Player]" leave `TargetPlayer` unchanged.
    /// </summary>
    public string ApplyCombatEvent(PendingEvent pe)
    {
        if (pe.message.Contains("[Player]"))
        {
            PartyMember p = null;

            p = Stats.RandomPartyMember(ref Stats.players[0]);

            if (p == null)
            {
                GameManager.TargetPlayer = null;
                return null;
            }

            pe.message = pe.message.Replace("[Player]", p.playerName);
            GameManager.TargetPlayer = p;
        }

        return pe.message;
    }

    /// <summary>
    /// True when the stock is zero and the amount would not add anything, so applying it would
    /// change nothing.
    /// </summary>
    public bool IsNoChange(eResource resource, float num)
    {
        if (Stats.GetResource(resource) == 0 && num <= 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uniform pick among the nine listed resources currently above zero, or Nothing when all are
    /// empty.
    /// </summary>
    public eResource RandomResource()
    {
        var eList = new List<eResource>();

        if (Stats.Ammo > 0)
            eList.Add(eResource.Ammo);
        if (Stats.Battery > 0)
            eList.Add(eResource.Battery);
        if (Stats.Food > 0)
            eList.Add(eResource.Food);
        if (Stats.Fuel > 0)
            eList.Add(eResource.Fuel);
        if (Stats.Medkit > 0)
            eList.Add(eResource.Medkit);
        if (Stats.Money > 0)
            eList.Add(eResource.Money);
        if (Stats.Muffler > 0)
            eList.Add(eResource.Muffler);
        if (Stats.Scrap > 0)
            eList.Add(eResource.Scrap);
        if (Stats.Tire > 0)
            eList.Add(eResource.Tire);

        if (eList.Count > 0)
            return eList[UnityEngine.Random.Range(0, eList.Count)];

        return eResource.Nothing;
    }

    /// <summary>
    /// Uniform pick among the car parts the `Has` flags report, or Nothing when none are set.
    /// </summary>
    public eResource RandomCarPart()
    {
        var eList = new List<eResource>();

        if (Stats.HasMuffler)
            eList.Add(eResource.Muffler);
        if (Stats.HasBattery)
            eList.Add(eResource.Battery);
        if (Stats.HasTire)
            eList.Add(eResource.Tire);

        if (eList.Count > 0)
            return eList[UnityEngine.Random.Range(0, eList.Count)];

        return eResource.Nothing;
    }

    #endregion
}

/// <summary>
/// Carries a generated event from generation to application: the event data, an optional message
/// that overrides the event's text, and a signed amount.
/// </summary>
[System.Serializable]
public class PendingEvent
{
    public string message;
    public MapEvent mapEvent;
    public float num;

    /// <summary>
    /// A null `mapEvent` (the "nothing happens" result) is reported as Special so that callers can
    /// branch without touching the null.
    /// </summary>
    public eEvent GetEventKind()
    {
        if (mapEvent == null)
            return eEvent.Special;
        return mapEvent.EventKind;
    }
}
