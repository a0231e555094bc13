/*
 * Shows the player's equipped car parts in two ways: as icons on five slot buttons with an info
 * window, and as layered sprites on a picture of the car. Awake clones the icon sprite sheet once
 * for the info window and once under each slot button, then fills the slots. OnEnable refreshes
 * the slots on later visits and starts the coroutine that draws the car layers. All of this state
 * is read from the static Stats slots each time the panel is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarPartsPanel : MonoBehaviour
{
    public GameObject infoWindow;
    public SpriteText currentName, currentDesc;
    /// <summary>
    /// Icon shown in the info window; it is created in Awake rather than assigned in the Inspector.
    /// </summary>
    PackedSprite currentIcon;
    public Vector3 iconPos;

    public BTButton topPartButton, frontPartButton, bottomPartButton, backPartButton, miscPartButton;

    public GameObject carUpSpriteSheet;

    public CarUpgrades carUpInfo;

    /// <summary>
    /// Icon sprites cloned under each slot button in Awake; they stay null until Awake has run.
    /// </summary>
    PackedSprite topPartSpr, frontPartSpr, bottomPartSpr, backPartSpr, miscPartSpr;

    public PackedSprite carSpr;

    /// <summary>
    /// Overlay sprites drawn over carSpr, one each for the top, front, bottom and misc slots. Each
    /// one picks an animation for the part and a frame for the car type.
    /// </summary>
    public PackedSprite topCarSpr;
    public PackedSprite frontCarSpr;
    public PackedSprite bottomCarSpr;
    public PackedSprite miscCarSpr;

    void OnEnable()
    {
        // The slot sprites exist once Awake has run, so on each enable the slots are refreshed
        // from Stats and the info window starts hidden.
        if (topPartSpr != null)
        {
            UpdateCarSlots();
            infoWindow.SetActive(false);
        }
        StartCoroutine(UpdateCarParts()); // Wait one frame to display
    }

    void Awake()
    {
        GameObject go;
        // Each clone of the sheet is placed at its target position and then parented, so it keeps
        // that world position and moves with its button or window from then on.
        go = (GameObject)Instantiate(carUpSpriteSheet, iconPos, Quaternion.identity);
        go.transform.parent = infoWindow.transform;

        currentIcon = go.GetComponent<PackedSprite>();
        // Animation 0 of the sheet holds the part icons; later calls pick an icon with
        // SetCurFrame, using the part's frame.
        currentIcon.PlayAnim(0);

        go = (GameObject)Instantiate(carUpSpriteSheet, topPartButton.transform.position, Quaternion.identity);
        go.transform.parent = topPartButton.transform;

        topPartSpr = go.GetComponent<PackedSprite>();
        topPartSpr.PlayAnim(0);

        go = (GameObject)Instantiate(carUpSpriteSheet, frontPartButton.transform.position, Quaternion.identity);
        go.transform.parent = frontPartButton.transform;

        frontPartSpr = go.GetComponent<PackedSprite>();
        frontPartSpr.PlayAnim(0);

        go = (GameObject)Instantiate(carUpSpriteSheet, bottomPartButton.transform.position, Quaternion.identity);
        go.transform.parent = bottomPartButton.transform;

        bottomPartSpr = go.GetComponent<PackedSprite>();
        bottomPartSpr.PlayAnim(0);

        go = (GameObject)Instantiate(carUpSpriteSheet, backPartButton.transform.position, Quaternion.identity);
        go.transform.parent = backPartButton.transform;

        backPartSpr = go.GetComponent<PackedSprite>();
        backPartSpr.PlayAnim(0);

        go = (GameObject)Instantiate(carUpSpriteSheet, miscPartButton.transform.position, Quaternion.identity);
        go.transform.parent = miscPartButton.transform;

        miscPartSpr = go.GetComponent<PackedSprite>();
        miscPartSpr.PlayAnim(0);
        // Fill the slots now that all five slot sprites exist; infoWindow stays hidden until a
        // slot is tapped.
        UpdateCarSlots();
        infoWindow.SetActive(false);
    }

    public IEnumerator UpdateCarParts()
    {
        yield return null;
        // The car body animation is indexed by the car type cast to int.
        carSpr.PlayAnim((int)Stats.CarType);

        if (Stats.TopCarPart != null)
        {
            // Part names are matched exactly, so any name not listed falls to default and plays
            // animation 0. The animation chooses the part and the frame chooses the car type: with
            // a Solar Panel on car type 2, animation 4 is played at frame 2.
            switch (Stats.TopCarPart.name)
            {
                case "Armored Windows": topCarSpr.PlayAnim(1); break;
                case "Carrier": topCarSpr.PlayAnim(2); break;
                case "Chainsaw Windows": topCarSpr.PlayAnim(3); break;
                case "Solar Panel": topCarSpr.PlayAnim(4); break;
                case "Tinted Windows": topCarSpr.PlayAnim(5); break;
                default: topCarSpr.PlayAnim(0); break;
            }
            topCarSpr.SetCurFrame((int)Stats.CarType);
        }
        else
        {
            // An empty slot plays animation 0, the same as an unknown part name, but no car-type
            // frame is set for it.
            topCarSpr.PlayAnim(0);
        }

        if (Stats.FrontCarPart != null)
        {
            switch (Stats.FrontCarPart.name)
            {
                case "Cowcatcher": frontCarSpr.PlayAnim(1); break;
                case "V6 Engine": frontCarSpr.PlayAnim(2); break;
                case "Fog Lights": frontCarSpr.PlayAnim(3); break;
                default: frontCarSpr.PlayAnim(0); break;
            }
            frontCarSpr.SetCurFrame((int)Stats.CarType);
        }
        else
        {
            frontCarSpr.PlayAnim(0);
        }

        if (Stats.BottomCarPart != null)
        {
            switch (Stats.BottomCarPart.name)
            {
                case "Offroad Tires": bottomCarSpr.PlayAnim(1); break;
                case "Snow Tires": bottomCarSpr.PlayAnim(2); break;
                case "Rain Tires": bottomCarSpr.PlayAnim(3); break;
                case "Nev-R-Break Tires": bottomCarSpr.PlayAnim(4); break;
                case "Sup-R-Last Tires": bottomCarSpr.PlayAnim(5); break;
                default: bottomCarSpr.PlayAnim(0); break;
            }
            bottomCarSpr.SetCurFrame((int)Stats.CarType);
        }
        else
        {
            bottomCarSpr.PlayAnim(0);
        }

        if (Stats.MiscCarPart != null)
        {
            switch (Stats.MiscCarPart.name)
            {
                case "Radio ": miscCarSpr.PlayAnim(1); break;
                case "Sno-Cone Machine": miscCarSpr.PlayAnim(2); break;
                case "Yard Sale Sign": miscCarSpr.PlayAnim(3); break;
                case "Air Freshener": miscCarSpr.PlayAnim(4); break;
                case "GPS": miscCarSpr.PlayAnim(5); break;
                default: miscCarSpr.PlayAnim(0); break;
            }
            miscCarSpr.SetCurFrame((int)Stats.CarType);
        }
        else
        {
            miscCarSpr.PlayAnim(0);
        }
    }

    /// <summary>
    /// Enables each slot button whose Stats slot holds a part and shows that part's icon frame, and
    /// disables the button of each empty slot. Unlike the car overlay, this also covers the back
    /// slot.
    /// </summary>
    public void UpdateCarSlots()
    {
        if (Stats.TopCarPart != null)
        {
            topPartButton.controlIsEnabled = true;
            // PlayAnim(0) comes before SetCurFrame, so the frame is chosen within the icon
            // animation rather than within whatever animation was last playing.
            topPartSpr.PlayAnim(0);
            topPartSpr.SetCurFrame(Stats.TopCarPart.frame);
        }
        else
        {
            topPartButton.controlIsEnabled = false;
        }

        if (Stats.FrontCarPart != null)
        {
            frontPartButton.controlIsEnabled = true;
            frontPartSpr.PlayAnim(0);
            frontPartSpr.SetCurFrame(Stats.FrontCarPart.frame);
        }
        else
        {
            frontPartButton.controlIsEnabled = false;
        }

        if (Stats.BottomCarPart != null)
        {
            bottomPartButton.controlIsEnabled = true;
            bottomPartSpr.PlayAnim(0);
            bottomPartSpr.SetCurFrame(Stats.BottomCarPart.frame);
        }
        else
        {
            bottomPartButton.controlIsEnabled = false;
        }

        if (Stats.BackCarPart != null)
        {
            backPartButton.controlIsEnabled = true;
            backPartSpr.PlayAnim(0);
            backPartSpr.SetCurFrame(Stats.BackCarPart.frame);
        }
        else
        {
            backPartButton.controlIsEnabled = false;
        }

        if (Stats.MiscCarPart != null)
        {
            miscPartButton.controlIsEnabled = true;
            miscPartSpr.PlayAnim(0);
            miscPartSpr.SetCurFrame(Stats.MiscCarPart.frame);
        }
        else
        {
            miscPartButton.controlIsEnabled = false;
        }
    }

    /// <summary>
    /// The slot handlers pass the part currently in Stats, not a cached copy, so the window shows
    /// what is equipped now. UpdateCarSlots disables the buttons of empty slots.
    /// </summary>
    public void InfoTop()
    {
        DisplayPartInfo(Stats.TopCarPart);
    }
    public void InfoFront()
    {
        DisplayPartInfo(Stats.FrontCarPart);
    }
    public void InfoBottom()
    {
        DisplayPartInfo(Stats.BottomCarPart);
    }
    public void InfoBack()
    {
        DisplayPartInfo(Stats.BackCarPart);
    }
    public void InfoMisc()
    {
        DisplayPartInfo(Stats.MiscCarPart);
    }

    public void DisplayPartInfo(CarUp part)
    {
        // A part with a null name hides the window instead of showing blank text.
        if (part.name != null)
        {
            infoWindow.SetActive(true);

            currentName.Text = part.name;
            currentDesc.Text = part.description;

            // The icon frame is the part's own frame within animation 0, the same lookup the slot
            // icons use.
            currentIcon.PlayAnim(0);
            currentIcon.SetCurFrame(part.frame);
        }
        else
        {
            infoWindow.SetActive(false);
        }
    }
}
