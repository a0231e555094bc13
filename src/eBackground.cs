using UnityEngine;

/// <summary>
/// The background clips ApocoBackground plays, in the same integer order as eBackgroundType
/// (City, Ruins, Grass, ...), since it switches on those stored values.
/// </summary>
public enum eBackground
{
	CITY_ONE,
	CITY_TWO,
	GRASS,
	MOUNTAIN,
	DESERT,
	SUBURBS,
	FOREST,
	RIVER,
	SHORE,
	RADIATED,
}
