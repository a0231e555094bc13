/*
 * Runs the screen where the player picks the next stop, in one of two modes: a campaign map that
 * draws route lines from the current landmark, and an endless mode that rolls two random towns.
 * OnEnable picks the mode. Each offered stop is paired by index with one rolled car upgrade and
 * one combat tech, and these rolls are stored per save slot so that reopening the panel shows the
 * same ones until a departure clears them. FixedUpdate waits for the first ring of lines to finish
 * drawing before adding a grey second ring. LocationN buttons change the selected stop. Embark and
 * EmbarkEndless pass the paired rewards to the market, choose how the departure starts and save.
 */
using UnityEngine;
using System.Collections.Generic;

public class TravelChoicePanel : MonoBehaviour
{
    public BetterPanelManager _mainPanelManager;
    public GameObject _roadPanel;

    public BetterPanelManager _menuPanelManager;
    public GameObject _partyPanel;
    public GameObject _mapPanel;

    public ApocoBackground backdrop;
    public ApocoBackground road;


    public GameObject Campaign;
    public GameObject Endless;
    public GameObject mapSprite;
    public SpriteText nameTxt;
    public SpriteText infoTxt;
    public SpriteText endlessNameTxt1;
    public SpriteText endlessNameTxt2;
    public SpriteText endlessInfoTxt1;
    public SpriteText endlessInfoTxt2;

    /// <summary>
    /// The four endless arrays always have two entries, one per offered route; index 0 goes with
    /// endlessNameTxt1 and EndlessRoute1, and index 1 with the second set.
    /// </summary>
    private bool[] bEndCity;
    private int[] endDistance;
    private bool[] bEndRadiated;
    private string[] endlessNames;

    /// <summary>
    /// Position in Stats.CurrentDestination.destinations, and also the index into carUpgrade and
    /// combatTech; Embark resets it to 0.
    /// </summary>
    public int destIndex;
    public Landmark destination;

    public GameObject PixelLinePrefab;
    /// <summary>
    /// The first entries match destinations one to one, so UpdateScreen can use lines[i] for
    /// destinations[i]; DrawNextRoute appends the second-ring lines after them.
    /// </summary>
    public List<PixelLine> lines;

    /// <summary>
    /// Only the first destination line made after a reset stays solid orange; every later one is
    /// set not full.
    /// </summary>
    public bool bFirstLine = true;

    /// <summary>
    /// While false, FixedUpdate keeps polling the lines; it is reset in OnEnable so each opening
    /// draws the second ring once.
    /// </summary>
    public bool bFinishedLines;

    /// <summary>
    /// Parallel to combatTech and to the destinations array: entry i holds the reward shown for
    /// destination i.
    /// </summary>
    public List<CarUp> carUpgrade;
    public List<CombatTech> combatTech;
    public GameObject twitterButton;

    public void OnEnable()
    {
        // Without bOwnsFinalCut the choice is never shown: PickBasicRoute chooses a stop and
        // departs at once.
        if (!Stats.bOwnsFinalCut)
        {
            Debug.Log("Picking Default Route");
            PickBasicRoute();
            return;
        }
        Campaign.SetActive(!Stats.Endless);
        Endless.SetActive(Stats.Endless);
        if (!Stats.Endless)
        {
            // A fresh list is needed because UpdateScreen indexes it from zero; lines left over
            // from an earlier opening would shift those indexes.
            lines = new List<PixelLine>();
            bFirstLine = true;
            bFinishedLines = false;
            // Deactivates every object two levels below the map sprite, so only the icons that
            // CenterView turns back on stay visible.
            foreach (Transform child in mapSprite.transform)
            {

                foreach (Transform child2 in child)
                {
                    child2.gameObject.SetActive(false);
                }

            }
            CenterView();
            // Shows whatever destIndex holds; after an Embark this is 0, the first reachable stop.
            SetScreen(destIndex);
        }
        else
        {
            GenerateEndlessCities();
            twitterButton.SetActive(Platform.HasTwitter() && Stats.Twitter);
        }
    }

