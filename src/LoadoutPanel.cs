/*
 * Lets the player pick one of the inspector-defined loadouts, shows its supplies and up to three
 * upgrade slots, and on confirmation copies it into Stats and moves to the next panel. OnEnable
 * greys out loadouts the player cannot afford in skulls, binds each button and overlay to a
 * PickLoadoutN method by name, and selects the first entry. PickLoadout records the choice in
 * currentIndex, which TopItem, MiddleItem, BottomItem and Okay all read, so the selection made in
 * OnEnable must exist before any of them runs.
 */
using UnityEngine;

public class LoadoutPanel : MonoBehaviour {
	
	public BetterPanelManager panelManager;
	public GameObject nextPanel;
	public GameObject skullPanel;
	/// <summary>
	/// Parallel to buttons and overlays: index i of each array belongs to the same loadout, so
	/// those arrays need at least loadouts.Length entries.
	/// </summary>
	public Loadout[] loadouts;
	/// <summary>
	/// Index of the selected loadout; PickLoadout uses it to hide the previous overlay before
	/// showing the new one.
	/// </summary>
	private int currentIndex = 0;
	public BTButton[] buttons;
	public BTButton[] overlays;
	public SpriteText titleText;
	public SpriteText nums;
	public SpriteText topItemTypeText;
	public SpriteText bottomItemTypeText;
	public BTButton topItemButton;
	public BTButton middleItemButton;
	public BTButton bottomItemButton;
	public GameObject unlocked;
	public GameObject locked;
	public SpriteText lockText;
	public ItemPopup itemPopup;

	void OnEnable(){	
		for(int i = 0; i < loadouts.Length; ++i){
			// Locked loadouts stay clickable but their label is grey; PickLoadout then shows the
			// lock message instead of the contents.
			if(SkullInfo.Instance.GetSkullCount() >= loadouts[i].requiredBounties){
				buttons[i].GetComponentInChildren<SpriteText>().Color = Color.white;
			} else {
				buttons[i].GetComponentInChildren<SpriteText>().Color = Color.gray;
			}
		
			overlays[i].gameObject.SetActive(false);
			buttons[i].scriptWithMethodToInvoke = this;
			// The method is found by name, so "PickLoadout" + i must match a method here;
			// PickLoadout0 to PickLoadout19 exist, so at most 20 loadouts can be bound.
			buttons[i].methodToInvoke = "PickLoadout" + i;
			overlays[i].scriptWithMethodToInvoke = this;
			overlays[i].methodToInvoke = "PickLoadout" + i;
			// Raised importance for overlays, which cover the button once a loadout is selected
			// and carry the same callback.
			overlays[i].targetOnEnableImportance = 2;
		}
			
		PickLoadout(0);
	}
	
	public void PickLoadout0(){
		PickLoadout(0);	
	}
	
	public void PickLoadout1(){
		PickLoadout(1);	
	}
	
	public void PickLoadout2(){
		PickLoadout(2);	
	}
	
	public void PickLoadout3(){
		PickLoadout(3);	
	}
	
	public void PickLoadout4(){
		PickLoadout(4);	
	}
	
	public void PickLoadout5(){
		PickLoadout(5);	
	}
	
	public void PickLoadout6(){
		PickLoadout(6);	
	}
	
	public void PickLoadout7(){
		PickLoadout(7);	
	}
	
	public void PickLoadout8(){
		PickLoadout(8);	
	}
	
	public void PickLoadout9(){
		PickLoadout(9);	
	}
	
	public void PickLoadout10(){
		PickLoadout(10);	
	}
	
	public void PickLoadout11(){
		PickLoadout(11);	
	}
	
	public void PickLoadout12(){
		PickLoadout(12);	
	}
	
	public void PickLoadout13(){
		PickLoadout(13);	
	}
	
	public void PickLoadout14(){
		PickLoadout(14);	
	}
	
	public void PickLoadout15(){
		PickLoadout(15);	
	}
	
