/*
 * Runs the general store screen, where ammo, food, fuel, medkits and scrap are bought from Market.
 * UpdateDisplay hides the icon and greys the button of any resource with no stock. Each
 * Buy*Display method opens BuyBox, sets the item icon, a step size (20 for ammo, 10 for food, 1
 * for the rest) and a starting amount of one step. Plus and Minus move amount by one step and
 * UpdateBuy recalculates the price and button states. Buy deducts the money, adds the resource and
 * lowers Market stock; Cancel just closes. SellPanel brings in a separate selling panel.
 */
using UnityEngine;

public class BuyPanel : MonoBehaviour {
	
	public SpriteText yourMoney;
	
	public UIButton btnAmmo;
	public UIButton btnFood;
	public UIButton btnFuel;
	public UIButton btnMedkit;
	public UIButton btnScrap;
	
	public GameObject objAmmo;
	public GameObject objFood;
	public GameObject objFuel;
	public GameObject objMedkit;
	public GameObject objScrap;
	
	public SpriteText txtAmmo;
	public SpriteText txtFood;
	public SpriteText txtFuel;
	public SpriteText txtMedkit;
	public SpriteText txtScrap;
	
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
	
	public BetterPanelManager panelManager;
	public GameObject sellPanel;
	
	void OnEnable () {
		// Button states come only from UpdateDisplay here, which sets every type button from its
		// Market supply.
		UpdateDisplay();
		BuyBox.SetActive(false);
	}
	
	public void UpdateDisplay() {
		yourMoney.Text = "Your Money: $" + Stats.Money;
		
		if (Market.supplyAmmo == 0) {
			// With no stock, the item's icon object is hidden as well as its button being
			// disabled.
			objAmmo.SetActive (false);
			btnAmmo.controlIsEnabled = false;
			btnAmmo.GetComponentInChildren<SpriteText>().Color = new Color(145.0f/255.0f, 145.0f/255.0f, 145.0f/255.0f);
		} else {
			objAmmo.SetActive (true);
			btnAmmo.controlIsEnabled = true;
			btnAmmo.GetComponentInChildren<SpriteText>().Color = Color.white;
			txtAmmo.Text = "$" + Market.valueAmmo;
		}
		
		if (Market.supplyFood == 0) {
			objFood.SetActive (false);
			btnFood.controlIsEnabled = false;
			btnFood.GetComponentInChildren<SpriteText>().Color = new Color(145.0f/255.0f, 145.0f/255.0f, 145.0f/255.0f);
		} else {
			objFood.SetActive (true);
			btnFood.controlIsEnabled = true;
			btnFood.GetComponentInChildren<SpriteText>().Color = Color.white;
			txtFood.Text = "$" + Market.valueFood;
		}
		
		if (Market.supplyFuel == 0) {
			objFuel.SetActive (false);
			btnFuel.controlIsEnabled = false;
			btnFuel.GetComponentInChildren<SpriteText>().Color = new Color(145.0f/255.0f, 145.0f/255.0f, 145.0f/255.0f);
		} else {
			objFuel.SetActive (true);
			btnFuel.controlIsEnabled = true;
			btnFuel.GetComponentInChildren<SpriteText>().Color = Color.white;
			txtFuel.Text = "$" + Market.valueFuel;
		}
		
		if (Market.supplyMedkit == 0) {
			objMedkit.SetActive (false);
			btnMedkit.controlIsEnabled = false;
			btnMedkit.GetComponentInChildren<SpriteText>().Color = new Color(145.0f/255.0f, 145.0f/255.0f, 145.0f/255.0f);
		} else {
			objMedkit.SetActive (true);
			btnMedkit.controlIsEnabled = true;
			btnMedkit.GetComponentInChildren<SpriteText>().Color = Color.white;
			txtMedkit.Text = "$" + Market.valueMedkit;
		}
		
		if (Market.supplyScrap == 0) {
			objScrap.SetActive (false);
			btnScrap.controlIsEnabled = false;
			btnScrap.GetComponentInChildren<SpriteText>().Color = new Color(145.0f/255.0f, 145.0f/255.0f, 145.0f/255.0f);
		} else {
			objScrap.SetActive (true);
			btnScrap.controlIsEnabled = true;
			btnScrap.GetComponentInChildren<SpriteText>().Color = Color.white;
			txtScrap.Text = "$" + Market.valueScrap;
		}
	}

	public void DisableTypeButtons() {
		btnAmmo.controlIsEnabled = false;
		btnFood.controlIsEnabled = false;
		btnFuel.controlIsEnabled = false;
		btnMedkit.controlIsEnabled = false;
		btnScrap.controlIsEnabled = false;
	}
	