    //Find all of our lines between the current icon and the locations we can travel to.
    public void CenterView()
    {
        combatTech = new List<CombatTech>();
        carUpgrade = new List<CarUp>();
        List<Vector3> pos = new List<Vector3>();
        Vector3 center = Vector3.zero;

        // The current stop's icon is shown but its button is disabled, so it can't be picked as a
        // destination.
        Stats.CurrentDestination.bigMapIcon.SetActive(true);
        Stats.CurrentDestination.bigMapIcon.GetComponent<UIButton>().controlIsEnabled = false;
        pos.Add(Stats.CurrentDestination.bigMapIcon.transform.localPosition);
        center += pos[0];

        foreach (LandmarkDestination dest in Stats.CurrentDestination.destinations)
        {
            GameObject line = GameObject.Instantiate(PixelLinePrefab) as GameObject;
            lines.Add(line.GetComponent<PixelLine>());

            line.transform.parent = mapSprite.transform;
            line.transform.localPosition = Vector3.zero;
            // The first line drawn is orange and full, and the rest are not full, which marks
            // destination 0 as the default choice.
            if (!bFirstLine)
            {
                line.GetComponent<PixelLine>().bFull = false;
            }
            else
            {
                line.GetComponent<PixelLine>().pixelColor = PixelLine.ePixelColor.Orange;
                bFirstLine = false;
            }
            StartCoroutine(line.GetComponent<PixelLine>().Init(Stats.CurrentDestination.bigMapIcon, GPS.Instance.GetLandmark(dest.landmarkID).bigMapIcon));
            pos.Add(GPS.Instance.GetLandmark(dest.landmarkID).bigMapIcon.transform.localPosition);
            center += GPS.Instance.GetLandmark(dest.landmarkID).bigMapIcon.transform.localPosition;
            GPS.Instance.GetLandmark(dest.landmarkID).bigMapIcon.SetActive(true);
            Debug.Log("Making new upgrades");
            // One upgrade and one tech are rolled per destination, in the same order; if a saved
            // roll exists, Load below replaces them.
            carUpgrade.Add(Stats.GetRandomCarUpgrade());
            combatTech.Add(CombatTraining.Instance.GetRandom());


        }
        // Averages the current icon with all destination icons. Example: current (0,0) and
        // destinations (30,0) and (0,30) give a center of (10,10), so the map moves to (-30, 50)
        // while keeping its z.
        center /= pos.Count;
        mapSprite.transform.position = Vector3.up * 80f +
            new Vector3(-center.x * 3f, -center.y * 3f, mapSprite.transform.position.z);
        // Shows the history trail: every visited icon is shown and disabled, and from the second
        // one on, a line links it to the one before. These lines are not added to the lines list,
        // so FixedUpdate does not wait on them.
        for (int i = 0; i < Stats.VisitedLandmarks.Count; i++)
        {
            GameObject loc = GPS.Instance.GetLandmark(Stats.VisitedLandmarks[i]).bigMapIcon;
            loc.SetActive(true);
            loc.GetComponent<UIButton>().controlIsEnabled = false;
            if (i == 0)
            {
                continue;
            }
            GameObject line = GameObject.Instantiate(PixelLinePrefab) as GameObject;
            line.transform.parent = mapSprite.transform;
            line.transform.localPosition = Vector3.zero;
            StartCoroutine(line.GetComponent<PixelLine>().Init(GPS.Instance.GetLandmark(Stats.VisitedLandmarks[i - 1]).bigMapIcon, loc));
            line.GetComponent<PixelLine>().bImmediate = true;
        }
        // Closes the trail by linking the last visited landmark to the current one.
        if (Stats.VisitedLandmarks.Count > 0)
        {
            GameObject lastLine = GameObject.Instantiate(PixelLinePrefab) as GameObject;
            lastLine.transform.parent = mapSprite.transform;
            lastLine.transform.localPosition = Vector3.zero;
            StartCoroutine(lastLine.GetComponent<PixelLine>().Init(GPS.Instance.GetLandmark(Stats.VisitedLandmarks[Stats.VisitedLandmarks.Count - 1]).bigMapIcon, Stats.CurrentDestination.bigMapIcon));
            lastLine.GetComponent<PixelLine>().bImmediate = true;
        }
        Debug.Log(WelmeRa.SaveSystem.GetString("TravelUpgrades" + Stats.CurrentSaveSlot) + " " + string.IsNullOrEmpty(WelmeRa.SaveSystem.GetString("TravelUpgrades" + Stats.CurrentSaveSlot))); ;
        // An empty stored string means nothing has been rolled for this stop yet. Embark writes
        // it empty after leaving.
        if (string.IsNullOrEmpty(WelmeRa.SaveSystem.GetString("TravelUpgrades" + Stats.CurrentSaveSlot)))
        {
            // Stores the rolls just made, so that reopening the panel at this stop offers the same
            // rewards.
            Save();
        }
        else
        {
            // Replaces the lists just rolled with the stored ones.
            Load();
        }
    }

