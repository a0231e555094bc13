/*
 * Inspector data entries: PickupTypes pairs a pickup prefab with its relative weight for
 * GetPickup, and EnvironmentToObstaclePickupEntry lists obstacle and pickup prefabs for a location
 * type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PickupTypes
{
    public GameObject pickupPrefab;
    public float weight;
}

[Serializable]
public class EnvironmentToObstaclePickupEntry
{
    public Stats.LocationType EnvironmentType;
    public List<GameObject> ObstacleTypes;
    public List<GameObject> Pickups;
}
