using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton holding the tombstone epitaphs. The first four (0 to 3) are the zombie epitaphs
/// that always raise their own zombie at the grave. Stats.Tombstones keeps one found flag per entry.
/// </summary>
public class Epitaphs : MonoBehaviour
{
	public List<string> Epitaph = new List<string>();

	private static Epitaphs _instance;
	public static Epitaphs Instance
	{
		get { return _instance; }
	}

	void OnDestroy()
	{
		_instance = null;
		Epitaph = null;
	}

	void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// Any epitaph index, each equally likely.
	/// </summary>
	public int GetRandom()
	{
		return Random.Range( 0, Epitaph.Count );
	}

	public string GetEpitaph( int index )
	{
		return Epitaph[index];
	}
}