    public void FixedUpdate()
    {
        // Checked every physics step until no line in the list reports bDrawing; at that point the
        // second ring is drawn once and polling stops, because bFinishedLines stays true.
        if (!bFinishedLines)
        {
            bFinishedLines = true;
            foreach (PixelLine line in lines)
            {
                if (line.bDrawing)
                {
                    bFinishedLines = false;
                }
            }
            if (bFinishedLines)
            {
                DrawNextRoute();
            }
        }
    }
    //Now we'll go into each potential location, and draw the lines to anywhere they can travel.
    public void DrawNextRoute()
    {
        // Each line added here goes after the first-ring entries in lines, so indexes 0 to n-1
        // still match the destinations.
        foreach (LandmarkDestination l in Stats.CurrentDestination.destinations)
        {
            foreach (LandmarkDestination next in GPS.Instance.GetLandmark(l.landmarkID).destinations)
            {
                GameObject line = GameObject.Instantiate(PixelLinePrefab) as GameObject;
                lines.Add(line.GetComponent<PixelLine>());

                line.transform.parent = mapSprite.transform;
                line.transform.localPosition = Vector3.zero;
                StartCoroutine(line.GetComponent<PixelLine>().Init(GPS.Instance.GetLandmark(l.landmarkID).bigMapIcon, GPS.Instance.GetLandmark(next.landmarkID).bigMapIcon));
                line.GetComponent<PixelLine>().bFull = false;
                line.GetComponent<PixelLine>().pixelColor = PixelLine.ePixelColor.Grey;
            }
        }
    }
    public void SetScreen(int index)
    {
        // Unlike UpdateScreen, this takes a position in the destinations array, not a landmark ID.
        destIndex = index;
        destination = GPS.Instance.GetLandmark(Stats.CurrentDestination.destinations[destIndex].landmarkID);
        UpdateText();
    }
    //Set the current destination, remove any bolding then add it for the current one
    public void UpdateScreen(int index)
    {
        // The index is a landmark ID. Example: with destination IDs [3, 7], Location7 sets
        // destIndex to 1, makes lines[1] full and makes lines[0] dotted. If no ID matches, every
        // line goes dotted and destIndex keeps its old value.
        for (int i = 0; i < Stats.CurrentDestination.destinations.Length; i++)
        {
            if (index == (int)Stats.CurrentDestination.destinations[i].landmarkID)
            {
                destIndex = i;
                lines[i].Full();
            }
            else
            {
                lines[i].Dotted();
            }
        }
        destination = GPS.Instance.GetLandmark(Stats.CurrentDestination.destinations[destIndex].landmarkID);
        UpdateText();
    }
    //Get the miles and supplies.
    public void UpdateText()
    {
        nameTxt.Text = destination.Name;
        // For the stop with this exact name, only the mileage is shown, with no supplies or
        // reward.
        if (destination.Name == "Safe Haven")
        {
            infoTxt.Text = Stats.CurrentDestination.DestinationMiles(destination.landmarkID) + " miles\n";
        }
        else
        {

            // A city offers the car upgrade at destIndex; any other stop offers the combat tech.
            infoTxt.Text = Stats.CurrentDestination.DestinationMiles(destination.landmarkID) + " miles\n" +
                (GPS.Instance.GetLandmark(Stats.CurrentDestination.destinations[destIndex].landmarkID).bCity ? "Decent supplies and\n" + carUpgrade[destIndex].name : "Light supplies and\n" + combatTech[destIndex].name);
            // A radiated destination takes priority over the exit notice for a radiated current
            // stop; only one of the two lines is ever added.
            if (GPS.Instance.GetLandmark(Stats.CurrentDestination.destinations[destIndex].landmarkID).bRadiated)
            {
                infoTxt.Text += new Color(0.21176471f, 0.8039216f, 0.09803922f) + "\nRadiation Warning";
            }
            else if (Stats.CurrentDestination.bRadiated)
            {
                infoTxt.Text += new Color(0.21176471f, 0.8039216f, 0.09803922f) + "\nExiting Radiated Area";
            }
        }
    }
    //Get a random distance for city/town, populate UI.
    public void GenerateEndlessCities()
    {
        combatTech = new List<CombatTech>();
        carUpgrade = new List<CarUp>();
        bEndCity = new bool[2];
        endDistance = new int[2];
        bEndRadiated = new bool[2];
        endlessNames = new string[2];
        // The EndlessCity flag flips the odds: with it set, each route is a city about 20% of the
        // time; without it, about 80%.
        if (Stats.EndlessCity)
        {
            bEndCity[0] = Random.value > 0.8f;
            bEndCity[1] = Random.value > 0.8f;
        }
        else
        {
            bEndCity[0] = Random.value > 0.2f;
            bEndCity[1] = Random.value > 0.2f;
        }
        // Each route has about a 25% chance of radiation, rolled on its own.
        bEndRadiated[0] = Random.value > 0.75f;
        bEndRadiated[1] = Random.value > 0.75f;

        // Example: at Difficulty 2 the range is 200 to 600, or 150 to 500 with Closer Landmarks.
        // The integer Random.Range excludes the upper bound, and a radiated route then loses 50
        // miles, so that case gives 100 to 449.
        int maxdistance = 400 + Stats.Difficulty * 100;
        int mindistance = 100 + Stats.Difficulty * 50;
        if (EndlessModifiers.Instance.CheckModifierOn("Closer Landmarks")) 
        {
            maxdistance -= 100;
            mindistance -= 50;
        }
        endDistance[0] = Random.Range(mindistance, maxdistance) - (bEndRadiated[0] ? 50 : 0);
        endDistance[1] = Random.Range(mindistance, maxdistance) - (bEndRadiated[1] ? 50 : 0);
        // Exactly two reward pairs are rolled, one for each route, before any stored values are
        // loaded.
        carUpgrade.Add(Stats.GetRandomCarUpgrade());
        combatTech.Add(CombatTraining.Instance.GetRandom());

        carUpgrade.Add(Stats.GetRandomCarUpgrade());
        combatTech.Add(CombatTraining.Instance.GetRandom());

        // If this slot has stored endless data, Load overwrites the cities, distances, radiation
        // flags and rewards just rolled.
        if (string.IsNullOrEmpty(WelmeRa.SaveSystem.GetString("TravelEndless" + Stats.CurrentSaveSlot)))
        {
            Save();
        }
        else
        {
            Load();
        }
        Debug.Log("distance: " + endDistance[0]);
        Debug.Log("bEndCity: " + bEndCity[0]);
        Debug.Log("carUpgrade: " + carUpgrade[0]);
        Debug.Log("combatTech: " + combatTech[0]);
        Debug.Log("bEndRadiated: " + bEndRadiated[0]);

        // EmbarkEndless reads the chosen route's name back from these labels, so the label text is
        // the name used for the new landmark.
        endlessNames[0] = NameGenerator.GenerateNewName(bEndCity[0]);
        endlessNameTxt1.Text = endlessNames[0];
        endlessInfoTxt1.Text = endDistance[0] + " miles\n" + (bEndCity[0] ? "City\nDecent supplies and\n" + carUpgrade[0].name : "Small Town\nLight supplies and\n" + combatTech[0].name);
        if (bEndRadiated[0])
        {
            endlessInfoTxt1.Text += new Color(0.21176471f, 0.8039216f, 0.09803922f) + "\nRadiation Warning";
        }

        endlessNames[1] = NameGenerator.GenerateNewName(bEndCity[1]);
        endlessNameTxt2.Text = endlessNames[1];
        endlessInfoTxt2.Text = endDistance[1] + " miles\n" + (bEndCity[1] ? "City\nDecent supplies and\n" + carUpgrade[1].name : "Small Town\nLight supplies and\n" + combatTech[1].name);
        if (bEndRadiated[1])
        {
            endlessInfoTxt2.Text += new Color(0.21176471f, 0.8039216f, 0.09803922f) + "\nRadiation Warning";
        }

    }
    //Launch the next landmark.
    public void Embark()
    {
        // The old current stop is added to the history before CurrentDestination is replaced,
        // which keeps the trail in CenterView in order.
        Stats.CurrentStretchMiles = 0;
        Stats.VisitedLandmarks.Add((int)Stats.CurrentDestination.landmarkID);

        Stats.CurrentDestination = destination;
        Debug.Log("Destination" + destination);

        // The market needs the rewards at destIndex, so this must run before destIndex is reset
        // below.
        Market.GenerateMarket(carUpgrade[destIndex], combatTech[destIndex]);
        Market.GenerateJobs();
        Market.Save(false);
        destIndex = 0;
        _menuPanelManager.BringIn(_partyPanel);
        _mainPanelManager.BringIn(_roadPanel);

        // At the stop with this exact name, a combat starts when a lost party member is recorded;
        // it takes priority over fording and chase.
        if (Stats.CurrentDestination.Name == "Safe Haven" && !string.IsNullOrEmpty(Stats.LostPartyMember) && Stats.bOwnsFinalCut)
        {
            Stats.LaunchCombat(Stats.CombatTemplate.BanditKingTemplate(60f, 0, 6, 12, 0f, 1f, 0f, 60f, 1f, Stats.LocationType.LOC_NoOverride, "BanditKingTemplate"));
            Stats.LocationState = eLocationState.Left;
        }
        else if (GPS.Instance.GetLandmark(Stats.LastLandmark).bFording)
        {
            GameManager.Transition("Fording");
            Stats.LocationState = eLocationState.Leaving;
        }
        else
        {
            if (GPS.Instance.GetLandmark(Stats.LastLandmark).bChased)
            {
                Stats.LaunchCombat(Stats.CombatTemplate.ChaseTemplate(0f, 0, 0, 20, 0f, 0f, 5f, 25f, 1f, Stats.LocationType.LOC_NoOverride, "ChaseTemplate"));
                Stats.LocationState = eLocationState.Left;
            }
            else
            {
                Stats.LocationState = eLocationState.Left;
            }
        }
        // Writing an empty string clears the stored rolls, so the next opening takes the Save
        // branch in CenterView and rolls new ones.
        string save = string.Empty;
        Stats.SerializeString("TravelUpgrades" + Stats.CurrentSaveSlot, ref save, true);
        Stats.Save(true, true);
        // The music and both backdrops are refreshed after CurrentDestination has changed, so they
        // reflect the new stop.
        GPS.Instance.CheckMusicToPlay();
        backdrop.CheckSetting();
        road.CheckSetting();
    }
    //1 and 2 - just call embark endless
    public void EndlessRoute1()
    {
        EmbarkEndless(0);
    }
	public void EndlessRoute2()
	{
		EmbarkEndless(1);
	}
    public void EmbarkEndless(int index)
    {
        // The name comes from the label text, so it is whatever GenerateEndlessCities last
        // displayed.
        GPS.Instance.GenerateEndlessLandmark(index == 0 ? endlessNameTxt1.Text : endlessNameTxt2.Text, bEndCity[index], endDistance[index], bEndRadiated[index], false);

        // Uses the list's current count as the new entry, so endless history entries count up by
        // one per departure.
        Stats.VisitedLandmarks.Add(Stats.VisitedLandmarks.Count);
        Stats.CurrentStretchMiles = 0;

        Market.GenerateMarket(carUpgrade[index], combatTech[index]);
        Market.GenerateJobs();
        Market.Save(false);
        _menuPanelManager.BringIn(_partyPanel);
        _mainPanelManager.BringIn(_roadPanel);
        // The first endless departure always goes straight to the road. After that,
        // Random.Range(0, 6) gives 0 to 5: fording is 1 in 6 (skipped under No Fording), a chase
        // is 1 in 6, and a plain departure is 4 in 6.
        if (Stats.VisitedLandmarks.Count > 1)
        {
            int rand = Random.Range(0, 6);
            switch (rand)
            {
                case 0:
                    {
                        if (EndlessModifiers.Instance.FindModifier("No Fording").bOn)
                        {
                            Stats.LocationState = eLocationState.Left;
                        }
                        else
						{
							GameManager.Transition("Fording");
							Stats.LocationState = eLocationState.Leaving;
						}
						break;
                    }
                case 1:
                    Stats.LaunchCombat(Stats.CombatTemplate.ChaseTemplate(0f, 0, 0, 20, 0f, 0f, 5f, 25f, 1f, Stats.LocationType.LOC_NoOverride, "ChaseTemplate"));
                    Stats.LocationState = eLocationState.Left;
                    break;
                default:
                    Stats.LocationState = eLocationState.Left;
                    break;
            }
        }
        else
        {
            Stats.LocationState = eLocationState.Left;
        }
        // Both stored keys are cleared, so the next opening rolls new towns and rewards.
        string save = string.Empty;
        Stats.SerializeString("TravelUpgrades" + Stats.CurrentSaveSlot, ref save, true);
        Stats.SerializeString("TravelEndless" + Stats.CurrentSaveSlot, ref save, true);
        Stats.Save(true, true);
        backdrop.CheckSetting();
        road.CheckSetting();
    }

