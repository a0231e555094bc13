/*
 * Runs a sell screen. UpdateDisplay lists stock and per-item values and enables a resource button
 * only when that resource is in stock and has a nonzero sell value. Choosing a resource opens
 * SellBox, locks the type buttons and sets resource, scale and amount. Plus and Minus then step
 * amount by scale, and UpdateSell refreshes the price and the button states. Sell or Cancel closes
 * the box, unlocks the buttons and redraws. Sell also pays money, removes the units sold and, for
 * food, reports the amount to SkullInfo.
 */
using UnityEngine;

public class SellPanel : MonoBehaviour 
{	
	public SpriteText yourMoney;
	public UIButton btnAmmo;
	public UIButton btnFood;
	public UIButton btnFuel;
	public UIButton btnMedkit;
	public UIButton btnScrap;
	public SpriteText txtAmount;
	public SpriteText txtValue;
	
	public GameObject SellBox;
	public PackedSprite sprItem;
	public SpriteText txtItem;
	public SpriteText txtStock;
	public SpriteText txtNum;
	public SpriteText txtCost;
	
	/// <summary>
	/// Units per sale lot. Amount starts at scale and only moves by scale, so it is always a whole
	/// number of lots.
	/// </summary>
	private int scale;
	private eResource resource;
	private int amount;
	
	public UIButton btnPlus;
	public UIButton btnMinus;
	public UIButton sellBtn;
	
	public BetterPanelManager panelManager;
	public GameObject buyPanel;
	
	void OnEnable()
	{
		SellBox.SetActive(false);
		UpdateDisplay();
	}
	
	public void UpdateDisplay()
	{
		yourMoney.Text = "Your Money: $" + Stats.Money;
		
		txtAmount.gameObject.SetActive(true);
		txtValue.gameObject.SetActive(true);
		
		// A Color is concatenated before each count, so zero counts get a muted tint instead of
		// white.
		txtAmount.Text = (Stats.Fuel == 0 ? new Color(126.0f/255.0f, 57.0f/255.0f, 82.0f/255.0f) : Color.white) + Stats.Fuel.ToString() + "\n" 
						+ (Stats.Scrap == 0 ? new Color(126.0f/255.0f, 57.0f/255.0f, 82.0f/255.0f) : Color.white) + Stats.Scrap.ToString() + "\n"
						+ (Stats.Food == 0 ? new Color(126.0f/255.0f, 57.0f/255.0f, 82.0f/255.0f) : Color.white) + Stats.Food.ToString() + "\n"
						+ (Stats.Medkit == 0 ? new Color(126.0f/255.0f, 57.0f/255.0f, 82.0f/255.0f) : Color.white) + Stats.Medkit.ToString() + "\n"
						+ (Stats.Ammo == 0 ? new Color(126.0f/255.0f, 57.0f/255.0f, 82.0f/255.0f) : Color.white) + Stats.Ammo.ToString();
		
		// These figures are Market's value fields divided by three, while the button checks and
		// prices below go through Market.SellValue.
		txtValue.Text = "$" + Market.valueFuel/3 + "\n" 
						+ "$" + Market.valueScrap/3 + "\n"
						+ "$" + Market.valueFood/3 + "\n"
						+ "$" + Market.valueMedkit/3 + "\n"
						+ "$" + Market.valueAmmo/3;
		
		// A resource button is live only when the player holds some of it and Market gives it a
		// nonzero sell value; otherwise its label greys out too.
		if( Stats.Ammo == 0 || Market.SellValue(eResource.Ammo) == 0 )
		{
			btnAmmo.controlIsEnabled = false;    
			btnAmmo.GetComponentInChildren<SpriteText>().Color = new Color(145.0f/255.0f, 145.0f/255.0f, 145.0f/255.0f);
		}
		else
		{
			btnAmmo.controlIsEnabled = true;
			btnAmmo.GetComponentInChildren<SpriteText>().Color = Color.white;
		}
		if( Stats.Food == 0 || Market.SellValue(eResource.Food) == 0 )
		{
			btnFood.controlIsEnabled = false;    
			btnFood.GetComponentInChildren<SpriteText>().Color = new Color(145.0f/255.0f, 145.0f/255.0f, 145.0f/255.0f);
		}
		else
		{
			btnFood.controlIsEnabled = true;
			btnFood.GetComponentInChildren<SpriteText>().Color = Color.white;
		}
		if( Stats.Fuel == 0 || Market.SellValue(eResource.Fuel) == 0 )
		{
			btnFuel.controlIsEnabled = false;    
			btnFuel.GetComponentInChildren<SpriteText>().Color = new Color(145.0f/255.0f, 145.0f/255.0f, 145.0f/255.0f);
		}
		else
		{
			btnFuel.controlIsEnabled = true;
			btnFuel.GetComponentInChildren<SpriteText>().Color = Color.white;
		}
		if( Stats.Medkit == 0 || Market.SellValue(eResource.Medkit) == 0 )
		{
			btnMedkit.controlIsEnabled = false;    
			btnMedkit.GetComponentInChildren<SpriteText>().Color = new Color(145.0f/255.0f, 145.0f/255.0f, 145.0f/255.0f);
		}
		else
		{
			btnMedkit.controlIsEnabled = true;
			btnMedkit.GetComponentInChildren<SpriteText>().Color = Color.white;
		}
		if( Stats.Scrap == 0 || Market.SellValue(eResource.Scrap) == 0)
		{
			btnScrap.controlIsEnabled = false;    
			btnScrap.GetComponentInChildren<SpriteText>().Color = new Color(145.0f/255.0f, 145.0f/255.0f, 145.0f/255.0f);
		}
		else
		{
			btnScrap.controlIsEnabled = true;
			btnScrap.GetComponentInChildren<SpriteText>().Color = Color.white;
		}
	}
	
