/*
 * Serializable data record that pairs a name and a description with an on/off flag.
 */
using UnityEngine;

[System.Serializable]
public class CombatTech
{
	public string name;
	public string description;
	public bool bOn;
}