    public void PickBasicRoute()
    {

        // In endless mode the first of the two rolled routes is always taken.
        if (Stats.Endless)
        {
            GenerateEndlessCities();
            EmbarkEndless(0);
            return;
        }
        combatTech = new List<CombatTech>();
        carUpgrade = new List<CarUp>();
        // Rewards are rolled for every destination so that Embark can index them by destIndex.
        for (int i = 0; i < Stats.CurrentDestination.destinations.Length; i++)
        {
            carUpgrade.Add(Stats.GetRandomCarUpgrade());
            combatTech.Add(CombatTraining.Instance.GetRandom());
            // The last destination with an ID of 20 or less wins. Example: IDs [5, 25, 12] give
            // destIndex 2. If none qualifies, destIndex and destination keep their earlier values.
            if ((int)Stats.CurrentDestination.destinations[i].landmarkID <= 20)
            {
                destIndex = i;
                destination = GPS.Instance.GetLandmark(Stats.CurrentDestination.destinations[i].landmarkID);

            }
        }
        Embark();
    }

    public void Save()
    {
        bool encrypt = true;
        string save = string.Empty;
        // Writes pairs as "car,tech," with a trailing comma after every field, which Load relies
        // on to split the fields.
        for (int i = 0; i < carUpgrade.Count; i++)
        {
            save += carUpgrade[i].name + "," + combatTech[i].name + ",";
        }
        Stats.SerializeString("TravelUpgrades" + Stats.CurrentSaveSlot, ref save, encrypt);

        if (Stats.Endless)
        {

            // Stores eight fields separated by '~'; booleans are written as bool.ToString text,
            // which bool.Parse in Load reads back.
            save = bEndCity[0] + "~" + endDistance[0] + "~" + bEndRadiated[0] + "~" + bEndCity[1] + "~" + endDistance[1] + "~" + bEndRadiated[1] + "~" + endlessNames[0] + "~" + endlessNames[1];
            Stats.SerializeString("TravelEndless" + Stats.CurrentSaveSlot, ref save, encrypt);
        }

        WelmeRa.SaveSystem.Flush(true);
    }

