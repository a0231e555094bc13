/*
 * Builds the backdrop of a town stop out of toggled scene objects and keeps that layout stable
 * while the player stays at the same stop. OnEnable hides the image group, picks between the
 * auto-shop and combat-trainer buttons, and raises a flag that Update handles on a later frame.
 * Update compares the GPS landmark count with the count stored at the last roll. An unchanged
 * count replays the 24 stored flags through ReloadCurrentDisplay, and a new count rolls a fresh
 * layout in CalculateNewTownDisplay. storedDisplay is the one record both paths share, indexed in
 * the order ReloadCurrentDisplay lists the objects.
 */
using System;
using UnityEngine;

public class TownPanel : MonoBehaviour
{
    public GameObject images;
    public GameObject autoShopButton;
    public GameObject combatTrainerButton;
    /// <summary>
    /// Set on each enable and cleared by the next Update, so the layout work runs once per enable
    /// and on a later frame than OnEnable.
    /// </summary>
    public bool bDelayUpdate;
    public GameObject city;
    public GameObject forest;
    public GameObject pole;
    public GameObject wall;
    public GameObject tire;
    public GameObject weapons;
    public GameObject tarp1;
    public GameObject clothes;
    public GameObject tarp2;
    public GameObject poster;
    public GameObject roll;
    public GameObject person5;
    public GameObject cart;
    public GameObject backpack;
    public GameObject merchant;
    public GameObject goods;
    public GameObject person4;
    public GameObject gasCan;
    public GameObject saleTable;
    public GameObject vespa;
    public GameObject person1;
    public GameObject person2;
    public GameObject person3;
    public GameObject person6;

    /// <summary>
    /// Landmark count at which the current layout was rolled; a change in GPS.LandmarkCount is what
    /// marks arrival at a new stop.
    /// </summary>
    private int currentTown;
    /// <summary>
    /// One flag per scene object: 0 to 2 backdrop, 3 to 5 the wall, sale table and merchant, 6 to
    /// 15 random props, 16 and 17 the add-ons on a tarp and the cart, 18 to 23 people.
    /// </summary>
    private bool[] storedDisplay;

    /// <summary>
    /// Allocates the flags and hides the scene so nothing shows before the first layout is decided.
    /// </summary>
    private void Awake()
    {
        this.storedDisplay = new bool[24];
        this.images.SetActive(false);
    }

    private void OnEnable()
    {
        this.bDelayUpdate = true;
        this.images.SetActive(false);
        // Buttons change only at a city stop; elsewhere both keep whatever state they had.
        if (GameManager.AtCity)
        {
            if (GPS.Instance.IsCity())
            {
                this.combatTrainerButton.SetActive(false);
                this.autoShopButton.SetActive(true);
            }
            else
            {
                this.autoShopButton.SetActive(false);
                // Non-city stops show the trainer only when Stats reports the expansion as owned.
                this.combatTrainerButton.SetActive(Stats.bOwnsEndlessExpansion);
            }
        }
    }

    private void Update()
    {
        if (this.bDelayUpdate)
        {
            this.bDelayUpdate = false;
            if (!GameManager.AtCity)
            {
                // Update expects the panel to be on only while GameManager.AtCity holds; otherwise
                // it logs an error and leaves the images hidden.
                UnityEngine.Debug.LogError("This should not be on");
            }
            else if (GPS.Instance.LandmarkCount() == this.currentTown)
            {
                // The same landmark count as the last roll means the same stop, so the stored
                // layout is replayed instead of rerolled, keeping the scene identical on a return
                // visit.
                this.ReloadCurrentDisplay();
            }
            else
            {
                this.CalculateNewTownDisplay();
                // Recorded after the roll so the next enable at this stop takes the replay branch.
                this.currentTown = GPS.Instance.LandmarkCount();
            }
        }
    }

    /// <summary>
    /// Applies storedDisplay to every object, turning each one on or off, so it also hides objects
    /// that an earlier layout switched on.
    /// </summary>
    public void ReloadCurrentDisplay()
    {
        this.images.SetActive(true);
        this.city.SetActive(this.storedDisplay[0]);
        this.forest.SetActive(this.storedDisplay[1]);
        this.pole.SetActive(this.storedDisplay[2]);
        this.wall.SetActive(this.storedDisplay[3]);
        this.saleTable.SetActive(this.storedDisplay[4]);
        this.merchant.SetActive(this.storedDisplay[5]);
        this.tire.SetActive(this.storedDisplay[6]);
        this.weapons.SetActive(this.storedDisplay[7]);
        this.tarp1.SetActive(this.storedDisplay[8]);
        this.tarp2.SetActive(this.storedDisplay[9]);
        this.poster.SetActive(this.storedDisplay[10]);
        this.roll.SetActive(this.storedDisplay[11]);
        this.cart.SetActive(this.storedDisplay[12]);
        this.gasCan.SetActive(this.storedDisplay[13]);
        this.goods.SetActive(this.storedDisplay[14]);
        this.vespa.SetActive(this.storedDisplay[15]);
        this.clothes.SetActive(this.storedDisplay[16]);
        this.backpack.SetActive(this.storedDisplay[17]);
        this.person1.SetActive(this.storedDisplay[18]);
        this.person2.SetActive(this.storedDisplay[19]);
        this.person3.SetActive(this.storedDisplay[20]);
        this.person4.SetActive(this.storedDisplay[21]);
        this.person5.SetActive(this.storedDisplay[22]);
        this.person6.SetActive(this.storedDisplay[23]);
    }