	public void PickLoadout16(){
		PickLoadout(16);	
	}
	
	
	public void PickLoadout17(){
		PickLoadout(17);	
	}
	
	public void PickLoadout18(){
		PickLoadout(18);	
	}
	
	public void PickLoadout19(){
		PickLoadout(19);	
	}
	
	/// <summary>
	/// Switches the selection to index i and redraws the detail area as either the loadout contents
	/// or a lock message.
	/// </summary>
	public void PickLoadout(int i){
		int numKills = SkullInfo.Instance.GetSkullCount();
		overlays[currentIndex].gameObject.SetActive(false);
		currentIndex = i;
		overlays[i].gameObject.SetActive(true);
		titleText.Text = loadouts[i].title;
		
		if(numKills >= loadouts[i].requiredBounties){
			locked.SetActive(false);
			unlocked.SetActive(true);
			// One value per line in a fixed order (fuel, scrap, food, medkits, ammo, tires,
			// batteries, mufflers, money), which the labels beside this text must follow.
			nums.Text = loadouts[i].Fuel + "\n" +
	            loadouts[i].Scrap + "\n" +
	            loadouts[i].Food + "\n" +
	            loadouts[i].Medkits + "\n" +
	            loadouts[i].Ammo + "\n" +
	            loadouts[i].Tires + "\n" +
	            loadouts[i].Batteries + "\n" +
	            loadouts[i].Mufflers + "\n" +
	            loadouts[i].Money;
		
			// All slots are hidden first so nothing from the previously shown loadout stays
			// visible.
			topItemTypeText.gameObject.SetActive(false);
			bottomItemTypeText.gameObject.SetActive(false);
			topItemButton.gameObject.SetActive(false);
			middleItemButton.gameObject.SetActive(false);
			bottomItemButton.gameObject.SetActive(false);
				
			// Slot rules: a first car upgrade takes the top slot, then a second upgrade takes the
			// middle or, failing that, the first combat tech takes the bottom; with no car
			// upgrade, combat techs fill top and middle; with neither, only "No Upgrades" shows.
			// With two car upgrades, combat techs are not displayed.
			if(!string.IsNullOrEmpty(loadouts[i].carUpgrade1)){
				topItemTypeText.gameObject.SetActive(true);
				topItemTypeText.Text = "Car Upgrade";
				topItemButton.gameObject.SetActive(true);
				topItemButton.Text = loadouts[i].carUpgrade1;
				if(!string.IsNullOrEmpty(loadouts[i].carUpgrade2)){
					middleItemButton.gameObject.SetActive(true);
					middleItemButton.Text = loadouts[i].carUpgrade2;	
				} else if(!string.IsNullOrEmpty(loadouts[i].combatTech1)){
					bottomItemTypeText.gameObject.SetActive(true);
					bottomItemTypeText.Text = "Combat Training";
					bottomItemButton.gameObject.SetActive(true);
					bottomItemButton.Text = loadouts[i].combatTech1;
				}			
			} else if(!string.IsNullOrEmpty(loadouts[i].combatTech1)){
				topItemTypeText.gameObject.SetActive(true);
				topItemTypeText.Text = "Combat Training";
				topItemButton.gameObject.SetActive(true);
				topItemButton.Text = loadouts[i].combatTech1;
				if(!string.IsNullOrEmpty(loadouts[i].combatTech2)){
					middleItemButton.gameObject.SetActive(true);
					middleItemButton.Text = loadouts[i].combatTech2;	
				}			
			} else {
				bottomItemTypeText.gameObject.SetActive(true);
				bottomItemTypeText.Text = "No Upgrades";
			}
		} else {
			locked.SetActive(true);
			unlocked.SetActive(false);
			// Example: requiredBounties 5 with 2 skulls gives "Earn 3 more skulls to unlock this
			// loadout."
			lockText.Text = "Earn " + (loadouts[i].requiredBounties - numKills) + " more skulls to unlock this loadout.";
		}
	}
	
