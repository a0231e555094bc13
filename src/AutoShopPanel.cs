/*
 * Runs an auto-shop screen. UpdateDisplay shows the player's money and the Market prices. It
 * enables a part button only while Market has stock of that part, and shows the frame of the
 * offered car upgrade. Choosing a battery, muffler or tire opens BuyBox, locks the type buttons
 * and sets resource, scale and amount. Plus and Minus then change amount by scale, and UpdateBuy
 * recomputes the labels and button states. Buy or Cancel closes the box and refreshes the screen.
 * Upgrades and repairs instead bring in their own panels through panelManager.
 */
using UnityEngine;

public class AutoShopPanel : MonoBehaviour {
	
	public SpriteText yourMoney;
	
	public BetterPanelManager panelManager;
	
	public GameObject upgradePanel;
	public GameObject repairAutoShopPanel;
	
	public UIButton btnBattery;
	public UIButton btnMuffler;
	public UIButton btnTire;
	public UIButton btnUpgrade;
	
	public GameObject upgradeSlot;
	public GameObject upgradeSprite;
	/// <summary>
	/// Instance made from upgradeSprite; it is kept across refreshes and destroyed when no upgrade
	/// is offered.
	/// </summary>
	private GameObject upSprite;
	
	public SpriteText txtBattery;
	public SpriteText txtMuffler;
	public SpriteText txtTire;
	public SpriteText txtUpgrade;
	
	public SpriteText txtRepairs;
	
	public GameObject BuyBox;
	public PackedSprite sprItem;
	public SpriteText txtItem;
	public SpriteText txtStock;
	public SpriteText txtNum;
	public SpriteText txtCost;
	private int scale; //number at a time
	private eResource resource;
	private int amount; //current number being bought
	public UIButton btnPlus;
	public UIButton btnMinus;
	
	public UIButton buyBtn;
	
	/// <summary>
	/// Enabling first and then calling UpdateDisplay lets UpdateDisplay disable the sold-out
	/// buttons again; in the reverse order, sold-out parts would stay clickable.
	/// </summary>
	void OnEnable () {
		EnableTypeButtons();
		UpdateDisplay();
		BuyBox.SetActive(false);
	}
	
	public void UpdateDisplay() {
		yourMoney.Text = "Your Money: $" + Stats.Money;
		
		txtBattery.Text = "$" + Market.valueBattery;
		txtMuffler.Text = "$" + Market.valueMuffler;
		txtTire.Text = "$" + Market.valueTire;
		txtUpgrade.Text = "$" + Market.valueUpgrade;
		txtRepairs.Text = "$" + Market.valueRepairs;
		
		if (Market.supplyBattery == 0) {
			btnBattery.controlIsEnabled = false;
			// This grey tint marks a disabled button wherever the panel uses it.
			btnBattery.GetComponentInChildren<SpriteText>().Color = new Color(145.0f/255.0f, 145.0f/255.0f, 145.0f/255.0f);
		} else {
			btnBattery.controlIsEnabled = true;
			btnBattery.GetComponentInChildren<SpriteText>().Color = Color.white;
			txtBattery.Text = "$" + Market.valueBattery;
		}
		if (Market.supplyMuffler == 0) {
			btnMuffler.controlIsEnabled = false;
			btnMuffler.GetComponentInChildren<SpriteText>().Color = new Color(145.0f/255.0f, 145.0f/255.0f, 145.0f/255.0f);
		} else {
			btnMuffler.controlIsEnabled = true;
			btnMuffler.GetComponentInChildren<SpriteText>().Color = Color.white;
			txtMuffler.Text = "$" + Market.valueMuffler;
		}
		if (Market.supplyTire == 0) {
			btnTire.controlIsEnabled = false;
			btnTire.GetComponentInChildren<SpriteText>().Color = new Color(145.0f/255.0f, 145.0f/255.0f, 145.0f/255.0f);
		} else {
			btnTire.controlIsEnabled = true;
			btnTire.GetComponentInChildren<SpriteText>().Color = Color.white;
			txtTire.Text = "$" + Market.valueTire;
		}
		
		// The upgrade button depends on an upgrade being offered, not on a supply count.
		if (Market.carUpgrade != null) {
			btnUpgrade.controlIsEnabled = true;
			btnUpgrade.GetComponentInChildren<SpriteText>().Color = Color.white;
			
			if (upSprite == null) {
				// Created only once, at the slot's position, and parented to this panel so it
				// moves and hides with it.
				upSprite = (GameObject)Instantiate(upgradeSprite, upgradeSlot.transform.position, Quaternion.identity);
				upSprite.transform.parent = gameObject.transform;
			}
			upSprite.GetComponent<PackedSprite>().PlayAnim(0);
			// The upgrade's frame index picks its image inside clip 0.
			upSprite.GetComponent<PackedSprite>().SetCurFrame(Market.carUpgrade.frame);
		} else {
			btnUpgrade.controlIsEnabled = false;
			btnUpgrade.GetComponentInChildren<SpriteText>().Color = new Color(145.0f/255.0f, 145.0f/255.0f, 145.0f/255.0f);
			
			if (upSprite != null) {
				// Once destroyed, upSprite compares equal to null in Unity, so the next offered
				// upgrade gets a fresh instance.
				Destroy (upSprite);
			}
		}
	}
	