    /// <summary>
    /// Rolls a new layout: the backdrop first, then the three fixed objects, then a count of random
    /// props and people chosen without repeats. Each pick turns its object on and records it in
    /// storedDisplay.
    /// </summary>
    public void CalculateNewTownDisplay()
    {
        this.images.SetActive(true);
        this.storedDisplay = new bool[24];
        int propsLeft;
        int peopleLeft;
        if (GPS.Instance.IsCity())
        {
            this.city.SetActive(true);
            this.storedDisplay[0] = true;
            this.forest.SetActive(false);
            this.storedDisplay[1] = false;
            this.pole.SetActive(false);
            this.storedDisplay[2] = false;
            // The integer Range excludes its maximum, so cities draw 6 to 10 props and 4 to 6
            // people. Other stops below draw 2 to 6 props and 1 to 3 people.
            propsLeft = UnityEngine.Random.Range(6, 11);
            peopleLeft = UnityEngine.Random.Range(4, 7);
        }
        else
        {
            this.city.SetActive(false);
            this.storedDisplay[0] = false;
            // Inside this distance band the pole appears with a 30% chance. The forest flag stays
            // false in both branches because storedDisplay was just reset.
            if (Stats.Distance >= 1674 && Stats.Distance <= 4252)
            {
                this.storedDisplay[2] = this.Rand(0.3f);
                this.pole.SetActive(this.storedDisplay[2]);
            }
            else
            {
                this.forest.SetActive(false);
                this.storedDisplay[1] = false;
            }
            propsLeft = UnityEngine.Random.Range(2, 7);
            peopleLeft = UnityEngine.Random.Range(1, 4);
        }
        this.wall.SetActive(true);
        this.storedDisplay[3] = true;
        this.saleTable.SetActive(true);
        this.storedDisplay[4] = true;
        this.merchant.SetActive(true);
        this.storedDisplay[5] = true;
        // Rejection sampling: each draw of 1 to 10 maps to indices 6 to 15 and is retried when
        // that slot is already on. At most ten props are requested and ten slots exist, so a free
        // slot remains while propsLeft is positive. For example, with propsLeft 2, a draw of 4
        // turns on tarp2, a second 4 is rejected, and a 1 turns on the tire.
        while (propsLeft > 0)
        {
            int propDraw = UnityEngine.Random.Range(1, 11);
            if (!this.storedDisplay[5 + propDraw])
            {
                switch (5 + propDraw)
                {
                    case 6:
                        this.tire.SetActive(true);
                        break;
                    case 7:
                        this.weapons.SetActive(true);
                        break;
                    case 8:
                        this.tarp1.SetActive(true);
                        // Clothes sit on the first tarp with a 50% chance. Their flag lives at 16,
                        // outside the prop range, so they never count toward propsLeft.
                        this.storedDisplay[16] = this.Rand(0.5f);
                        this.clothes.SetActive(this.storedDisplay[16]);
                        break;
                    case 9:
                        this.tarp2.SetActive(true);
                        break;
                    case 10:
                        this.poster.SetActive(true);
                        break;
                    case 11:
                        this.roll.SetActive(true);
                        break;
                    case 12:
                        this.cart.SetActive(true);
                        this.storedDisplay[17] = this.Rand(0.5f);
                        this.backpack.SetActive(this.storedDisplay[17]);
                        break;
                    case 13:
                        this.gasCan.SetActive(true);
                        break;
                    case 14:
                        this.goods.SetActive(true);
                        break;
                    case 15:
                        this.vespa.SetActive(true);
                        break;
                }
                this.storedDisplay[5 + propDraw] = true;
                propsLeft--;
            }
        }
        // Same scheme for people: draws of 1 to 6 map to indices 18 to 23, and no more than six
        // are requested, so the loop always finds a free slot.
        while (peopleLeft > 0)
        {
            int personDraw = UnityEngine.Random.Range(1, 7);
            if (!this.storedDisplay[17 + personDraw])
            {
                switch (17 + personDraw)
                {
                    case 18:
                        this.person1.SetActive(true);
                        break;
                    case 19:
                        this.person2.SetActive(true);
                        break;
                    case 20:
                        this.person3.SetActive(true);
                        break;
                    case 21:
                        this.person4.SetActive(true);
                        // The fourth person brings the goods prop and the fifth brings the roll.
                        // The prop loop has already finished, so these extras do not reduce the
                        // prop count and may already be on.
                        this.goods.SetActive(true);
                        this.storedDisplay[14] = true;
                        break;
                    case 22:
                        this.person5.SetActive(true);
                        this.roll.SetActive(true);
                        this.storedDisplay[11] = true;
                        break;
                    case 23:
                        this.person6.SetActive(true);
                        break;
                }
                this.storedDisplay[17 + personDraw] = true;
                peopleLeft--;
            }
        }
        // Hides what the last stop's roll showed and this one did not.
        this.ReloadCurrentDisplay();
    }

    /// <summary>
    /// Returns true with a probability of about chancePerc; the float Range includes both ends, so
    /// 0.3f gives roughly a 30% chance.
    /// </summary>
    public bool Rand(float chancePerc)
    {
        return UnityEngine.Random.Range(0f, 1f) < chancePerc;
    }
}
