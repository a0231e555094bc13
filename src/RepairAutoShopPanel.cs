/*
 * Shows the paid repair offer at an auto shop. On enable it fills in the price and your balance
 * and turns the repair button on or off. A coroutine redraws the car body and its four part slots
 * one frame later. Repair adds a fixed amount of health, capped at 100, charges
 * Market.valueRepairs and refreshes the same display, so the button turns off again once the car
 * is full or the money runs short.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RepairAutoShopPanel : MonoBehaviour
{
	public SpriteText yourMoney;
	public SpriteText message;
	public BetterPanelManager panelManager;
	public GameObject autoShopPanel;
	public UIButton repairButton;
	public HealthBars health;
	
	public PackedSprite carSpr;
	public PackedSprite topCarSpr;
	public PackedSprite frontCarSpr;
	public PackedSprite bottomCarSpr;
	public PackedSprite miscCarSpr;
	
	private void OnEnable()
	{
		UpdateDisplay();
		message.Text = "Pay $" + Market.valueRepairs + " to repair the " + CarTypeInfo.Name + "?";
		StartCoroutine(UpdateCarParts());
	}
	
	/// <summary>
	/// Waits one frame, then picks each part sprite's animation from the equipped part's name. A
	/// missing part or an unlisted name plays animation 0. Only an equipped part sets its frame to
	/// the car type, so the part art matches the body.
	/// </summary>
	public IEnumerator UpdateCarParts()
	{
		yield return null;
		carSpr.PlayAnim((int)Stats.CarType);
		if(Stats.TopCarPart != null)
		{
			switch(Stats.TopCarPart.name)
			{
				case "Armored Windows":
					topCarSpr.PlayAnim(1);
					break;
				case "Carrier":
					topCarSpr.PlayAnim(2);
					break;
				case "Chainsaw Windows":
					topCarSpr.PlayAnim(3);
					break;
				case "Solar Panel":
					topCarSpr.PlayAnim(4);
					break;
				case "Tinted Windows":
					topCarSpr.PlayAnim(5);
					break;
				default:
					topCarSpr.PlayAnim(0);
					break;
			}
			topCarSpr.SetCurFrame((int)Stats.CarType);
		}
		else
		{
			topCarSpr.PlayAnim(0);
		}
		if(Stats.FrontCarPart != null)
		{
			switch(Stats.FrontCarPart.name)
			{
				case "Cowcatcher":
					frontCarSpr.PlayAnim(1);
					break;
				case "V6 Engine":
					frontCarSpr.PlayAnim(2);
					break;
				case "Fog Lights":
					frontCarSpr.PlayAnim(3);
					break;
				default:
					frontCarSpr.PlayAnim(0);
					break;
			}
			frontCarSpr.SetCurFrame((int)Stats.CarType);
		}
		else
		{
			frontCarSpr.PlayAnim(0);
		}
		if(Stats.BottomCarPart != null)
		{
			switch(Stats.BottomCarPart.name)
			{
				case "Offroad Tires":
					bottomCarSpr.PlayAnim(1);
					break;
				case "Snow Tires":
					bottomCarSpr.PlayAnim(2);
					break;
				case "Rain Tires":
					bottomCarSpr.PlayAnim(3);
					break;
				case "Nev-R-Break Tires":
					bottomCarSpr.PlayAnim(4);
					break;
				case "Sup-R-Last Tires":
					bottomCarSpr.PlayAnim(5);
					break;
				default:
					bottomCarSpr.PlayAnim(0);
					break;
			}
			bottomCarSpr.SetCurFrame((int)Stats.CarType);
		}
		else
		{
			bottomCarSpr.PlayAnim(0);
		}
		if(Stats.MiscCarPart != null)
		{
			switch(Stats.MiscCarPart.name)
			{
				case "Radio ":
					miscCarSpr.PlayAnim(1);
					break;
				case "Sno-Cone Machine":
					miscCarSpr.PlayAnim(2);
					break;
				case "Yard Sale Sign":
					miscCarSpr.PlayAnim(3);
					break;
				case "Air Freshener":
					miscCarSpr.PlayAnim(4);
					break;
				case "GPS":
					miscCarSpr.PlayAnim(5);
					break;
				default:
					miscCarSpr.PlayAnim(0);
					break;
			}
			miscCarSpr.SetCurFrame((int)Stats.CarType);
		}
		else
		{
			miscCarSpr.PlayAnim(0);
		}
	}
	
	public void UpdateDisplay()
	{
		yourMoney.Text = "Your Money: $" + Stats.Money;
		// The button is off when the price is more than the money held or the car is already at
		// 100 health, and its label is greyed to match.
		if(Market.valueRepairs > Stats.Money || Stats.CarHealth >= 100)
		{
			repairButton.controlIsEnabled = false;
			repairButton.GetComponentInChildren<SpriteText>().Color = new Color(0.5686275f, 0.5686275f, 0.5686275f);
		}
		else
		{
			repairButton.controlIsEnabled = true;
			repairButton.GetComponentInChildren<SpriteText>().Color = Color.white;
		}
		// While the car is damaged, the health bars blink the amount one repair would add.
		if (Stats.CarHealth < 100)
		{
			health.StartCarBlink(RepairAmount());
		}
		else
		{
			health.StopCarBlink();
		}
	}
	
	public void Repair()
	{
		// Health is capped at 100. At 85 health without a Toolchest, 85 + 20 = 105 becomes 100,
		// and the full price is still charged.
		Stats.CarHealth = Mathf.Min(100, Stats.CarHealth + RepairAmount());
		// Nothing here checks that the price is affordable; UpdateDisplay turns the button off
		// beforehand.
		Stats.GiveResource(eResource.Money, -(Market.valueRepairs), true);
		health.UpdateHealthDisplay();
		UpdateDisplay();
	}
	
	public void Cancel()
	{
		panelManager.BringIn(autoShopPanel);
	}
	
	/// <summary>
	/// A Toolchest in the back slot raises a shop repair from 20 to 30 health.
	/// </summary>
	public int RepairAmount()
	{
		if (Stats.BackCarPart != null && Stats.BackCarPart.name == "Toolchest")
		{
			return 30;
		}
		return 20;
	}
}
