/*
 * A serializable bundle of starting supplies, optional upgrade and training names, and the skull
 * count needed to unlock it.
 */
using UnityEngine;

[System.Serializable]
public class Loadout {
	public string title;
	
	public int Fuel = 16;
	public int Scrap = 10;
	public int Food = 200;
	public int Medkits = 5;
	public int Ammo = 200;
	public int Tires = 2;
	public int Batteries = 2;
	public int Mufflers = 2;
	public int Money;
	
	public string carUpgrade1;
	public string carUpgrade2;
	
	public string combatTech1;
	public string combatTech2;
	
	public int requiredBounties = 0;
	
}