	/// <summary>
	/// Follows the same rule as the top slot in PickLoadout: car upgrade 1 if set, otherwise combat
	/// tech 1, looking up its description from the matching source.
	/// </summary>
	public void TopItem(){
		string name;
		string desc;
		if(!string.IsNullOrEmpty(loadouts[currentIndex].carUpgrade1)){
			name = loadouts[currentIndex].carUpgrade1;
			desc = Stats.GetCarUpgrade(name).description;
		} else {
			name = loadouts[currentIndex].combatTech1;
			desc = CombatTraining.Instance.FindCombatTech(name).description;
		}
		Popup(name, desc);
	}
	
	/// <summary>
	/// Middle slot shows car upgrade 2 if set, otherwise combat tech 2, matching how PickLoadout
	/// filled it.
	/// </summary>
	public void MiddleItem(){
		string name;
		string desc;
		if(!string.IsNullOrEmpty(loadouts[currentIndex].carUpgrade2)){
			name = loadouts[currentIndex].carUpgrade2;
			desc = Stats.GetCarUpgrade(name).description;
		} else {
			name = loadouts[currentIndex].combatTech2;
			desc = CombatTraining.Instance.FindCombatTech(name).description;
		}
		
		Popup(name, desc);
	}
	
	/// <summary>
	/// The bottom slot is only ever filled with combat tech 1, so no car upgrade check is needed
	/// here.
	/// </summary>
	public void BottomItem(){
		string name = loadouts[currentIndex].combatTech1;
		string desc = CombatTraining.Instance.FindCombatTech(name).description;
		Popup(name, desc);
	}
	
	/// <summary>
	/// Activating the popup first runs its OnEnable, which plays the open sound, before its texts
	/// are filled in.
	/// </summary>
	public void Popup(string name, string desc){
		itemPopup.gameObject.SetActive(true);
		itemPopup.title.Text = name;
		itemPopup.desc.Text = desc;	
	}
	
	/// <summary>
	/// Overwrites the supply counts in Stats with the selected loadout, grants any named car
	/// upgrades, switches on any named combat techs, saves, then advances to the next panel.
	/// </summary>
	public void Okay(){
		Stats.Fuel = loadouts[currentIndex].Fuel;
		Stats.Scrap = loadouts[currentIndex].Scrap;
		Stats.Food = loadouts[currentIndex].Food;
		Stats.Medkit = loadouts[currentIndex].Medkits;
		Stats.Ammo = loadouts[currentIndex].Ammo;
		Stats.Tire = loadouts[currentIndex].Tires;
		Stats.Battery = loadouts[currentIndex].Batteries;
		Stats.Muffler = loadouts[currentIndex].Mufflers;
		Stats.Money = loadouts[currentIndex].Money;
		
		if(!string.IsNullOrEmpty(loadouts[currentIndex].carUpgrade1)){
			CarUp upgrade = Stats.GetCarUpgrade(loadouts[currentIndex].carUpgrade1);
			Stats.GiveCarUpgrade(upgrade);
		}
		if(!string.IsNullOrEmpty(loadouts[currentIndex].carUpgrade2)){
			CarUp upgrade = Stats.GetCarUpgrade(loadouts[currentIndex].carUpgrade2);
			Stats.GiveCarUpgrade(upgrade);
		}
		if(!string.IsNullOrEmpty(loadouts[currentIndex].combatTech1)){
			CombatTraining.Instance.FindCombatTech(loadouts[currentIndex].combatTech1).bOn = true;
		}
		if (!string.IsNullOrEmpty(loadouts[currentIndex].combatTech2)){
			CombatTraining.Instance.FindCombatTech(loadouts[currentIndex].combatTech2).bOn = true;
		}
		
		Stats.Save(true, true);
		panelManager.BringIn(nextPanel);
	}
	
	public void Skull(){
		GameManager.skullPanel.SetActive(true);
	}
}