    public void Load(bool flush = true)
    {
        bool encrypt = false;
        Debug.Log("LOADING");
        carUpgrade = new List<CarUp>();
        combatTech = new List<CombatTech>();
        string load = string.Empty;
        Stats.SerializeString("TravelUpgrades" + Stats.CurrentSaveSlot, ref load, encrypt);
        int count = 0;
        // Each pass takes the text before the next comma and drops it: even fields are car
        // upgrades and odd fields are combat techs, and the cases cover up to three pairs.
        while (load.Contains(","))
        {
            int tilde = load.IndexOf(",");
            switch (count)
            {
                case 0:
                    carUpgrade.Add(Stats.GetCarUpgrade(load.Substring(0, tilde)));
                    break;
                case 1:
                    combatTech.Add(CombatTraining.Instance.FindCombatTech(load.Substring(0, tilde)));
                    break;
                case 2:
                    carUpgrade.Add(Stats.GetCarUpgrade(load.Substring(0, tilde)));
                    break;
                case 3:
                    combatTech.Add(CombatTraining.Instance.FindCombatTech(load.Substring(0, tilde)));
                    break;
                case 4:
                    carUpgrade.Add(Stats.GetCarUpgrade(load.Substring(0, tilde)));
                    break;
                case 5:
                    combatTech.Add(CombatTraining.Instance.FindCombatTech(load.Substring(0, tilde)));
                    break;
                default:
                    Debug.LogError("I never expected more than 3 destinations! FIX ME!");
                    break;
            }
            load = load.Substring(tilde + 1, load.Length - (tilde + 1));
            count++;
        }

        if (Stats.Endless)
        {
            bEndCity = new bool[2];
            endDistance = new int[2];
            bEndRadiated = new bool[2];
            endlessNames = new string[2];
            string save = string.Empty;
            Stats.SerializeString("TravelEndless" + Stats.CurrentSaveSlot, ref save, encrypt);
            count = 0;
            int tilde = 0;
            // Fields are read in the order Save wrote them, one for each '~' still left in the
            // string.
            while (save.Contains("~"))
            {
                tilde = save.IndexOf("~");
                switch (count)
                {
                    case 0:
                        bEndCity[0] = bool.Parse(save.Substring(0, tilde));
                        break;
                    case 1:
                        endDistance[0] = int.Parse(save.Substring(0, tilde));
                        break;
                    case 2:
                        bEndRadiated[0] = bool.Parse(save.Substring(0, tilde));
                        break;
                    case 3:
                        bEndCity[1] = bool.Parse(save.Substring(0, tilde));
                        break;
                    case 4:
                        endDistance[1] = int.Parse(save.Substring(0, tilde));
                        break;
                    case 5:
                        bEndRadiated[1] = bool.Parse(save.Substring(0, tilde));
                        break;
                    case 6:
                        endlessNames[0] = save.Substring(0, tilde);
                        break;
                    case 7:
                        endlessNames[1] = save.Substring(0, tilde);
                        break;
                    default:
                        Debug.LogError("Wut");
                        break;
                }
                save = save.Substring(tilde + 1, save.Length - (tilde + 1));
                count++;
            }
        }
        // Callers can pass false to skip the flush when they flush later themselves.
        if (flush) 
        {
            WelmeRa.SaveSystem.Flush(true);
        }
    }

