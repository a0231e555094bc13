/*
 * Holds the game's point-of-interest events and chooses which one to run. On Awake it builds two
 * lists: headers carrying an optional requirements string, and a flat list of POI scenes, each
 * with text and paired choice labels and choice-event strings. GetRandomIndex picks a header whose
 * requirements pass, preferring ones not yet marked in Stats.POIs, then marks and saves it. It
 * returns the POIList index of that event's opening scene, whose ID it builds from the header's
 * position. MeetsRequirements breaks a header's underscore-separated requirement string into
 * tokens in a shared scratch list and checks them against Stats. GetPOIIndex turns any scene ID
 * back into a list index so one scene can lead to another.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs as a scene component with a static accessor. Each instance overwrites the static reference
/// in its own Awake, so if two exist in a scene, Instance points at whichever woke last, and
/// destroying either one sets it to null.
/// </summary>
public class POIinfo : MonoBehaviour
{
	/// <summary>
	/// Backing field for Instance. It is assigned in Awake before the lists are built and cleared
	/// in OnDestroy. A reader that grabs it between those two points sees a populated object.
	/// </summary>
	static POIinfo _instance;

	/// <summary>
	/// One header per event group, added in group order inside PopulateList. GetRandomIndex treats
	/// position i as event group i + 1 and builds the opening scene ID from that number. Inserting,
	/// removing or reordering a header therefore shifts which scenes every later header leads to.
	/// </summary>
	public List<POIHeader> POIHeaders;
	/// <summary>
	/// Every scene of every group, in the order PopulateList adds them. Scenes are looked up by
	/// scanning for a matching ID string, so list order only matters for which match is found
	/// first. Indexes returned by GetRandomIndex and GetPOIIndex point into this list.
	/// </summary>
	public List<POI> POIList;

	/// <summary>
	/// Scratch token list for MeetsRequirements. It is cleared at the start of each call, so its
	/// contents mean something only while a single call is running.
	/// </summary>
	List<string> strItems; 

	static Dictionary<string,int> gs;

	/// <summary>
	/// Returns null before any instance has woken and again after OnDestroy, so callers that may
	/// run outside that window need to check for null.
	/// </summary>
	public static POIinfo Instance { get { return _instance; } }
	
	/// <summary>
	/// Drops the lists and the static reference when the component is destroyed, so Instance stops
	/// handing out an object whose data has been released.
	/// </summary>
	void OnDestroy()
	{
		POIHeaders = null; 
		POIList = null;
		_instance = null;
	}
	
	/// <summary>
	/// Order matters here. The static reference is set first. The three lists must exist before
	/// PopulateList, which only appends to them. The scratch list must exist before any
	/// MeetsRequirements call. Because Unity runs every Awake in a scene before any Start,
	/// components that read Instance in Start see fully built lists.
	/// </summary>
	void Awake()
	{
		_instance = this; 
		POIHeaders = new List<POIHeader>();
		POIList = new List<POI>();
		strItems = new List<string>();
		// PopulateList appends without clearing, so a second call would add a second copy of every
		// header and scene.
		PopulateList();
		if (Debug.isDebugBuild)
		{
		}
	}
	
	/// <summary>
	/// Returns the POIList index of a randomly chosen event's opening scene, or 0 if that scene
	/// cannot be found. The choice is limited to the first 28 headers unless Stats.bOwnsFinalCut is
	/// true. Pass one collects headers not yet marked in Stats.POIs whose requirements pass. If
	/// that yields nothing, pass two drops the unseen condition. The winner is marked seen and
	/// saved before returning.
	/// </summary>
	public int GetRandomIndex()
	{
		// tList and tArray are filled in lockstep, so tArray[k] is always the header position of
		// tList[k]. Only tList.Count and the positions in tArray are used afterwards.
		List<POIHeader> tList = new List<POIHeader>();
		List<int> tArray = new List<int>();
		// Count of headers available when Stats.bOwnsFinalCut is false, covering header positions
		// 0 through 27.
		int numBaseCesspools = 28;
		// POIHeaders must hold at least highRange entries, and Stats.POIs must be at least that
		// long, or the indexing in the loops below throws. PopulateList adds exactly 28 headers,
		// so both branches currently give 28.
		int highRange = Stats.bOwnsFinalCut == true ? POIHeaders.Count : numBaseCesspools;
		// Pass one considers only events whose seen flag is still false and whose requirements
		// pass right now. For example, if headers 0 and 3 were already seen and header 5 fails its
		// requirement, those three are skipped.
		for (int i = 0; i < highRange; i++)
		{
			if (Stats.POIs[i] == false && MeetsRequirements(POIHeaders[i]))
			{
				tList.Add(POIHeaders[i]);
				tArray.Add(i);
			}
		}

		// Pass two runs only once every eligible event has been seen. It allows repeats among
		// events whose requirements currently pass. It does not reset Stats.POIs, so the seen
		// flags stay set and later calls keep landing here.
		if (tList.Count == 0)
		{
			for (int i = 0; i < highRange; i++)
			{
				if (MeetsRequirements(POIHeaders[i]))
				{
					tList.Add(POIHeaders[i]);
					tArray.Add(i);
				}
			}
		}

		// This only logs. Execution continues into the random pick below with an empty candidate
		// list.
		if (tList.Count == 0)
		{
			Debug.LogError("Somehow you don't meet any requirements?!");
		}

		// Unity's integer Random.Range excludes its upper bound, so each candidate is equally
		// likely. Worked example: tArray = {2, 5, 9} gives Random.Range(0, 3); a roll of 1 picks
		// header 5, and the loop then searches for the ID "6a".
		int pick = tArray[Random.Range(0, tList.Count)];
		// Relies on every group's opening scene being named with its group number followed by "a".
		// Header position pick maps to ID pick + 1 + "a", so position 0 maps to "1a".
		for (int i = 0; i < POIList.Count; i++)
		{
			if (POIList[i].ID == (pick + 1) + "a")
			{
				// The seen flag is set, and saved, only once the matching scene has been found.
				// The header then drops out of pass one on later calls.
				Stats.POIs[pick] = true;
				Stats.SavePOI(true);
				return i;
			}
		}
		// Reached when no scene carries the built ID. The header is not marked seen, and the
		// returned 0 is the index of the first scene added, "1a".
		Debug.LogError("Did not find " + (pick + 1) + "a");
		Debug.LogError("Something has gone terribly wrong while trying to get the POI from the header list");
		return 0;
	}
	
	/// <summary>
	/// Returns true when the header's requirements string is null or empty, or when every clause in
	/// it passes. The string is a sequence of underscore-separated clauses. "PartyMember" is one
	/// token. "Resource_&lt;name&gt;_&lt;amount&gt;" is three tokens and needs at least that amount
	/// of the resource. Clauses can be chained, for example "PartyMember_Resource_Ammo_1".
	/// </summary>
	public bool MeetsRequirements(POIHeader poi)
	{
		// The list is a field shared by every call, so leftovers from the previous header must be
		// removed before this one is split.
		strItems.Clear();
		if (!string.IsNullOrEmpty(poi.requirements))
		{
			string s = poi.requirements;
			// Splits at each underscore in turn. For "Resource_Food_50", the first pass finds the
			// underscore at index 8, adds "Resource" and keeps "Food_50". The second pass adds
			// "Food" and keeps "50". The loop then stops because no underscore is left.
			while (s.Contains("_"))
			{
				// Logs every remaining tail of the string while splitting, so each header check
				// writes several lines to the console.
				Debug.Log(s);
				int Index = s.IndexOf("_");
				strItems.Add(s.Substring(0, Index));
				s = s.Substring(Index + 1, s.Length - Index - 1);
			}
			// Adds the text after the last underscore. A string with no underscore, such as
			// "PartyMember", becomes a single token here.
			strItems.Add(s);
			
			// Starts as true and can only be switched to false. The loop still runs to the end
			// after a failure, so every clause is always evaluated and consumed.
			bool fulfilled = true;
			// Each branch removes the tokens it consumed from the front of the list, so the loop
			// ends only once every token has been handled by one of the two branches.
			while (strItems.Count > 0)
			{
				// Dumps the full remaining token list on every pass, so a three-clause string logs
				// the list three times, each time shorter.
				foreach (string item in strItems)
				{
					Debug.Log(item);
				}

				// The PartyMember clause fails when Stats.RandomHealthyPartyMember returns null.
				// Stats.players[0] is passed by reference, so the callee is free to replace that
				// array slot while the requirement is being checked.
				if (strItems[0] == "PartyMember")
				{
					if (Stats.RandomHealthyPartyMember(ref Stats.players[0]) == null)
					{
						fulfilled = false;
					}
					// Removes only the keyword, because this clause has no arguments.
					strItems.RemoveRange(0, 1);
				}
				else if (strItems[0] == "Resource")
				{
					// A Resource clause must be followed by a resource name and an integer amount.
					// If fewer tokens remain, reading strItems[1] or strItems[2] throws
					// ArgumentOutOfRangeException.
					eResource t = eResource.Nothing;
					// Maps the name token to the enum with an exact, case-sensitive comparison, so
					// "food" would not match "Food".
					switch (strItems[1])
					{
						case "Food":
							t = eResource.Food;
							break;
						case "Fuel":
							t = eResource.Fuel;
							break;
						case "Medkit":
							t = eResource.Medkit;
							break;
						case "Scrap":
							t = eResource.Scrap;
							break;
						case "Battery":
							t = eResource.Battery;
							break;
						case "Muffler":
							t = eResource.Muffler;
							break;
						case "Tire":
							t = eResource.Tire;
							break;
						case "Ammo":
							t = eResource.Ammo;
							break;
						case "Money":
							t = eResource.Money;
							break;
						// An unknown name is logged, but t stays eResource.Nothing and the amount
						// check below still runs against that value.
						default:
							Debug.LogError("Error in resource requirements: " + strItems[1]);
							break;
					}
					
					// Takes the absolute value, so "Resource_Food_-50" and "Resource_Food_50" both
					// require 50. Worked example: holding 40 food against "Resource_Food_50" fails
					// because 40 < 50; holding exactly 50 passes. int.Parse throws FormatException
					// if the amount is not a plain integer.
					if (Stats.GetResource(t) < Mathf.Abs(int.Parse(strItems[2])))
					{
						fulfilled = false;
					}
					
					// Drops the keyword, name and amount together, so the next clause starts at
					// index 0. For example, ["Resource", "Food", "50", "PartyMember"] becomes
					// ["PartyMember"].
					strItems.RemoveRange(0, 3);
				}
			}
			
			if (fulfilled == false)
			{
				return false;
			}
		}
		// Reached when the string is empty or null, or when every clause passed.
		return true;
	}
	
	/// <summary>
	/// Linear scan that returns the first scene whose ID matches exactly, so when two scenes share
	/// an ID the one added earlier wins. A miss also returns 0, which is the index of "1a", so
	/// callers cannot tell a miss from a real hit on "1a".
	/// </summary>
	public int GetPOIIndex(string id)
	{
		for (int i = 0; i < POIList.Count; i++)
		{
			if (POIList[i].ID == id)
				return i;
		}
		return 0;
	}
	
	/// <summary>
	/// Runs every header, not only the first 28, through MeetsRequirements and discards each
	/// result. Its only effects are the console output and whatever RandomHealthyPartyMember does
	/// to its by-reference argument.
	/// </summary>
	public void CheckAll()
	{
		for (int i = 0; i < POIHeaders.Count; i++)
		{
			MeetsRequirements(POIHeaders[i]);
		}
	}
	
	/// <summary>
	/// Builds all event data in code. For the first 28 groups it adds one POIHeader, then that
	/// group's scenes, so header order follows group order. Each scene's ID is its group number
	/// plus a letter. Choice labels and choice-event strings are appended in pairs so that index k
	/// of one belongs to index k of the other. Event strings are stored verbatim; nothing in this
	/// class parses them.
	/// </summary>
	public void PopulateList()
	{
		// 1 - The Stranger
		POIHeader h = new POIHeader();
		// Group 1 is eligible only when a healthy party member can be found, which matters because
		// its trade scenes offer that member, "%p", in exchange.
		h.requirements = "PartyMember";
		// First header added, so it sits at position 0, which GetRandomIndex pairs with the ID
		// "1a".
		POIHeaders.Add(h);
		
		// t is reused for every scene, but a new POI is created before each set of assignments, so
		// each scene added to POIList is a separate object.
		POI t = new POI();
		// This ID is what GetRandomIndex builds for header position 0, so the opening scene of
		// every group has to follow the number-plus-"a" pattern.
		t.ID = "1a";
		t.text = "You approach a lively looking building. Out front is a band of survivors who look particularly healthy considering the circumstances. One of them rises from the stew he was tending to and comes to greet you.\n\n\"Hello there friend. It's good to see such a fine looking bunch of folks out in this neck of the woods.\"";
		// Each line adds one label and one event, keeping the two lists the same length. "GoTo_1b"
		// names the next scene by ID, which GetPOIIndex can turn into an index.
		t.choice.Add("Greet the Stranger");					t.choiceEvent.Add("GoTo_1b");
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_1c");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "1b";
		t.text = "You extend your hand to the stranger and shake his.\n\n\"My name is Adolph Fastnacht. It's nice to meet you. As you can see we are fairly abundant in supplies around here. We would be happy to trade with you should you be needing anything in particular.\"";
		// Event strings chain several steps joined by underscores. Here a "%" argument appears
		// before the jump to 1d.
		t.choice.Add("Offer to trade");						t.choiceEvent.Add("Store_Player_%_GoTo_1d");
		t.choice.Add("Decline");							t.choiceEvent.Add("GoTo_1c");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "1c";
		// The car name is concatenated when PopulateList runs during Awake. The stored text keeps
		// that value even if CarTypeInfo.Name changes later.
		t.text = "You feel like something about this isn't right. You politely nod goodbye and head back to the " + CarTypeInfo.Name + ". You glance back over your shoulder. They don't seem to have followed you.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "1d";
		// "%p" markers are left in the text as written; PopulateList performs no substitution.
		t.text = "\"That sound great. Only thing is... we don't really need any of your supplies, per se. You see, the only thing of real value to us is human bodies. Good, hard working bodies.\"\n\nHe is eyeing %p up and down.\n\n\"We will make sure it's well worth your while.";
		// The three trade events share one pattern and differ only in resource name, amount and
		// target scene: 500 food leads to 1e, 50 fuel to 1f and 300 money to 1g.
		t.choice.Add("Trade %p for 500 food"); 				t.choiceEvent.Add("Resource_Food_500_Player_%_Kill_GoTo_1e"); 
		t.choice.Add("Trade %p for 50 fuel");				t.choiceEvent.Add("Resource_Fuel_50_Player_%_Kill_GoTo_1f"); 
		t.choice.Add("Trade %p for $300");					t.choiceEvent.Add("Resource_Money_300_Player_%_Kill_GoTo_1g"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_1c");
		// The only path to 1h. The event places a ReturnTo target ahead of a combat keyword, a
		// form that recurs throughout the groups below.
		t.choice.Add("Kill them and steal their supplies");	t.choiceEvent.Add("Resource_Random_1_ReturnTo_1h_Combat_Shootout");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "1e";
		t.text = "Never one to pass up a great deal; you agree to trade %p for the food. You inform %p that they will be staying with these people now. You take your supplies and return to the " + CarTypeInfo.Name + ".";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "1f";
		t.text = "Never one to pass up a great deal; you agree to trade %p for the fuel. You inform %p that they will be staying with these people now. You take your supplies and return to the " + CarTypeInfo.Name + ".";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "1g";
		t.text = "Never one to pass up a great deal; you agree to trade %p for the cash. You inform %p that they will be staying with these people now. You take your supplies and return to the " + CarTypeInfo.Name + ".";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);

		t = new POI();
		t.ID = "1h";
		// Closes the combat branch of group 1 and, like scenes 1e to 1g, offers a single "Done"
		// choice.
		t.text = "As you drop the last of the strangers, one of them sets the place on fire. You run in to grab supplies but only find %a %r.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);

		// 2 - The Cash Bag
		h = new POIHeader();
		// No requirements string is assigned to this header; the same holds for every header below
		// that is added straight after creation.
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "2a";
		t.text = "As you approach you spot a man in a stained leather work apron fending off a group of Zed with a large sledge hammer while a woman appears to be cutting parts off of an abandoned US Army tank with a blowtorch.  He spots you and shouts \"a little help, stranger? I'll make it worth your while!\"";
		// Uses the same ReturnTo-then-Combat form as 1d, here naming 2b as the scene that follows.
		t.choice.Add("Help him"); 							t.choiceEvent.Add("ReturnTo_2b_Combat_CloseEncounter");
		t.choice.Add("Walk away");							t.choiceEvent.Add("GoTo_2c"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "2b";
		t.text = "\"Thanks man - Haley and I - that's my wife - usually don't have so much trouble, but we underestimated just how many of those bastards were hanging around this baby\" he points at the tank. \"I'm Ben by the way.\"\n\nHe hands you a large bottle\n\n\"That's a bottle of my finest brew - cures what ails you, as it were. We have a small fortified brewpub down the road - our little patch of heaven, eh?  When all hell broke loose we preferred to hunker down rather than run around. I didn't want to leave my shop or arcade machine collection to Zed - Zs have no head for video games. Maybe we can help each other out a bit more?";
		t.choice.Add("Keep listening"); 					t.choiceEvent.Add("GoTo_2d"); 
		t.choice.Add("Walk away");							t.choiceEvent.Add("GoTo_2c"); 
		POIList.Add(t);

		t = new POI();
		t.ID = "2c";
		t.text = "Not wishing to get involved, you turn and walk away.\n\n\"Well fuck you too buddy!\" the stranger yells back at you.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);

		t = new POI();
		t.ID = "2d";
		t.text = "Believe it or not I can make use of this with an anvil\" he pats his hammer, \"and not just Zs - I can reward you with more than just beer depending on how much effort you want to put in.\"";
		// 2d offers four outcomes. Two of them, this one and the $100 purchase, include
		// "CarUpgrade_%". Both purchases use a "Spend_" clause with a negative amount.
		t.choice.Add("Help them clear a path back to their place"); t.choiceEvent.Add("CarUpgrade_%_ReturnTo_2e_Combat_Defend"); 
		t.choice.Add("Ask for a few drinks.");				t.choiceEvent.Add("Player_All_Health_100_GoTo_2f"); 
		// Spends one battery and adds 70 food, then jumps to the shared closing scene 2g, which
		// the upgrade purchase also uses.
		t.choice.Add("Trade a battery for their arcade for 70 food"); t.choiceEvent.Add("Spend_Battery_-1_Resource_Food_70_GoTo_2g"); 
		t.choice.Add("Buy a car upgrade for $100");			t.choiceEvent.Add("Spend_Money_-100_CarUpgrade_%_GoTo_2g"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "2e";
		// 2e is the ReturnTo target of the escort option in 2d.
		t.text = "\"Thanks a ton there friend. Why don't you take this old car part I had lying around as thanks. It should do you some good.\"";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "2f";
		t.text = "\"Well that's just fine, can't really complain seeing as how you saved my bacon the first time around.\"\n\nHe pours you are few drinks. You all rest a while and drink. Everyone seems to be in higher spirits.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "2g";
		// Shared ending for both trade options in 2d.
		t.text = "\"Pleasure doing business with you.\"";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);

		// 3 - The Miracle Baby
		h = new POIHeader();
		// Group 3 needs a healthy party member because 3h takes "%p" out of the party.
		h.requirements = "PartyMember";
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "3a";
		t.text = "You wander into an abandoned hospital building. Evidence of the zombie outbreak surround you. Corpses fill the body bags piled high atop makeshift beds. The empty ones make you the most nervous.\n\nThe place has been turned over;  it doesn't look like the scavengers before you have missed any useful supplies.\n\nJust as you feel ready to leave this sad scene, a cry echoes from down the hall.";
		t.choice.Add("Investigate further"); 				t.choiceEvent.Add("GoTo_3b"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_3c"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "3b";
		t.text = "You walk down the hall towards the cry. It becomes louder and more distressed. You also start to hear a heavy pounding. A sign above the door reads: \"Maternity Ward.\"";
		t.choice.Add("Go through the door"); 				t.choiceEvent.Add("GoTo_3d"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_3c"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "3c";
		t.text = "Unable to handle the situation, you turn and walk away. Sometimes it's just too much.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "3d";
		t.text = "You find a healthy human baby in an otherwise empty viewing room. A couple huddles at the other side of the glass, staring at the baby like a fish in an aquarium. The couple are pounding on the glass, which is beginning to crack.";
		// Combat option whose ReturnTo target is 3f; the walk-away option shares 3c with the other
		// exits of this group.
		t.choice.Add("Kill the couple"); 					t.choiceEvent.Add("ReturnTo_3f_Combat_CloseEncounter"); 
		t.choice.Add("Walk away");							t.choiceEvent.Add("GoTo_3c"); 
		POIList.Add(t);

		t = new POI();
		t.ID = "3f";
		t.text = "The other zombie does not appear to care about you and continues to pound on the glass. You walk up and shoot it in the head.\n\nNow you need to decide what to do with the baby.";
		// "Special_Baby" is a token that appears in no other event string in this list.
		t.choice.Add("Take it with you"); 					t.choiceEvent.Add("Special_Baby_GoTo_3g");
		// Records "%p" with a Store clause before moving on to 3h, whose text and event both refer
		// to that party member.
		t.choice.Add("Put it down");						t.choiceEvent.Add("Store_Player_%_GoTo_3h"); 
		t.choice.Add("Leave it");							t.choiceEvent.Add("GoTo_3c"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "3g";
		t.text = "Another mouth to feed...";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done");
		POIList.Add(t);

		t = new POI();
		t.ID = "3h";
		t.text = "You approach the baby with your gun drawn. Before you can pull the trigger %p steps in front of the muzzle. %p stares at you in horror before turning to grab the baby. Clutching the helpless child, %p walks out of the viewing room and down the hall.\n\nYou never see them again.";
		// A scene whose single event both acts on "%p" and ends with "Done", rather than jumping
		// to another scene.
		t.choice.Add("Leave"); 								t.choiceEvent.Add("Player_%_Kill_Done");
		POIList.Add(t);
		
		// 4 - Food Stealer
		h = new POIHeader();
		// Requires at least 50 food, the same amount the "Let him go" and "Leave him be" options
		// take. The event is therefore offered only when that loss can be covered at selection
		// time: 50 food passes, 49 fails.
		h.requirements = "Resource_Food_50";
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "4a";
		t.text = "As you get out, you notice movement at the back of the car. You go to investigate and see a dirty child stealing food out the back of your car. He spies you and starts running.";
		t.choice.Add("Chase after him");					t.choiceEvent.Add("GoTo_4b"); 
		// Takes 50 food, matching the header requirement, then jumps to the shared ending 4c.
		t.choice.Add("Let him go");							t.choiceEvent.Add("Resource_Food_-50_GoTo_4c"); 
		POIList.Add(t);

		t = new POI();
		t.ID = "4b";
		t.text = "You chase after the boy who appears to be struggling to run. He is thrown to the ground as he trips on a rock. You now stand over the frightened child.";
		t.choice.Add("Reprimand him"); 						t.choiceEvent.Add("GoTo_4d"); 
		t.choice.Add("Punish him");							t.choiceEvent.Add("GoTo_4e"); 
		t.choice.Add("Help him up");						t.choiceEvent.Add("GoTo_4f"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "4c";
		t.text = "You decide it's not worth your time. You return to the car.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "4d";
		t.text = "You scold the child. He slowly crawls away from you as tears well up in his eyes. He reaches into his bag and hands you back your food.";
		t.choice.Add("Take it"); 							t.choiceEvent.Add("GoTo_4g"); 
		// Splitting takes 25 food, half the amount that letting the child go takes.
		t.choice.Add("Split it");							t.choiceEvent.Add("Resource_Food_-25_GoTo_4f"); 
		t.choice.Add("Leave him be");						t.choiceEvent.Add("Resource_Food_-50_GoTo_4c"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "4e";
		// 4e ends without any resource change, since its text describes taking the food back.
		t.text = "You rough up the child until he has no fight left in him. You take back your food and return to the car. After all, it's either him or you.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "4f";
		t.text = "The child stands and looks at you with equal parts surprise and relief. He digs through his back pocket and pulls out a broken yo-yo with a fancy cat that has a top hat and monocle as the manufacturer's logo. He looks at it for a moment and then thrusts his hand out to you in offering.\n\nYou take it and he scampers off.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "4g";
		// 4g branches to 4h or back to the shared ending 4c.
		t.text = "You take back the food and start walking back to the " + CarTypeInfo.Name + ". The child gets up and runs away. As you walk, you hear the child scream. You turn to look. You see nothing.";
		t.choice.Add("Look for the child"); 				t.choiceEvent.Add("GoTo_4h"); 
		t.choice.Add("Forget it");							t.choiceEvent.Add("GoTo_4c"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "4h";
		t.text = "You go to where you last saw the child. All you find is some blood and a broken yo-yo with a fancy cat that has a top hat and monocle as the manufacturer's logo. You pick up the yo-yo and look around.\n\nNothing.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		// 5 - The Suicide Prayer
		h = new POIHeader();
		// Requires at least one round of ammo, which matches the single round that giving him a
		// loaded gun spends.
		h.requirements = "Resource_Ammo_1";
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "5a";
		t.text = "Flickering lights draw you to a small church. You open the doors and a man kneeling in prayer quickly looks back at you with a desperate smile across his face.\n\n\"Thank the Lord. My prayers have been answered.\"";
		t.choice.Add("Greet him"); 							t.choiceEvent.Add("GoTo_5b"); 
		t.choice.Add("Approach cautiously");				t.choiceEvent.Add("GoTo_5c"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_5d"); 
		POIList.Add(t);

		t = new POI();
		t.ID = "5b";
		t.text = "You introduce yourself and approach the man. Tears start rolling down his face.\n\n\"Thank you. Thank you kind sir. Please, make it quick.\"\n\nHe winces as he bows his head down at you, his hands still clasped in prayer.";
		t.choice.Add("Ask him what he's doing"); 			t.choiceEvent.Add("GoTo_5e"); 
		// ReturnTo can name "Done" instead of a scene ID, and that form is used for every "Shoot
		// him" choice in this group.
		t.choice.Add("Shoot him");							t.choiceEvent.Add("ReturnTo_Done_Combat_PutDown"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_5d"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "5c";
		t.text = "You reach for your gun and approach the man slowly. He notices you motioning for your gun and starts nodding and muttering to himself, his hands still clasped in prayer.";
		t.choice.Add("Ask him what he's doing"); 			t.choiceEvent.Add("GoTo_5e"); 
		t.choice.Add("Shoot him");							t.choiceEvent.Add("ReturnTo_Done_Combat_PutDown"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_5d"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "5d";
		t.text = "You leave the church. The man cries out hysterically at you as you walk away.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "5e";
		t.text = "\"You... I prayed for your arrival. I need you to kill me.\"\n\nYou notice the man has scars on his wrists and red marks across his neck.\n\n\"This plague, it takes the dead and it never lets them rest. I have survived this long but I no longer wish to gamble with my immortal soul. If one of them gets to me, I may never see the pearly gates. Please, you have to deliver me unto Him. You were sent to do this for me. I am sure of it.\"";
		t.choice.Add("Talk him out of it"); 				t.choiceEvent.Add("GoTo_5f"); 
		// The only choice in group 5 that changes a resource. The one round it spends is what the
		// header requirement guarantees.
		t.choice.Add("Give him a loaded gun");				t.choiceEvent.Add("Resource_Ammo_-1_GoTo_5g"); 
		t.choice.Add("Shoot him");							t.choiceEvent.Add("ReturnTo_Done_Combat_PutDown"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_5d"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "5f";
		t.text = "You try and talk him out of it but your words only anger him.\n\n\"You! You are not my savior! You must have been sent by the devil to torture me. That, or you are just another bastard with no compassion. Haven't I suffered enough?! If you will not save my soul, then leave me!\"";
		t.choice.Add("Shoot him");							t.choiceEvent.Add("ReturnTo_Done_Combat_PutDown"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_5d"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "5g";
		t.text = "Refusing to take his life, you hand him a loaded gun.\n\n\"This... I cannot. I have tried. It needs to be you.\"";
		t.choice.Add("Shoot Him");							t.choiceEvent.Add("ReturnTo_Done_Combat_PutDown"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_5d"); 
		POIList.Add(t);
		
		// 6 - The Kitten
		h = new POIHeader();
		// Needs a party member because both outcome texts name "%p".
		h.requirements = "PartyMember";
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "6a";
		t.text = "%p has found a kitten.\n\n\"Can we keep it?\"";
		t.choice.Add("No"); 								t.choiceEvent.Add("GoTo_6b"); 
		// Adds 10 food. Scene 6c states the same amount, so the text and the event number have to
		// be kept in step by hand.
		t.choice.Add("Yes");								t.choiceEvent.Add("Resource_Food_10_GoTo_6c");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "6b";
		t.text = "You leave the kitten to fend for itself in the hellscape. %p's disappointment is palpable.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "6c";
		t.text = "10 oz of food collected.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);

		// 7 - The Jackabeaverlope
		h = new POIHeader();
		// Needs a party member because the "Kill it" option damages "%p".
		h.requirements = "PartyMember";
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "7a";
		t.text = "You see a strange looking creature in the bushes. From this distance, it looks like some kind of monstrous half man, half deer.";
		t.choice.Add("Get a closer look");					t.choiceEvent.Add("GoTo_7b");
		t.choice.Add("Flee");								t.choiceEvent.Add("GoTo_7c"); 
		// The same event string appears on the "Kill it" option of 7a, 7b and 7g, so any change to
		// the damage must be made in all three.
		t.choice.Add("Kill it");							t.choiceEvent.Add("Store_Player_%_Player_%_Health_-20_GoTo_7e");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "7b";
		t.text = "It notices you and quickly turns its gaze at you. You realize the creature is just a man covered in what appears to be a very, very large beaver hide with a large beaver tail dangling between his legs. You see deer antlers protruding from the beaver head, with little bits of dried flesh speckled across them.\n\nHe stares at you like a deer in the headlights.";
		t.choice.Add("Flee");								t.choiceEvent.Add("GoTo_7c"); 
		t.choice.Add("Greet the man");						t.choiceEvent.Add("GoTo_7d"); 
		t.choice.Add("Kill it");							t.choiceEvent.Add("Store_Player_%_Player_%_Health_-20_GoTo_7e");
		POIList.Add(t);

		t = new POI();
		t.ID = "7c";
		t.text = "Fear overcomes your curiosity and you get back in the car and drive away.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "7d";
		t.text = "You greet the man cautiously.\n\n\"You're human, right? Oh man. You scared me for a moment.\"\n\n...\n\n\"You're probably wondering why I look like this huh?\"";
		t.choice.Add("Ask about the getup");				t.choiceEvent.Add("GoTo_7f"); 
		t.choice.Add("Call him a freak");					t.choiceEvent.Add("GoTo_7g"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "7e";
		t.text = "You draw your gun but before you can get a steady shot, you are overrun. You hear %p yell out in pain.\n\nWhen you regain your senses you rise to your feet and see that %p was attacked. The creature is nowhere to be found.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);

		t = new POI();
		t.ID = "7f";
		t.text = "\"I've been living in the wild for a while now. You can call me The Jackabeaverlope. I dress like this because I think it makes the undead ignore me. It's hard to tell, maybe it's the fur or the smell but they seem less interested. Unless they get hungry; I've had to gore a few of them with these antlers.\"";
		// Both questions give the same 30 food and lead to the same scene, 7h.
		t.choice.Add("Ask about the name");					t.choiceEvent.Add("Resource_Food_30_GoTo_7h"); 
		t.choice.Add("Ask about living in wild");			t.choiceEvent.Add("Resource_Food_30_GoTo_7h"); 
		t.choice.Add("Call him a freak");					t.choiceEvent.Add("GoTo_7g"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "7g";
		t.text = "He grows visibly upset by your statement. He gets down on all fours and starts making deep, unnatural grunting sounds.";
		t.choice.Add("Kill it");							t.choiceEvent.Add("Store_Player_%_Player_%_Health_-20_GoTo_7e");
		t.choice.Add("Flee");								t.choiceEvent.Add("GoTo_7c"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "7h";
		t.text = "\"Well, I used to be a teacher at a technical college in Des Moines. Long story short; my entire class...\"\n\nHe chokes up a bit\n\n\"They all turned. And I... I think I did the right thing. But I couldn't live with myself. So I decided I would take my chances out here, away from anyone else I might have to hurt. I took up this new persona. It makes things easier.\"\n\n\"Hey, thanks for listening. Why don't you take these berries. Good luck out there, friend.\"";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);

		// 8 - Box O' %r
		h = new POIHeader();
		// No requirements are assigned; the crate reward in 8d uses the "%a" and "%r" markers
		// rather than a fixed resource in its event.
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "8a";
		t.text = "You see a man with glasses wearing a dirty torn up lab coat. You notice something off about him as he quietly but frantically mumbles to himself. He begins prying open a crate he has been standing next to. He is covering up the label but you can make out the words \"Box O...\"\n\nThe man shouts, \"%r!\"";
		t.choice.Add("Approach the man");					t.choiceEvent.Add("GoTo_8b"); 
		t.choice.Add("Leave him");							t.choiceEvent.Add("GoTo_8c"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "8b";
		t.text = "As you get close he whips around, acting very defensive over his crate. You see the name tag on his labcoat says \"Shawn\" on it.\n\n\"Where did you come from? Are you here to steal my box? Or... are you here to help me?";
		t.choice.Add("Help him open the crate");				t.choiceEvent.Add("GoTo_8d"); 
		t.choice.Add("Take the %r for yourself");				t.choiceEvent.Add("GoTo_8e"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "8c";
		t.text = "Best to stay away from the crazies... you leave him be.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "8d";
		t.text = "You open the crate and find %a %r inside. Shawn begins to scream, \"Thank you!!!\" and continues to scream it as he runs off not even looking your way. The crate must have been a \"Box O %r\"";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "8e";
		t.text = "\"Stay back! It's all mine!\" He screams as he desperately prys at the crate. Shawn lets off an insane cackle as he cracks the crate open and screams \"%r!!!\" The side panel explodes open and a flurry of undead limbs claw out and pull him into the box with a gratuitous spray of blood and gut. It must have been a \"Box O Zombies.\"";
		t.choice.Add("Stand your ground");					t.choiceEvent.Add("ReturnTo_Done_Combat_Defend"); 
		// The label is concatenated with the car name at build time. The two options here differ
		// only in the combat keyword after "ReturnTo_Done".
		t.choice.Add("Run back to the " + CarTypeInfo.Name);	t.choiceEvent.Add("ReturnTo_Done_Combat_Turret"); 
		POIList.Add(t);

		// 9 - The Shady Preacher
		h = new POIHeader();
		// Group 9 has no requirement, although its combat option grants a random resource.
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "9a";
		t.text = "As you approach you see a man holding a sign. The sign reads, \"Answers\" and he shouts out, \"In this God forsaken land, - I - have the answer to all your questions. Approach, and be enlightened.\"";
		t.choice.Add("Inquire");							t.choiceEvent.Add("GoTo_9b"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_9c"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "9b";
		// "%t" here and "%f" in 9d are markers that appear in no other scene text.
		t.text = "\"I'll tell you why the dead walk among us my son. %t Spread the message my son!\"\n\n\"Now then, we're both children of God in these forsaken times. Do you think you could spare some of your time for His wishes. My flock has... strayed from the path.\"";
		t.choice.Add("Inquire further");					t.choiceEvent.Add("GoTo_9d"); 
		t.choice.Add("Politely leave");						t.choiceEvent.Add("GoTo_9c"); 
		POIList.Add(t);

		t = new POI();
		t.ID = "9c";
		t.text = "You think this guy might be a little bit off his rocker. You politely back away from him.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "9d";
		t.text = "\"I have been keeping a group of believers in a building north of here. They recently exiled me from the community. %f I know this is a lot to ask... but if you could kill them all for me, you would be doing God's work, my son.\"";
		// Grants a random resource before the combat, with 9e as the ReturnTo target; 9e's text
		// then names that resource through "%a %r".
		t.choice.Add("Sure let's do this");					t.choiceEvent.Add("Resource_Random_1_ReturnTo_9e_Combat_Shootout"); 
		t.choice.Add("Politely leave");						t.choiceEvent.Add("GoTo_9c"); 
		t.choice.Add("Kill the crazy bastard");				t.choiceEvent.Add("ReturnTo_Done_Combat_PutDown"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "9e";
		t.text = "\"Bless you my son. It's not much, but here, have this.\"\n\nHe hands you %a %r.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		// 10 - The Screams
		h = new POIHeader();
		// Group 10 has the largest branching graph among the first 28 groups. Several routes
		// converge on 10d for leaving, 10f for looting and 10l after the classroom.
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "10a";
		t.text = "You hear the all too familiar cries which accompany a zombie attack. But this one sounds more intense than others you have experienced.  Suddenly a door in a nearby SUV springs open and man jumps out with a wild and panicked expression, he approaches you and begs you.\n\n\"My wife and children are in the school, please help us!\"\n\nBefore you have a chance, he is off and running towards the school.";
		t.choice.Add("Follow the man");						t.choiceEvent.Add("GoTo_10b"); 
		// Leads to 10c, which can still send the player after the man or on to the loot in 10f.
		t.choice.Add("Search the SUV");						t.choiceEvent.Add("GoTo_10c"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_10d"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "10b";
		t.text = "You follow the man and enter the school; the floor is slippery and crimson red. You see the man duck into a classroom. The screams are coming from further down the hall.";
		t.choice.Add("Follow him into the classroom");		t.choiceEvent.Add("GoTo_10e"); 
		// 10k is reached from here and from 10l, and its only exit is a combat encounter.
		t.choice.Add("Investigate the screams");			t.choiceEvent.Add("GoTo_10k"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_10d"); 
		POIList.Add(t);

		t = new POI();
		t.ID = "10c";
		t.text = "The SUV is well stocked. Screams can still be heard coming from the school.";
		t.choice.Add("Loot the SUV");						t.choiceEvent.Add("GoTo_10f"); 
		t.choice.Add("Go after the man");					t.choiceEvent.Add("GoTo_10b"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_10d"); 
		POIList.Add(t);

		t = new POI();
		t.ID = "10d";
		t.text = "You don't think it's worth the risk to help this guy. You leave.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "10e";
		t.text = "You enter and find the man cradling a young girl. She's covered in blood and isn't moving. The door creaks and you notice another child identical to the one the man is crying over. She's too busy eating a classmate to notice you.";
		t.choice.Add("Get the man out of there");			t.choiceEvent.Add("GoTo_10g"); 
		// Spends one round, the same event the "Shoot the girl" option in 10g uses, and both lead
		// to 10h.
		t.choice.Add("Shoot the zombified girl");			t.choiceEvent.Add("Spend_Ammo_-1_GoTo_10h"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_10d"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "10f";
		t.text = "You grab some food, ammo and fuel. That guy won't miss it anyway.";
		// Each amount here is written as a comma-joined pair, where other events use a single
		// number; the string is stored exactly as written.
		t.choice.Add("Done"); 								t.choiceEvent.Add("Resource_Food_30,50_Resource_Ammo_20,40_Resource_Fuel_3,5_Done"); 
		POIList.Add(t);

		t = new POI();
		t.ID = "10g";
		t.text = "You grab the man by his arm and pull him up. He is in shock and can barely stand. The girl he dropped begins to move and he lets out a hysterical sound of elation.";
		t.choice.Add("Let go of him");						t.choiceEvent.Add("GoTo_10i"); 
		t.choice.Add("Drag him away");						t.choiceEvent.Add("GoTo_10j"); 
		t.choice.Add("Shoot the girl");						t.choiceEvent.Add("Spend_Ammo_-1_GoTo_10h"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "10h";
		t.text = "You shoot the girl before she notices you.\n\n\"No!\" The man tackles you. \"I could have saved her!\"\n\nYou attempt to fight him off but his other girl gets to him first. She takes a bite out of his arm. You scurry to your feet and run out of the room.";
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_10l"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "10i";
		t.text = "You stand down and the man embraces the girl who takes a bite out of his neck. It's too late for him. You step out of the room and close the door.";
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_10l"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "10j";
		t.text = "You yank at the man's arm violently as he cries out to his children. You drag him out of the room and he slips on theblood covered ground. He's a wreck. You close the doors to the classroom.";
		t.choice.Add("Leave him");							t.choiceEvent.Add("GoTo_10l"); 
		// 10m is reachable only from this option and can hand back to the SUV scene 10n.
		t.choice.Add("Drag his ass out");					t.choiceEvent.Add("GoTo_10m");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "10k";
		t.text = "You enter the gymnasium. It's a mess in there. As you carefully walkthrough the room, you hear moans from behind. You realize too late that your exit has been cut off. You run outside and find yourself surrounded.";
		t.choice.Add("Fight your way out."); 				t.choiceEvent.Add("ReturnTo_Done_Combat_Survive");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "10l";
		t.text = "On your way out, you remember the SUV the man came in out front. You can still hear screaming down the hall.";
		// 10l can loop back into either the SUV or the gym branch, so the group can be walked
		// through more than once before it ends.
		t.choice.Add("Go back to the SUV");					t.choiceEvent.Add("GoTo_10n"); 
		t.choice.Add("Check the screams");					t.choiceEvent.Add("GoTo_10k"); 
		t.choice.Add("Just Leave");							t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "10m";
		t.text = "The man is a wreck and refuses to stand. You pull him across the blood slicked floor, which makes the task easier. You pull him outside and barricade the front doors. He should be relatively safe for now.";
		t.choice.Add("Check out his SUV");					t.choiceEvent.Add("GoTo_10n"); 
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "10n";
		t.text = "The SUV is well stocked.";
		// 10n is the second route into the loot scene 10f, after 10c.
		t.choice.Add("Loot the SUV");						t.choiceEvent.Add("GoTo_10f"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_10d"); 
		POIList.Add(t);

		// 11 - Grand Ma
		h = new POIHeader();
		// No requirements; group 11's rewards come from the closing events of its scenes.
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "11a";
		t.text = "You spot a woman in front of a house. She sits at a stump; gutting a rabbit. She notices you as you approach.\n\n\"Now hold it right there. Are you friendly?\" she asks as she points her knife your way.";
		t.choice.Add("Greet her carefully");				t.choiceEvent.Add("GoTo_11b"); 
		// Combat option whose ReturnTo target is 11c, where the food is granted.
		t.choice.Add("Shoot Her");							t.choiceEvent.Add("ReturnTo_11c_Combat_PutDown"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_11d");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "11b";
		t.text = "You introduce yourself.\n\n\"Oh thank goodness. My heart can't take having to put down another would-be bandit out to harm a poor old woman who's just trying to take care of her own.\"\n\nShe continues gutting the rabbit with a casual proficiency.\n\n\"If you want to stick around for dinner, I'd be glad to introduce you to the family. I don't get to talk with anyone very much these days and I would welcome the company.\"";
		t.choice.Add("Take her up on the offer");			t.choiceEvent.Add("GoTo_11e"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_11d");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "11c";
		t.text = "You kill the woman and take the rabbit. Every bit of food helps.";
		// Gives 50 food on the choice that closes the scene, rather than on the combat option that
		// led here.
		t.choice.Add("Done"); 								t.choiceEvent.Add("Resource_Food_50_Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "11d";
		t.text = "You leave this uncomfortable situation.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "11e";
		t.text = "\"By the way, my name is Rose. And don't worry, they're perfectly safe,\" she reassures you as she gets up and walks to the front door.\n\nShe goes inside and you hear curious metallic rattlings.";
		t.choice.Add("Continue");							t.choiceEvent.Add("GoTo_11f"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_11d");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "11f";
		t.text = "You enter the house. As you turn the corner to the dinning room, you see Rose sitting at the table, serving up bits of rabbit onto laid out dinner plates. A pair of zombies viciously thrash at her, struggling against their shackles.\n\n\"This is my husband Nathan and my son Ethan. Don't worry, they won't bite. Well... they will if you get to close.\"\n\nShe sweetly chuckles to herself.";
		// Targets party slot 0 directly instead of using "%", and the next scene heals the same
		// slot again.
		t.choice.Add("Sit and eat");						t.choiceEvent.Add("Player_0_Health_10_GoTo_11g"); 
		t.choice.Add("Condemn her");						t.choiceEvent.Add("GoTo_11h"); 
		t.choice.Add("Kill her");							t.choiceEvent.Add("GoTo_11i"); 
		// Both "Kill" options lead to the same scene, 11i, and 11h offers the same pair.
		t.choice.Add("Kill the zombies");					t.choiceEvent.Add("GoTo_11i"); 
		t.choice.Add("Excuse yourself");					t.choiceEvent.Add("GoTo_11d"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "11g";
		t.text = "You sit and the table and have some rabbit while Rose talks.\n\n\"Nathan here used to be a biochemist. He was real smart too. But not smart enough to keep himself from getting bit. My boy, Ethan didn't take after his father though. Before he got sick, he was the quarterback on his high school's team. I'm so proud of him.";
		t.choice.Add("Keep Eating");						t.choiceEvent.Add("Player_0_Health_10_GoTo_11j");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "11h";
		t.text = "\"I invite you into our home and you have the gall to insult us?! I'm just taking care of my family. Wouldn't you do the same? What makes you any better than me? I bet you're just like those bandits. Deciding who lives and dies for you own gain.\"\n\n\"Leave. Now!\"";
		t.choice.Add("Kill her");							t.choiceEvent.Add("GoTo_11i"); 
		t.choice.Add("Kill the zombies");					t.choiceEvent.Add("GoTo_11i"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_11d");
		POIList.Add(t);

		t = new POI();
		t.ID = "11i";
		t.text = "You reach for your gun and Rose jumps to her feet and rushes between you and the zombies.\n\n\"I should have known better. You're a bandit aren't you? Just take what you want, leave my family be.\"";
		// Combat option whose ReturnTo target is 11k, where the food has been ruined.
		t.choice.Add("Kill them all");						t.choiceEvent.Add("ReturnTo_11k_Combat_PutDown"); 
		t.choice.Add("Loot the place");						t.choiceEvent.Add("GoTo_11l"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_11d");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "11j";
		t.text = "We all agreed once this whole thing started that we would take care of each other. Nathan seemed to have some idea about what all this is. He told me they're working on a cure. I wish he hadn't be bit, I'm afraid I'm no good at this medical stuff. I just do what I can so they are comfortable and we get by.\"\n\nYou finish the meal.\n\n\"Oh my, silly me. I invited you in here to talk and I've done nothing but run my mouth. Here, take some medical supplies for your time. They don't seem to really help my boys.\"";
		// Grants three medkits on the closing choice of the dinner path.
		t.choice.Add("Done"); 								t.choiceEvent.Add("Resource_Medkit_3_Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "11k";
		t.text = "You shoot the woman and then put down the helpless zombies. You notice some blood splattered across the food. Best to not touch it anymore.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "11l";
		t.text = "You grab some food and medical supplies lying around and make a hasty retreat.";
		// Chains two resource grants in one closing event, food then medkits.
		t.choice.Add("Done"); 								t.choiceEvent.Add("Resource_Food_100_Resource_Medkit_3_Done"); 
		POIList.Add(t);

		// 12 - The Hostage
		h = new POIHeader();
		// Needs a party member because the hostage text names "%p".
		h.requirements = "PartyMember";
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "12a";
		t.text = "When you get out of the car, you hear a scuffle on the other side. You see %p struggling with someone. By the time you make it around to the other side they are already holding a gun to %p's head.\n\n\"What's their life worth to ya?\"";
		// Each ransom spends 100 of a different resource, and all three paid options converge on
		// 12b.
		t.choice.Add("Offer 100 oz. of food"); 				t.choiceEvent.Add("Spend_Food_-100_GoTo_12b");
		t.choice.Add("Offer 100 dollars");					t.choiceEvent.Add("Spend_Money_-100_GoTo_12b"); 
		t.choice.Add("Offer 100 ammo");						t.choiceEvent.Add("Spend_Ammo_-100_GoTo_12b"); 
		// The only unpaid option; it goes to combat and ends with "Done" instead of visiting 12b.
		t.choice.Add("Take the shot");						t.choiceEvent.Add("ReturnTo_Done_Combat_Hostage"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "12b";
		t.text = "You make the trade and get %p back safely.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);

		// 13 - The Cannibal Chef
		h = new POIHeader();
		// No requirements are assigned for the restaurant encounter.
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "13a";
		t.text = "You walk into a restaurant and see a bald, round faced man in a chef's outfit eagerly working the kitchen.\n\n\"Ah, customers! Come in, come in! have a seat. Please, try my latest masterpiece.\"";
		t.choice.Add("Have some");							t.choiceEvent.Add("GoTo_13b"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_13c"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "13b";
		t.text = "You sit down and have a bite of the interesting pile on your plate.\n\nIt's awful.\n\n\"How is it?\" he asks nervously.\n\nYou can tell this man is at his wits end and this is probably all he has left anymore.";
		// Applies "Dysentery" to party slot 0, then moves to 13d, where 100 food is granted.
		t.choice.Add("Tell him it's good");					t.choiceEvent.Add("Player_0_Dysentery_GoTo_13d"); 
		t.choice.Add("Tell him the truth");					t.choiceEvent.Add("GoTo_13e"); 
		POIList.Add(t);

		t = new POI();
		t.ID = "13c";
		t.text = "You leave the restaurant. You can hear the chef shouting obscenities at you from inside.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "13d";
		t.text = "You tell him it's good and finish your plate. You feel ill.\n\n\"Spectacular! Here, here. Take some more food for the road.\"\n\nHe hands you some food which is luckily in can form. He seems quite content with himself and continues working the kitchen.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Resource_Food_100_Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "13e";
		t.text = "You tell him the truth.\n\nAs your words fall on his ears you think you can see the exact moment his brain snaps.\n\nHe jumps over the table and starts pummeling you before running off, crying hysterically.";
		// Damages party slot 0 by 15 and ends the event in the same string.
		t.choice.Add("Done"); 								t.choiceEvent.Add("Player_0_Health_-15_Done");
		POIList.Add(t);
		
		// 14 - The Rickety Bathhouse
		h = new POIHeader();
		// No requirements; each choice in 14a instead carries its own "Requires_Player_n" clause.
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "14a";
		t.text = "You find a makeshift shower someone must have built. There isn't much running water these days. A shower sure would feel nice. Who should take the shower?";
		t.choice.Add("Take the shower yourself");			t.choiceEvent.Add("Player_0_Health_100_GoTo_14b"); 
		// "%1" to "%4" in the labels pair with "Requires_Player_1" to "Requires_Player_4" in the
		// events, so each shower option names and checks the same party slot.
		t.choice.Add("Let %1 take the shower");				t.choiceEvent.Add("Requires_Player_1_Player_1_Health_100_GoTo_14c");
		t.choice.Add("Let %2 take the shower");				t.choiceEvent.Add("Requires_Player_2_Player_2_Health_100_GoTo_14c");
		t.choice.Add("Let %3 take the shower");				t.choiceEvent.Add("Requires_Player_3_Player_3_Health_100_GoTo_14c");
		t.choice.Add("Let %4 take the shower");				t.choiceEvent.Add("Requires_Player_4_Player_4_Health_100_GoTo_14c");
		POIList.Add(t);

		t = new POI();
		t.ID = "14b";
		t.text = "You feel refreshed!";
		t.choice.Add("Done"); t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "14c";
		// 14c is shared by all four companion options and refers to the chosen member as "%p".
		t.text = "%p looks refreshed!";
		t.choice.Add("Done"); t.choiceEvent.Add("Done"); 
		POIList.Add(t);

		// 15 - Cupcake Carrier
		h = new POIHeader();
		// No requirements are assigned for the box handoff.
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "15a";
		t.text = "You see a man running towards you. He shoves a box into your hands and steps back.\n\n\"Here, have this.\"";
		t.choice.Add("Open the box");						t.choiceEvent.Add("GoTo_15b"); 
		t.choice.Add("Give it back");						t.choiceEvent.Add("GoTo_15c"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "15b";
		t.text = "As you start opening the box his eyes widen and he starts screaming at you. \"What's in the box?! What's in the box?!\"\n\nInside the box is a cake. Attached is a note that reads, \"Happy birthday. Love, Grandma.\"\n\n\"What? Dammit. I didn't think I could trust that old bat. You keep it.\" He walks off grumbling to himself.";
		// The cake is granted as 80 food on the closing choice.
		t.choice.Add("Done"); 								t.choiceEvent.Add("Resource_Food_80_Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "15c";
		t.text = "\"Dammit!\"\n\nHe walks off muttering to himself.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);

		// 16 - Jailed Loon
		h = new POIHeader();
		// No requirements; 16d grants 100 ammo on the closing choice.
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "16a";
		t.text = "You enter a small police station. There are a few bodies on the ground and dried blood on the walls.\n\nYou hear a gentle voice coming from one of the jail cells. \"You there. Would you do me a favor?\"";
		t.choice.Add("Inquire");							t.choiceEvent.Add("GoTo_16b"); 
		t.choice.Add("Shoot him");							t.choiceEvent.Add("ReturnTo_Done_Combat_PutDown"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_16c");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "16b";
		t.text = "\"I just need you to give me a piece of that zombie over there.\" He points at one of the police officers whose head is missing from his shoulders. \"They put me in here for biting people. I don't have the disease but I wish I did. I'm not a bad person; I just recognize the new world order and I want in. It's not like I can hurt anybody from in here. I'll just be eternally at peace... immortal. I can tell you where they kept their ammunition.\"";
		t.choice.Add("Drag the corpse over to him");		t.choiceEvent.Add("GoTo_16d"); 
		t.choice.Add("Shoot him");							t.choiceEvent.Add("ReturnTo_Done_Combat_PutDown"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_16c"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "16c";
		t.text = "You leave the crazy man to rot in his cell.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "16d";
		t.text = "You move the body closer to him and he snaps a finger off the officer. \"Thank you. Here, use his keys to get into the top drawer on the left.\" He throws you the keys and walks to the edge of his cell. He appears quite content as he sits down on his cot and places the infected meat into his mouth.\n\nYou leave him to himself and fish out the ammo.";
		// The ammo reward is granted only on the path that hands over the corpse.
		t.choice.Add("Done"); 								t.choiceEvent.Add("Resource_Ammo_100_Done"); 
		POIList.Add(t);

		// 17 - Campground
		h = new POIHeader();
		// No requirements; both looting options grant resources directly in the event string of
		// 17a.
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "17a";
		t.text = "You find a campground. There appears to be a number of supplies here. The campfire is still warm and there are signs that a few people have been living here for a while. They don't appear to be around right now.";
		// Grants five resources in one event. Scene 17b's text lists the same quantities, so they
		// must be changed together.
		t.choice.Add("Loot the place");						t.choiceEvent.Add("Resource_Food_60_Resource_Ammo_40_Resource_Medkit_2_Resource_Money_50_Resource_Battery_1_GoTo_17b"); 
		// The half option grants four resources, each half of the full loot except the battery,
		// which it leaves out. Scene 17c's text lists these same amounts.
		t.choice.Add("Take half their supplies");			t.choiceEvent.Add("Resource_Food_30_Resource_Ammo_20_Resource_Medkit_1_Resource_Money_25_GoTo_17c"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_17d"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "17b";
		t.text = "You decided the welfare of your own party is more important than some strangers'. You take 60 food, 40 ammo, 2 medkits, 50 dollars and a battery. Who knows if they are even still alive anyways?";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "17c";
		t.text = "You decided to only take what you need. You wouldn't want to be responsible for these people dying. You take 30 food, 20 ammo, a medkit and 25 dollars. Hopefully they won't miss it too much.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "17d";
		t.text = "You decide it's not right to steal from these people and you leave.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);

		// 18 - Stranded Mechanic
		h = new POIHeader();
		// Group 18 models taking the upgrade as a separate branch. 18g and 18h mirror 18b, with or
		// without the "CarUpgrade_%" prefix.
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "18a";
		t.text = "There is a car by the side of the road. You spot a woman under the car, tinkering around. \"Whomever is out there do you think you could pass me a hammer from my toolbox in back?\" She doesn't seem too concerned with your sudden appearance. You spot an upgrade you could use for your car in the back.";
		t.choice.Add("Grab her a hammer");					t.choiceEvent.Add("GoTo_18b"); 
		t.choice.Add("Steal the car upgrade and get her a hammer"); t.choiceEvent.Add("GoTo_18g"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_18c"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "18b";
		t.text = "\"Thank you kindly.\"\n\nShe scoots out from under the car. She is younger than you would have thought. \"Hey, if you've got a little bit a scrap, I'm a real wiz with cars. I can fix her up for ya.\"";
		// Spends one scrap and restores the car's health before the farewell in 18d; the label is
		// built with the car name at Awake time.
		t.choice.Add("Give her a scrap to fix the " + CarTypeInfo.Name);	t.choiceEvent.Add("Spend_Scrap_-1_Car_Health_100_GoTo_18d");
		t.choice.Add("Politely decline");					t.choiceEvent.Add("GoTo_18e");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "18c";
		t.text = "You leave her to her car. She will have to fend for the hammer herself.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "18d";
		t.text = "She walks over to your " + CarTypeInfo.Name + " and gives it a full tune up. \"There you go! Good luck out there pal!\"";
		t.choice.Add("Offer her payment");					t.choiceEvent.Add("GoTo_18f");
		t.choice.Add("Done");								t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "18e";
		t.text = "\"Alright. Good luck out there pal!\"";
		t.choice.Add("Done");								t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "18f";
		t.text = "\"No, that'll be alright. A good deed is its own reward. Just pay it forward.\"";
		t.choice.Add("Done");								t.choiceEvent.Add("Done");
		POIList.Add(t);

		t = new POI();
		t.ID = "18g";
		t.text = "You grab the car part before you get her the hammer.\n\n\"Thank you kindly.\"\n\nShe scoots out from under the car. She is younger than you would have thought. \"Hey, if you've got a little bit a scrap, I'm a real wiz with cars. I can fix her up for ya.\"";
		// Identical to the repair event in 18b except for the leading "CarUpgrade_%" clause, so
		// the stolen part is granted only on the options that keep it.
		t.choice.Add("Give her a scrap to fix the " + CarTypeInfo.Name);	t.choiceEvent.Add("CarUpgrade_%_Spend_Scrap_-1_Car_Health_100_GoTo_18d");
		t.choice.Add("Return the car upgrade");				t.choiceEvent.Add("GoTo_18h");
		// Keeping the part and declining the repair still grants the upgrade before moving to 18e.
		t.choice.Add("Politely decline");					t.choiceEvent.Add("CarUpgrade_%_GoTo_18e");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "18h";
		t.text = "You shamefully return the car upgrade to her.\n\n\"Think nothing of it. We all have our moments of weakness. At least you did the right thing in the end. My offer still stands. Want me to patch up your car?\"";
		// 18h repeats the options of 18b without the upgrade clause, since the part was given
		// back.
		t.choice.Add("Give her a scrap to fix the " + CarTypeInfo.Name);	t.choiceEvent.Add("Spend_Scrap_-1_Car_Health_100_GoTo_18d");
		t.choice.Add("Politely decline");					t.choiceEvent.Add("GoTo_18e");
		POIList.Add(t);
		
		// 19 - Shady Carnie
		h = new POIHeader();
		// Group 19 and the three groups after it share the same text and entry cost of $20 spent
		// on "Try your luck". Only the prize behind each cup differs.
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "19a";
		t.text = "You see a shady looking fellow with a game of cups setup at the side of the road.\n\n\"Care to try your luck? Two out of three chance to win. Only 20 dollars.\"";
		t.choice.Add("Try your luck");						t.choiceEvent.Add("Spend_Money_-20_GoTo_19c"); 
		t.choice.Add("Decline");							t.choiceEvent.Add("GoTo_19b"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "19b";
		t.text = "You aren't feeling particularly lucky anyways.";
		t.choice.Add("Done");								t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "19c";
		t.text = "\"Find the blue ball, win a prize. Find the red ball, win the grand prize.\" He lifts the cups and shows you the location of the balls. He begins swapping the cups with a flurry of hands and cups the likes of which you've never seen before.\n\nHe stops. \"Which cup shall it be?\"";
		// In this layout the left cup wins a tire, the middle cup a car upgrade and the right cup
		// nothing.
		t.choice.Add("Pick the left cup");					t.choiceEvent.Add("GoTo_19d"); 
		t.choice.Add("Pick the middle cup");				t.choiceEvent.Add("GoTo_19e"); 
		t.choice.Add("Pick the right cup");					t.choiceEvent.Add("GoTo_19f"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "19d";
		t.text = "You lift the left cup. A blue ball!\n\n\"Congratulations! You've won a tire!\"";
		t.choice.Add("Done");								t.choiceEvent.Add("Resource_Tire_1_Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "19e";
		t.text = "You lift the middle cup. A red ball!\n\n\"We've got a big winner! You've won a car upgrade!\"";
		t.choice.Add("Done");								t.choiceEvent.Add("CarUpgrade_%_Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "19f";
		t.text = "You lift the right cup. Nothing. \"Better luck next time!\"";
		// The losing scene offers a combat option whose ReturnTo target is "Done".
		t.choice.Add("Shoot him");							t.choiceEvent.Add("ReturnTo_Done_Combat_PutDown"); 
		t.choice.Add("Done");								t.choiceEvent.Add("Done"); 
		POIList.Add(t);

		// 20 - Shady Carnie 2
		h = new POIHeader();
		// Same game as group 19 with the cups rearranged.
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "20a";
		t.text = "You see a shady looking fellow with a game of cups setup at the side of the road.\n\n\"Care to try your luck? Two out of three chance to win. Only 20 dollars.\"";
		t.choice.Add("Try your luck");						t.choiceEvent.Add("Spend_Money_-20_GoTo_20c"); 
		t.choice.Add("Decline");							t.choiceEvent.Add("GoTo_20b"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "20b";
		t.text = "You aren't feeling particularly lucky anyways.";
		t.choice.Add("Done");								t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "20c";
		t.text = "\"Find the blue ball, win a prize. Find the red ball, win the grand prize.\" He lifts the cups and shows you the location of the balls. He begins swapping the cups with a flurry of hands and cups the likes of which you've never seen before.\n\nHe stops. \"Which cup shall it be?\"";
		// Here the left cup is empty, the middle cup wins a battery and the right cup a car
		// upgrade.
		t.choice.Add("Pick the left cup");					t.choiceEvent.Add("GoTo_20d"); 
		t.choice.Add("Pick the middle cup");				t.choiceEvent.Add("GoTo_20e"); 
		t.choice.Add("Pick the right cup");					t.choiceEvent.Add("GoTo_20f"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "20d";
		t.text = "You lift the left cup. Nothing. \"Better luck next time!\"";
		t.choice.Add("Shoot him");							t.choiceEvent.Add("ReturnTo_Done_Combat_PutDown"); 
		t.choice.Add("Done");								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "20e";
		t.text = "You lift the middle cup. A blue ball!\n\n\"Congratulations! You've won a battery!\"";
		t.choice.Add("Done");								t.choiceEvent.Add("Resource_Battery_1_Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "20f";
		t.text = "You lift the right cup. A red ball!\n\n\"We've got a big winner! You've won a car upgrade!\"";
		t.choice.Add("Done");								t.choiceEvent.Add("CarUpgrade_%_Done"); 
		POIList.Add(t);

		
		// 21 - Shady Carnie 3
		h = new POIHeader();
		// Same game again with another arrangement.
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "21a";
		t.text = "You see a shady looking fellow with a game of cups setup at the side of the road.\n\n\"Care to try your luck? Two out of three chance to win. Only 20 dollars.\"";
		t.choice.Add("Try your luck");						t.choiceEvent.Add("Spend_Money_-20_GoTo_21c"); 
		t.choice.Add("Decline");							t.choiceEvent.Add("GoTo_21b"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "21b";
		t.text = "You aren't feeling particularly lucky anyways.";
		t.choice.Add("Done");								t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "21c";
		t.text = "\"Find the blue ball, win a prize. Find the red ball, win the grand prize.\" He lifts the cups and shows you the location of the balls. He begins swapping the cups with a flurry of hands and cups the likes of which you've never seen before.\n\nHe stops. \"Which cup shall it be?\"";
		// Here the left cup wins a car upgrade, the middle cup is empty and the right cup wins a
		// muffler.
		t.choice.Add("Pick the left cup");					t.choiceEvent.Add("GoTo_21d"); 
		t.choice.Add("Pick the middle cup");				t.choiceEvent.Add("GoTo_21e"); 
		t.choice.Add("Pick the right cup");					t.choiceEvent.Add("GoTo_21f"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "21d";
		t.text = "You lift the left cup. A red ball!\n\n\"We've got a big winner! You've won a car upgrade!\"";
		t.choice.Add("Done");								t.choiceEvent.Add("CarUpgrade_%_Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "21e";
		t.text = "You lift the middle cup. Nothing. \"Better luck next time!\"";
		t.choice.Add("Shoot him");							t.choiceEvent.Add("ReturnTo_Done_Combat_PutDown"); 
		t.choice.Add("Done");								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "21f";
		t.text = "You lift the right cup. A blue ball!\n\n\"Congratulations! You've won a muffler!\"";
		t.choice.Add("Done");								t.choiceEvent.Add("Resource_Muffler_1_Done"); 
		POIList.Add(t);

		// 22 - Shady Carnie 4
		h = new POIHeader();
		// Same opening as groups 19 to 21.
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "22a";
		t.text = "You see a shady looking fellow with a game of cups setup at the side of the road.\n\n\"Care to try your luck? Two out of three chance to win. Only 20 dollars.\"";
		t.choice.Add("Try your luck");						t.choiceEvent.Add("Spend_Money_-20_GoTo_22c"); 
		t.choice.Add("Decline");							t.choiceEvent.Add("GoTo_22b"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "22b";
		t.text = "You aren't feeling particularly lucky anyways.";
		t.choice.Add("Done");								t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "22c";
		t.text = "\"Find the blue ball, win a prize. Find the red ball, win the grand prize.\" He lifts the cups and shows you the location of the balls. He begins swapping the cups with a flurry of hands and cups the likes of which you've never seen before.\n\nHe stops. \"Which cup shall it be?\"";
		// In this layout all three cups lead to a "Nothing" scene, so the $20 entry is never
		// returned.
		t.choice.Add("Pick the left cup");					t.choiceEvent.Add("GoTo_22d"); 
		t.choice.Add("Pick the middle cup");				t.choiceEvent.Add("GoTo_22e"); 
		t.choice.Add("Pick the right cup");					t.choiceEvent.Add("GoTo_22f"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "22d";
		t.text = "You lift the left cup. Nothing. \"Better luck next time!\"";
		t.choice.Add("Shoot him");							t.choiceEvent.Add("ReturnTo_Done_Combat_PutDown"); 
		t.choice.Add("Done");								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "22e";
		t.text = "You lift the middle cup. Nothing. \"Better luck next time!\"";
		t.choice.Add("Shoot him");							t.choiceEvent.Add("ReturnTo_Done_Combat_PutDown"); 
		t.choice.Add("Done");								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "22f";
		t.text = "You lift the right cup. Nothing. \"Better luck next time!\"";
		t.choice.Add("Shoot him");							t.choiceEvent.Add("ReturnTo_Done_Combat_PutDown"); 
		t.choice.Add("Done");								t.choiceEvent.Add("Done"); 
		POIList.Add(t);

		// 23 - The Wedding
		h = new POIHeader();
		// No requirements are assigned for the wedding encounter.
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "23a";
		t.text = "You hear haunting organ music coming from a small ruined looking building. There are bullet holes all over the walls. You enter to see a woman dressed for a wedding. The room is full of bodies; most of which look shot up pretty bad.The woman's dress is spattered with blood.\n\nShe notices you and stops playing. \"Oh... I didn't realize someone was there.\" Her eyes are red from crying and her makeup is a mess. \"Do you... think you could help me?\"";
		t.choice.Add("Inquire further");					t.choiceEvent.Add("GoTo_23b"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_23c"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "23b";
		t.text = "\"I was supposed to get married. I guess that's pretty obvious. My fiance had gotten bit right before the ceremony. I don't know the details but he was running late. He must have gotten careless. Once my father found out, he insisted that I not be married to...\" She chokes on her words. \"He called my fiance an abomination. That's when father pulled his gun. What with the zombies about, everyone on both sides of the family pretty much had a gun.\"\n\n\"My love for him is all I have left anymore. Could I ask you to bear witness to our vows? I still want to go through with this. It's all I've got left.";
		t.choice.Add("Bear witness");						t.choiceEvent.Add("GoTo_23d"); 
		t.choice.Add("Decline");							t.choiceEvent.Add("GoTo_23c"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "23c";
		t.text = "\"Oh, I see. That's fine...\" She attempts to choke back her tears but starts to cry uncontrollably. You leave that sad scene. Once you are outside, you hear the organs start back up.";
		t.choice.Add("Done");								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "23d";
		t.text = "You stand at the stage as she fights through the tears to make her vows to the body of her husband.\n\n\"I take you to be my husband, to have and to hold from this day forward, for better or for worse, for richer, for poorer, in sickness and in health, to love and to cherish; from this day forward until death do us part.\"";
		t.choice.Add("Declare them husband and wife");		t.choiceEvent.Add("GoTo_23e"); 
		// Combat option whose ReturnTo target is "Done", the only non-dialogue outcome of group
		// 23.
		t.choice.Add("Put her out of her misery");			t.choiceEvent.Add("ReturnTo_Done_Combat_PutDown"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "23e";
		t.text = "\"Thank you.\"";
		t.choice.Add("Done");								t.choiceEvent.Add("Done"); 
		POIList.Add(t);

		// 24 - Syrinx' Maze
		h = new POIHeader();
		// Group 24 is a maze of ten rooms, 24a to 24j, each offering a "Give up" exit to 24m.
		// Worked path to the reward: from 24a go north to 24f, north to 24g, east to 24h, then
		// east to 24k.
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "24a";
		// Entry room. Each room's text reorders the same words, so the room letter is the only
		// reliable way to tell them apart.
		t.text = "You are in a maze of twisty little passages, all alike.";
		t.choice.Add("Go north");							t.choiceEvent.Add("GoTo_24f");
		t.choice.Add("Go east");							t.choiceEvent.Add("GoTo_24j");
		t.choice.Add("Go south");							t.choiceEvent.Add("GoTo_24e");
		t.choice.Add("Go west");							t.choiceEvent.Add("GoTo_24d");
		t.choice.Add("Give up");							t.choiceEvent.Add("GoTo_24m");
		POIList.Add(t);

		t = new POI();
		t.ID = "24b";
		t.text = "You are in a little maze of twisting passages, all alike.";
		// 24b has no west exit, so its choice list is one shorter than most rooms.
		t.choice.Add("Go north");							t.choiceEvent.Add("GoTo_24f");
		t.choice.Add("Go east");							t.choiceEvent.Add("GoTo_24h");
		t.choice.Add("Go south");							t.choiceEvent.Add("GoTo_24g");
		t.choice.Add("Give up");							t.choiceEvent.Add("GoTo_24m");
		POIList.Add(t);

		t = new POI();
		t.ID = "24c";
		t.text = "You are in a little twisty maze of passages, all alike.";
		t.choice.Add("Go north");							t.choiceEvent.Add("GoTo_24d");
		t.choice.Add("Go east");							t.choiceEvent.Add("GoTo_24h");
		t.choice.Add("Go south");							t.choiceEvent.Add("GoTo_24g");
		t.choice.Add("Go west");							t.choiceEvent.Add("GoTo_24b");
		t.choice.Add("Give up");							t.choiceEvent.Add("GoTo_24m");
		POIList.Add(t);


		t = new POI();
		t.ID = "24d";
		t.text = "You are in a maze of little twisting passages, all alike.";
		t.choice.Add("Go north");							t.choiceEvent.Add("GoTo_24i");
		t.choice.Add("Go east");							t.choiceEvent.Add("GoTo_24h");
		t.choice.Add("Go south");							t.choiceEvent.Add("GoTo_24c");
		t.choice.Add("Go west");							t.choiceEvent.Add("GoTo_24e");
		t.choice.Add("Give up");							t.choiceEvent.Add("GoTo_24m");
		POIList.Add(t);

		t = new POI();
		t.ID = "24e";
		t.text = "You are in a twisty little maze of passages, all alike.";
		t.choice.Add("Go north");							t.choiceEvent.Add("GoTo_24a");
		t.choice.Add("Go east");							t.choiceEvent.Add("GoTo_24j");
		t.choice.Add("Go south");							t.choiceEvent.Add("GoTo_24i");
		t.choice.Add("Go west");							t.choiceEvent.Add("GoTo_24d");
		t.choice.Add("Give up");							t.choiceEvent.Add("GoTo_24m");
		POIList.Add(t);

		t = new POI();
		t.ID = "24f";
		t.text = "You are in a little maze of twisty passages, all alike.";
		t.choice.Add("Go north");							t.choiceEvent.Add("GoTo_24g");
		t.choice.Add("Go east");							t.choiceEvent.Add("GoTo_24j");
		// South from 24f leads back to 24f itself.
		t.choice.Add("Go south");							t.choiceEvent.Add("GoTo_24f");
		t.choice.Add("Go west");							t.choiceEvent.Add("GoTo_24b");
		t.choice.Add("Give up");							t.choiceEvent.Add("GoTo_24m");
		POIList.Add(t);

		t = new POI();
		t.ID = "24g";
		t.text = "You are in a twisting maze of little passages, all alike.";
		t.choice.Add("Go north");							t.choiceEvent.Add("GoTo_24c");
		t.choice.Add("Go east");							t.choiceEvent.Add("GoTo_24h");
		t.choice.Add("Go south");							t.choiceEvent.Add("GoTo_24f");
		// West from 24g is the only way into 24l.
		t.choice.Add("Go west");							t.choiceEvent.Add("GoTo_24l");
		t.choice.Add("Give up");							t.choiceEvent.Add("GoTo_24m");
		POIList.Add(t);

		t = new POI();
		t.ID = "24h";
		t.text = "You are in a maze of little twisty passages, all alike.";
		t.choice.Add("Go north");							t.choiceEvent.Add("GoTo_24d");
		// East from 24h is the only way into 24k, the car-upgrade room.
		t.choice.Add("Go east");							t.choiceEvent.Add("GoTo_24k");
		t.choice.Add("Go south");							t.choiceEvent.Add("GoTo_24g");
		t.choice.Add("Go west");							t.choiceEvent.Add("GoTo_24c");
		t.choice.Add("Give up");							t.choiceEvent.Add("GoTo_24m");
		POIList.Add(t);

		t = new POI();
		t.ID = "24i";
		t.text = "You are in a maze of twisting little passages, all alike.";
		// 24i has no south exit.
		t.choice.Add("Go north");							t.choiceEvent.Add("GoTo_24e");
		t.choice.Add("Go east");							t.choiceEvent.Add("GoTo_24d");
		t.choice.Add("Go west");							t.choiceEvent.Add("GoTo_24j");
		t.choice.Add("Give up");							t.choiceEvent.Add("GoTo_24m");
		POIList.Add(t);

		t = new POI();
		t.ID = "24j";
		t.text = "You are in a twisty maze of little passages, all alike.";
		t.choice.Add("Go north");							t.choiceEvent.Add("GoTo_24f");
		t.choice.Add("Go east");							t.choiceEvent.Add("GoTo_24i");
		t.choice.Add("Go south");							t.choiceEvent.Add("GoTo_24e");
		t.choice.Add("Go west");							t.choiceEvent.Add("GoTo_24a");
		t.choice.Add("Give up");							t.choiceEvent.Add("GoTo_24m");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "24k";
		t.text = "You find a room with a car in it. As you approach you see it is filled with skeletons. They must have gotten lost in here. You scavenge an upgrade for your " + CarTypeInfo.Name + " off of the car and leave.";
		// The upgrade is granted on the closing choice, after the text built with the car name.
		t.choice.Add("Done");								t.choiceEvent.Add("CarUpgrade_%_Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "24l";
		t.text = "You find a basket of golden eggs. You probably shouldn't eat those. Gold paint never sits well with your stomach.";
		t.choice.Add("Done");								t.choiceEvent.Add("Done"); 
		POIList.Add(t);

		t = new POI();
		t.ID = "24m";
		// Reached from the "Give up" choice of every room from 24a to 24j.
		t.text = "Screw this nonsense! Who has the patience for this?";
		t.choice.Add("Done");								t.choiceEvent.Add("Done"); 
		POIList.Add(t);


		// 25 - Ammo Trade
		h = new POIHeader();
		// Single-scene event with no choices beyond "Done", which also grants the 100 ammo.
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "25a";
		t.text = "Some guy comes up to you and hands you 100 bullets.\n\n\"I don't need these anymore.\"\n\nBefore you can say anything he walks off into the distance.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Resource_Ammo_100_Done"); 
		POIList.Add(t);

		// 26 - Fat Man
		h = new POIHeader();
		// Group 26 lets the player do both actions in either order. Separate follow-up scenes keep
		// each action from being offered twice.
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "26a";
		t.text = "You find a plump man, freshly killed by a gunshot to the head, lying by the side of the road.";
		// Looting first leads to 26b, which still offers the meat; 26b's own follow-up, 26e,
		// offers only "Done".
		t.choice.Add("Loot his pockets");					t.choiceEvent.Add("Resource_Ammo_5_Resource_Money_23_GoTo_26b"); 
		// Harvesting first leads to 26d, which still offers the pockets; its follow-up, 26c,
		// offers only "Done".
		t.choice.Add("Harvest some meat");					t.choiceEvent.Add("Resource_Food_400_GoTo_26d"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_26f"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "26b";
		t.text = "You find 5 bullets and 23 dollars in his pockets.";
		t.choice.Add("Harvest some meat");					t.choiceEvent.Add("Resource_Food_400_GoTo_26e");
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "26c";
		t.text = "You find 5 bullets and 23 dollars in his pockets.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "26d";
		t.text = "No point in letting good food go to waste. You get about 400 oz of good meat.";
		// Grants the same 5 ammo and $23 as the first looting option, so either order ends with
		// the same totals.
		t.choice.Add("Loot his pockets");					t.choiceEvent.Add("Resource_Ammo_5_Resource_Money_23_GoTo_26c"); 
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "26e";
		t.text = "No point in letting good food go to waste. You get about 400 oz of good meat.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "26f";
		t.text = "Best not to disturb the dead.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);

		// 27 - Dying Man
		h = new POIHeader();
		// No requirements are assigned, although the medkit option spends one medkit.
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "27a";
		t.text = "You spot a man crumpled up against a tree.\n\nHe calls out to you. \"Hey there stranger. Can you spare a medkit for a dying old man? If not, a bullet to the head would be just a welcome.\"";
		// Spends one medkit. The header carries no Resource clause, so this option can appear even
		// when no medkit is held.
		t.choice.Add("Offer medkit");						t.choiceEvent.Add("Spend_Medkit_-1_GoTo_27b"); 
		t.choice.Add("Mercy killing");						t.choiceEvent.Add("ReturnTo_Done_Combat_PutDown"); 
		t.choice.Add("Leave");								t.choiceEvent.Add("GoTo_27c"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "27b";
		t.text = "You patch him up a bit with a medkit.\n\n\"I can't possibly repay you for your kindness. I should be able to make it to shelter with this. Bless your heart, stranger.\"";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "27c";
		t.text = "You leave him to die. Not your problem.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		// 28 - Mine Rescue
		h = new POIHeader();
		// Needs a party member because the western-tunnel option removes "%p".
		h.requirements = "PartyMember";
		POIHeaders.Add(h);
		
		t = new POI();
		t.ID = "28a";
		t.text = "You and %p walk towards a mine when you hear people crying for help. You both run inside. Voices echo off the walls. You can't make out where the voices are coming from. %p starts climbing down a ladder. It suddenly collapses and you hear %p tumble down the hole. You hear them hit the ground. After a moment of silence they yell up to you.\n\n\"I'm alright. But I'm trapped down here. You're going to have to figure out a way to get me out.\"\n\nA nearby radio chips.";
		t.choice.Add("Grab the radio");						t.choiceEvent.Add("GoTo_28b"); 
		POIList.Add(t);

		t = new POI();
		t.ID = "28b";
		t.text = "\"Hello? Oh thank God! please you have to help us. There are five of us down here. We've become trapped in the eastern tunnel. There should be some explosives up there. We need you to light it and throw it down the western tunnel. That should collapse the wall between them and we will be able to climb out over the rubble.\"\n\nThe western tunnel is where %p fell. The explosives should work the same if you throw it down either tunnel.";
		// Removes "%p" before the ending 28d; the eastern option in the next line keeps the party
		// intact and ends in 28c.
		t.choice.Add("Throw explosives down the western tunnel"); t.choiceEvent.Add("Player_%_Kill_GoTo_28d"); 
		t.choice.Add("Throw explosives down the eastern tunnel");	t.choiceEvent.Add("GoTo_28c"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "28c";
		t.text = "You decide to save your companion over the lives of some strangers. You light the explosives and toss them down the eastern passage. You hear a moment of panic from the people in the tunnel followed by a large explosion. The tunnel collapses. After a moment, you see %p climb out safely.\n\n\"That was a close one. What happened to the other people?\" You can't look %p in the eyes.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);
		
		t = new POI();
		t.ID = "28d";
		t.text = "You decide that five lives are greater than one. You light the explosives and toss them down the western passage. There is a large explosion followed by the sound of a tunnel collapsing. After a moment, you see a group of survivors climb out over the rubble.\n\n\"Thank you so much! I don't know what we would have done if you hadn't come along. Good thing no one ended up getting hurt.\" They all hug each other joyfully.\n\nYou don't partake.";
		t.choice.Add("Done"); 								t.choiceEvent.Add("Done"); 
		POIList.Add(t);

		// 29 - Dead Guy Traction
		t = new POI();
		t.ID = "29a";
		t.text = "%p keeps complaining about a weird squeaking noise coming from under the rear passenger seat. No one else can hear it, but it's real enough for %p not to shut up about it. Soon enough it's becoming a sore point between the party - something's going to have to be done about the noise, or %p's tolerance levels.";
		t.choice.Add("Stop the car and check out the noise"); t.choiceEvent.Add("GoTo_29b");
		t.choice.Add("Stop the car and check out %p");		t.choiceEvent.Add("GoTo_29c");
		// Loses one tire and moves to 29e, whose text describes the tire coming off.
		t.choice.Add("Ignore %p");							t.choiceEvent.Add("Resource_Tire_-1_GoTo_29e");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "29b";
		t.text = "You stop the car in the middle of the road and jump out to investigate. \"It's coming from under the wheel arch!\" yells %p. You poke your head under the car expecting a loose wheel nut or somesuch - instead you find the top third of a rotting Zed mangled around the axle!";
		// This event puts the combat keyword before ReturnTo, the reverse of the order used in the
		// first 28 groups.
		t.choice.Add("Kill it");							t.choiceEvent.Add("Combat_CloseEncounter_ReturnTo_Done");
		POIList.Add(t);

		t = new POI();
		t.ID = "29c";
		t.text = "You let the car roll to a halt and turn around in your seat. Everyone stares at %p. \"Listen, I know you think I'm hearing things, or going crazy,\" says %p, \"But I'm telling you that there is something bad underneath this car!\" Someone objects that they didn't hear anything at all.";
		t.choice.Add("Check under the car");				t.choiceEvent.Add("Combat_PutDown_GoTo_29b");
		t.choice.Add("Talk some sense into %p");			t.choiceEvent.Add("Player_%_Health_-35_GoTo_29d");
		
		t = new POI();
		t.ID = "29d";
		// The car name is fixed into the text at build time, as in the other scenes.
		t.text = "You explain to %p that this is the apocalypse and that you've been lucky to keep this car on the road at all. The " + CarTypeInfo.Name + " never sounds good, but it runs.\n\nJust then, the mangled zed that was caught up in the wheel arch manages to reach up to the window and gouge %p before someone shoots it!";
		t.choice.Add("Player_%_Health_-10_Done");				t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "29e";
		// Reached only through the "Ignore %p" option in 29a.
		t.text = "You assume %p is just hearing things so you press forward... right into a nasty bump in the road. A mass of mangled flesh drops from the underside of the car, and one of your tires promptly follows it.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		// 30 - Frail Bulkhead
		t = new POI();
		t.ID = "30a";
		t.text = "An ominous blur on the horizon turns out to be a blockade in the road constructed from tree trunks and vehicles. It extends to the tree line - there's no way around. You get to work on clearing a path, but a Zed horde appears from the other direction! Perhaps they heard the sound of your car passing through.";
		// Both routes out of the barricade reach 30f, either directly after combat or through the
		// tree scenes.
		t.choice.Add("Stand your ground and fight");		t.choiceEvent.Add("Combat_Defend_ReturnTo_30f");
		t.choice.Add("Hide in a tree");						t.choiceEvent.Add("Car_Health_-5_Goto_30c");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "30b";
		t.text = "You can't surrender the vehicle to the undead. %p already has the trunk open and is handing out rifles.";

		t = new POI();
		t.ID = "30c";
		// 30c and its follow-ups all center on "%p" slipping from the tree.
		t.text = "You signal the party to head for the tree line, and you help one another up into the foliage. A few Zed take an interest in the car and tear off some of the chassis. The rest approach the barricade and begin to disperse. Suddenly you see %p losing their grip!";
		t.choice.Add("Make a lunge for %p");				t.choiceEvent.Add("GoTo_30d");
		t.choice.Add("Climb higher");						t.choiceEvent.Add("GoTo_30e_Player_%_Health_-100");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "30d";
		t.text = "You lunge for %p and fasten your hand around their wrist. It takes all your strength to pull them back up. Unfortunately it makes a lot of noise as well. Soon the tree is threatening to collapse under pressure from the zombies below.";
		// Combat option whose ReturnTo target is the same closing scene, 30f, that 30a's fight
		// option uses.
		t.choice.Add("Fight your way out.");				t.choiceEvent.Add("Combat_Survive_ReturnTo_30f");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "30e";
		t.text = "There's nothing you can do for %p except to save yourselves. %p slips, falls and slams into a couple of branches on the way down. Fortunately the horde is already drifting away and you're able to wait in the upper canopy until it's safe to descend.";
		t.choice.Add("Clear a path through the barricade");	t.choiceEvent.Add("GoTo_30f");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "30f";
		// Shared ending for every branch of group 30.
		t.text = "With the area clear for now your party is able to make a path through the barricade in fairly short order. You get back on the road.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);

		// 31 - Slasher Territory
		t = new POI();
		t.ID = "31a";
		// The text contains a line break mid-sentence and, like other scenes, embeds the car name
		// at build time.
		t.text = "As the " + CarTypeInfo.Name + " rattles along you spot an overgrown path leading away from the road towards a ramshackle cottage. \n The door is unlocked, and to your surprise a small generator is still providing power for a large chest freezer inside.";
		t.choice.Add("Investigate the freezer");			t.choiceEvent.Add("Goto_31c");
		t.choice.Add("Leave");								t.choiceEvent.Add("Goto_31b");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "31b";
		t.text = "Whatever's going on here it's best not to get involved. You head back to the " + CarTypeInfo.Name + " and hit the road.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);

		t = new POI();
		t.ID = "31c";
		// 31c offers three outcomes: leave, take the meat, or pay one fuel to burn the shack.
		t.text = "You heft open the freezer door and your heart skips a beat when you see that it's full to the brim with perfectly butchered meat - some isn't even frozen yet. It's only when you notice the nausea in %p's face that you realise the leg joint on the top sports five toes and chipped, purple nail-varnish.";
		t.choice.Add("Leave");							t.choiceEvent.Add("Goto_31b");
		t.choice.Add("Take all the 'meat' you can carry");	t.choiceEvent.Add("Goto_31d_Resource_Food_30_Player_0_Dysentry");
		t.choice.Add("Burn down the shack for 1 fuel");		t.choiceEvent.Add("Goto_31e_Spend_Fuel_-1");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "31d";
		t.text = "Food is food. You gather what you can, keeping an eye out for the homeowners, and make it back to the " + CarTypeInfo.Name + ". Unfortunately it seems the cannibals' food hygiene standards weren't as exemplary as you thought because after sampling some of it %p comes down with something particularly nasty.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "31e";
		t.text = "You douse the building in gas and light a match, but before it leaves your fingertips a huge hillbilly lumbers out of the woods and pleads with you, \"Burn ma shack, mister, an' that thar's a death sentence on me and mine. Please, would ya have a li'l heart?\"";
		t.choice.Add("Burn it down and run");				t.choiceEvent.Add("Goto_31f");
		t.choice.Add("Blow out the match");					t.choiceEvent.Add("Goto_31g_Meat_10");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "31f";
		t.text = "You flick the match and it spirals through the air and lands in the puddle of gas. For a moment it looks like it's gone out, but then a blanket of flame envelops the shack, separating you from its resident. You take the opportunity to get back to the " + CarTypeInfo.Name + ".";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "31g";
		// 31g closes the path where the match is blown out.
		t.text = "You blow out the match. The hillbilly approaches, slaps the box from your hand and says, \"An' here I was thinkin' I'd have to kill you. Take this for your kindness an' git before you wind up at the bottom o' ma deep freeze!\" He offers you the rabbit slung over his shoulder and you take it before he changes his mind.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		// 32 - Army Trouble
		t = new POI();
		t.ID = "32a";
		// 32a offers five deals. Both cash sales lead to 32b, and the combined trade leads to 32c.
		t.text = "A ragtag band of military types have set up a roadblock with their armored vehicles up ahead. Their commander tells you they came here looking for a supply cache, but ran low on ammo and fuel, and offers to buy some from you.";
		t.choice.Add("Sell 80 ammo for $50");				t.choiceEvent.Add("Goto_32b_Spend_Ammo_-80_Resource_Money_50");
		t.choice.Add("Sell 3 fuel for $50");				t.choiceEvent.Add("Goto_32b_Spend_Fuel_-3_Resource_Money_50");
		// Spends the same 80 ammo and 3 fuel as the two separate sales and grants one tire, one
		// muffler and one battery instead of cash.
		t.choice.Add("Offer the ammo and the fuel for spares from their vehicles");	t.choiceEvent.Add("Goto_32c_Spend_Ammo_-80_Spend_Fuel_-3_Resource_Tire_1_Resource_Muffler_1_Resource_Battery_1");
		t.choice.Add("Offer to find the cache yourself");	t.choiceEvent.Add("Goto_32d");
		t.choice.Add("Politely refuse");					t.choiceEvent.Add("Goto_32e");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "32b";
		t.text = "The commander thanks you and pays up - though from the grumblings about the camp you sense some of the soldiers would rather just have taken what they need. Probably best to clear out now.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "32c";
		t.text = "You make him an offer, and he chews it over. \"Without those spares we'll be hangin' by a fine thread... but we need to secure those supplies by nightfall. You have a deal.\" His men load up the " + CarTypeInfo.Name + ". You hope you won't have cause to regret the decision.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "32d";
		t.text = "The commander actually laughs in your face. \"There's about two kliks and two score of zed between you and that supply cache. You make it there with your guts still on the inside and you can keep the damn supplies!\"";
		// Combat option whose ReturnTo target, 32g, is the ammunition cache.
		t.choice.Add("Head for the cache");					t.choiceEvent.Add("Combat_Travel_ReturnTo_32g");
		t.choice.Add("Change your mind and leave");			t.choiceEvent.Add("GoTo_32f_Resource_Ammo_-X_Resource_Fuel_-X");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "32e";
		// Closes the refusal branch without any resource change.
		t.text = "You make it clear that you need every round and every drop of fuel for the journey ahead. Some of the soldiers bristle, but the commander sends you on your way before anybody does anything stupid.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "32f";
		t.text = "One look at your face seems to confirm the commander's suspicions. \"Didn't think so. You seem a soft lot. I reckon you'd be best off giving us what we need without causing a fuss.\" You're helpless as the soldiers carry off the ammo and fuel they need.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "32g";
		t.text = "You find the cache - it's full of ammunition. No wonder the soldiers wanted it so bad.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done_Resource_Ammo_X");
		POIList.Add(t);
		
		// 33 - Nervous Campers
		t = new POI();
		t.ID = "33a";
		// 33a branches into stopping at the camp or driving past.
		t.text = "A small campsite has been set up on the side of the road here; a stripped down automobile rests on its side to serve as a defensive barricade.";
		t.choice.Add("Park the " + CarTypeInfo.Name + " and approach the camp");		t.choiceEvent.Add("Goto_33c");
		t.choice.Add("Keep driving");						t.choiceEvent.Add("Goto_33b");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "33b";
		t.text = "Camps like this are hardly out of the ordinary, and if they've already stripped their car for parts it's unlikely they're any better of than you are. The " + CarTypeInfo.Name + " rolls on by.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "33c";
		t.text = "The moment you step out of the car a man and a woman, both armed to the teeth, leap from the bushes. They seem jittery. The woman barks, \"Not one step closer, or there'll be trouble. None of us wants that.\"";
		t.choice.Add("Leave");							t.choiceEvent.Add("Goto_33d");
		t.choice.Add("Tell them you're friendly");			t.choiceEvent.Add("Goto_33e");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "33d";
		t.text = "Slowly you step back into the " + CarTypeInfo.Name + " and close the door, the couple's rifles still trained on you. They continue watching as you pull away, and it's not until you're some distance that they relax and return to their camp.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "33e";
		t.text = "If what you're able to overhear of their urgent whispering is accurate, your protestations have been ill-received. In the tent to your right flank a silhouette tenses and reaches for something.";
		// Of the three options, only aiming at the couple carries a health change, a 20-point hit
		// to party slot 0.
		t.choice.Add("Aim your rifle at the tent");			t.choiceEvent.Add("Goto_33f");
		t.choice.Add("Aim your rifle at the couple");		t.choiceEvent.Add("Goto_33g_Player_0_Health_-20");
		t.choice.Add("Drop your rifle");					t.choiceEvent.Add("Goto_33h");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "33f";
		// 33f ends the standoff with no resource change.
		t.text = "The moment you raise your weapon to the tent the man drops his rifle and falls to his knees. \"Please, don't, take whatever you want!\" A boy, maybe nine years old, runs from the tent into the arms of his mother. You lower your weapon and return to the " + CarTypeInfo.Name + " without another word.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "33g";
		t.text = "Your rifle is barely raised before the woman releases the first round. It strikes you in the shoulder. Your own shot flies wide and strikes the man in the chest. \n\n It all happens so quickly that you almost don't notice the nine year old boy running from the tent to his father's side. The woman screams at you but doesn't fire again. You scramble back to the " + CarTypeInfo.Name + " and hit the gas.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "33h";
		// 33h closes the path where the rifle is dropped.
		t.text = "Your rifle clatters to the tarmac. The woman yells, \"Stay in the tent, Toby!\" From within the tent emerges a young boy, who immediately runs to his mother's side. \"Thank you,\" she says to you, \"You understand why we have to be careful. There are some parts left on our car we could let you have, if you need 'em. We sure ain't goin' nowhere.\"";
		t.choice.Add("Done");							t.choiceEvent.Add("Resource_Scrap_X_Done");
		POIList.Add(t);
		
		// 34 - Bunker Madman
		t = new POI();
		t.ID = "34a";
		t.text = "Beside the road is a small, metal bunker. You try the door, but it's locked tight. A man's voice comes over the intercom. \"I don't know who you are, but I been in here since them nukes started dropping. If you're out there, you must be all kinds o' radiated.\"";
		// The label and its event are added on separate lines here, but still one of each in
		// order, so the two lists stay paired.
		t.choice.Add("Tell him the zed are the bigger problem");
		t.choiceEvent.Add("Goto_34b");
		t.choice.Add("Leave him be");						t.choiceEvent.Add("Goto_34c");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "34b";
		t.text = "The man seems to know nothing of the zombie outbreak � he's been hiding from the nukes all this time � and he takes the news poorly. \"I thought maybe, one day, I could leave this bunker. I guess that ain't never gonna happen. Might as well end it now.";
		t.choice.Add("Do nothing");							t.choiceEvent.Add("Goto_34d");
		t.choice.Add("Ask him to open the door");			t.choiceEvent.Add("Goto_34e");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "34c";
		t.text = "There's no way through the door, and no way to convince the man you're not a threat. You return to the " + CarTypeInfo.Name + " and drive off.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "34d";
		// 34d closes the branch where the player does nothing.
		t.text = "You hear a single gunshot and the intercom goes silent.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "34e";
		// 34e offers the final choice between letting the man act and stopping him.
		t.text = "The door creaks open and the man tentatively steps outside. Then he spies a zombie shambling through the woods and realises you're telling the truth. He raises the barrel of his handgun to his temple.";
		t.choice.Add("Do nothing");							t.choiceEvent.Add("Goto_34f_give_small_supplies");
		t.choice.Add("Stop him");							t.choiceEvent.Add("Goto_34g_lose_small_supplies");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "34f";
		t.text = "The man squeezes the trigger and collapses. You're free to raid his bunker for whatever supplies still remain";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "34g";
		t.text = "%p delivers a convincing speech about how much the world still has to offer and the main lowers his pistol. Then he points it at you. \"If this here's really the zombie apocalypse then I'm gonna need all the supplies I can get.\"";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		// 35 - Convict Carriage
		t = new POI();
		t.ID = "35a";
		// Both "Signal" and "Drive closer" lead to the same scene, 35c.
		t.text = "You see a small horde of zombies coming toward you on the road. On closer inspection, however, it seems they're harnessed to a carriage and being driven forward by a human corpse suspended before them on a rod.";
		t.choice.Add("Signal the carriage");				t.choiceEvent.Add("Goto_35c");
		t.choice.Add("Drive closer");						t.choiceEvent.Add("Goto_35c");
		t.choice.Add("Hide and wait for them to pass");		t.choiceEvent.Add("Goto_35b_lose small food");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "35b";
		t.text = "You hide the " + CarTypeInfo.Name + " by the side of the road and hunker down. It takes some time for the carriage to pass, but it does. Unfortunately the wait has cost you time and rations.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "35c";
		// 35c offers driving away or a combat option whose ReturnTo target is 35e.
		t.text = "Your actions draw the attention of both the carriage and the zombie workforce. The undead become enraged, overturning the carriage, breaking free of their harnesses and turning on their captors!";
		t.choice.Add("Drive away");							t.choiceEvent.Add("Goto_35d");
		t.choice.Add("Distract the zed");					t.choiceEvent.Add("Combat_Defense_ReturnTo_35e");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "35d";
		t.text = "You keep driving. The screams of the carriage passengers die out, after a while.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "35e";
		t.text = "You've successfully held off the zed. The carriage passengers make it to safety, and see it was not your intention to cause them harm. They need some supplies to make repairs, and propose a deal.";
		t.choice.Add("Trade X for X");						t.choiceEvent.Add("SuppliesX_Goto_35f");
		t.choice.Add("Refuse the trade");					t.choiceEvent.Add("Goto_35f");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "35f";
		t.text = "They thank you for your help, and you get back on the road.";
		
		// 36 - Merchant Preacher
		t = new POI();
		t.ID = "36a";
		// 36a can intervene straight away, watch through to 36d, or leave.
		t.text = "You hear something you've not heard in some time: church bells. You find a church just off the road, inside of which you find a priest reading psalms to a zombie congregation chained to their pews.";
		t.choice.Add("Intervene");							t.choiceEvent.Add("Goto_36c_give money");
		t.choice.Add("Watch");								t.choiceEvent.Add("Goto_36d");
		t.choice.Add("Leave");								t.choiceEvent.Add("Goto_36b ");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "36b";
		t.text = "Religions have always found ways to make sense of the chaos, and the greater the chaos the more ardently they're prepared to defend themselves. Best to leave this particular one be.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "36c";
		t.text = "You push forward, narrowly avoiding the congregation's gnarled fingernails. When he notices you the priest attempts to set the zombies on you, and you're forced to put him down before he does. You help yourself to the collection box before you leave.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "36d";
		// 36d repeats the three choices of 36a, now pointing to later scenes.
		t.text = "The priest ends his address and begins the blessing. \"We are that which we consume, and we consume the blood of christ.\" He reaches for a bucket and splashes fresh blood over the assembled zombies. \"Now, we cleanse ourselves with the body of christ.\" From the cloister the priest drags a bound woman, kicking and screaming, towards the congregation.";
		t.choice.Add("Intervene");							t.choiceEvent.Add("Goto_36e");
		t.choice.Add("Watch");								t.choiceEvent.Add("Goto_36f");
		t.choice.Add("Leave");								t.choiceEvent.Add("Goto_36b ");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "36e";
		t.text = "The ceremony has enraged the congregation, there's no longer any way to get by them safely. You attempt to talk the priest down, but he's quite ardent. With superhuman strength he hefts the woman in your direction, then releases the zombies from their shackles. She is instantly consumed, and you're forced to flee to the " + CarTypeInfo.Name + ".";
		// The label is concatenated with the car name at build time; the event is a defensive
		// combat that ends the group.
		t.choice.Add("Defend the " + CarTypeInfo.Name);	t.choiceEvent.Add("Combat_Defend_Returnto_Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "36f";
		t.text = "You watch as the young woman is fed to the congregation. \"With these offerings you are cleansed. For thine is the kingdom, the power and the glory. Amen.\" You don't wait around to see whether the ceremony has its desired effect.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);

		// 37 - Boofing Namemaker
		t = new POI();
		t.ID = "37a";
		// 37a either moves into the field at 37c or leaves through 37b.
		t.text = "You spy a small hut in the middle of a field. As you approach it, however, muffled moans draw your attention to a pit, obscured by foliage, and filled with hungry zed. The field's been booby trapped!";
		t.choice.Add("Move forward");						t.choiceEvent.Add("Goto_37c");
		t.choice.Add("Leave");								t.choiceEvent.Add("Goto_37b");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "37b";
		t.text = "You head back the way you came and return to the " + CarTypeInfo.Name + ".";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "37c";
		// 37c offers four exits; going right reaches the supply hut in 37f.
		t.text = "You move carefully, testing the ground as you go. You come to a fork. You can safely move left, right, or back the way you came.";
		t.choice.Add("Move forward");						t.choiceEvent.Add("Goto_37d_infect player");
		t.choice.Add("Move left");							t.choiceEvent.Add("Goto_37e ");
		t.choice.Add("Move right");							t.choiceEvent.Add("Goto_37f_give supplies");
		t.choice.Add("Leave");								t.choiceEvent.Add("Goto_37b");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "37d";
		t.text = "Despite your best efforts you walk straight into a pit of zombies. You're able to crawl back to the car without too much physical damage, but you've been bitten more than once.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "37e";
		t.text = "It's a dead end � you're surrounded by pits in all directions but the way you came.";
		t.choice.Add("Go back");							t.choiceEvent.Add("Goto_35c");
		t.choice.Add("Move forward");						t.choiceEvent.Add("Goto_35d");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "37f";
		t.text = "The ground here is solid, and there's a clear path to the hut. Inside you find a number of supplies. This was obviously being used as a cache by someone. You take what you can carry and return to the " + CarTypeInfo.Name + ".";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);

		// 38 - Rotten Treadmill
		t = new POI();
		t.ID = "38a";
		// The text uses "%p" as the one who insists on stopping.
		t.text = "%p spots an old water mill and insists you check it out.\n\nThe river supplying the water wheel dried up long ago - most likely around the time it got blocked up with rotting corpses. One of the corpses isn't quite dead.";
		t.choice.Add("Kill the zombie");					t.choiceEvent.Add("Goto_38b");
		t.choice.Add("Look around");						t.choiceEvent.Add("Goto_38c");
		t.choice.Add("Leave");								t.choiceEvent.Add("Goto_38e");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "38b";
		t.text = "It hasn't noticed you yet, so you're able to sneak up behind it and silently bury a hatchet in its skull. Unfortunately there's little else to do here, and you head back to the " + CarTypeInfo.Name + ".";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "38c";
		// 38c adds a second route into the battery reward at 38d.
		t.text = "Closer inspection of the scene reveals that the zombie has a hook buried in its shoulder, attached to a chain. Within its reach are the water wheel, the river and you!";
		t.choice.Add("Kill the zombie");					t.choiceEvent.Add("Goto_38b");
		t.choice.Add("Push zombie");						t.choiceEvent.Add("Goto_38d");
		
		t = new POI();
		t.ID = "38d";
		t.text = "You give the zombie a shove. It staggers back and falls into the water wheel. When it regains its senses, instead of coming back at you, it begins treading the wheel like a hamster. Perhaps some previous survivors trained it to do this?\n\nYou take advantage of the jury-rigged generator inside the mill to recharge an old car battery.";
		// The battery is granted on the closing choice of the treadmill scene.
		t.choice.Add("Done");							t.choiceEvent.Add("Resource_Battery_1_Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "38a";
		t.text = "It looks deserted, save for the undead. You decide it's not worth the risk.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);

		// 39 - The Infected
		t = new POI();
		t.ID = "39a";
		// 39a can open a conversation or drive on to 39e.
		t.text = "You find a man stumbling along the side of the road. He's in quite some distress, waving a pistol around and muttering to himself.";
		t.choice.Add("Wind down the window");				t.choiceEvent.Add("Goto_39b");
		t.choice.Add("Drive on");							t.choiceEvent.Add("Goto_39e");
		
		t = new POI();
		t.ID = "39b";
		t.text = "On seeing you approach the man is overcome.\n\n\"You're the first I've seen in days! I was bitten, left out here by the people I was with. Last living soul I saw was a kind-hearted stranger who left me with this pistol - only I used all the ammo on the dead and never saved one for myself.\"";
		t.choice.Add("Ask about the stranger");				t.choiceEvent.Add("Goto_39c");
		t.choice.Add("Offer to shoot him");					t.choiceEvent.Add("Goto_39d");
		t.choice.Add("Drive on");							t.choiceEvent.Add("Goto_39e");
		
		t = new POI();
		t.ID = "39c";
		t.text = "Hard to forget. Clements was his name. He was on his way to DC he said, something important. He musta needed this pistol, but he gave it to me. I hope it hasn't done him no harm.";
		t.choice.Add("Offer to shoot him");					t.choiceEvent.Add("Goto_39d");
		t.choice.Add("Drive on");							t.choiceEvent.Add("Goto_39e");
		
		t = new POI();
		t.ID = "39d";
		t.text = "\"Some day soon I'm gonna wake up with a hankering for human flesh. I don't want that. If you're up the task, I'd be mighty grateful.\"\n\nYou raise your weapon and fire. That's one less of the undead to worry about, at any rate. You check through the dead man's belongings and take anything you can make use of.";
		t.choice.Add("Done");							t.choiceEvent.Add("Resource_X_Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "39e";
		// Closing scene for every "Drive on" choice in group 39.
		t.text = "You ignore the man and hit the gas.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);

		// 40 - Prehistoric Zoo
		t = new POI();
		t.ID = "40a";
		// Uses "%p" for the companion who suggests the detour.
		t.text = "A sign over the highway advertises \"Prehistory World - Where the dead come to life!\". The irony is not lost on your party. %p reminds you most of the local hospitals have been picked clean - but maybe the looters didn't think to clean out the zoo's veterinary supplies.";
		t.choice.Add("Detour via the zoo");					t.choiceEvent.Add("Goto_40b");
		t.choice.Add("Continue down the highway");			t.choiceEvent.Add("Goto_40c");
		
		t = new POI();
		t.ID = "40b";
		// 40b splits into the vet and warden branches, and both continue to 40f.
		t.text = "The main zoo gates have been torn from their hinges, but most of the animals seem to be contained. At first they look at you with the same crazed eyes as the undead, but you realize they are just starving. A nearby map indicates the location of the vet's office, and the park warden's.";
		t.choice.Add("Head for the vet's");					t.choiceEvent.Add("Goto_40d");
		t.choice.Add("head for the warden's");				t.choiceEvent.Add("Goto_40e");
		
		t = new POI();
		t.ID = "40c";
		t.text = "Who knows what nightmares may lurk within that monstrous menagerie. You stick to the road, despite %p's whining.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "40d";
		t.text = "The vet's office is well-stocked with animal tranquilisers, and you find a medkit behind the door. You hear a deafening roar from somewhere nearby and high tail it back to the entrance.";
		t.choice.Add("Continue");						t.choiceEvent.Add("Resource_Medkit_X_Goto_40f");
		
		t = new POI();
		t.ID = "40e";
		t.text = "From the ready supply of ammunition you find in the warden's office it's clear there was no attempt to put the animals down when the outbreak struck. You gather what you can carry, then hear a deafening roar from somewhere nearby and high tail it back to the gates.";
		t.choice.Add("Continue");						t.choiceEvent.Add("Resource_Ammo_X_Goto_40f");
		
		t = new POI();
		t.ID = "40f";
		// 40f offers a boss fight whose ReturnTo target is 40g, or fleeing to 40h.
		t.text = "As you approach the gates a sickly, inhuman smell hits your nose. Standing before you is a mass of exposed flesh and fur, held together by not much more than congealed bodily fluids and mud.";
		t.choice.Add("Stand and fight");					t.choiceEvent.Add("Combat_Bossbear_Returnto_40g");
		t.choice.Add("Drop what you have and run for it");	t.choiceEvent.Add("Goto_40h");
		
		t = new POI();
		t.ID = "40g";
		t.text = "After chasing you about the zoo for a full minute the bear quite literally begins to unravel, great hunks of flesh and muscle falling from its bones until it collapses into a heap of matted fur and fangs. You make it back to the " + CarTypeInfo.Name + " with all the supplies.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "40h";
		t.text = "You drop what you have and sprint for the gate. The bear isn't fast enough to cut you off, though it does chase you for some way down the road before giving up. You get back on the highway and continue your journey.";
		t.choice.Add("Done");							t.choiceEvent.Add("Resource_Ammo_Medkit_-X_Done");
		POIList.Add(t);

		// 41 - Cheap Mortuary
		t = new POI();
		t.ID = "41a";
		// The records book in 41b describes what each freezer holds, so a player can read it
		// before choosing a freezer.
		t.text = "A sign by the side of the road advertises a diner at the next exit - this may be a good opportunity to stock up on supplies.\n\nThe windows of the diner have been boarded up. When you enter it's obvious why - it's been converted into a makeshift morgue! There are three walk-in freezers, long-ago defrosted, and a records book.";
		t.choice.Add("Read the records");					t.choiceEvent.Add("Goto_41b");
		t.choice.Add("Open Freezer 1");						t.choiceEvent.Add("Goto_41c");
		t.choice.Add("Open Freezer 2");						t.choiceEvent.Add("Goto_41d");
		t.choice.Add("Open Freezer 3");						t.choiceEvent.Add("Goto_41e");
		t.choice.Add("Leave");								t.choiceEvent.Add("Goto_41f");
		
		t.ID = "41b";
		t.text = "This facility must have been established in the early days of the outbreak. The last page reads:\n\n\"Freezer 1: Heart attack victim, deceased.\"\n\"Freezer 2: Agricultural accident, beheaded.\"\n\"Freezer 3: Military personnel, unknown cause of death.\"\n\"NB Personal effects to be stored with the deceased.\"";
		t.choice.Add("Open Freezer 1");						t.choiceEvent.Add("Goto_41c");
		t.choice.Add("Open Freezer 2");						t.choiceEvent.Add("Goto_41d");
		t.choice.Add("Open Freezer 3");						t.choiceEvent.Add("Goto_41e");
		t.choice.Add("Leave");								t.choiceEvent.Add("Goto_41f");
		
		t = new POI();
		t.ID = "41c";
		// The first freezer's text names "%p" three times, and the scene closes without a resource
		// change.
		t.text = "%p heaves open the freezer door. Unfortunately whatever killed the obese man inside doesn't prevent him from from leaping onto %p! You haul off and dispatch the zombie before it does any permanent damage, and help %p back to the " + CarTypeInfo.Name + ".";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "41d";
		t.text = "The corpse of what may have been a farmer lies motionless on the ground, his head some two feet away. The lack of refrigeration has taken its toll, but you bear the stench just long enough to loot some cash from the farmer's wallet.";
		t.choice.Add("Done");							t.choiceEvent.Add("Resource_Cash_X_Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "41e";
		t.text = "It seems no one here had the foresight to restrain or burn the dead. From within the freezer a zombie dressed in military garb lunges at you!";
		// Combat option whose ReturnTo target is 41g, where the ammunition is found.
		t.choice.Add("Fire");							t.choiceEvent.Add("Combat_CloseEncounter_ReturnTo_41g");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "41f";
		t.text = "Poking about in morgues isn't the sedentary occupation it used to be. You leave the dead to their rest and drive on.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "41g";
		t.text = "The zombie down for good, you're able to check him for valuables. Fortunately he's carrying multiple ammunition pouches.";
		t.choice.Add("Done");							t.choiceEvent.Add("Resource_Ammo_X_Done");
		POIList.Add(t);

		// 42 - Deer Head Chicken
		t = new POI();
		t.ID = "42a";
		// 42a offers draining the tanker or driving on.
		t.text = "You come to a gas station. Just like all the others the pumps are dry, but a fuel tanker in the forecourt turns out to have a few dregs left in it.";
		t.choice.Add("Drain the tanker");					t.choiceEvent.Add("Goto_42c");
		t.choice.Add("Drive on");							t.choiceEvent.Add("Goto_42b");
		
		t = new POI();
		t.ID = "42b";
		t.text = "You drive past the gas station, which is when you spot the herd of infected deer lumbering across the nextdoor lot. If you'd stopped for more than a moment they would have been on you.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "42c";
		// 42c offers three outcomes, each leading to a different scene from 42d to 42f.
		t.text = "You set your party to siphoning off the fuel while you keep watch. It's all going swell until someone sets off a car alarm and you spot a herd of stampeding infected deer surging towards you from the field nextdoor.";
		t.choice.Add("Continue draining the tanker");		t.choiceEvent.Add("Player_1_Health_-X_Resource_Fuel_2X_Goto_42d");
		t.choice.Add("Take what you have and head for the car");	t.choiceEvent.Add("Car_Health_-X_Resource_Fuel_X_Goto_42e");
		t.choice.Add("Drop everything a blow the tanker to cover your escape"); t.choiceEvent.Add("Goto_42f");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "42d";
		t.text = "You manage to fill some more tanks, but then the herd is upon you. Someone is gored by a stray antler in the rush back to the " + CarTypeInfo.Name + ", and the deer pursue you as you drive off - but at least you have the fuel to outrun them now.";
		t.choice.Add("Outrun them!");						t.choiceEvent.Add("Combat_BossDeer_Returnto_Done");
		t.choice.Add("Drive on");							t.choiceEvent.Add("Goto_42b");
		
		t = new POI();
		t.ID = "42e";
		// The car name is concatenated twice into this text.
		t.text = "You carry what you have back to the " + CarTypeInfo.Name + " and load up just as the first deer begin leaping the hedgeline. Pushing through them in the " + CarTypeInfo.Name + " does some damage, but you make it back to the road in one piece nonetheless.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "42f";
		t.text = "It goes against your every instinct, but you give the order to blow the tanker, creating a wall of fire between you and the herd. A few make it through, but the fire eats through them before they can reach you. It's just a shame about all that fuel.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		// 43 - Boofing Campfire
		t = new POI();
		t.ID = "43a";
		// 43a offers one option for each zombie plus doing nothing, each leading to its own scene.
		t.text = "Thick smoke beyond the tree-line indicates the presence of a small encampment.\n\nThe tents are ablaze, there are no survivors. Beyond the burning remains are three zombies which, from their generally decent state of repair, you can only assume are freshly deceased.";
		t.choice.Add("Shoot the zombie carrying spare parts");	t.choiceEvent.Add("Goto_43b");
		t.choice.Add("Shoot the zombie carrying medical supplies");	t.choiceEvent.Add("Goto_43c");
		t.choice.Add("Shoot the zombie with the mustache");	t.choiceEvent.Add("Goto_43d");
		t.choice.Add("Do nothing");						t.choiceEvent.Add("Goto_43e");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "43b";
		// Only the parts-carrier and medic options lead to scenes with a resource reward.
		t.text = "You fire a single round which penetrates the zombie's skull. The other two are alerted and immediately begin shambling towards you, directly through the raging fire. They burn up at your feet. You salvage the parts from the one you shot and return to the road.";
		t.choice.Add("Done");							t.choiceEvent.Add("Resource_Scrap_X_Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "43c";
		t.text = "You fire a single round which penetrates the zombie's skull. The other two are alerted and immediately begin shambling towards you, directly through the raging fire. They burn up at your feet. You salvage the medpack from the one you shot and return to the road.";
		t.choice.Add("Done");							t.choiceEvent.Add("Resource_Medpack_1_Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "43d";
		t.text = "It seems like a waste of ammo, but what the hell. You search the remains, but everything valuable has already burnt up.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "43e";
		t.text = "The undead spot you and begin shambling forward, but their path takes them directly through the blazing campsite and they burn up before they reach you. You search the camp but find nothing of use.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);

		// 44 - Vanished Minimart
		t = new POI();
		t.ID = "44a";
		// 44a either enters the mini-mart or drives on.
		t.text = "A mini-mart on the side of the highway draws your attention. A van is parked outside, steam coming off the hood, but its owners are nowhere to be seen.";
		t.choice.Add("Explore the mini-mart");				t.choiceEvent.Add("Goto_44c");
		t.choice.Add("Drive on");							t.choiceEvent.Add("Goto_44b");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "44b";
		t.text = "The zed are one thing, but taking on human looters is quite another. You steer well clear.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "44c";
		// 44c branches three ways: surrender, negotiate, or attack.
		t.text = "You've just begun filling your bags with tinned food when a gunshot rings out. You spin on the spot to see two men, one with a six-shooter levelled in the direction of your face. The latter does the talking.\n\n\"Now that I have your attention, understand that this here's our turf. Hand over the tins. If I see you go for your guns I will kill you.\"";
		t.choice.Add("Surrender the tins you've gathered");	t.choiceEvent.Add("Goto_44d");
		t.choice.Add("Negotiate");							t.choiceEvent.Add("Goto_44e");
		t.choice.Add("Attack");								t.choiceEvent.Add("Goto_44h");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "44d";
		t.text = "The looters seem surprised you've given up so easily. They take what you have and escort you back to your vehicle at gunpoint. You're lucky to leave with your life.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "44e";
		// 44e is the only route to 44f and 44g.
		t.text = "Before you can finish, a neatly stacked pyramid of dog food collapses as a zombie crashes through it. The armed looter fires, winging the zombie with the first shot and killing his accomplice with the second. The third flies wide, but the next two rounds penetrate the zombie's forehead. He trains the gun back on you.";
		t.choice.Add("Attack");							t.choiceEvent.Add("Goto_44f");
		t.choice.Add("Back away");							t.choiceEvent.Add("Goto_44g");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "44f";
		t.text = "You raise your weapon. The looter pulls the trigger, but the six-shooter's run dry. You loose off a few rounds and he goes down easily enough. You finish shopping and return to the car.";
		t.choice.Add("Done");							t.choiceEvent.Add("Resource_Food_BigAmount_Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "44g";
		t.text = "He keeps the gun trained on you as you back away towards the " + CarTypeInfo.Name + ", but doesn't shoot. You load up what you have and hit the road.";
		t.choice.Add("Done");							t.choiceEvent.Add("Resource_Food_SmallAmount_Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "44h";
		t.text = "You go to raise your rifle, but the looter has a point blank shot and unloads into your face. The rest of your party escapes in the " + CarTypeInfo.Name + ".";
		// Deals 100 damage to party slot 0, the player's own slot in these events.
		t.choice.Add("Done");							t.choiceEvent.Add("Player_0_Health_-100_Done");
		POIList.Add(t);
		
		// 45 - Expensive Taste
		t = new POI();
		t.ID = "45a";
		// 45a either enters the showroom or drives on.
		t.text = "You spot a car showroom. Slogans advertise 12 months' free credit on the latest sports cars. The large plate windows are all smashed, but it looks like there may be one vehicle still inside.";
		t.choice.Add("Enter");								t.choiceEvent.Add("Goto_45b");
		t.choice.Add("Drive on");							t.choiceEvent.Add("Goto_45f");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "45b";
		// 45b offers three uses of the Jag, and only the joyride ends without a resource change.
		t.text = "The only car left is a mint-condition 1990s Jag. The miles per gallon on it must be pretty poor, but maybe it's still good for something.";
		t.choice.Add("Salvage the Jag's muffler");			t.choiceEvent.Add("Goto_45c");
		t.choice.Add("Strip the Jag for scrap");			t.choiceEvent.Add("Goto_45d");
		t.choice.Add("Take the Jag for a joyride");			t.choiceEvent.Add("Goto_45e");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "45c";
		t.text = "With a little tinkering you're able to free the muffler from the car.";
		t.choice.Add("Done");							t.choiceEvent.Add("Resource_Muffler_1_Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "45d";
		t.text = "It's a shame to scrap such a beautiful machine but, as you're levering door panels and electrics from the chassis, you know the days of beauty being worth anything much are long behind you.";
		t.choice.Add("Done");							t.choiceEvent.Add("Resource_Scrap_X_Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "45e";
		// The car name is embedded at build time.
		t.text = "You jump into the driver's seat and hit the ignition, launching the Jag out the shattered showroom window and sweeping down the road. You make it a good block and a half with the wind rushing through your hair before you wrap it around a lamp post and limp, dejectedly, back to the " + CarTypeInfo.Name + ".";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "45f";
		t.text = "Fuel efficiency matters these days. The thought of exchanging the station wagon for a sportier model never even crosses your mind.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);

		// 46 - Boofing Generator
		t = new POI();
		t.ID = "46a";
		// 46a offers spending fuel on a battery, on a repair, on both, or driving on.
		t.text = "You spot the remains of an encampment. It seems whoever was here evacuated in a hurry - they've left behind a functional generator and a welding machine. Perhaps they were too heavy to carry?";
		t.choice.Add("Use X fuel to recharge a car battery");	t.choiceEvent.Add("Resource_Fuel_-X_Resource_Battery_1_Goto_46c");
		// Appending string.Empty leaves the label unchanged; the result is the fixed text followed
		// by the car name.
		t.choice.Add("Use X fuel to fix the " + CarTypeInfo.Name + string.Empty);	t.choiceEvent.Add("Resource_Fuel_-X_Car_Health_X_Goto_46d");
		t.choice.Add("Use 2X fuel to do both");					t.choiceEvent.Add("Resource_Fuel_-2X_Goto_46e");
		t.choice.Add("Drive on");							t.choiceEvent.Add("Goto_46b");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "46b";
		t.text = "You need all your fuel for the journey ahead. Best get back on the road.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "46c";
		t.text = "You fill up the generator and attach an old battery. A short while later it's fully charged and you can hit the road.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "46d";
		t.text = "You fill up the generator and attach the welding machine. With some admittedly amateur metalwork you're able to repair some of the damage to the " + CarTypeInfo.Name + ".";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "46e";
		// 46e still offers either the battery or the repair, each leading to the matching closing
		// scene from the single-use options.
		t.text = "You fill up the generator and attach the welding machine. It's only when your work on the " + CarTypeInfo.Name + " ignites the puddle of fuel nearby that you realise something's leaking. The fire spreads and consumes the fuel you'd set aside - you'll have to prioritise what's left in the generator.";
		t.choice.Add("Recharge a car battery");				t.choiceEvent.Add("Resource_Battery_1_Goto_46c");
		t.choice.Add("Fix the " + CarTypeInfo.Name);		t.choiceEvent.Add("Car_Health_X_Goto_46d");
		POIList.Add(t);

		// 47 - Evil By Proxy
		t = new POI();
		t.ID = "47a";
		// 47a either stops to investigate or drives on.
		t.text = "You slam the breaks when you see a backpack in the road before you. There are pink bunny rabbits on the shoulder straps. It looks full.";
		t.choice.Add("Stop the car and investigate");		t.choiceEvent.Add("Goto_47c");
		t.choice.Add("Keep driving");						t.choiceEvent.Add("Goto_47b");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "47b";
		t.text = "It's not unknown for looters to set traps along the highway, so you can count yourself lucky you've not yet been parted from your life, let alone your goods. You reluctantly drive on.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "47c";
		// 47c offers surrendering the food or refusing.
		t.text = "You stop the car and, along with %p, approach the backpack. A female voice yells at you to freeze, and laser sights pop up on you and your party.\n\n\"Put down your weapons and surrender your food supplies to us!\"";
		t.choice.Add("Surrender all of your food");			t.choiceEvent.Add("Goto_47d");
		t.choice.Add("Refuse");								t.choiceEvent.Add("Resource_food_-1000_Goto_47b");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "47d";
		t.text = "\"Leave the supplies at the treeline and return to your vehicle!\" You do as you're told. Shortly after returning to the " + CarTypeInfo.Name + " the laser sights, as well as the food parcels, disappear from sight.";
		t.choice.Add("Pursue the bandits");					t.choiceEvent.Add("Goto_47g");
		t.choice.Add("Drive away");							t.choiceEvent.Add("Player_%o_Health_-X_Goto_47e");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "47e";
		t.text = "A gunshot rings out, and %p falls to the ground. It's not fatal, but it's clear these guys mean business. \"The next time you do anything other than exactly what I tell you one of you is going to die. Give up the food!";
		t.choice.Add("Surrender all of your food");			t.choiceEvent.Add("Goto_47d");
		t.choice.Add("Run for the " + CarTypeInfo.Name);	t.choiceEvent.Add("Player_%p_Health_-100_Goto_47f");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "47f";
		// 47f ends with the same health event as the run option in 47e that leads to it.
		t.text = "You give the order and your party makes for the car. The bandits open fire, and it's immediately clear you'll not be able to get %p back to the vehicle without being cut down yourself. You're forced to leave them behind.";
		t.choice.Add("Done");							t.choiceEvent.Add("Player_%p_Health_-100_Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "47g";
		t.text = "You track the bandits through the woods and catch up with them surprisingly easily. It's only when you have them cornered and at gunpoint that you realise not one of them is older than 16. Their leader tells you they won't give up without a fight.";
		t.choice.Add("Split the food with them");			t.choiceEvent.Add("Resource_food_-X_Goto_47h");
		t.choice.Add("Open fire");							t.choiceEvent.Add("Goto_47i");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "47h";
		t.text = "Everyone needs to eat. You lower your weapons and propose a deal to which the children are receptive. Perhaps you just made the world a slightly less awful place.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "47i";
		t.text = "Kids or no, stealing food is a death sentence, and this lot have no more right to life than you do. You open fire and the kids scatter. You try not to hit them, but in all the commotion it's hard to know where the bullets are flying. Once it's clear you retrieve the food and return to the " + CarTypeInfo.Name + ".";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);

		// 48 - Dead Guy Driven Over I
		t = new POI();
		t.ID = "48a";
		// Groups 48 and 49 share this opening text and choice labels; only their follow-up scenes
		// differ.
		t.text = "You don't see anything go under the tyres, but you sure feel it as you roll over it. You're thrown about in your seat and skid to a halt. %p says, \"What- what was it? Was that... it was just an animal or something, right?\"";
		t.choice.Add("Get out and check");					t.choiceEvent.Add("Goto_48b");
		t.choice.Add("Drive on");							t.choiceEvent.Add("Goto_48c");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "48b";
		// The reveal ends in a close-encounter combat whose ReturnTo target is "Done".
		t.text = "You step out from the " + CarTypeInfo.Name + " and walk back down the road to a crumbled body. Bits are missing, but it's clear this was once a human being. Worse, the flesh is mangled but not rotten. You've just killed a man.\n\nYou watch as he reanimates.";
		t.choice.Add("Put him down");						t.choiceEvent.Add("Combat_CloseEncounter_Returnto_Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "48c";
		t.text = "Whatever you hit, it's unlikely to have survived the collision. Best to drive on and not think too hard about it.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);

		// 49 - Dead Guy Driven Over II
		t = new POI();
		t.ID = "49a";
		// Same opening as 48a, but the scenes below end with a medical reward instead of a combat.
		t.text = "You don't see anything go under the tyres, but you sure feel it as you roll over it. You're thrown about in your seat and skid to a halt. %p says, \"What- what was it? Was that... it was just an animal or something, right?\"";
		t.choice.Add("Get out and check");					t.choiceEvent.Add("Goto_49b");
		t.choice.Add("Drive on");							t.choiceEvent.Add("Goto_49c");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "49b";
		t.text = "A bundle of fur some way back in the road turns out to be a mangled messenger dog of some kind. Nearby is a ripped up holdall containing a number of letters and a stash of medical supplies. You grab the medicines and return to the " + CarTypeInfo.Name + ".";
		t.choice.Add("Done");							t.choiceEvent.Add("Resource_Medikit_1_Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "49c";
		t.text = "Whatever you hit, it's unlikely to have survived the collision. Best to drive on and not think too hard about it.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);

		// 50 - Resistance Revolution
		t = new POI();
		t.ID = "50a";
		// 50a splits between the leader's offer in 50f and the stranger's in 50b.
		t.text = "You park up by the side of the highway for a toilet break, and are approached by a recruiter for a large settlement nearby.\n\nOn arrival at its gates you are met by the group's leader. \"We welcome your trade, but we also welcome new members. Come talk to me, if you think you could make yourself useful.";
		t.choice.Add("Speak with the leader");				t.choiceEvent.Add("Goto_50f");
		t.choice.Add("Speak with the man beckoning you from the shadows"); t.choiceEvent.Add("Goto_50b");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "50b";
		// 50b offers three courses; only the attack leads to combat.
		t.text = "Your are beckoned into a darkened utility shed. The mysterious man tells you the camp's leader is a slave trader. He plans to kill him and carry out a coup, and offer you a reward if you pitch in.";
		t.choice.Add("Attack the leader in his HQ");			t.choiceEvent.Add("Combat_Shootout_Returnto_50c");
		t.choice.Add("Inform the leader");					t.choiceEvent.Add("Goto_50d");
		t.choice.Add("Refuse and leave");					t.choiceEvent.Add("Goto_50e");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "50c";
		t.text = "You take down the leader, along with many of the settlement's best fighters. Unfortunately the camp is left is such a state of disarray that the would-be revolutionary is unable to offer you much of any value.";
		t.choice.Add("Done");							t.choiceEvent.Add("Resource_X_Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "50d";
		// Ends the path where the plot is reported to the leader.
		t.text = "The leader is unsurprised by your story. With your testimony he immediately orders the execution of the would-be revolutionary and rewards you mightily. The young woman with lacerations around her wrists dispatched to load up your supplies refuses to meet your eyes.";
		t.choice.Add("Done");							t.choiceEvent.Add("Resource_2X_Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "50e";
		t.text = "You realize now that these sorts of political doings are precisely what was wrong with civilization before the fall. You return to the " + CarTypeInfo.Name + " before you're pulled in any deeper.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "50f";
		// 50f mirrors 50b from the leader's side, and its refusal shares the ending 50e.
		t.text = "\"It's a good thing you came. I've heard rumours that an extremist rebel faction in the camp is planning to take over, but we've been unable to secure hard evidence. I need someone to take certain actions I am unable to take myself.";
		t.choice.Add("Find and eliminate the rebel leader");	t.choiceEvent.Add("Combat_Putdown_Returnto_50g");
		t.choice.Add("Inform the rebels");					t.choiceEvent.Add("Goto_50h");
		t.choice.Add("Refuse and leave");					t.choiceEvent.Add("Goto_50e");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "50g";
		t.text = "You got the jump on the suspected rebel. The gunshot is heard and a crowd gathers. This could turn nasty. Just before the first stone is thrown the leader arrives - but to your horror he denies all knowledge of your activities! You're chased out of town, and you're lucky it ends there.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "50h";
		t.text = "The rebels are concerned by how much the leader knows. They've suspected for a long time that this whole camp is merely a cover for his slave trading activities. Unfortunately you are almost certainly being watched, and they urge you to leave immediately for the safety of all involved.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);

		// 51 - Posing Statues
		t = new POI();
		t.ID = "51a";
		// 51a either explores the museum or drives on.
		t.text = "The imposing building here is the State Natural History Museum. It may not be an obvious place to scavenge, but at least you'd be avoiding the summer crowds.";
		t.choice.Add("Explore the museum");					t.choiceEvent.Add("Goto_51c");
		t.choice.Add("Drive on");							t.choiceEvent.Add("Goto_51b");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "51b";
		t.text = "Perhaps one day museums like this will educate a new generation about the world that came before all this, but for now survival is your main concern.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "51c";
		// 51c offers freezing in place or investigating further.
		t.text = "You pass through the cavernous entrance hall and into the caveman exhibit. Before you stretches a long, darkened room, dotted with statues of human beings at various stages of evolution. They're so lifelife you'd swear you saw one of them move!";
		t.choice.Add("Freeze");								t.choiceEvent.Add("Goto_51d");
		t.choice.Add("Investigate further");				t.choiceEvent.Add("Goto_51e");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "51d";
		t.text = "You stop in your tracks and look around. It's suddenly clear that more than one of the statues are moving. Any further into the room and you would have been surrounded! You quietly back out the way you came and return to the road.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "51e";
		t.text = "You move toward the figure, but the shambling gait should have put you off. You decapitate the zombie, but only then do you realise the room is full of them. You fight your way to the exit, but you should have known better - and your wounds reflect that.";
		t.choice.Add("Done");							t.choiceEvent.Add("Player_0_health_-X_Done");
		POIList.Add(t);

		// 52 - Bebop Aquatic
		t = new POI();
		t.ID = "52a";
		// The text describes the two zombies in the pool before the three choices.
		t.text = "Your route takes you via a public swimming pool. You stop the car and investigate when you see someone splashing about at the far end. Closer inspection reveals it's just a couple of zed. When they spot you they half-wade, half-doggy paddle towards you. They're very slowly getting closer!";
		t.choice.Add("Open fire");							t.choiceEvent.Add("Goto_51b");
		t.choice.Add("Run");								t.choiceEvent.Add("Goto_51c");
		t.choice.Add("Bet $X on which zombie will win");	t.choiceEvent.Add("Goto_51d");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "52b";
		t.text = "No one in your party has the will to crack a fish in a barrel joke. You finish off the zombies, but the noise of the gunshots attracts others and you're forced to retreat.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "52c";
		t.text = "Many a death is caused by complacency. You hightail it out of there, taking care not to slip on the wet tiles.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "52d";
		t.text = "You and %p each pick a zombie and watch as they thrash their way down the pool towards you. %p's pick is looking strong, but loses his rhythm near the end. %p reluctantly hands over the cash. You dispatch the zombies silently and return to the " + CarTypeInfo.Name + ".";
		t.choice.Add("Done");							t.choiceEvent.Add("Resource_Money_X_Done");
		POIList.Add(t);

		// 53 - One To Swallow
		t = new POI();
		t.ID = "53a";
		// 53a offers killing, restraining, or running from the zombie that swallowed the medkit.
		t.text = "A small cabin by the road here yields an unused medkit. Unfortunately no sooner have you picked it up than a zombie is on you! It reaches for you with its claws but grabs the medkit instead. To your surprise it swallows the kit whole and keeps coming!";
		t.choice.Add("Kill it");							t.choiceEvent.Add("Goto_53e");
		t.choice.Add("Restrain it");						t.choiceEvent.Add("Goto_53c");
		t.choice.Add("Run");								t.choiceEvent.Add("Goto_53b");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "53b";
		t.text = "Anything that is physically inside a zombie is strictly off limits. You jog back to the " + CarTypeInfo.Name + ".";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "53c";
		// The restraint path in 53c and 53d recovers the medkit without any "Zombism" clause.
		t.text = "You yell for %p and you grab an arm each. It doesn't help when the arm you have a hold of separates from its socket, but you're able nonetheless to pin the zombie to the ground.";
		t.choice.Add("Wait");							t.choiceEvent.Add("Goto_53d");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "53d";
		t.text = "The medkit seems to be lodged in the monster's gullet. It's not long before nature - if you can call it that - takes its course and the zombie regurgitates the goods. You swiftly dispatch it and clean off the medkit.";
		t.choice.Add("Done");							t.choiceEvent.Add("Resource_Medkit_1_Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "53e";
		t.text = "You open fire, spraying wildly. Blood and pieces of connective tissue are stencilled to the wall. The zombie goes down.";
		t.choice.Add("Retrieve the medkit");				t.choiceEvent.Add("Goto_53f");
		t.choice.Add("Have %p retrieve the medkit");		t.choiceEvent.Add("Goto_53g");
		t.choice.Add("Leave");								t.choiceEvent.Add("Goto_53b");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "53f";
		// 53f and 53g differ only in who is bitten: party slot 0 here, "%p" in 53g.
		t.text = "The kit seems to be lodged in its gullet. Lacking any handy cutting tools you tentatively reach between its jaws. Your fingers fasten around the medkit just as the zombie's jaws fasten around your arm - it wasn't quite dead! You pull back in horror, taking most of its teeth with you, but the damage is already done.";
		t.choice.Add("Done");							t.choiceEvent.Add("Resource_medkit_1_Player_0_Zombism_Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "53g";
		t.text = "The kit seems to be lodged in its gullet. Lacking any handy cutting tools you have %p reach between its jaws. Their fingers fasten around the medkit just as the zombie's jaws fasten around their arm - it wasn't quite dead! %p pulls back in horror, taking most of its teeth with them, but the damage is already done.";
		t.choice.Add("Done");							t.choiceEvent.Add("Resource_medkit_1_Player_%p_Zombism_Done");
		POIList.Add(t);

		// 54 - Poppy Power
		t = new POI();
		t.ID = "54a";
		// Uses "%p" for the companion who asks to stop.
		t.text = "Your route takes you through a stretch of farmland. As far as the eye can see poppy fields extend. %p asks you to stop the car, just for a moment.";
		t.choice.Add("Stop the car");						t.choiceEvent.Add("Goto_54b");
		t.choice.Add("Refuse");								t.choiceEvent.Add("Goto_54g");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "54b";
		t.text = "%p gets out and wanders away from the " + CarTypeInfo.Name + " to the edge of the fields, leaning over the fence and staring out at nothing in particular.";
		t.choice.Add("Join %p");							t.choiceEvent.Add("Goto_54c");
		t.choice.Add("Wait");								t.choiceEvent.Add("Goto_54f");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "54c";
		// Contains a line break before the companion's question; both answers lead to scenes that
		// close the group.
		t.text = "You join %p at the edge of the field. Without human intervention the poppies here have begun to extend their borders, adding a wild, untamed quality to the usually regulated rows. \n\nAfter a while %p asks, \"Do you still want to go back? To what we had before? I sometimes wonder if it isn't better this way, without all the gift shops and junk food and social stigmas.\"";
		t.choice.Add("Admit you miss the old times");		t.choiceEvent.Add("Goto_54d");
		t.choice.Add("Admit you've never felt more alive");	t.choiceEvent.Add("Goto_54e");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "54d";
		t.text = "\"I suppose. There were good things, don't get me wrong. I just... we had it all, you know? But I don't think I ever really appreciated how beautiful the world can be until this very moment.\"\n\nYou wait until %p is ready, and then you both return to the " + CarTypeInfo.Name + ".";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "54e";
		t.text = "\"I know exactly what you mean. Sure, we lost a lot, and sure, we probably won't be alive next Spring, but hell - at least this way we know it. At least this way we're fighting for life and not just letting it wash over us.\"\n\nYou wait until %p is ready, and then you both return to the " + CarTypeInfo.Name + ".";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "54f";
		t.text = "After a while %p returns to the car.\n\n\"Thanks, I needed that. Needed some time to reflect, you know? Come on, let's get back on the road.\"";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "54g";
		t.text = "%p is is somewhat put out, but understands your decision. They stare out the window dejectedly as you drive on by.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);

		// 55 - Bad Timing
		t = new POI();
		t.ID = "55a";
		// 55a offers investigating or ignoring the screams.
		t.text = "You're driving through a residential area when you hear someone calling for help from behind a row of houses.";
		t.choice.Add("Investigate");						t.choiceEvent.Add("Goto_55b");
		t.choice.Add("Ignore the screams");					t.choiceEvent.Add("Goto_55f");
		POIList.Add(t);

		t.ID = "55b";
		t.text = "You round the nearest house and come into its back garden. On the far side you see a man fending off a group of undead but, reaching for your holster, you realize you've forgotten your weapon! You scan the area. You have to hand a pair of stockings, a sturdy Y-shaped stick and a ready supply of pebbles.";
		t.choice.Add("Attack");								t.choiceEvent.Add("Goto_55c");
		t.choice.Add("Combine the stockings with the pebbles");	t.choiceEvent.Add("Goto_55e");
		t.choice.Add("Combine the stick with the stockings");	t.choiceEvent.Add("Goto_55d");
		t.choice.Add("Combine the pebbles with the stick");	t.choiceEvent.Add("Goto_55e");
		t.choice.Add("Run away");							t.choiceEvent.Add("Goto_55f");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "55c";
		t.text = "You grab the stick and charge in. Unfortunately you're no match for the horde, who quickly chew through the man and turn to you. They get in a couple of decent swipes before you manage to retreat.";
		t.choice.Add("Done");							t.choiceEvent.Add("Player_0_Health_-X_Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "55d";
		// The only option in 55b that leads to a reward, a random resource.
		t.text = "You string the stockings around the stick to manufacture a makeshift catapult. Taking a high vantage point you begin to pelt the zombies with pebbles. It doesn't do them much damage, but it does distract them long enough for the man to escape inside the house. He chucks some supplies out the window in gratitude.";
		t.choice.Add("Done");							t.choiceEvent.Add("Resource_Random_1_Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "55e";
		t.text = "You're sure there's some useful way to combine those things, but you're so focussed on finding it that you fail to notice the undead finishing up with the man and coming for you! You narrowly escape with your life.";
		t.choice.Add("Done");							t.choiceEvent.Add("Player_0_Health_-X_Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "55f";
		t.text = "There's quite enough danger in the world without actively seeking it out. You leave whoever it is to their fate.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);

		// 56 - Minimum Wage
		t = new POI();
		t.ID = "56a";
		// 56a offers picking up the hitchhiker or driving by.
		t.text = "A distant figure walking the same direction you're driving comes into focus. As you draw closer she raises her thumb in the air - she's a hitchhiker!";
		t.choice.Add("Pick her up");						t.choiceEvent.Add("Goto_56c");
		t.choice.Add("Drive by");							t.choiceEvent.Add("Goto_56b");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "56b";
		t.text = "You try not to look at the hitchhiker's face in the rear-view mirror as you drive past her.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "56c";
		// Each of the three arguments leads to its own closing scene, none with a resource change.
		t.text = "The woman turns out to be something of a wandering philosopher, travelling the new world to learn and impart wisdom.\n\n\"What is it,\" she asks, \"that spurs the 'undead' to action? It cannot be muscle impulse alone, for they demonstrate intent and problem solving. No, it takes a complex psychological state to enable those functions. The zed, I conclude, may be just as sentient as you or I - and they may have the same set of rights as a result!\"";
		t.choice.Add("Argue behaviour is no proof of sentience");	t.choiceEvent.Add("Goto_56d");
		t.choice.Add("Argue sentience doesn't guarantee rights"); t.choiceEvent.Add("Goto_56e");
		t.choice.Add("Agree with her");						t.choiceEvent.Add("Goto_56f");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "56d";
		t.text = "She agrees with you, but objects that zombies' brains must be functioning in some way, else what is governing their movements? If such is true, then does it really make sense to think a brain can function without actually being conscious? She thinks not, but before she leaves she thanks you for the stimulating discussion all the same.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "56e";
		t.text = "She agrees with you, but wonders whether the sorts of sentience exhibited by zombies are much different in complexity from those of dogs, and whether we would treat a dog as poorly as we treat zombies. She thinks not, but before she leaves she thanks you for the stimulating discussion all the same.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "56f";
		t.text = "She mutters something about you knowing nothing of the dialectical method, and gets out at the next junction.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);

		// 57 - Convicted Craft
		t = new POI();
		t.ID = "57a";
		// 57a offers hunting or driving on.
		t.text = "This section of the highway runs through some particularly unspoiled countryside. As you pass a vast plain birds scatter into the air, and you wonder whether this wouldn't be a good opportunity to do some hunting.";
		t.choice.Add("Hunt");							t.choiceEvent.Add("Goto_57c");
		t.choice.Add("Continue driving");					t.choiceEvent.Add("Goto_57b");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "57b";
		t.text = "You think better of it and keep your focus on the long journey ahead.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "57c";
		// 57c's three targets lead to separate outcomes, two of which grant food.
		t.text = "You grab your rifle and set off for a cluster of trees near a lake. You settle in and wait. After a short while a number of possible targets have presented themselves.";
		t.choice.Add("Fire at the armadillo");				t.choiceEvent.Add("Goto_57d");
		t.choice.Add("Fire at the large vulture overhead");	t.choiceEvent.Add("Goto_57e");
		t.choice.Add("Fire at the tortoise");				t.choiceEvent.Add("Goto_57f");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "57d";
		t.text = "It's an easy shot, but under its thick armor you find very little meat. It's only later you recall reading something about how armadillo meat has been linked to leprosy. This batch tastes good enough.";
		t.choice.Add("Done");							t.choiceEvent.Add("Resource_Food_X_Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "57e";
		t.text = "You've heard there's good eating on a vulture. Unfortunately this one is just too tough a target, and your shot flies wide, scaring off all the other prey.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "57f";
		t.text = "It's an easy shot, and there's surprisingly good eating to be had, even if the butchery process is far from appealing.";
		t.choice.Add("Done");							t.choiceEvent.Add("Resource_Food_2X_Done");
		POIList.Add(t);

		// 58 - Tired Of The Praying Man
		t = new POI();
		t.ID = "58a";
		// 58a offers watching the show or continuing.
		t.text = "You're approached by a horse-drawn carriage coming to other way. It belongs to a couple of wandering thespians who entertain survivors in exchange for food. Their current show is called 'The Unlikely Heroine VS The Forces of Darkness'.";
		t.choice.Add("Watch the show for X food");			t.choiceEvent.Add("Goto_58c");
		t.choice.Add("Continue on");						t.choiceEvent.Add("Goto_58b");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "58b";
		t.text = "The days of disposable income are long behind you. Given the conditions of the new world it's pretty amazing these guys haven't starved yet.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "58c";
		t.text = "The actors quickly hustle together a stage on the side of the road. The story sees a happy couple on their wedding day - one of the actors wearing a fetching blonde wig. Before the ceremony is completed, however, a live zombie appears stage left!";
		t.choice.Add("Do something");						t.choiceEvent.Add("Goto_58d");
		t.choice.Add("Do nothing");							t.choiceEvent.Add("Goto_58e");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "58d";
		// Interrupting the show in 58d ends the scene without a resource change.
		t.text = "You leap towards the stage, prepared to do whatever's necessary to save these poor actors. It's only when they stop what they're doing and stare that you realise this was all part of the act, the zombie's movement restricted by a chain. They mutter something about true talent being underappreciated, pack up their things and return your payment.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "58e";
		t.text = "The actor playing the groom backs away. The zombie pursues him into the wings stage right and a bloodcurdling scream is heard.";
		t.choice.Add("Do something");						t.choiceEvent.Add("Goto_58d");
		t.choice.Add("Do nothing");							t.choiceEvent.Add("Goto_58f");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "58f";
		t.text = "Moments later the zombie returns to the stage, now intent on mauling the bride! She falls to the ground, the monster on top of her, and the curtain falls. The two actors return to the stage and take a bow. It's a chilling tale, but well told, and with particularly impressive special effects. You offer a round of applause, then get back on the road.";
		t.choice.Add("Done");							t.choiceEvent.Add("Resource_Food_-X_Done");
		POIList.Add(t);

		// 59 - The Urban Explorer
		t = new POI();
		t.ID = "59a";
		// 59a offers investigating the building or driving on.
		t.text = "An office building with white flags hanging from the window frames catches your attention.";
		t.choice.Add("Investigate");						t.choiceEvent.Add("Goto_59c");
		t.choice.Add("Keep driving");						t.choiceEvent.Add("Goto_59b");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "59b";
		t.text = "You don't cross the country by exploring every building you come across. You stick the the road and keep your eyes peeled for a more promising opportunity.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "59c";
		t.text = "You head into the building, and within a few minutes you're lost in a maze of hallways. You hear shouting coming from somewhere ahead of you.";
		t.choice.Add("Go back");							t.choiceEvent.Add("Goto_59d");
		t.choice.Add("Continue forward");					t.choiceEvent.Add("Goto_58e");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "59d";
		t.text = "You return to the " + CarTypeInfo.Name + ". No one ever emerges from the building.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "59e";
		// 59e offers sacrificing the man or holding back the zombies.
		t.text = "You move towards the commotion. Suddenly a man bursts through the door in front of you and dashes down the corridor. The zed close on his heels help explain his urgency. You follow him, but you've allowed the door you came through to lock, trapping you both with the undead!";
		t.choice.Add("Throw the man to the zombies");		t.choiceEvent.Add("Goto_59f");
		t.choice.Add("Hold back the zombies");				t.choiceEvent.Add("Goto_59g");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "59f";
		t.text = "You take him completely by surprise. Grabbing his jacket as he runs by you yank him backwards to the ground,a nd give him a quick kick for good measure. The zed fall on top of him, giving you just enough time to break through the door and make it back to the " + CarTypeInfo.Name + ". You say nothing of what happened inside.";
		t.choice.Add("Done");							t.choiceEvent.Add("Done");
		POIList.Add(t);
		
		t = new POI();
		t.ID = "59g";
		// Holding back the zombies grants a random resource on the closing choice.
		t.text = "While the man tries to break through the door with a nearby fire extinguisher you take on the zed pursuing him. You take some knocks in the process, but you both make it out in one piece. He thanks you for your assistance with some spare supplies.";
		t.choice.Add("Done");							t.choiceEvent.Add("Resource_Random_1_Done");
		POIList.Add(t);
	}
}
