/*
 * Runs a branching text encounter in a scroll list. Each POI entry supplies body text, choice
 * labels and one underscore-separated command string per choice. Start picks the entry: the one
 * named by the GameManager conv handoff fields, or a random one. PopulateScrollList builds the
 * list, fills placeholders with InsertStored, and uses CheckRequired and CheckSpending to hide or
 * disable choices. Pressing a choice calls Choice(i), which runs its command tokens in order. The
 * resource, amount, player and car upgrade picked along the way persist across entries, so later
 * text and commands reuse them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PointOfInterest : MonoBehaviour {
	
	/// <summary>
	/// Returns the instance set by the most recent Awake; it is null before any Awake has run.
	/// </summary>
	public static PointOfInterest Inst {
		get {
			return PointOfInterest._inst;
		}
	}
	
	private void Awake() {
		PointOfInterest._inst = this;
	}
	
	private void Start() {
		this.strItems = new List<string>();
		this.scrollList = base.GetComponentInChildren<UIScrollList>();
		// A non-empty convGoTo means a ReturnTo command stored a target before this scene started.
		// Each stored value is taken only when it differs from its unset marker: Random, 0 or
		// null.
		if(!string.IsNullOrEmpty(GameManager.convGoTo)) {
			this.index = POIinfo.Instance.GetPOIIndex(GameManager.convGoTo);
			if(GameManager.convResource != eResource.Random) {
				this.resource = GameManager.convResource;
			}
			if(GameManager.convAmount != 0) {
				this.amount = GameManager.convAmount;
			}
			if(GameManager.convPlayer != null) {
				this.player = GameManager.convPlayer;
			}
			if(GameManager.convCarUpgrade != null) {
				this.carUpgrade = GameManager.convCarUpgrade;
			}
			
			// The handoff fields are reset to their unset markers, so a later visit without a
			// ReturnTo picks a random entry and fresh values.
			GameManager.convResource = eResource.Random;
			GameManager.convAmount = 0;
			GameManager.convPlayer = null;
			GameManager.convCarUpgrade = null;
			GameManager.convGoTo = string.Empty;
		}
		else {
			this.index = POIinfo.Instance.GetRandomIndex();
		}
		this.currentPOI = POIinfo.Instance.POIList[this.index];
		this.PopulateScrollList();
	}
	
	/// <summary>
	/// Steps through every POI entry in turn, rebuilding the list for each and waiting three frames
	/// before the next.
	/// </summary>
	private IEnumerator CheckAll() {
		foreach(POI current in POIinfo.Instance.POIList) {
			this.currentPOI = current;
			this.PopulateScrollList();
			yield return null;
			yield return null;
			yield return null;
		}
		yield break;
	}
	
	private void Update() {
		// scrollListSize counts the top garland, the body text and every choice. ResizeButton adds
		// each choice only after resizing, so this waits until the list reaches that size and then
		// appends the bottom garland. After that, Count exceeds the size and no second garland is
		// added.
		if(this.scrollListSize == this.scrollList.Count) {
			this.scrollList.AddItem(UnityEngine.Object.Instantiate(this.bottomGarland) as GameObject);
		}
		// The warning hides when the content minus an 80-unit margin fits the screen height.
		// Otherwise it shows until the scroll position passes the same fraction; for example,
		// extents of 800 give a threshold of 720/800 = 0.9.
		if(this.scrollList.ContentExtents - 80f < GameManager.ScreenWorldSize.y ) {
			this.scrollWarning.SetActive(false);
		}
		else if(this.scrollList.ScrollPosition < (this.scrollList.ContentExtents - 80f) / this.scrollList.ContentExtents) {
			this.scrollWarning.SetActive(true);
		}
		else {
			this.scrollWarning.SetActive(false);
		}
		// In debug builds only, the N key swaps to a random entry and rebuilds the list.
		if(Debug.isDebugBuild && Input.GetKeyDown(KeyCode.N)) {
			this.index = POIinfo.Instance.GetRandomIndex();
			this.currentPOI = POIinfo.Instance.POIList[this.index];
			this.PopulateScrollList();
			Debug.Log("Pulling new POI");
		}
	}
	
	public void PopulateScrollList() {
		// ClearList(true) and strItems.Clear() drop what the previous entry left. The top garland
		// and body text are added directly, while choice items are handed to ResizeButton, which
		// adds them after sizing.
		this.strItems.Clear();
		this.scrollList.ClearList(true);
		this.scrollList.AddItem(UnityEngine.Object.Instantiate(this.topGarland) as GameObject);
		GameObject listItem = UnityEngine.Object.Instantiate(this.poiText) as GameObject;
		string itemText = this.InsertStored(this.currentPOI.text);
		listItem.GetComponentInChildren<SpriteText>().Text = itemText;
		this.scrollList.AddItem(listItem.GetComponent<UIListItemContainer>());
		this.scrollListSize = this.currentPOI.choice.Count + 2;
		for(int i = 0; i < this.currentPOI.choice.Count; i++) {
			// A choice whose Requires condition fails is not built at all. A choice that fails
			// CheckSpending is built but disabled and greyed.
			if(this.CheckRequired(i)) {
				listItem = (UnityEngine.Object.Instantiate(this.poiChoice) as GameObject);
				itemText = this.InsertStored(this.currentPOI.choice[i]);
				listItem.GetComponentInChildren<UIButton>().Text = itemText;
				listItem.GetComponentInChildren<UIButton>().scriptWithMethodToInvoke = this;
				// The button calls a method by name, so only choice indices 0 to 5 have a matching
				// ChoiceN method.
				listItem.GetComponentInChildren<UIButton>().methodToInvoke = "Choice" + i;
				if(!this.CheckSpending(i)) {
					listItem.GetComponentInChildren<UIButton>().controlIsEnabled = false;
					listItem.GetComponentInChildren<SpriteText>().Color = new Color(0.5686275f, 0.5686275f, 0.5686275f);
				}
				listItem.GetComponentInChildren<ResizeButton>().scrolllistToAddToAfterReszise = this.scrollList;
			}
		}
	}
	
	/// <summary>
	/// Replaces placeholder tokens with stored or generated text. Each Replace swaps every
	/// occurrence at once, so all copies of a token get the same value; for example, two %t tokens
	/// show the same line. %a is filled before %r, so an amount picked while resolving %r is not
	/// seen by %a in the same call.
	/// </summary>
	public string InsertStored(string text) {
		while(text.Contains("%a")) {
			text = text.Replace("%a", this.amount.ToString());
		}
		while(text.Contains("%r")) {
			// An unset resource is resolved here and stored together with a matching amount, so
			// later text and Resource or Spend commands reuse it.
			if(this.resource == eResource.Random) {
				this.resource = Stats.GetRandomResource();
				this.amount = Stats.GetResourceAmount(this.resource, 1f);
			}
			text = text.Replace("%r", Stats.GetResourceString(this.resource, (float)this.amount));
		}
		while(text.Contains("%p")) {
			// A random party member is picked only if none is stored yet, which keeps the same
			// name across entries.
			if(this.player == null) {
				this.player = Stats.RandomPartyMember(ref Stats.players[0]);
			}
			text = text.Replace("%p", this.player.playerName);
		}
		while(text.Contains("%1")) {
			text = text.Replace("%1", Stats.players[1].playerName);
		}
		while(text.Contains("%2")) {
			text = text.Replace("%2", Stats.players[2].playerName);
		}
		while(text.Contains("%3")) {
			text = text.Replace("%3", Stats.players[3].playerName);
		}
		while(text.Contains("%4")) {
			text = text.Replace("%4", Stats.players[4].playerName);
		}
		while(text.Contains("%t")) {
			string newValue = string.Empty;
			// Range with integer bounds excludes the upper one, so 0 to 9 selects one of the ten
			// lines.
			switch(UnityEngine.Random.Range(0, 10)) {
				case 0:
					newValue = "It was an alien organism on board a Russian satellite fallen in Nebraska.";
					break;
				case 1:
					newValue = "It was a military bioweapon experiment gone awry.";
					break;
				case 2:
					newValue = "It's God's punishment for our Sins. Well, others' Sins.";
					break;
				case 3:
					newValue = "It all started from one of those fast food resturants new weird prion-sensitive additives mixed with a new aggressive variant of the Mad Cow disease.";
					break;
				case 4:
					newValue = "It's a parasitic fungus brought to America inside a shipment of Chinese Howdy Cat ripp-off merchandise.";
					break;
				case 5:
					newValue = "It was an innovative marketing campaign by the Federal Bureau for Real Estate Development in North America designed to bring life to the stagnating real estate industry.";
					break;
				case 6:
					newValue = "It's all from an evil corporation developing a new genetically engineered DNA recombinating beauty line of rejuvenating products.";
					break;
				case 7:
					newValue = "It's a French cure for the common cold gone awry.";
					break;
				case 8:
					newValue = "This is all a Democrat Voodoo ritual succesfuly performed by the spirit of Nixon channeled through a titi monkey.";
					break;
				case 9:
					newValue = "It's started with sumatran rat-monkey rabies inside Earl Grey Tea...";
					break;
			}
			text = text.Replace("%t", newValue);
		}
		while(text.Contains("%f")) {
			string newValue = string.Empty;
			// Uses the same inclusive 0 to 9 draw, so each %f pass picks one of ten lines.
			switch(UnityEngine.Random.Range(0, 10)) {
				case 0:
					newValue = "They have taken to cannibalism.";
					break;
				case 1:
					newValue = "They have fallen prey to the sin of sexual relations before marriage.";
					break;
				case 2:
					newValue = "They have taken to worshipping the dark arts.";
					break;
				case 3:
					newValue = "They no longer have faith. I'm afraid they are too far gone.";
					break;
				case 4:
					newValue = "They have been swayed by the words of a heathen, acting as bandits and terrorizing passers by.";
					break;
				case 5:
					newValue = "They don't like my jokes.";
					break;
				case 6:
					newValue = "They keep the undead as pets and torture them for amusement. It sickens me.";
					break;
				case 7:
					newValue = "They are vegetarians.";
					break;
				case 8:
					newValue = "They carry out sacrifical rituals to some false god.";
					break;
				case 9:
					newValue = "They trick and capture newcomers, stealing all they have and forcing them back outside, naked as the day they were born. They might as well be killing them.";
					break;
			}
			text = text.Replace("%f", newValue);
		}
		return text;
	}
	
	/// <summary>
	/// Splits the choice's command string on underscores, then looks for a Requires token. For
	/// example, Requires_Player_2_Done fails when Stats.players[2] is dead. A choice with no
	/// Requires token is allowed.
	/// </summary>
	public bool CheckRequired(int i) {
		string eventText = this.currentPOI.choiceEvent[i];
		// strItems is scratch space shared with CheckSpending and Choice, so each caller clears it
		// before and after use.
		this.strItems.Clear();
		while(eventText.Contains("_")) {
			int separator = eventText.IndexOf("_");
			this.strItems.Add(eventText.Substring(0, separator));
			eventText = eventText.Substring(separator + 1, eventText.Length - separator - 1);
		}
		this.strItems.Add(eventText);
		while(this.strItems.Count > 0) {
			if(this.strItems[0] != "Requires") {
				this.strItems.RemoveRange(0, 1);
			}
			else if(this.strItems[1] == "Player") {
				if(Stats.players[int.Parse(this.strItems[2])].condition == eCondition.Dead) {
					this.strItems.Clear();
					return false;
				}
				this.strItems.Clear();
				return true;
			}
		}
		this.strItems.Clear();
		return true;
	}
	
	/// <summary>
	/// Uses the same token split as CheckRequired but checks the first Spend token. The amount held
	/// of the named resource must be at least the absolute value of the third token; for example,
	/// Spend_Food_-10 needs 10 food. An unknown resource name picks a random resource for the
	/// check.
	/// </summary>
	public bool CheckSpending(int i) {
		string eventText = this.currentPOI.choiceEvent[i];
		this.strItems.Clear();
		while(eventText.Contains("_")) {
			int separator = eventText.IndexOf("_");
			this.strItems.Add(eventText.Substring(0, separator));
			eventText = eventText.Substring(separator + 1, eventText.Length - separator - 1);
		}
		this.strItems.Add(eventText);
		while(this.strItems.Count > 0) {
			if(this.strItems[0] != "Spend") {
				this.strItems.RemoveRange(0, 1);
			}
			else {
				eResource spendResource;
				switch(this.strItems[1]) {
					case "Food":
						spendResource = eResource.Food;
						break;
					case "Fuel":
						spendResource = eResource.Fuel;
						break;
					case "Medkit":
						spendResource = eResource.Medkit;
						break;
					case "Scrap":
						spendResource = eResource.Scrap;
						break;
					case "Battery":
						spendResource = eResource.Battery;
						break;
					case "Muffler":
						spendResource = eResource.Muffler;
						break;
					case "Tire":
						spendResource = eResource.Tire;
						break;
					case "Ammo":
						spendResource = eResource.Ammo;
						break;
					case "Money":
						spendResource = eResource.Money;
						break;
					default:
						spendResource = Stats.GetRandomResource();
						break;
				}
				if(Stats.GetResource(spendResource) < Mathf.Abs(int.Parse(this.strItems[2]))) {
					this.strItems.Clear();
					return false;
				}
				this.strItems.Clear();
				return true;
			}
		}
		this.strItems.Clear();
		return true;
	}
	
	public void Choice0() {
		this.Choice(0);
	}
	
	public void Choice1() {
		this.Choice(1);
	}
	
	public void Choice2() {
		this.Choice(2);
	}
	
	public void Choice3() {
		this.Choice(3);
	}
	
	public void Choice4() {
		this.Choice(4);
	}
	
	public void Choice5() {
		this.Choice(5);
	}
	
	/// <summary>
	/// Runs the choice's commands from left to right, and each branch removes the tokens it
	/// consumed: GoTo takes two, Resource takes three, Done takes one. An unrecognized token logs
	/// an error and stops the remaining commands.
	/// </summary>
	public void Choice(int i) {
		string eventText = this.currentPOI.choiceEvent[i];
		this.strItems.Clear();
		int separator;
		while(eventText.Contains("_")) {
			Debug.Log(eventText);
			separator = eventText.IndexOf("_");
			this.strItems.Add(eventText.Substring(0, separator));
			eventText = eventText.Substring(separator + 1, eventText.Length - separator - 1);
		}
		this.strItems.Add(eventText);
		while(this.strItems.Count > 0) {
			foreach(var current in strItems) {
				Debug.Log(current);
			}
			
			if(this.strItems[0] == "GoTo") {
				this.index = POIinfo.Instance.GetPOIIndex(this.strItems[1]);
				this.currentPOI = POIinfo.Instance.POIList[this.index];
				this.strItems.RemoveRange(0, 2);
				// PopulateScrollList calls CheckRequired and CheckSpending, which clear strItems.
				// The unread tokens are therefore copied first and restored afterwards, so
				// commands after GoTo still run.
				List<string> remaining = new List<string>(this.strItems);
				this.PopulateScrollList();
				this.strItems = remaining;
			}
			else if(this.strItems[0] == "ReturnTo") {
				// Only values that were set are written to the handoff fields; Start reads them
				// back the next time this component starts with convGoTo set.
				if(this.resource != eResource.Random) {
					GameManager.convResource = this.resource;
				}
				if(this.amount != 0) {
					GameManager.convAmount = this.amount;
				}
				if(this.player != null) {
					GameManager.convPlayer = this.player;
				}
				if(this.carUpgrade != null) {
					GameManager.convCarUpgrade = this.carUpgrade;
				}
				GameManager.convGoTo = this.strItems[1];
				this.strItems.RemoveRange(0, 2);
			}
			else if(this.strItems[0] == "Done") {
				// An empty levelToLoad falls back to the Road scene, and later tokens still run
				// after the transition call.
				if(string.IsNullOrEmpty(this.levelToLoad)) {
					GameManager.Transition("Road");
				}
				else {
					GameManager.Transition(this.levelToLoad);
				}
				this.strItems.RemoveRange(0, 1);
			}
			else if(this.strItems[0] == "Resource" || this.strItems[0] == "Spend") {
				switch(this.strItems[1]) {
					case "Food":
						this.resource = eResource.Food;
						break;
					case "Fuel":
						this.resource = eResource.Fuel;
						break;
					case "Medkit":
						this.resource = eResource.Medkit;
						break;
					case "Scrap":
						this.resource = eResource.Scrap;
						break;
					case "Battery":
						this.resource = eResource.Battery;
						break;
					case "Muffler":
						this.resource = eResource.Muffler;
						break;
					case "Tire":
						this.resource = eResource.Tire;
						break;
					case "Ammo":
						this.resource = eResource.Ammo;
						break;
					case "Money":
						this.resource = eResource.Money;
						break;
					default:
						this.resource = Stats.GetRandomResource();
						break;
				}
				// An amount written as min,max is drawn inclusively; for example, 5,10 gives 5 to
				// 10, because integer Range excludes its upper bound and one is added to it.
				if(this.strItems[2].Contains(",")) {
					separator = this.strItems[2].IndexOf(",");
					string left = this.strItems[2].Substring(0, separator);
					string right = this.strItems[2].Substring(separator + 1, this.strItems[2].Length - separator - 1);
					this.amount = UnityEngine.Random.Range(int.Parse(left), int.Parse(right) + 1);
				}
				else {
					this.amount = int.Parse(this.strItems[2]);
				}
				if(this.strItems[1] == "Random") {
					Stats.GetResourceAmount(this.resource, this.amount);
				}
				// Resource and Spend both pass the amount to GiveResource as written, so its sign
				// in the data decides whether the stock goes up or down.
				Stats.GiveResource(this.resource, this.amount, true);
				this.strItems.RemoveRange(0, 3);
			}
			else if(this.strItems[0] == "Player") {
				bool bAll = false;
				// The second token is a player index, % for the stored or a random member, or All
				// for every entry in Stats.players.
				if(this.strItems[1] != "%" && this.strItems[1] != "All") {
					this.player = Stats.players[int.Parse(this.strItems[1])];
				}
				else if(this.strItems[1] == "All") {
					bAll = true;
				}
				if(this.strItems[1] == "%" && this.player == null) {
					this.player = Stats.RandomPartyMember(ref Stats.players[0]);
				}
				if(bAll) {
					// Under All, Health consumes four tokens, the last being the health change,
					// and Kill consumes three.
					if(this.strItems[2] == "Health") {
						foreach(PartyMember member in Stats.players) {
							member.ChangeHealth(int.Parse(this.strItems[3]));
						}
						this.strItems.RemoveRange(0, 4);
					}
					else if(this.strItems[2] == "Kill") {
						foreach(PartyMember member in Stats.players) {
							member.Kill();
						}
						this.strItems.RemoveRange(0, 3);
					}
				}
				else if(this.strItems[2] == "Health") {
					this.player.ChangeHealth(int.Parse(this.strItems[3]));
					this.strItems.RemoveRange(0, 4);
				}
				else if(this.strItems[2] == "Kill") {
					this.player.Kill();
					this.strItems.RemoveRange(0, 3);
				}
				else if(this.strItems[2] == "Dysentery") {
					// Dysentery marks the player sick with a term of 6 and consumes three tokens.
					this.player.condition = eCondition.Sick;
					this.player.sickness = "dysentery";
					this.player.sicknessTerm = 6;
					this.strItems.RemoveRange(0, 3);
				}
			}
			else if(this.strItems[0] == "Car") {
				if(this.strItems[1] == "Health") {
					if(this.strItems[2].Contains(",")) {
						separator = this.strItems[2].IndexOf(",");
						string left = this.strItems[2].Substring(0, separator);
						string right = this.strItems[2].Substring(separator + 1, this.strItems[2].Length - separator - 1);
						this.amount = UnityEngine.Random.Range(int.Parse(left), int.Parse(right) + 1);
					}
					else {
						this.amount = int.Parse(this.strItems[2]);
					}
					// Car health changes by the amount, which uses the same inclusive min,max form
					// as resources. The amount is also kept for later %a text.
					Stats.CarHealth += this.amount;
					this.strItems.RemoveRange(0, 3);
				}
			}
			else if(this.strItems[0] == "Store") {
				// Store only records a player for later %p text and Player % commands, and it
				// consumes three tokens whatever the second token is.
				if(this.strItems[1] == "Player") {
					if(this.strItems[2] == "%") {
						this.player = Stats.RandomPartyMember(ref Stats.players[0]);
					}
					else {
						this.player = Stats.players[int.Parse(this.strItems[2])];
					}
				}
				this.strItems.RemoveRange(0, 3);
			}
			else if(this.strItems[0] == "Combat") {
				// Each case launches combat from a template. An unknown name logs an error, and in
				// either case two tokens are consumed.
				switch(this.strItems[1]) {
					case "Scavenge":
						Stats.LaunchCombat(Stats.CombatTemplate.ScavengeTemplate(40f, 4, 6, 16, 0.2f, 0.05f, 5f, 35f, 1f, Stats.LocationType.LOC_NoOverride, "ScavengeTemplate"));
						break;
					case "Survive":
						Stats.LaunchCombat(Stats.CombatTemplate.SurviveTemplate(40f, 0, 6, 18, 0.2f, 0f, 5f, 35f, 1f, Stats.LocationType.LOC_NoOverride, "SurviveTemplate"));
						break;
					case "CloseEncounter":
						Stats.LaunchCombat(Stats.CombatTemplate.CloseEncounterTemplate());
						break;
					case "Hostage":
						Stats.LaunchCombat(Stats.CombatTemplate.HostageTemplate());
						break;
					case "Shootout":
						Stats.LaunchCombat(Stats.CombatTemplate.ShootoutTemplate(0f, 0, 0, 4, 0f, 0f, 5f, 35f, 1f, Stats.LocationType.LOC_NoOverride, "ShootoutTemplate"));
						break;
					case "BossBear":
						Stats.LaunchCombat(Stats.CombatTemplate.BearTemplate(60f, 4, 6, 12, 0f, 1f, 5f, 35f, 1f, Stats.LocationType.LOC_NoOverride, "BearTemplate"));
						break;
					case "BossDeer":
						Stats.LaunchCombat(Stats.CombatTemplate.DeerTemplate(40f, 0, 0, 20, 0f, 0f, 5f, 35f, 1f, Stats.LocationType.LOC_NoOverride, "DeerTemplate"));
						break;
					case "BossDogs":
						Stats.LaunchCombat(Stats.CombatTemplate.DogTemplate(60f, 4, 6, 12, 0f, 1f, 5f, 35f, 1f, Stats.LocationType.LOC_NoOverride, "DogTemplate"));
						break;
					case "Travel":
						Stats.LaunchCombat(Stats.CombatTemplate.TravelTemplate(0f, 0, 12, 30, 0.2f, 0f, 5f, 35f, 3f, Stats.LocationType.LOC_NoOverride, "TravelTemplate"));
						break;
					case "Turret":
						Stats.LaunchCombat(Stats.CombatTemplate.TurretTemplate(0f, 0, 0, 12, 0.2f, 0f, 0f, 0f, 1f, Stats.LocationType.LOC_NoOverride, "TurretTemplate"));
						break;
					case "Defend":
						Stats.LaunchCombat(Stats.CombatTemplate.DefendTemplate(0f, 0, 0, 15, 0.2f, 0f, 0f, 0f, 1f, Stats.LocationType.LOC_NoOverride, "DefendTemplate"));
						break;
					case "PutDown":
						Stats.LaunchCombat(Stats.CombatTemplate.PutDownTemplate());
						break;
					default:
						Debug.LogError("ERROR: combat " + this.strItems[1] + "not recognized");
						break;
				}
				this.strItems.RemoveRange(0, 2);
			}
			else if(this.strItems[0] == "CarUpgrade") {
				// % picks a random upgrade; otherwise the number is an upgrade index. The upgrade
				// is stored so a later ReturnTo can hand it off.
				if(this.strItems[1] == "%") {
					this.carUpgrade = Stats.GetRandomCarUpgrade();
				}
				else {
					this.carUpgrade = Stats.GetCarUpgrade(int.Parse(this.strItems[1]));
				}
				Stats.AttemptGiveCarUpgrade(this.carUpgrade);
				this.strItems.RemoveRange(0, 2);
			}
			else if(this.strItems[0] == "Special") {
				// Only Baby is recognized; any other name logs an error but still consumes two
				// tokens.
				if(this.strItems[1] == "Baby") {
					Stats.Baby = true;
				}
				else {
					Debug.LogError("ERROR: special " + this.strItems[1] + "not recognized");
				}
				this.strItems.RemoveRange(0, 2);
			}
			else if(this.strItems[0] == "Requires") {
				// Requires was already checked when the list was built, so here its three tokens
				// are simply skipped.
				this.strItems.RemoveRange(0, 3);
			}
			else {
				Debug.LogError("Error: " + this.strItems[0]);
				break;
			}
		}
	}
	private static PointOfInterest _inst;
	
	public GameObject poiText;
	
	public GameObject poiChoice;
	
	public GameObject topGarland;
	
	public GameObject bottomGarland;
	
	public GameObject scrollWarning;
	
	public UIScrollList scrollList;
	
	/// <summary>
	/// Item count at which the bottom garland is added; PopulateScrollList sets it.
	/// </summary>
	private int scrollListSize;
	
	private int index;
	
	private POI currentPOI;
	
	/// <summary>
	/// Scratch token list shared by CheckRequired, CheckSpending and Choice.
	/// </summary>
	private List<string> strItems;
	
	/// <summary>
	/// eResource.Random marks that no resource has been chosen yet.
	/// </summary>
	private eResource resource;
	
	/// <summary>
	/// Zero marks that no amount has been chosen yet, as the handoff checks in Start and ReturnTo
	/// treat it.
	/// </summary>
	private int amount;
	
	/// <summary>
	/// Null until a Player, Store or %p picks one; after that it is reused for text and commands.
	/// </summary>
	private PartyMember player;
	
	private CarUp carUpgrade;
	
	private string levelToLoad;
}