    public void Tweet()
    {
        string txt = string.Empty;
        // Random.Range with integers excludes the upper bound, so one of the five openers below is
        // picked.
        int rand = Random.Range(0, 5);
        switch (rand)
        {
            case 0:
                txt = "Decisions, decisions. ";
                break;
            case 1:
                txt = "Tough call. ";
                break;
            case 2:
                txt = "Hmmm. ";
                break;
            case 3:
                txt = "We must choose our fate. ";
                break;
            case 4:
                txt = "What lies ahead? ";
                break;
        }
        txt += "Should we go to " + endlessNameTxt1.Text + " or " + endlessNameTxt2.Text + "? #OrganTrail #EndlessMode";
        // The message is escaped so that its spaces, '?' and '#' reach the share URL intact.
        Application.OpenURL(CoreStuff.TwitterBaseURL + System.Uri.EscapeDataString(txt));
    }
    //Go to the map screen and remember that we were here.
    public void ViewMap()
    {
        _menuPanelManager.BringIn(_mapPanel);
        _menuPanelManager.lastPanel = gameObject;
    }
    /// <summary>
    /// Button handlers for this and the following LocationN methods pass a landmark ID, not a list
    /// position; only IDs in the current destinations have any effect.
    /// </summary>
    public void Location0()
    {
        UpdateScreen(0);
    }