	/// <summary>
	/// This enables all five buttons whatever the stock; Buy and Cancel call UpdateDisplay right
	/// after it, which disables sold-out items again.
	/// </summary>
	public void EnableTypeButtons() {
		btnAmmo.controlIsEnabled = true;
		btnFood.controlIsEnabled = true;
		btnFuel.controlIsEnabled = true;
		btnMedkit.controlIsEnabled = true;
		btnScrap.controlIsEnabled = true;
	}

	public void BuyAmmoDisplay() {
		BuyBox.SetActive(true);
		DisableTypeButtons();
		sprItem.PlayAnim("Ammo");
		
		// Ammo is sold in steps of 20, and the Market price covers one step of 20 bullets.
		scale = 20;
		amount = 20;
		resource = eResource.Ammo;
		txtItem.Text = "Buy how many\nbullets?";
		UpdateBuy ();
	}
	
	public void BuyFoodDisplay() {
		BuyBox.SetActive(true);
		DisableTypeButtons();
		// Halloween changes only the icon clip, not the resource or the price.
		if (Stats.Halloween) {
			sprItem.PlayAnim("Halloween");
		} else {
			sprItem.PlayAnim("Food");
		}
		
		scale = 10;
		amount = 10;
		resource = eResource.Food;
		txtItem.Text = "Buy how many\noz. of food?";
		UpdateBuy ();
	}
	
	public void BuyFuelDisplay() {
		BuyBox.SetActive(true);
		DisableTypeButtons();
		sprItem.PlayAnim("Fuel");
		
		scale = 1;
		amount = 1;
		resource = eResource.Fuel;
		txtItem.Text = "Buy how many\ntanks of gas?";
		UpdateBuy ();
	}
	
	public void BuyMedkitDisplay() {
		BuyBox.SetActive(true);
		DisableTypeButtons();
		sprItem.PlayAnim("Medkit");
		
		scale = 1;
		amount = 1;
		resource = eResource.Medkit;
		txtItem.Text = "Buy how many\nmedkits?";
		UpdateBuy ();
	}
	
	public void BuyScrapDisplay() {
		BuyBox.SetActive(true);
		DisableTypeButtons();
		sprItem.PlayAnim("Scrap");
		
		scale = 1;
		amount = 1;
		resource = eResource.Scrap;
		txtItem.Text = "Buy how many\npiles of scrap?";
		UpdateBuy ();
	}
	
	/*=====================================*/
	public void UpdateBuy() {
		// For example, stock 100, price 5, scale 20 shows "100 in stock" and "$5 for 20".
		txtStock.Text = Market.Supply(resource) + " in stock\n" + "$" + Market.Value(resource) + " for " + scale;
		// Amount always starts at scale and moves by scale, so this division is exact. For
		// example, 5*60/20 gives $15.
		txtCost.Text = "Cost: $" + Market.Value(resource)*amount/scale;
		txtNum.Text = "" + amount;
		
		// Disabling Minus at one step keeps amount at scale or more.
		if (amount == scale) {
			btnMinus.controlIsEnabled = false;
		} else {
			btnMinus.controlIsEnabled = true;
		}
		
		// This checks the next step against stock and money. For example, stock 50, scale 20,
		// amount 40: 60 > 50, so Plus is disabled.
		if (amount + scale > Market.Supply(resource) || Market.Value(resource)*(amount + scale)/scale > Stats.Money) {
			btnPlus.controlIsEnabled = false;
		} else {
			btnPlus.controlIsEnabled = true;
		}
		
		// Buy is allowed only if the current amount stays within the stock and the player's money.
		if (amount > Market.Supply(resource) || Market.Value(resource)*amount/scale > Stats.Money) {
			buyBtn.controlIsEnabled = false;
			buyBtn.GetComponentInChildren<SpriteText>().Color = new Color(145.0f/255.0f, 145.0f/255.0f, 145.0f/255.0f);
		} else {
			buyBtn.controlIsEnabled = true;
			buyBtn.GetComponentInChildren<SpriteText>().Color = Color.white;
		}
	}
	
	public void Plus() {
		// Nothing here checks limits; only the disabled btnPlus stops the amount from going past
		// stock or money.
		amount = amount + scale;
		UpdateBuy();
	}
	
	public void Minus() {
		amount = amount - scale;
		UpdateBuy ();
	}
	
	public void Buy() {
		// The money removed equals the cost shown in txtCost.
		Stats.GiveResource(eResource.Money, -Market.Value(resource)*amount/scale, true);
		Stats.GiveResource(resource, amount, true);
		Market.RemoveSupply(resource, amount);
		
		BuyBox.SetActive(false);
		EnableTypeButtons();
		// Refreshing after the stock drops hides any item that just sold out.
		UpdateDisplay();
	}
	
	public void Cancel() {
		BuyBox.SetActive(false);
		EnableTypeButtons();
		UpdateDisplay();
	}
	
	/// <summary>
	/// Brings in the sell panel through panelManager without changing BuyBox or the buttons.
	/// </summary>
	public void SellPanel() {
		panelManager.BringIn(sellPanel);
	}
}