	public void DisableTypeButtons() {
		btnBattery.controlIsEnabled = false;
		btnMuffler.controlIsEnabled = false;
		btnTire.controlIsEnabled = false;
		btnUpgrade.controlIsEnabled = false;
	}
	
	/// <summary>
	/// btnUpgrade is left out; UpdateDisplay sets its state from Market.carUpgrade.
	/// </summary>
	public void EnableTypeButtons() {
		btnBattery.controlIsEnabled = true;
		btnMuffler.controlIsEnabled = true;
		btnTire.controlIsEnabled = true;
	}
	
	public void BuyBatteryDisplay() {
		BuyBox.SetActive(true);
		DisableTypeButtons();
		
		// With scale 1, each Plus adds one part and the price applies per part.
		scale = 1;
		amount = 1;
		resource = eResource.Battery;
		txtItem.Text = "Buy how many\nbatteries?";
		UpdateBuy ();
	}
	
	public void BuyMufflerDisplay() {
		BuyBox.SetActive(true);
		DisableTypeButtons();
		
		scale = 1;
		amount = 1;
		resource = eResource.Muffler;
		txtItem.Text = "Buy how many\nmufflers?";
		UpdateBuy ();
	}
	
	public void BuyTireDisplay() {
		BuyBox.SetActive(true);
		DisableTypeButtons();
		
		scale = 1;
		amount = 1;
		resource = eResource.Tire;
		txtItem.Text = "Buy how many\ntires?";
		UpdateBuy ();
	}
	
	public void BuyUpgradeDisplay() {
		// No BuyBox opens here, so the type buttons stay disabled until EnableTypeButtons runs
		// again, for example from OnEnable.
		DisableTypeButtons();
		panelManager.BringIn(upgradePanel);
	}
	
	public void BuyRepairsDisplay() {
		DisableTypeButtons();
		panelManager.BringIn(repairAutoShopPanel);
	}
	
	/*=====================================*/
	public void UpdateBuy() {
		// With a price of 30 and scale 1 this reads "30 for 1".
		txtStock.Text = Market.Value(resource) + " for " + scale;
		// The price covers scale units, so cost is value*amount/scale. For example, 30*3/1 gives
		// $90.
		txtCost.Text = "Cost: $" + Market.Value(resource)*amount/scale;
		txtNum.Text = "" + amount;
		
		// Minus is disabled at one step, so amount never drops below scale.
		if (amount == scale) {
			btnMinus.controlIsEnabled = false;
		} else {
			btnMinus.controlIsEnabled = true;
		}
		
		// Plus stays enabled only if one more step fits both stock and money. For example, price
		// 30, amount 2, money 80: 30*3 = 90 > 80, so Plus is disabled.
		if (amount + scale > Market.Supply(resource) || Market.Value(resource)*(amount + scale)/scale > Stats.Money) {
			btnPlus.controlIsEnabled = false;
		} else {
			btnPlus.controlIsEnabled = true;
		}
		
		// Only the price of a single step is checked here; Plus already keeps larger amounts
		// affordable.
		if (Market.Value(resource)*scale > Stats.Money) {
			buyBtn.controlIsEnabled = false;
			buyBtn.GetComponentInChildren<SpriteText>().Color = new Color(145.0f/255.0f, 145.0f/255.0f, 145.0f/255.0f);
		} else {
			buyBtn.controlIsEnabled = true;
			buyBtn.GetComponentInChildren<SpriteText>().Color = Color.white;
		}
	}
	
	public void Plus() {
		amount = amount + scale;
		UpdateBuy();
	}
	
	public void Minus() {
		amount = amount - scale;
		UpdateBuy ();
	}
	
	public void Buy() {
		// Money goes down by exactly the cost UpdateBuy displayed, then the parts are added and
		// removed from Market stock.
		Stats.GiveResource(eResource.Money, -Market.Value(resource)*amount/scale, true);
		Stats.GiveResource(resource, amount, true);
		Market.RemoveSupply(resource, amount);
		
		BuyBox.SetActive(false);
		EnableTypeButtons();
		UpdateDisplay();
		
		// Only muffler purchases count toward the Buy_CarParts skull.
		if (resource == eResource.Muffler) {
			SkullInfo.Instance.Increment(eSkull.Buy_CarParts, true);
		}
	}
	
	/// <summary>
	/// Closes the box without touching Stats or Market.
	/// </summary>
	public void Cancel() {
		BuyBox.SetActive(false);
		EnableTypeButtons();
		UpdateDisplay();
	}
}