    public void Location1()
    {
        UpdateScreen(1);
    }

    public void Location2()
    {
        UpdateScreen(2);
    }

    public void Location3()
    {
        UpdateScreen(3);
    }

    public void Location4()
    {
        UpdateScreen(4);
    }

    public void Location5()
    {
        UpdateScreen(5);
    }

    public void Location6()
    {
        UpdateScreen(6);
    }

    public void Location7()
    {
        UpdateScreen(7);
    }

    public void Location8()
    {
        UpdateScreen(8);
    }

    public void Location9()
    {
        UpdateScreen(9);
    }

    public void Location10()
    {
        UpdateScreen(10);
    }

    public void Location11()
    {
        UpdateScreen(11);
    }

    public void Location12()
    {
        UpdateScreen(12);
    }

    public void Location13()
    {
        UpdateScreen(13);
    }

    public void Location14()
    {
        UpdateScreen(14);
    }

    public void Location15()
    {
        UpdateScreen(15);
    }

    public void Location16()
    {
        UpdateScreen(16);
    }

    public void Location17()
    {
        UpdateScreen(17);
    }

    public void Location18()
    {
        UpdateScreen(18);
    }

    public void Location19()
    {
        UpdateScreen(19);
    }

    public void Location20()
    {
        UpdateScreen(20);
    }
    public void Location21()
    {
        UpdateScreen(21);
    }

