/*
 * Defines the map event records: a serializable base type whose public properties each forward to
 * a protected virtual getter, and subclasses for resources, sickness, points of interest,
 * tombstones, weather, combat and special events. Each subclass keeps its data in public fields
 * and overrides the getters for the data it carries. Unity serializes those public fields, so
 * stored values live in the subclasses, while code holding a MapEvent reference reads them through
 * the base properties. Any getter a subclass does not override falls back to the base default,
 * which is null, zero, false, a zero vector or a neutral enum value.
 */
using System;
using UnityEngine;

/// <summary>
/// Each property below is a non-virtual wrapper around a protected virtual getter. The base getters
/// return the defaults with Special as the kind, so a plain MapEvent reads as a special event that
/// carries no data.
/// </summary>
[Serializable]
public class MapEvent
{
    public MapEvent ()
    {
    }

    public eEvent EventKind {get { return GetEventKind(); }}
    protected virtual eEvent GetEventKind() {return eEvent.Special;}
    public eEventSubtype EventSubtype { get { return GetEventSubtype(); } }
    protected virtual eEventSubtype GetEventSubtype() { return eEventSubtype.None; }
    public string Text { get { return GetText(); } }
    protected virtual string GetText() { return null; }
    public eResource Resource { get { return GetResource(); } }
    protected virtual eResource GetResource() { return eResource.Nothing; }
    /// <summary>
    /// Returns the zero vector by default. Of the subclasses here, only EventResource supplies a
    /// value.
    /// </summary>
    public Vector2 MinMax { get { return GetMinMax(); } }
    protected virtual Vector2 GetMinMax() { return new Vector2(0,0); }
    public int Damage { get { return GetDamage(); } }
    protected virtual int GetDamage() { return 0; }
    public bool TargetAll { get { return GetTargetAll(); } }
    protected virtual bool GetTargetAll() { return false; }
    public bool NotP1 { get { return GetNotP1(); } }
    protected virtual bool GetNotP1() { return false; }
    public bool TargetCar { get { return GetTargetCar(); } }
    protected virtual bool GetTargetCar() { return false; }
    public bool Infect { get { return GetInfect(); } }
    protected virtual bool GetInfect() { return false; }
    public bool CarUpgrade { get { return GetCarUpgrade(); } }
    protected virtual bool GetCarUpgrade() { return false; }
    public string Name { get { return GetName(); } }
    protected virtual string GetName() { return null; }
    public string InfectName { get { return GetInfectName(); } }
    protected virtual string GetInfectName() { return null; }
    /// <summary>
    /// Overridden by both EventSickness and EventWeather, each from its own Length field.
    /// </summary>
    public int Length { get { return GetLength(); } }
    protected virtual int GetLength() { return 0; }
    public bool Infected { get { return GetInfected(); } }
    protected virtual bool GetInfected() { return false; }
    public eWeather WeatherCondition { get { return GetWeatherCondition(); } }
    protected virtual eWeather GetWeatherCondition() { return eWeather.Normal; }
    public eWeatherSide WeatherSide { get { return GetWeatherSide(); } }
    protected virtual eWeatherSide GetWeatherSide() { return eWeatherSide.Neutral; }
    /// <summary>
    /// Defaults to null rather than an empty array, so callers reading it from a non-weather event
    /// must handle null.
    /// </summary>
    public Vector2[] PossibleLocations { get { return GetPossibleLocations(); } }
    protected virtual Vector2[] GetPossibleLocations() { return null; }
    public int Animation { get { return GetAnimation(); } }
    protected virtual int GetAnimation() { return 0; }
    public string Combat { get { return GetCombat(); } }
    protected virtual string GetCombat() { return null; }
}
/// <summary>
/// EventKind here has no initializer, so unlike the other subclasses its kind is the enum's zero
/// value until data sets it. It is the only subclass here that overrides the resource, damage and
/// targeting getters.
/// </summary>
[Serializable]
public class EventResource : MapEvent
{
    /// <summary>
    /// These fields share names with the base properties and hide them. Through an EventResource
    /// reference, Text is this field. Through a MapEvent reference, Text is the base property,
    /// which reaches the same field via GetText.
    /// </summary>
    public string   Text;
    public eEvent   EventKind;
    public eEventSubtype EventSubtype;
    /// <summary>
    /// Weight has no counterpart on MapEvent, so it cannot be read through a MapEvent reference.
    /// </summary>
    public float    Weight;
    public eResource    Resource;
    public Vector2      MinMax;
    public int Damage = 0;
    public bool   TargetAll = false;
    public bool   NotP1 = false;
    public bool   TargetCar = false;
    public bool   Infect = false;
    public bool   CarUpgrade = false;