	public void DisableTypeButtons()
	{
		btnAmmo.controlIsEnabled = false;
		btnFood.controlIsEnabled = false;
		btnFuel.controlIsEnabled = false;
		btnMedkit.controlIsEnabled = false;
		btnScrap.controlIsEnabled = false;
	}
	
	public void EnableTypeButtons()
	{
		btnAmmo.controlIsEnabled = true;
		btnFood.controlIsEnabled = true;
		btnFuel.controlIsEnabled = true;
		btnMedkit.controlIsEnabled = true;
		btnScrap.controlIsEnabled = true;
	}
	
	public void SellAmmoDisplay()
	{
		SellBox.SetActive(true);
		DisableTypeButtons();
		
		sprItem.PlayAnim("Ammo");
		// Ammo sells in lots of 20 and food in lots of 10; the box opens with one lot chosen.
		scale = amount = 20;
		resource = eResource.Ammo;
		
		txtItem.Text = "Sell how many\nbullets?";
		UpdateSell();
	}
	
	public void SellFoodDisplay()
	{
		SellBox.SetActive(true);
		DisableTypeButtons();
		
		if (Stats.Halloween)
		{
			sprItem.PlayAnim("Halloween");
		}
		else
		{
			sprItem.PlayAnim("Food");
		}
		
		scale = amount = 10;
		resource = eResource.Food;
		
		txtItem.Text = "Sell how many\noz. of food?";
		UpdateSell();
	}
	
	public void SellFuelDisplay()
	{
		SellBox.SetActive(true);
		DisableTypeButtons();
		
		sprItem.PlayAnim("Fuel");
		scale = amount = 1;
		resource = eResource.Fuel;
		
		txtItem.Text = "Sell how many\ntanks of gas?";
		UpdateSell();
	}
	
	public void SellMedkitDisplay()
	{
		SellBox.SetActive(true);
		DisableTypeButtons();
		
		sprItem.PlayAnim("Medkit");
		scale = amount = 1;
		resource = eResource.Medkit;
		
		txtItem.Text = "Sell how many\nmedkits?";
		UpdateSell();
	}
	
	public void SellScrapDisplay()
	{
		SellBox.SetActive(true);
		DisableTypeButtons();
		
		sprItem.PlayAnim("Scrap");
		scale = amount = 1;
		resource = eResource.Scrap;
		
		txtItem.Text = "Sell how many\npiles of scrap?";
		UpdateSell();
	}
	
	public void UpdateSell()
	{
		// Shows the stock and the price of a single lot, e.g. "$X for 20" for ammo.
		txtStock.Text = Stats.GetResource(resource) + " in stock\n$" + Market.SellValue(resource) + " for " + scale;
		
		// amount/scale is the lot count: 60 bullets at scale 20 is priced as SellValue(Ammo, 3).
		txtCost.Text = "Amount: $" + Market.SellValue(resource, amount/scale);
		txtNum.Text = amount + string.Empty;
		
		// Minus locks at one lot, so amount never drops below scale through the buttons.
		if( amount ==  scale )
		{
			btnMinus.controlIsEnabled = false;
		}
		else
		{
			btnMinus.controlIsEnabled = true;
		}
		// Plus locks when one more lot would exceed stock: stock 55, amount 40 and scale 20 give
		// 60 > 55.
		if( (amount + scale) > Stats.GetResource(resource) )
		{
			btnPlus.controlIsEnabled = false;
		}
		else
		{
			btnPlus.controlIsEnabled = true;
		}
		
		// Selling needs at least one full lot in stock; with 15 bullets and scale 20 the sell
		// button greys out.
		if( (scale > Stats.GetResource(resource)) )
		{
			sellBtn.controlIsEnabled = false;
			sellBtn.GetComponentInChildren<SpriteText>().Color = new Color(145.0f/255.0f, 145.0f/255.0f, 145.0f/255.0f);
		}
		else
		{
			sellBtn.controlIsEnabled = true;
			sellBtn.GetComponentInChildren<SpriteText>().Color = Color.white;
		}
	}
	
	public void Plus()
	{
		amount += scale;
		UpdateSell();
	}
	
	public void Minus()
	{
		amount -= scale;
		UpdateSell();
	}
	
	public void Sell()
	{
		// The payment uses the lot count, while the stock change below is in units (-amount), not
		// lots.
		Stats.GiveResource(eResource.Money, Market.SellValue(resource, amount/scale), true);
		Stats.GiveResource(resource, -amount, true);
		SellBox.SetActive(false);
		
		// All type buttons are enabled first, and UpdateDisplay then locks again those with no
		// stock or no value. In the reverse order, empty resources would be left clickable.
		EnableTypeButtons();
		
		UpdateDisplay();
		if (resource == eResource.Food)
		{
			// The food skull counter receives the units sold, not lots.
			SkullInfo.Instance.Increment(eSkull.Sell_Food, amount, true);
		}
	}
	
	public void Cancel()
	{
		SellBox.SetActive(false);
		EnableTypeButtons();
		
		UpdateDisplay();
	}
	
	public void BuyPanel()
	{
		panelManager.BringIn(buyPanel);
	}
}
