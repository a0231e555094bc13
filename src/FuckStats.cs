/*
 * Holds the party's state for the driving minigame: five members' health, sickness timers and
 * labels, a draining food supply, timed event messages, and which world zones are active.
 * Location, ruin, water and load-zone triggers call its public methods, which change health, food
 * or sickness and start a blinking message. Update runs the timers, drains food or health, clears
 * expired messages and detects deaths. A member label reading "DEAD" is the death flag every
 * method checks. When all five are dead, Explode ends the run.
 */
using UnityEngine;

public class FuckStats : MonoBehaviour
{
    static FuckStats instance;
    public static FuckStats Instance { get { return instance; } }

    public PackedSprite[] dudeIcons;

    public PackedSprite[] dudeHealthBars;
    public SpriteText[] dudeText;

    public string[] dudeNames;
    public int[] dudeHealth;
    /// <summary>
    /// Seconds of sickness left per member; while above zero, the member keeps losing health in
    /// Update.
    /// </summary>
    private float[] dudeSick;

    public SpriteText eventText;
    public float eventDisplayTime;
    public float blinkTime;
    /// <summary>
    /// Shared period for every blink in this class (event text, food warning and sickness flashes)
    /// and for each health drain tick while starving or sick.
    /// </summary>
    public float blinkLength = 0.25f;
    public float sickBlinkTime;

    public float foodBlinkTime;

    public GameObject safeHavenMessage;
    public GameObject titleText;
    public GameObject winText;
    public GameObject retryButton;
    public GameObject quitButton;

    /// <summary>
    /// Deaths so far; Explode fires when this reaches 5 and sets it to 6, so it fires only once.
    /// </summary>
    public int deadCounter;

    public GameObject explode;

    public SpriteText foodText;
    public float food;
    public float drainFoodRate;

    public AudioClip messageSound;
    public AudioClip badSound;
    public AudioSource audioSource;

    public FuckLocation[] fuckLocations;

    /// <summary>
    /// Twenty groups of scenery, filled from environment1 to environment20 in Awake and indexed by
    /// zone number in LoadZone.
    /// </summary>
    GameObject[][] environments;

    public Camera QuestCamera;
    float initialOrthographicSize;

    public GameObject[] environment1;
    public GameObject[] environment2;
    public GameObject[] environment3;
    public GameObject[] environment4;
    public GameObject[] environment5;
    public GameObject[] environment6;
    public GameObject[] environment7;
    public GameObject[] environment8;
    public GameObject[] environment9;
    public GameObject[] environment10;
    public GameObject[] environment11;
    public GameObject[] environment12;
    public GameObject[] environment13;
    public GameObject[] environment14;
    public GameObject[] environment15;
    public GameObject[] environment16;
    public GameObject[] environment17;
    public GameObject[] environment18;
    public GameObject[] environment19;
    public GameObject[] environment20;

    void Awake()
    {
        instance = this;
		
        // Registers the camera with the UI manager; OnDestroy removes it using the same 1 passed
        // as the last argument here.
        UIManager.instance.AddCamera(QuestCamera, LayerMask.NameToLayer("Everything"), float.PositiveInfinity, 1 );
        // The original size is kept so Update can rescale it for the display ratio each frame
        // without compounding.
        initialOrthographicSize = QuestCamera.orthographicSize;
        
        // Sickness timers cover five members, matching the fixed loops in Update, so the other
        // member arrays need at least five entries.
        dudeSick = new float[5];

        foreach (SpriteText text in dudeText)
        {
            text.Text = string.Empty;
        }

        retryButton.SetActive(false);

        environments = new GameObject[20][];
        environments[0] = environment1;
        environments[1] = environment2;
        environments[2] = environment3;
        environments[3] = environment4;
        environments[4] = environment5;
        environments[5] = environment6;
        environments[6] = environment7;
        environments[7] = environment8;
        environments[8] = environment9;
        environments[9] = environment10;
        environments[10] = environment11;
        environments[11] = environment12;
        environments[12] = environment13;
        environments[13] = environment14;
        environments[14] = environment15;
        environments[15] = environment16;
        environments[16] = environment17;
        environments[17] = environment18;
        environments[18] = environment19;
        environments[19] = environment20;

        // Every zone starts hidden; LoadZone(0) then shows only the zones around the start.
        for (int i = 0; i < 20; i++)
        {
            foreach (GameObject obj in environments[i])
            {
                obj.SetActive(false);
            }
        }


        LoadZone(0);
    }

