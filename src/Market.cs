/*
 * Keeps one shared, static market for the current stop: a price and a stock for each resource, an
 * offered car upgrade and combat tech, and a list of jobs. GenerateMarket rolls prices from base
 * values scaled by trip progress, and stock from random resource amounts. GenerateJobs builds one
 * or two jobs, depending on whether the stop is a city. Value, SellValue and Supply read this
 * state, and RemoveSupply changes it and saves. Save packs everything into one comma-separated
 * string per save slot, and Load parses it back by field position, rebuilding jobs through
 * GenerateJob.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// All members are static, so the market state is shared by every caller and no instance of the
/// component is needed to use it.
/// </summary>
public class Market : MonoBehaviour 
{
	/// <summary>
	/// One offered job: combat is the key GenerateJob maps to a title and description, payment and
	/// amount are the reward, and difficulty selects the description text.
	/// </summary>
	public class Job
	{
		public string 		combat;
		public string 		title;
		public string 		description;
		public eResource	payment;
		public int			amount;
		public int			difficulty;
	}
	
	/// <summary>
	/// Jobs is null until GenerateJobs or Load creates it; Save reads it and stores only its first
	/// two entries.
	/// </summary>
	public static List<Job>		Jobs;								
	public static CarUp 		carUpgrade;
	/// <summary>
	/// valueUpgrade and the value fields hold whole-number prices rolled by GenerateMarket or
	/// restored by Load.
	/// </summary>
	public static int			valueUpgrade;
	public static CombatTech	combatTech;
	
	/// <summary>
	/// Stock on offer for each resource. RemoveSupply lowers these, and a Buy_Out skull is awarded
	/// when the first five all reach zero.
	/// </summary>
	public static int 			supplyAmmo		= 0;
	public static int 			supplyFood		= 0;
	public static int 			supplyFuel		= 0;
	public static int 			supplyMedkit	= 0;
	public static int 			supplyScrap		= 0;
	public static int 			supplyMuffler	= 0;
	public static int 			supplyTire		= 0;
	public static int 			supplyBattery	= 0;
	
	public static int			valueAmmo		= 0;
	public static int			valueFood		= 0;
	public static int			valueFuel		= 0;
	public static int			valueMedkit		= 0;
	public static int			valueScrap		= 0;
	public static int			valueMuffler	= 0;
	public static int			valueTire		= 0;
	public static int			valueBattery	= 0;
	public static int			valueRepairs	= 0;
	
	/// <summary>
	/// JobResource and JobAmount are only persisted and restored here, as save fields 27 and 28.
	/// </summary>
	public static eResource		JobResource;
	public static int			JobAmount		= 0;
	
	/// <summary>
	/// GenerateMarket multiplies the ammo and food bases by 20 and 10, the lot sizes their stock is
	/// rounded to.
	/// </summary>
	public static float 		baseValueUpgrade = 50.0f;
	public static float 		baseValueAmmo 	= 0.6f;
	public static float 		baseValueFood 	= 0.5f;
	public static float 		baseValueFuel 	= 15.0f;
	public static float 		baseValueMedkit = 30.0f;
	public static float 		baseValueScrap 	= 6.0f;
	public static float 		baseValueMuffler = 40.0f;
	public static float 		baseValueTire 	= 40.0f;
	public static float 		baseValueBattery = 40.0f;
	
	/// <summary>
	/// Rolls fresh prices and stock. A null cu or ct picks a random upgrade or combat tech; a
	/// non-null one is kept as given.
	/// </summary>
	public static void GenerateMarket( CarUp cu, CombatTech ct )
	{
		Debug.Log("Generate Market");
		
		// dayOfWork grows with progress. With Distance at half of TotalDistance it is 1 + 2 * 0.5
		// = 2.0 in a normal run and 1 + 0.5 = 1.5 in Endless; at Distance 0 it is 1 either way.
		float dayOfWork = 0.0f;
		
		if( Stats.Endless == false )
		{
			dayOfWork = 1.0f + ( 2.0f * Stats.Distance / GPS.Instance.TotalDistance );	
		}
		else 
		{
			dayOfWork = 1.0f + ( 1.0f * Stats.Distance / GPS.Instance.TotalDistance );	
		}
		
		// Each price is base * dayOfWork * a random 0.8 to 1.2 factor, then truncated. At
		// dayOfWork 1 and factor 1: ammo 0.6 * 20 = 12, food 0.5 * 10 = 5, fuel 15.
		valueUpgrade	= (int)(baseValueUpgrade * dayOfWork * UnityEngine.Random.Range(0.8f, 1.2f));
 		valueAmmo		= (int)(baseValueAmmo  	 * dayOfWork * UnityEngine.Random.Range(0.8f, 1.2f) * 20);
		valueFood		= (int)(baseValueFood 	 * dayOfWork * UnityEngine.Random.Range(0.8f, 1.2f) * 10);
		valueFuel		= (int)(baseValueFuel 	 * dayOfWork * UnityEngine.Random.Range(0.8f, 1.2f));
		valueMedkit		= (int)(baseValueMedkit  * dayOfWork * UnityEngine.Random.Range(0.8f, 1.2f));
		valueScrap		= (int)(baseValueScrap 	 * dayOfWork * UnityEngine.Random.Range(0.8f, 1.2f));
        valueMuffler    = (int)(baseValueMuffler * dayOfWork * UnityEngine.Random.Range(0.8f, 1.2f));
        valueTire       = (int)(baseValueTire    * dayOfWork * UnityEngine.Random.Range(0.8f, 1.2f));
        valueBattery    = (int)(baseValueBattery * dayOfWork * UnityEngine.Random.Range(0.8f, 1.2f));
		
		// Repairs are priced from the scrap price already rolled: scrap 6 gives 30 times a second
		// factor, so 24 to 36.
		valueRepairs	= (int)(valueScrap * 5 * UnityEngine.Random.Range(0.8f, 1.2f));
		
		if(cu == null)
		{
			carUpgrade 		= Stats.GetRandomCarUpgrade();
		}
		else 
		{
			carUpgrade 		= cu;
		}
		
		if( ct == null )
		{
			combatTech 		= CombatTraining.Instance.GetRandom();
		}
		else
		{
			combatTech		= ct;
		}
		
		// Integer Random.Range excludes its maximum, so the first five resources draw a factor
		// from 1 to 5 and the car parts a factor of 0 or 1.
		supplyAmmo 		= Stats.GetResourceAmount(eResource.Ammo, 	UnityEngine.Random.Range(1, 6));
		supplyFood 		= Stats.GetResourceAmount(eResource.Food, 	UnityEngine.Random.Range(1, 6));
		supplyFuel 		= Stats.GetResourceAmount(eResource.Fuel, 	UnityEngine.Random.Range(1, 6));
		supplyMedkit 	= Stats.GetResourceAmount(eResource.Medkit, UnityEngine.Random.Range(1, 6));
		supplyScrap 	= Stats.GetResourceAmount(eResource.Scrap, 	UnityEngine.Random.Range(1, 6));
        supplyMuffler   = Stats.GetResourceAmount(eResource.Muffler,UnityEngine.Random.Range(0, 2));
        supplyTire      = Stats.GetResourceAmount(eResource.Tire,   UnityEngine.Random.Range(0, 2));
        supplyBattery   = Stats.GetResourceAmount(eResource.Battery,UnityEngine.Random.Range(0, 2));
		
		// Away from cities, each of the first five stocks loses a second draw with a factor from 1
		// to 8, clamped at zero, so it can drop to nothing. Car parts are untouched.
		if(!GPS.Instance.IsCity())
		{
			supplyAmmo 		= Mathf.Max(0, supplyAmmo 	- Stats.GetResourceAmount(eResource.Ammo, 	UnityEngine.Random.Range(1, 9)));
			supplyFood 		= Mathf.Max(0, supplyFood 	- Stats.GetResourceAmount(eResource.Food, 	UnityEngine.Random.Range(1, 9)));
			supplyFuel 		= Mathf.Max(0, supplyFuel 	- Stats.GetResourceAmount(eResource.Fuel, 	UnityEngine.Random.Range(1, 9)));
			supplyMedkit 	= Mathf.Max(0, supplyMedkit - Stats.GetResourceAmount(eResource.Medkit, UnityEngine.Random.Range(1, 9)));
			supplyScrap 	= Mathf.Max(0, supplyScrap 	- Stats.GetResourceAmount(eResource.Scrap, 	UnityEngine.Random.Range(1, 9)));
		}
		
		// Dividing then multiplying truncates ammo to a multiple of 20 and food to a multiple of
		// 10: 57 ammo becomes 40, and 57 food becomes 50.
		supplyAmmo 		/= 20;
		supplyFood 		/= 10;
		
		supplyAmmo 		*= 20;
		supplyFood 		*= 10;
	}
	
	/// <summary>
	/// Replaces the job list: two random jobs at a city and one elsewhere, matching the two job
	/// slots Save writes.
	/// </summary>
	public static void GenerateJobs()
	{
		Debug.Log("Generate Jobs");
		
		Jobs 				= new List<Job>();
		
		if(GPS.Instance.IsCity())
		{
			Jobs.Add(GenerateJob());
			Jobs.Add(GenerateJob());
		}
		else 
		{
			Jobs.Add(GenerateJob());
		}
	}
	
	/// <summary>
	/// The empty combat name sends GenerateJob down its random path, where the other arguments are
	/// ignored.
	/// </summary>
	public static Job GenerateJob()
	{
		return GenerateJob(string.Empty, eResource.Nothing, 0, 1);
	}
	
	/// <summary>
	/// Builds a job either randomly (empty combat) or from saved values (named combat). Both paths
	/// end in a single index from 0 to 4, which sets the title, the description and the combat key.
	/// </summary>
	public static Job GenerateJob(string combat, eResource resource, int amount, int diff)
	{
		Job job				= new Job();
		int randomIndex		= 0;
		
		if(string.IsNullOrEmpty(combat))
		{
			// Difficulty is 1 to 3. Half of the jobs pay money, the rest a random resource.
			job.difficulty 	= UnityEngine.Random.Range(1, 4);
			
			if(UnityEngine.Random.value < 0.5f)
			{
				job.payment 	= eResource.Money;	
			}
			else
			{
				job.payment 	= Stats.GetRandomResource();
			}
			
			// The reward scales with difficulty and is never below 1: a base amount of 7 at
			// difficulty 3 pays 21.
			job.amount		= Mathf.Max(1, Stats.GetResourceAmount(job.payment, UnityEngine.Random.Range(0.5f, 1.0f)) * job.difficulty);
			
			// Indices 3 and 4, Hit & Run and Graveyard, can be reached only when bOwnsFinalCut is
			// set.
			if( Stats.bOwnsFinalCut == true )
			{
				randomIndex		= UnityEngine.Random.Range(0,  5);	
			}
			else 
			{
				randomIndex		= UnityEngine.Random.Range(0,  3);	
			}
		}
		else
		{
			// On the restoring path the saved values are used, except that HitAndRun forces no
			// payment and difficulty 1, and Graveyard forces difficulty 2. An unknown name keeps
			// index 0 and becomes a Bandits job.
			job.difficulty 	= diff;
			job.payment 	= resource;
			job.amount		= amount;
			
			switch(combat)
			{
				case"Shootout":		randomIndex		= 0;	break;
				case"Travel":		randomIndex		= 1;	break;
				case"Defense":		randomIndex		= 2;	break;
				case "HitAndRun":	randomIndex		= 3; 	job.payment = eResource.Nothing;	job.difficulty = 1; break;
				case "Graveyard":	randomIndex		= 4; 	job.difficulty = 2;	break;
				default: 																			break;
			}	
		}
		
		switch(randomIndex)
		{
			case 0:
				job.title			= "Bandits";
				// Descriptions exist only for difficulties 1 to 3; any other difficulty leaves
				// description null.
				if(job.difficulty 	== 1)
				{
					job.description	= "There are a couple of troublemakers who have been stealing from us. Dispose of them.";
				}
				else if(job.difficulty == 2)
				{
					job.description		= "There's a gang of bandits who have been terrorizing our little settlement. Get rid of them.";
				}
				else if(job.difficulty == 3)
				{
					job.description		= "There is a group of hostile folk who have holed up in a nearby building. I think they mean to take over.";
				}
				// The combat key is rewritten from the index, so every job carries one of the five
				// known names.
				job.combat			= "Shootout";
			break;
			
			case 1:
				job.title			= "Recovery";
				if(job.difficulty 	== 1)
				{
					job.description	= "I dropped something of great value to me just outside of town. If you find it, please return it.";
				}
				else if(job.difficulty == 2)
				{
					job.description		= "A crate fell out the back of our car on the way to town. Can you go find it?";
				}
				else if(job.difficulty == 3)
				{
					job.description		= "I was lucky to get out alive but I dropped something precious to me in that horde of zombies.";
				}
				job.combat			= "Travel";
			break;
			
			case 2:
				job.title			= "Defense";
				if(job.difficulty 	== 1)
				{
					job.description	= "I'm having trouble sleeping. I keep seeing movement outside. Come protect me.";
				}
				else if(job.difficulty == 2)
				{
					job.description		= "There is a large number of zombies just outside my home. Please, come and eradicate them.";
				}
				else if(job.difficulty == 3)
				{
					job.description		= "There is a massive herd of the undead coming toward town. Hired guns needed!!!";
				}
				job.combat			= "Defense";
			break;
			
			case 3: 
				job.title			= "Hit & Run";
				job.description		= "For every 10 of those things you can kill in 40 seconds, I'll fix yer car up a little bit.";
				job.combat			= "HitAndRun";
			break;
			
			case 4:
				job.title			= "Graveyard";
				job.description		= "There's something hidden at the back of a graveyard but it's too spooky for me.";
				job.combat			= "Graveyard";
			break;
		}
		
		return job;
	}
	
	/// <summary>
	/// Buy price of a resource; Money, Nothing and any other value return 0.
	/// </summary>
	public static int Value(eResource resource)
	{
		switch(resource)
		{
			case eResource.Ammo:	return valueAmmo;
			case eResource.Food:	return valueFood;
			case eResource.Fuel:	return valueFuel;
			case eResource.Medkit:	return valueMedkit;
			case eResource.Scrap:	return valueScrap;
            case eResource.Muffler: return valueMuffler;
            case eResource.Tire:    return valueTire;
            case eResource.Battery: return valueBattery;
			default:				return 0;
		}
	}
	
	public static int SellValue(eResource resource)
	{
		return SellValue(resource, 1);
	}
	
	/// <summary>
	/// Integer division happens before RoundToInt, so the unit sale price is truncated: a value of
	/// 14 sells for 4, times amount.
	/// </summary>
	public static int SellValue(eResource resource, int amount)
	{
		switch(resource)
		{
			case eResource.Ammo:	return Mathf.RoundToInt(valueAmmo/3)  	* amount;
			case eResource.Food:	return Mathf.RoundToInt(valueFood/3)  	* amount;
			case eResource.Fuel:	return Mathf.RoundToInt(valueFuel/3)  	* amount;
			case eResource.Medkit:	return Mathf.RoundToInt(valueMedkit/3)	* amount;
			case eResource.Scrap:	return Mathf.RoundToInt(valueScrap/3)	* amount;
            case eResource.Muffler: return Mathf.RoundToInt(valueMuffler/3)	* amount;
            case eResource.Tire:    return Mathf.RoundToInt(valueTire/3)	* amount;
            case eResource.Battery: return Mathf.RoundToInt(valueBattery/3)	* amount;
			default:				return 0;
		}
	}
	
	/// <summary>
	/// Current stock of a resource; anything without a supply field returns 0.
	/// </summary>
	public static int Supply(eResource resource)
	{
		switch(resource)
		{
			case eResource.Ammo:	return supplyAmmo;
			case eResource.Food:	return supplyFood;
			case eResource.Fuel:	return supplyFuel;
			case eResource.Medkit:	return supplyMedkit;
			case eResource.Scrap:	return supplyScrap;
            case eResource.Muffler: return supplyMuffler;
            case eResource.Tire:    return supplyTire;
            case eResource.Battery: return supplyBattery;
			default:				return 0;
		}
	}
	
	/// <summary>
	/// Subtracts with no lower-bound check, then saves and flushes, even for a resource that
	/// matched no case. Only the five main supplies count toward the Buy_Out skull, and each must
	/// be exactly zero.
	/// </summary>
	public static void RemoveSupply(eResource resource, int num)
	{
		switch(resource)
		{
			case eResource.Ammo:	supplyAmmo 		-= num;	break;
			case eResource.Food:	supplyFood 		-= num;	break;
			case eResource.Fuel:	supplyFuel 		-= num; break;
			case eResource.Medkit:	supplyMedkit 	-= num; break;
			case eResource.Scrap:	supplyScrap 	-= num; break;
            case eResource.Muffler: supplyMuffler   -= num; break;
            case eResource.Tire:    supplyTire      -= num; break;
            case eResource.Battery: supplyBattery   -= num; break;
		}
		
		Save();
		
		if(	supplyAmmo 		== 0 && 
			supplyFood 		== 0 && 
			supplyFuel 		== 0 && 
			supplyMedkit 	== 0 && 
			supplyScrap 	== 0 )
		{
			SkullInfo.Instance.Increment(eSkull.Buy_Out, true);
		}
	}
	
	/// <summary>
	/// Writes the whole market as comma-separated fields in the order Load indexes them: 0 to 3
	/// first job, 4 to 7 second job, 8 upgrade name, 9 to 16 supplies, 17 to 24 values, 25 repairs,
	/// 26 upgrade price, 27 JobResource, 28 JobAmount, 29 combat tech name. Passing flush false
	/// lets a caller save now and flush later.
	/// </summary>
	public static void Save(bool flush = true)
	{
		bool save				= true;
		string combat0			= string.Empty;
		string resource0		= string.Empty;
		int amount0				= 0;
		int difficulty0			= 0;
		
		string combat1			= string.Empty;
		string resource1		= string.Empty;
		int amount1				= 0;
		int difficulty1			= 0;
		
		// A missing job writes an empty combat name, which Load uses to skip that slot.
		if(Jobs.Count >= 1)
		{
			combat0				= Jobs[0].combat;
			resource0			= Stats.GetResourceString(Jobs[0].payment);
			amount0				= Jobs[0].amount;
			difficulty0			= Jobs[0].difficulty;
		}
		
		if(Jobs.Count >= 2)
		{
			combat1				= Jobs[1].combat;
			resource1			= Stats.GetResourceString(Jobs[1].payment);
			amount1				= Jobs[1].amount;
			difficulty1			= Jobs[1].difficulty;
		}
		
		string upgrade			= string.Empty;
		
		if(carUpgrade != null)
		{
			upgrade				= carUpgrade.name;
		}
		
		string jobResource		= Stats.GetResourceString(JobResource);
		
		// The trailing comma matters, because Load reads a field only once a comma follows it.
		string serializeMe		= combat0 	+ "," + resource0	  + "," + amount0 		+ "," + difficulty0 	+ "," +
								  combat1 	+ "," + resource1	  + "," + amount1 		+ "," + difficulty1 	+ "," +
								  upgrade 										+ "," +
								  supplyAmmo + "," + supplyFood   + "," + supplyFuel   	+ "," + supplyMedkit 	+ "," + supplyScrap  + "," 	+
                                  supplyMuffler + "," + supplyTire   + "," + supplyBattery   + "," +
								  valueAmmo 	+ "," + valueFood   + "," + valueFuel 	+ "," + valueMedkit		+ "," + valueScrap 	 + "," + 	+ 
                                  valueMuffler + "," + valueTire   + "," + valueBattery   + "," +
								  valueRepairs 	+ "," + valueUpgrade+ "," + jobResource + "," + JobAmount + "," + combatTech.name 		+ ","; 
		
		// The key includes the save slot, so each slot keeps its own market.
		Stats.SerializeString("MarketSupplyAndValue" + Stats.CurrentSaveSlot, ref serializeMe, save);
		
		if(flush == true)
		{
			WelmeRa.SaveSystem.Flush();
		}
	}
	
	/// <summary>
	/// Restores the market from the string Save wrote. If the loaded string has no comma, the loop
	/// never runs: jobs end up empty and supplies and prices keep their current values.
	/// </summary>
	public static void Load()
	{
		Debug.Log("Loading market");
		
		bool load				= false;
		string combat0			= string.Empty;
		string resource0		= string.Empty;
		int amount0				= 0;
		int difficulty0			= 0;
		
		string combat1			= string.Empty;
		string resource1		= string.Empty;
		int amount1				= 0;
		int difficulty1			= 0;
		
		string upgrade			= string.Empty;
		string resource			= string.Empty;
		string deserializedData	= string.Empty;
		
		Stats.SerializeString("MarketSupplyAndValue" + Stats.CurrentSaveSlot, ref deserializedData, load);
		
		int index				= 0;
		
		// Each pass takes the text before the first comma as the field at index, then drops it and
		// the comma. int.Parse throws on a non-numeric field, and fields after 29 are skipped.
		while(deserializedData.Contains(","))
		{
			int spot				= deserializedData.IndexOf(",");
			
			switch(index)
			{
				case 0: combat0			= deserializedData.Substring(0, spot);										break;
				case 1: resource0		= deserializedData.Substring(0, spot);										break;
				case 2: amount0			= int.Parse(deserializedData.Substring(0, spot));							break;
				case 3:	difficulty0		= int.Parse(deserializedData.Substring(0, spot));							break;
				
				case 4: combat1			= deserializedData.Substring(0, spot);										break;
				case 5: resource1		= deserializedData.Substring(0, spot);										break;
				case 6: amount1			= int.Parse(deserializedData.Substring(0, spot));							break;
				case 7:	difficulty1		= int.Parse(deserializedData.Substring(0, spot));							break;
				
				case 8: upgrade			= deserializedData.Substring(0, spot);										break;
				
				case 9: 	supplyAmmo 		= int.Parse(deserializedData.Substring(0, spot));							break;
				case 10: 	supplyFood 		= int.Parse(deserializedData.Substring(0, spot));							break;
				case 11: 	supplyFuel 		= int.Parse(deserializedData.Substring(0, spot));							break;
				case 12: 	supplyMedkit 	= int.Parse(deserializedData.Substring(0, spot));							break;
				case 13: 	supplyScrap 	= int.Parse(deserializedData.Substring(0, spot));							break;
                case 14:    supplyMuffler   = int.Parse(deserializedData.Substring(0, spot));                           break;
                case 15:    supplyTire      = int.Parse(deserializedData.Substring(0, spot));                           break;
                case 16:    supplyBattery   = int.Parse(deserializedData.Substring(0, spot));                           break;
				
				case 17: 	valueAmmo 		= int.Parse(deserializedData.Substring(0, spot));							break;
				case 18: 	valueFood 		= int.Parse(deserializedData.Substring(0, spot));							break;
				case 19: 	valueFuel 		= int.Parse(deserializedData.Substring(0, spot));							break;
				case 20: 	valueMedkit 	= int.Parse(deserializedData.Substring(0, spot));							break;
				case 21: 	valueScrap 		= int.Parse(deserializedData.Substring(0, spot));							break;
                case 22:    valueMuffler 	= int.Parse(deserializedData.Substring(0, spot));							break;
                case 23:    valueTire       = int.Parse(deserializedData.Substring(0, spot));							break;
                case 24:    valueBattery    = int.Parse(deserializedData.Substring(0, spot));							break;
				
				case 25: 	valueRepairs 	= int.Parse(deserializedData.Substring(0, spot));							break;
				case 26: 	valueUpgrade 	= int.Parse(deserializedData.Substring(0, spot));							break;
				
				case 27:	resource		= deserializedData.Substring(0, spot);										break;
				case 28:	JobAmount		= int.Parse(deserializedData.Substring(0, spot));							break;
				case 29: 	combatTech		= CombatTraining.Instance.FindCombatTech(deserializedData.Substring(0, spot)); 	break;
				
				default:																										break;
			}
			
			deserializedData 	= deserializedData.Substring(spot + 1, (deserializedData.Length - spot -1));
			index++;
		}
		
		Jobs 				= new List<Job>();
		
		if(!string.IsNullOrEmpty(combat0))
		{
			// Rebuilding through GenerateJob restores the title and description from the saved
			// combat name, and the resource string is turned back into an eResource.
			Jobs.Add(GenerateJob(combat0, Stats.GetResourceString(resource0), amount0, difficulty0));
		}
		
		if(!string.IsNullOrEmpty(combat1))
		{
			Jobs.Add(GenerateJob(combat1, Stats.GetResourceString(resource1), amount1, difficulty1));
		}
		
		// The upgrade is looked up by the name Save stored, which may be empty.
		carUpgrade			= Stats.GetCarUpgrade(upgrade);
		
		if(!string.IsNullOrEmpty(resource))
		{
			JobResource		= Stats.GetResourceString(resource);
		}
	}
}