    public void Location22()
    {
        UpdateScreen(22);
    }

    public void Location23()
    {
        UpdateScreen(23);
    }

    public void Location24()
    {
        UpdateScreen(24);
    }

    public void Location25()
    {
        UpdateScreen(25);
    }

    public void Location26()
    {
        UpdateScreen(26);
    }

    public void Location27()
    {
        UpdateScreen(27);
    }

    public void Location28()
    {
        UpdateScreen(28);
    }

    public void Location29()
    {
        UpdateScreen(29);
    }

    public void Location30()
    {
        UpdateScreen(30);
    }

    public void Location31()
    {
        UpdateScreen(31);
    }

    public void Location32()
    {
        UpdateScreen(32);
    }

    public void Location33()
    {
        UpdateScreen(33);
    }

    public void Location34()
    {
        UpdateScreen(34);
    }

    public void Location35()
    {
        UpdateScreen(35);
    }

    public void Location36()
    {
        UpdateScreen(36);
    }
    public void Location37()
    {
        UpdateScreen(37);
    }

    public void Location38()
    {
        UpdateScreen(38);
    }

    public void Location39()
    {
        UpdateScreen(39);
    }

    public void Location40()
    {
        UpdateScreen(40);
    }

    public void Location41()
    {
        UpdateScreen(41);
    }

}