	void Start()
	{
		Vector3 pos = foodText.gameObject.transform.localPosition;
		// Moves the food label to local x = 100.
		pos.x = 100;
		foodText.gameObject.transform.localPosition = pos;
	}

    void Update()
    {
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.U))
            SafeHaven();

        QuestCamera.orthographicSize = initialOrthographicSize * 1f / Platform.SystemDisplayRatio();;

        // Food drains at drainFoodRate per second and is shown rounded up, so 12.2 left reads
        // "Food: 13 oz.".
        if (food > 0)
        {
            food -= Time.deltaTime * drainFoodRate;

            foodText.Text = "Food: " + Mathf.Ceil(food) + " oz.";

            if (foodText.gameObject.active == false)
                foodText.gameObject.SetActive(true);
        }

        else
        {
            // Out of food: every blinkLength seconds the label flashes and each member with health
            // above zero loses 1, which is 4 health per second at 0.25.
            if (foodBlinkTime > 0)
                foodBlinkTime -= Time.deltaTime;

            if (foodBlinkTime <= 0)
            {
                foodBlinkTime = blinkLength;

                foodText.gameObject.SetActive(foodText.gameObject.active ? false : true);

                for (int j = 0; j < 5; j++)
                {
                    if (dudeHealth[j] > 0)
                    {
                        dudeHealth[j]--;
                        dudeHealthBars[j].TruncateRight(dudeHealth[j] / 100f);
                    }
                }

            }
        }

        if (eventDisplayTime > 0)
            eventDisplayTime -= Time.deltaTime;

        // After a message expires, labels are cleared except for sick members, who keep their
        // illness name, and the dead.
        if (eventDisplayTime <= 0)
        {
            eventText.Text = string.Empty;

            for (int i = 0; i < 5; i++)
            {
                if (dudeSick[i] <= 0 && dudeText[i].Text != "DEAD")
                    dudeText[i].Text = string.Empty;
            }
        }
        else
        {

            // While a message shows, the event text and all labels not reading "DEAD" blink
            // together on one timer.
            if (blinkTime > 0)
                blinkTime -= Time.deltaTime;

            if (blinkTime <= 0)
            {
                blinkTime = blinkLength;

                bool active = eventText.gameObject.activeInHierarchy ? false : true;
                eventText.gameObject.SetActive(active);

                for (int i = 0; i < 5; i++)
                {
                    if (dudeText[i].Text != "DEAD")
                    {
                        dudeText[i].gameObject.SetActive(active);
                    }
                }
            }
        }

        // sickBlinkTime is one timer shared by all sick members and is counted down once per sick
        // member each frame.
        for (int i = 0; i < 5; i++)
        {
            if (dudeSick[i] > 0)
            {
                dudeSick[i] -= Time.deltaTime;

                if (sickBlinkTime > 0)
                    sickBlinkTime -= Time.deltaTime;

                if (sickBlinkTime <= 0)
                {
                    sickBlinkTime = blinkLength;
                    dudeText[i].gameObject.SetActive(dudeText[i].gameObject.active ? false : true);
                    // A sick member loses 1 health per blink, so with one member sick at 0.25,
                    // dysentery's 10 seconds cost about 40 health and typhoid's 5 about 20.
                    dudeHealth[i]--;
                    dudeHealthBars[i].TruncateRight(dudeHealth[i] / 100f);
                }

                // When sickness runs out, the label is shown and emptied, and the bar and icon
                // return to the healthy animation.
                if (dudeSick[i] <= 0)
                {
                    dudeText[i].gameObject.SetActive(true);
                    dudeText[i].Text = string.Empty;
					
					dudeHealthBars[i].PlayAnim("Healthy");
					dudeIcons[i].PlayAnim("Healthy");
                }
            }

			// Death is recorded once, since the "DEAD" label blocks re-entry; zeroing sickness
			// keeps the sickness branch from touching the label again.
			if (dudeHealth[i] <= 0 && dudeText[i].Text != "DEAD")
            {
                dudeSick[i] = 0;
                dudeText[i].gameObject.SetActive(true);
                dudeText[i].Text = "DEAD";

                eventText.Text = dudeNames[i] + " is dead.";
                eventDisplayTime = 3f;

                dudeHealthBars[i].TruncateRight(0);
                audioSource.PlayOneShot(badSound);
				
				dudeIcons[i].PlayAnim("Dead");

                deadCounter++;
            }

            // Checked inside the loop, so the run ends in the same frame the fifth member dies.
            if (deadCounter == 5)
                Explode();
        }
    }

    public void LoadZone(int zoneNum)
    {
        string debugInfo = "Zone: " + zoneNum + ": ";

        // Visits zones zoneNum-3 to zoneNum+2 within 0–19, showing zoneNum-2 to zoneNum+1 and
        // hiding the two edges. For example, zone 5 hides 2 and 7 and shows 3 to 6; zone 19 hides
        // 16 and shows 17 to 19. Zones farther away keep their current state.
        for (int i = Mathf.Max(0, zoneNum - 3); i < Mathf.Min(20, zoneNum + 3); i++)
        {
            debugInfo = debugInfo + i + " ";

            if (i < zoneNum - 2 || i > zoneNum + 1) 
            {
                debugInfo = debugInfo + "off. ";

                foreach (GameObject obj in environments[i])
                {
                    obj.SetActive(false);
                }
            }
            else 
            {
                debugInfo = debugInfo + "on. ";

                foreach (GameObject obj in environments[i])
                {
                    obj.SetActive(true);
                }
            }
        }

        Debug.Log(debugInfo);
    }

    public void Explode()
    {
        deadCounter = 6;

        // The explosion is placed at the car's position before the car is deactivated below.
        Instantiate(explode, CarControls.Instance.transform.position, Quaternion.identity);

        eventText.Text = "GAME OVER";
        // A 10-second blinking "GAME OVER"; after that, Update clears it like any other message.
        eventDisplayTime = 10;
        blinkTime = blinkLength;

        CarControls.Instance.gameObject.SetActive(false);

        retryButton.SetActive(true);
        quitButton.SetActive(true);
    }

    public void FlipEvent()
    {
        // Picks a member from 0 to 4; if that member is dead, it draws again by recursion until it
        // lands on one who is not.
        int randomIndex = Random.Range(0, 5);

        if (dudeText[randomIndex].Text == "DEAD")
        {
            FlipEvent();
            return;
        }

        dudeText[randomIndex].Text = "BROKEN ARM";

        eventText.Text = dudeNames[randomIndex] + " has a broken arm.";
        eventDisplayTime = 4f;
        blinkTime = blinkLength;

        // A broken arm costs 20 health at once, so 70 becomes 50 and the bar shows 0.5; Update
        // records a death if health reaches zero.
        dudeHealth[randomIndex] -= 20;
        dudeHealthBars[randomIndex].TruncateRight(dudeHealth[randomIndex] / 100f);
    }

    public void CityEvent()
    {
        // Integer Random.Range excludes the maximum, so this is 0 or 1, an even split between food
        // and rest.
        int eventType = Random.Range(0, 2);

        switch (eventType)
        {
            case 0:
                FoodEvent();
                break;
            case 1:
                RestEvent();
                break;
        }
    }

    public void LocationEvent()
    {
        int eventType = Random.Range(0, 2);

        switch (eventType)
        {
            case 0:
                FoodEvent();
                break;
            case 1:
                Typhoid();
                break;
        }        
    }

    public void FoodEvent()
    {
        // 10 to 20 times 10, so 100 to 200 oz. in steps of 10.
        int amount = Random.Range(10, 21) * 10;

        eventText.Text = "You traded for " + amount + "oz. of food.";

        eventDisplayTime = 4f;
        blinkTime = blinkLength;

        food += amount;
        audioSource.PlayOneShot(messageSound);
    }

    public void RestEvent()
    {
        eventText.Text = "You rest in town for 3 days.";

        eventDisplayTime = 4f;
        blinkTime = blinkLength;

        for (int i = 0; i < 5; i++)
        {
            if (dudeText[i].Text != "DEAD")
            {
                // Healing is capped at 100 and sickness is cancelled: 85 becomes 100, and 40
                // becomes 70.
                dudeHealth[i] = Mathf.Min(dudeHealth[i] + 30, 100);
                dudeSick[i] = 0;
                dudeHealthBars[i].TruncateRight(dudeHealth[i] / 100f);
            }
        }
        audioSource.PlayOneShot(messageSound);
    }

    public void Typhoid()
    {
        int randomIndex = Random.Range(0, 5);

        if (dudeText[randomIndex].Text == "DEAD")
        {
            Typhoid();
            return;
        }

        dudeText[randomIndex].Text = "TYPHOID";
        eventText.Text = "Angry survivors give " + dudeNames[randomIndex] + " typhoid.";

        eventDisplayTime = 4f;
        // Resets both blink timers so the message and sickness flashes start in step.
        blinkTime = sickBlinkTime = blinkLength;

        // Five seconds of sickness; dysentery uses ten.
        dudeSick[randomIndex] = 5;
        dudeHealthBars[randomIndex].TruncateRight(dudeHealth[randomIndex] / 100f);
		dudeHealthBars[randomIndex].PlayAnim("Sick");
		dudeIcons[randomIndex].PlayAnim("Sick");
        audioSource.PlayOneShot(badSound);
    }

    public void Dysentery()
    {
        int randomIndex = Random.Range(0, 5);

        if (dudeText[randomIndex].Text == "DEAD")
        {
            Dysentery();
            return;
        }

        dudeText[randomIndex].Text = "DYSENTERY";
        eventText.Text = dudeNames[randomIndex] + " has dysentery.";

        eventDisplayTime = 4f;
        blinkTime = sickBlinkTime = blinkLength;

        dudeSick[randomIndex] = 10;
        dudeHealthBars[randomIndex].TruncateRight(dudeHealth[randomIndex] / 100f);
		dudeHealthBars[randomIndex].PlayAnim("Sick");
		dudeIcons[randomIndex].PlayAnim("Sick");
        audioSource.PlayOneShot(badSound);
    }

    public void SafeHaven()
    {
        safeHavenMessage.SetActive(true);

        // 10 to 20 times 20, so 200 to 400 oz.
        int amount = Random.Range(10, 21) * 20;

        eventText.Text = "You stocked up on food.";

        eventDisplayTime = 4f;
        blinkTime = blinkLength;

        food += amount;
        titleText.SetActive(false);
        audioSource.PlayOneShot(messageSound);

        // Visited flags are cleared and the spawner switches to reverse, so every location fires
        // again on the way back and the destination now wins the game.
        foreach (FuckLocation loc in fuckLocations)
        {
            loc.bVisited = false;
        }

        FuckSpawner.Instance.bReverse = true;
    }

    public void Win()
    {
        winText.SetActive(true);
        audioSource.PlayOneShot(messageSound);

        // Winning unlocks a skin, then flushes the save system.
        Stats.UnlockSkin(eSkin.NotClements);
		WelmeRa.SaveSystem.Flush(true);
    }

    void OnDestroy()
    {
        UIManager.instance.RemoveCamera(1);
    }
}
