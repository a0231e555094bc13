/*
 * Runs the roadside trading screen: a stack of randomly built Trade offers is shown one at a time,
 * and the player accepts, declines, or waits for more traders. Offers are regenerated on enable
 * only when Stats.Distance has changed since the last roll. They are also regenerated after
 * WaitForTrade's time popup closes, which Update detects by polling. UpdateTrade redraws buttons
 * and text from the top of the stack, and both YesButton and NoDoneButton pop through NoDoneButton
 * before redrawing. Each Trade picks what the stranger offers with a bias toward supplies the
 * player has run out of.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TradePanel : MonoBehaviour
{
    public SpriteText numText;

    public BetterPanelManager panelManager;

    public UIButton yesButton;

    public UIButton noButton;

    public UIButton waitButton;

    public SpriteText tradeText;

    public SpriteText waitText;

    public PackedSprite[] supplySprites;

    /// <summary>
    /// Pending offers, with the one on screen on top. GenerateTrades rebuilds it as a fresh stack
    /// and must run before UpdateTrade reads it.
    /// </summary>
    private Stack<Trade> trades;

    /// <summary>
    /// Set while the time popup from WaitForTrade is open; Update uses it to act exactly once when
    /// the popup closes.
    /// </summary>
    private bool waitingOnTimePopup;

    /// <summary>
    /// The four chances add up to 1 and are compared cumulatively in GenerateTrades, so 0.3, 0.7
    /// and 0.9 are the cut points between none, one, two and three offers.
    /// </summary>
    private float nooneChance = 0.3f;

    private float oneTradeChance = 0.4f;

    private float twoTradeChance = 0.2f;

    private float threeTradeChance = 0.1f;

    /// <summary>
    /// Distance at which the current offers were rolled. Starting at -1 makes the first enable
    /// generate offers, unless Distance itself reads -1.
    /// </summary>
    private int lastTimeCheck = -1;

    private void OnEnable()
    {
        // Falls back to the main camera when the label has none assigned.
        if (this.tradeText.RenderCamera == null)
        {
            this.tradeText.RenderCamera = GameManager.MainCamera;
        }
        // Reopening the panel at the same distance keeps whatever offers are still on the stack
        // instead of rolling new ones.
        if (this.lastTimeCheck != Stats.Distance)
        {
            this.GenerateTrades();
        }
        this.RandomSupplySprites();
        this.UpdateTrade();
    }

    /// <summary>
    /// Spends one unit of time through the shared popup; new offers are rolled only after the popup
    /// closes, not here.
    /// </summary>
    public void WaitForTrade()
    {
        GameManager.TimePopup(1, eTimeChange.Trade);
        this.waitingOnTimePopup = true;
    }

    private void Update()
    {
        // Polls each frame until GameManager reports the popup closed, then clears the flag first
        // so the new set is rolled and shown only once.
        if (this.waitingOnTimePopup && !GameManager.bTimePopup)
        {
            this.waitingOnTimePopup = false;
            this.GenerateTrades();
            this.UpdateTrade();
        }
    }

    /// <summary>
    /// Rebuilds the resource readout every physics step as nine lines: fuel, scrap, food, medkits,
    /// ammo, tires, batteries, mufflers and money. Each line starts with the string form of a
    /// colour, muted when that amount is zero and white otherwise.
    /// </summary>
    private void FixedUpdate()
    {
        this.numText.Text =
            ((Stats.Fuel == 0f) ? new Color(126f/255f, 57f/255f, 82f/255f, 1f) : Color.white).ToString() +
            Stats.Fuel + "\n" +
            ((Stats.Scrap == 0) ? new Color(126f/255f, 57f/255f, 82f/255f, 1f) : Color.white).ToString() +
            Stats.Scrap + "\n" +
            ((Stats.Food == 0) ? new Color(126f/255f, 57f/255f, 82f/255f, 1f) : Color.white).ToString() +
            Stats.Food + "\n" +
            ((Stats.Medkit == 0) ? new Color(126f/255f, 57f/255f, 82f/255f, 1f) : Color.white).ToString() +
            Stats.Medkit + "\n" +
            ((Stats.Ammo == 0) ? new Color(126f/255f, 57f/255f, 82f/255f, 1f) : Color.white).ToString() +
            Stats.Ammo + "\n" +
            ((Stats.Tire == 0) ? new Color(126f/255f, 57f/255f, 82f/255f, 1f) : Color.white).ToString() +
            Stats.Tire + "\n" +
            ((Stats.Battery == 0) ? new Color(126f/255f, 57f/255f, 82f/255f, 1f) : Color.white).ToString() +
            Stats.Battery + "\n" +
            ((Stats.Muffler == 0) ? new Color(126f/255f, 57f/255f, 82f/255f, 1f) : Color.white).ToString() +
            Stats.Muffler + "\n" +
            ((Stats.Money == 0) ? new Color(126f/255f, 57f/255f, 82f/255f, 1f) : Color.white).ToString() +
            Stats.Money;
    }

    /// <summary>
    /// Gives each supply sprite a distinct frame from 0 to 4 by drawing again until an unused frame
    /// comes up. Only five frames exist, so the array must hold at most five sprites for the inner
    /// loop to finish.
    /// </summary>
    public void RandomSupplySprites()
    {
        List<int> usedFrames = new List<int>();
        for (int i = 0; i < this.supplySprites.Length; i++)
        {
            // Seeding with -1 makes the list as long as the sprite array so slots can be set by
            // index, and -1 never matches a drawn frame.
            usedFrames.Add(-1);
        }
        int supplyFrame = UnityEngine.Random.Range(0, 5);
        for (int j = 0; j < this.supplySprites.Length; j++)
        {
            while (usedFrames.Contains(supplyFrame))
            {
                supplyFrame = UnityEngine.Random.Range(0, 5);
            }
            usedFrames[j] = supplyFrame;
            // While the Halloween flag is set, frame 1 plays a named seasonal animation instead.
            if (Stats.Halloween && supplyFrame == 1)
            {
                this.supplySprites[j].PlayAnim("Halloween");
            }
            else
            {
                this.supplySprites[j].PlayAnim(supplyFrame);
            }
        }
    }

    public void GenerateTrades()
    {
        this.lastTimeCheck = Stats.Distance;
        this.trades = new Stack<Trade>();
        // The roll lies between StartingPerc and 1, so raising the start cuts off the low, empty
        // end of the range. With 0 the odds are about 30% none, 40% one, 20% two and 10% three.
        // With 0.2 the span is 0.8 wide, giving 12.5%, 50%, 25% and 12.5%.
        float roll = UnityEngine.Random.Range(this.StartingPerc(), 1f);
        if (roll <= this.nooneChance)
        {
            // Only the empty case sets text here; otherwise UpdateTrade fills it from the top
            // offer.
            this.tradeText.Text = "You encounter no one to trade with.";
        }
        else if (roll <= this.nooneChance + this.oneTradeChance)
        {
            this.trades.Push(new Trade());
        }
        else if (roll <= this.nooneChance + this.oneTradeChance + this.twoTradeChance)
        {
            this.trades.Push(new Trade());
            this.trades.Push(new Trade());
        }
        else
        {
            this.trades.Push(new Trade());
            this.trades.Push(new Trade());
            this.trades.Push(new Trade());
        }
    }

    /// <summary>
    /// Redraws the screen from the stack. With offers, it shows the top one and enables Yes only
    /// when the player holds at least the asked amount. With none, it swaps in Done and Keep
    /// Waiting.
    /// </summary>
    public void UpdateTrade()
    {
        if (this.trades.Count > 0)
        {
            this.tradeText.Text = this.trades.Peek().text;
            this.yesButton.gameObject.SetActive(true);
            if (Stats.GetResource(this.trades.Peek().yourResource) >= this.trades.Peek().yourAmount)
            {
                this.yesButton.controlIsEnabled = true;
                this.yesButton.GetComponentInChildren<SpriteText>().Color = Color.white;
            }
            else
            {
                this.yesButton.controlIsEnabled = false;
                this.yesButton.GetComponentInChildren<SpriteText>().Color = new Color(145f/255f, 145f/255f, 145f/255f, 1f);
            }
            this.noButton.Text = "No";
            this.waitButton.gameObject.SetActive(false);
            this.waitText.gameObject.SetActive(true);
            // The count leaves out the offer on screen: a stack of 3 shows 2 trades waiting, a
            // stack of 2 uses the singular, and a stack of 1 clears the label.
            if (this.trades.Count > 1)
            {
                if (this.trades.Count == 2)
                {
                    this.waitText.Text = this.trades.Count - 1 + " trade waiting";
                }
                else
                {
                    this.waitText.Text = this.trades.Count - 1 + " trades waiting";
                }
            }
            else
            {
                this.waitText.Text = string.Empty;
            }
        }
        else
        {
            this.yesButton.gameObject.SetActive(false);
            this.noButton.Text = "Done";
            this.waitButton.gameObject.SetActive(true);
            this.waitText.gameObject.SetActive(false);
            this.waitButton.spriteText.characterSize = 40f;
            this.waitButton.Text = "Keep Waiting";
            // Keeps the no-one-at-all wording when that was the roll; otherwise it says no one
            // else is left once the last offer is used up.
            if (this.tradeText.Text != "You encounter no one to trade with.")
            {
                this.tradeText.Text = "You encounter no one else to trade with.";
            }
        }
    }

    /// <summary>
    /// Declines the top offer. Once the stack is empty and the button reads Done, it hands control
    /// back to the panel manager's tabs instead.
    /// </summary>
    public void NoDoneButton()
    {
        if (this.trades.Count <= 0)
        {
            this.panelManager.ReEnableTabs();
            return;
        }
        this.trades.Pop();
        this.UpdateTrade();
    }

    /// <summary>
    /// Reachable only while an offer is shown, since UpdateTrade hides Yes on an empty stack. The
    /// player gets the offered amount, loses the asked amount by being given its negative, and the
    /// offer is then popped like a decline.
    /// </summary>
    public void YesButton()
    {
        Stats.NoTrade = false;
        SkullInfo.Instance.Increment(eSkull.Trade, true);
        Stats.GiveResource(this.trades.Peek().theirResource, this.trades.Peek().theirAmount, true);
        Stats.GiveResource(this.trades.Peek().yourResource, -this.trades.Peek().yourAmount, true);
        this.NoDoneButton();
    }

    /// <summary>
    /// A misc car part with that exact name raises the floor of the GenerateTrades roll to 0.2; any
    /// other part, or none, leaves it at 0.
    /// </summary>
    public float StartingPerc()
    {
        if (Stats.MiscCarPart != null && Stats.MiscCarPart.name == "Yard Sale Sign")
        {
            return 0.2f;
        }
        return 0f;
    }
}

/// <summary>
/// One offer, fixed when constructed: what the stranger gives and what they want, both amounts
/// taken from Stats, and one of four sentence templates describing the deal.
/// </summary>
[Serializable]
public class Trade
{
    public string text;

    public eResource theirResource;

    public int theirAmount;

    public eResource yourResource;

    public int yourAmount;

    public Trade()
    {
        this.theirResource = this.GetTheirResource();
        this.theirAmount = Stats.GetResourceAmount(this.theirResource, 1f);
        // Draws again until the asked resource differs from the offered one, so an offer never
        // swaps a resource for itself.
        this.yourResource = Stats.GetRandomResource();
        while (this.yourResource == this.theirResource)
        {
            this.yourResource = Stats.GetRandomResource();
        }
        this.yourAmount = Stats.GetResourceAmount(this.yourResource, 1f);

        // Range(0, 4) yields 0 to 3, one per case below; every case uses the same amounts and only
        // the wording changes.
        int wording = UnityEngine.Random.Range(0, 4);
        switch (wording)
        {
            case 0:
                this.text = "A stranger is willing to trade " + this.theirAmount + " of their " + Stats.GetResourceString(this.theirResource, (float)this.theirAmount) + " for " + this.yourAmount + " of your " + Stats.GetResourceString(this.yourResource, (float)this.yourAmount) + ". Will you trade?";
                break;
            case 1:
                this.text = "A passerby wants " + this.yourAmount + " of your " + Stats.GetResourceString(this.yourResource, (float)this.yourAmount) + " for " + this.theirAmount + " of their " + Stats.GetResourceString(this.theirResource, (float)this.theirAmount) + ". Will you trade?";
                break;
            case 2:
                this.text = "A survivor has " + this.theirAmount + " of their " + Stats.GetResourceString(this.theirResource, (float)this.theirAmount) + " to offer for " + this.yourAmount + " of your " + Stats.GetResourceString(this.yourResource, (float)this.yourAmount) + ". Will you trade?";
                break;
            case 3:
                this.text = "You meet someone who will spare " + this.theirAmount + " of their " + Stats.GetResourceString(this.theirResource, (float)this.theirAmount) + " for " + this.yourAmount + " of your " + Stats.GetResourceString(this.yourResource, (float)this.yourAmount) + ". Will you trade?";
                break;
        }
    }

    /// <summary>
    /// Checks shortages in a fixed order (fuel, tire, battery, muffler, scrap, ammo, food) and
    /// returns each one the player is short of on a coin flip. For example, with no fuel and no
    /// tires, fuel comes back about half the time and tires about a quarter. Otherwise the check
    /// falls through to a random resource.
    /// </summary>
    public eResource GetTheirResource()
    {
        if (Stats.Fuel == 0f && UnityEngine.Random.value <= 0.5f)
        {
            return eResource.Fuel;
        }
        // Tires, batteries and mufflers are skipped when the matching car slot holds the part with
        // that exact name, even if the count is zero.
        if (Stats.Tire == 0 && ((Stats.BottomCarPart != null && Stats.BottomCarPart.name != "Nev-R-Break Tires") || Stats.BottomCarPart == null) && UnityEngine.Random.value <= 0.5f)
        {
            return eResource.Tire;
        }
        if (Stats.Battery == 0 && ((Stats.FrontCarPart != null && Stats.FrontCarPart.name != "Nev-R-Break Battery") || Stats.FrontCarPart == null) && UnityEngine.Random.value <= 0.5f)
        {
            return eResource.Battery;
        }
        if (Stats.Muffler == 0 && ((Stats.BackCarPart != null && Stats.BackCarPart.name != "Nev-R-Break Muffler") || Stats.BackCarPart == null) && UnityEngine.Random.value <= 0.5f)
        {
            return eResource.Muffler;
        }
        // Scrap counts as short at 1 or less, unlike the others, which must be zero.
        if (Stats.Scrap <= 1 && UnityEngine.Random.value <= 0.5f)
        {
            return eResource.Scrap;
        }
        if (Stats.Ammo == 0 && UnityEngine.Random.value <= 0.5f)
        {
            return eResource.Ammo;
        }
        if (Stats.Food == 0 && UnityEngine.Random.value <= 0.5f)
        {
            return eResource.Food;
        }
        return Stats.GetRandomResource();
    }
}