    public EventResource() {
    }

    protected override eEvent GetEventKind() { return EventKind; }
    protected override eEventSubtype GetEventSubtype() { return EventSubtype; }
    protected override eResource GetResource() { return Resource; }
    protected override string GetText() { return Text; }
    protected override Vector2 GetMinMax() { return MinMax; }
    protected override int GetDamage() { return Damage; }
    protected override bool GetTargetAll() { return TargetAll; }
    protected override bool GetNotP1() { return NotP1; }
    protected override bool GetTargetCar() { return TargetCar; }
    protected override bool GetInfect() { return Infect; }
    protected override bool GetCarUpgrade() { return CarUpgrade; }
    }

[Serializable]
public class EventSickness : MapEvent
{
    /// <summary>
    /// Sickness, POI, tombstone, weather, combat and special events initialise EventKind to their
    /// own kind. The field is public and serialized, so stored data can replace that value.
    /// </summary>
    public eEvent EventKind = eEvent.Sickness;
    public string Name;
    public string InfectName;
    public float  Weight;
    public int Length = 0;

    public EventSickness() {
    }

    protected override eEvent GetEventKind() { return EventKind; }
    protected override string GetName() { return Name; }
    protected override string GetInfectName() { return InfectName; }
    protected override int GetLength() { return Length; }
}



/// <summary>
/// EventPOI and EventTombstone carry no data beyond their kind, so every other property reads the
/// base default.
/// </summary>
[Serializable]
public class EventPOI : MapEvent
{
    public eEvent EventKind = eEvent.POI;

    public EventPOI() {
    }

    protected override eEvent GetEventKind() { return EventKind; }
}

[Serializable]
public class EventTombstone : MapEvent
{
    public eEvent EventKind = eEvent.Tombstone;

    public EventTombstone() {
    }

    protected override eEvent GetEventKind() { return EventKind; }
}


[Serializable]
public class EventWeather : MapEvent
{
    public eEvent   EventKind = eEvent.Weather;
    public string   Text;
    public eWeather WeatherCondition;
    public eWeatherSide WeatherSide;        
    public float    Weight;                        // Use this to add a chance of getting individual events more often (higher numbers) or less often (0.5, 0.25, 0.1)
    public Vector2[] PossibleLocations;                // Locations the event can appear
    /// <summary>
    /// Animation and Length default to 0, which is also what the base getters return.
    /// </summary>
    public int Animation = 0;
    public int Length = 0;

    public EventWeather() {
    }

    protected override eEvent GetEventKind() { return EventKind; }
    protected override string GetText() { return Text; }
    protected override eWeather GetWeatherCondition() { return WeatherCondition; }
    protected override eWeatherSide GetWeatherSide() { return WeatherSide; }
    protected override int GetLength() { return Length; }
    protected override Vector2[] GetPossibleLocations() { return PossibleLocations; }
    protected override int GetAnimation() { return Animation; }
}

[Serializable]
public class EventCombat : MapEvent
{
    public eEvent   EventKind = eEvent.Combat;
    public string   Text;
    public eEventSubtype EventSubtype;
    /// <summary>
    /// Defaults to null, the same value the base GetCombat returns.
    /// </summary>
    public string   Combat = null;

    public EventCombat() {
    }

    protected override eEvent GetEventKind() { return EventKind; }
    protected override eEventSubtype GetEventSubtype() { return EventSubtype; }
    protected override string GetText() { return Text; }
    protected override string GetCombat() { return Combat; }
}

[Serializable]
public class EventSpecial : MapEvent
{
    public string Name;
    public eEventSubtype EventSubtype;
    /// <summary>
    /// EventSpecial overrides only the kind and subtype getters.
    /// </summary>
    public eEvent EventKind = eEvent.Special;

    public EventSpecial() {
    }

    protected override eEvent GetEventKind() { return EventKind; }
    protected override eEventSubtype GetEventSubtype() { return EventSubtype; }
}
