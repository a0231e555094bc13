/*
 * Shows the upgrade offered in Market.carUpgrade and lets the player buy it for
 * Market.valueUpgrade. OnEnable picks one of two layouts: a plain purchase when the upgrade's slot
 * is empty, or a side-by-side replace view that sets the new part against the equipped one. Buy
 * applies the purchase to Stats, clears and saves the offer, and returns to the auto shop panel.
 * Cancel returns there without buying.
 */
using UnityEngine;

public class CarUpgradePanel : MonoBehaviour
{
    public GameObject carUpSpriteSheet;

    public UIButton buyButton;

    public BetterPanelManager panelManager;
    public GameObject autoShopPanel;

    public SpriteText yourMoney;

    public GameObject newPart;
    public SpriteText name;
    public SpriteText desc;
    /// <summary>
    /// Icon sprites are created from carUpSpriteSheet the first time each layout is needed and are
    /// reused on later enables.
    /// </summary>
    PackedSprite icon;
    public GameObject iconPos;
    public SpriteText newText;

    public GameObject replacePart;
    public SpriteText newName;
    public SpriteText newDesc;
    PackedSprite newIcon;
    public GameObject newIconPos;
    public SpriteText oldName;
    public SpriteText oldDesc;
    PackedSprite oldIcon;
    public GameObject oldIconPos;
    public SpriteText replaceText;

    public void OnEnable()
    {
        yourMoney.Text = "Your Money: $" + Stats.Money;

        // With no offer pending, only the money line is updated and both layouts keep their last
        // contents.
        if (Market.carUpgrade != null)
        {
            CarUp part = Market.carUpgrade;

            // A price equal to the player's money still allows buying: with $50 and a $50 upgrade
            // the button stays enabled. When the price is higher, the button label is greyed to
            // 145/255 on each channel.
            if (Market.valueUpgrade > Stats.Money)
            {
                buyButton.controlIsEnabled = false;
                buyButton.GetComponentInChildren<SpriteText>().Color = new Color(145f / 255f, 145f / 255f, 145f / 255f);
            }
            else
            {
                buyButton.controlIsEnabled = true;
                buyButton.GetComponentInChildren<SpriteText>().Color = Color.white;
            }

            // The target slot decides the layout: an empty slot shows newPart, and an occupied one
            // shows replacePart.
            if (Stats.GetEquippedCarUpgrade(part.slot) == null)
            {
                newPart.SetActive(true);
                replacePart.SetActive(false);

                // You'll be paying ### for
                newText.Text = "Pay $" + Market.valueUpgrade + " for";

                name.Text = part.name;
                desc.Text = part.description;

                if (icon == null)
                {
                    GameObject go = (GameObject)Instantiate(carUpSpriteSheet, iconPos.transform.position, Quaternion.identity);
                    go.transform.parent = newPart.transform;

                    icon = go.GetComponent<PackedSprite>();
                }
                icon.PlayAnim(0);
                icon.SetCurFrame(part.frame);
            }
            else
            {
                newPart.SetActive(false);
                replacePart.SetActive(true);

                replaceText.Text = "Pay $" + Market.valueUpgrade + " to replace";

                newName.Text = part.name;
                newDesc.Text = part.description;

                if (newIcon == null)
                {
                    GameObject go = (GameObject)Instantiate(carUpSpriteSheet, newIconPos.transform.position, Quaternion.identity);
                    go.transform.parent = replacePart.transform;

                    newIcon = go.GetComponent<PackedSprite>();
                }
                newIcon.PlayAnim(0);
                newIcon.SetCurFrame(part.frame);

                // part is reused for the equipped upgrade, so the old column below describes what
                // will be replaced.
                part = Stats.GetEquippedCarUpgrade(part.slot);

                oldName.Text = part.name;
                oldDesc.Text = part.description;
                
                if (oldIcon == null)
                {
                    GameObject go = (GameObject)Instantiate(carUpSpriteSheet, oldIconPos.transform.position, Quaternion.identity);
                    go.transform.parent = replacePart.transform;

                    oldIcon = go.GetComponent<PackedSprite>();
                }
                oldIcon.PlayAnim(0);
                oldIcon.SetCurFrame(part.frame);

            }
        }

    }

    public void Buy()
    {
        // The upgrade is given before the offer is cleared, because Market.carUpgrade is read
        // here. Clearing it afterwards stops the same offer from showing on the next enable.
        Stats.GiveCarUpgrade(Market.carUpgrade);
        Stats.GiveResource(eResource.Money, -Market.valueUpgrade, true);

        Market.carUpgrade = null;
        Market.Save(true);

        panelManager.BringIn(autoShopPanel);
        SkullInfo.Instance.Increment(eSkull.Buy_Upgrades, true);
    }

    public void Cancel()
    {
        panelManager.BringIn(autoShopPanel);
    }
}
