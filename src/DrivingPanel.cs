/*
 * Stages a car driving through a zombie horde, with the outcome settled before the drive is shown.
 * Awake places the scrolling shift object at startPos and calls Calculate. Calculate rolls against
 * a gate built from FordingState, takes resources, car health and possibly a party member on
 * failure, and picks which road zombies appear and how fast they walk. Update then scrolls shift,
 * bobbing the car, and once it stops it freezes the scene and spawns the popup that reports the
 * result.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrivingPanel : MonoBehaviour 
{
    public FordingState fordingState;
    public GameObject fordPopup;
    public GameObject shift;
    public RoadZombie[] roadZombies;
    public PackedSprite carSprite;
    public FordingCar fordingCar;
    public PackedSprite mercSprite;
    public AudioClip shootSound;
    
    public AudioClip failSound;
    public AudioClip winSound;
    
    /// <summary>
    /// Fraction of the startPos-to-endPos distance covered per second; Awake turns it into
    /// moveAmount.
    /// </summary>
    private float speed = 0.1f;
    private float beepTimer;

    public Vector3 startPos;
    public Vector3 endPos;
    private Vector3 moveAmount;

    public bool bMessage;
    private float successGate;
    private float dieRoll;
    private bool bUp;

    /// <summary>
    /// Parallel to amounts: entry i of each names a resource and the negative amount taken from it.
    /// ResourcesToLose appends to both, Calculate clamps and applies them, and Update lists them in
    /// the failure text.
    /// </summary>
    private List<eResource> resources;
    private List<int> amounts;
    /// <summary>
    /// Set only when a failed roll misses the gate by more than 0.6, then killed in Calculate and
    /// named in the failure text.
    /// </summary>
    private PartyMember deadMan;
    /// <summary>
    /// Chosen in Calculate and read by Update to decide whether the drive stops at x 0 or runs on
    /// to endPos.x.
    /// </summary>
    private bool bSucceed;

    private void Awake()
    {
        // Both lists must exist before Calculate below appends to them.
        resources = new List<eResource>();
        amounts = new List<int>();
        shift.transform.position = startPos;
        // The position is reset first so the Lerp measures from startPos. moveAmount is minus a
        // tenth of endPos - startPos, and Update subtracts it per second. With startPos.x -500 and
        // endPos.x 500, the shift moves 100 units a second and reaches endPos after 10 seconds.
        moveAmount = shift.transform.position - Vector3.Lerp(shift.transform.position, endPos, speed);
        Calculate();
    }

    private void Start()
    {
        // Mercenaries only appear on the Merc approach.
        mercSprite.gameObject.SetActive(fordingState.hordeApproach == eHordeApproach.Merc);
        mercSprite.DoAnim(0);
        carSprite.DoAnim((int)Stats.CarType);
    }

    private void Update()
    {
        // A failed crossing stops the scroll once shift reaches x 0, while a successful one keeps
        // going to endPos.x; the car bobs while it moves.
        if (shift.transform.position.x < 0 && !bSucceed)
        {
            shift.transform.position = shift.transform.position - moveAmount * Time.deltaTime;
            UpAndDownAndShoot();
        }
        else if (shift.transform.position.x < endPos.x && bSucceed)
        {
            shift.transform.position = shift.transform.position - moveAmount * Time.deltaTime;
            UpAndDownAndShoot();
        }
        else
        {
            // bMessage makes the stop sequence run once, and FordingCar also reads it to stop
            // shooting.
            if(!bMessage)
            {
                bMessage = true;
                carSprite.StopAnim();
                mercSprite.StopAnim();
                foreach (RoadZombie zombie in shift.GetComponentsInChildren<RoadZombie>())
                {
                    zombie.walkingSpeed = 0;
                    zombie.GetComponent<PackedSprite>().PauseAnim();
                }
                // With its collider disabled, the car no longer registers contact with the frozen
                // zombies.
                carSprite.GetComponent<SphereCollider>().enabled = false;
                GameObject newFordPopup = (GameObject)Instantiate(fordPopup);
                newFordPopup.transform.parent = this.transform;

                BTButton panelButton = newFordPopup.GetComponentInChildren<BTButton>();

                if (bSucceed)
                {
                    AudioManager.Instance.PlaySoundEffect(winSound);
                    if (fordingState.hordeApproach == eHordeApproach.Sneak)
                    {
                        panelButton.Text = "You successfully snuck through the horde.";
                        // The part-specific line replaces the generic one when the back part is
                        // the Ninja Muffler.
                        if (Stats.BackCarPart != null && Stats.BackCarPart.name == "Ninja Muffler")
                        {
                            panelButton.Text = "Your Ninja Muffler got you silently through the horde.";
                        }
                        CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_Fording);
                        SkullInfo.Instance.Increment(eSkull.Horde_Sneak, true);
                    }
                    else if (fordingState.hordeApproach == eHordeApproach.Fight)
                    {
                        panelButton.Text = "You successfully fought your way through the horde.";
                        if (Stats.TopCarPart != null && Stats.TopCarPart.name == "Chainsaw Windows")
                        {
                            panelButton.Text = "Your Chainsaw Windows kept the horde at bay as you fought your way through.";
                        }
                        // Fords is capped at 3, so once it reaches 3 every later successful fight
                        // also increments the achievement.
                        Stats.Fords = Mathf.Min(3, Stats.Fords + 1);
                        if (Stats.Fords == 3)
                        {
                            CoreStuff.Instance.IncrementAchievement(AchievementManager.EAchievementNames.ACH_Fording);
                        }
                        SkullInfo.Instance.Increment(eSkull.Horde_Shoot, true);
                    }
                    else if (fordingState.hordeApproach == eHordeApproach.Merc)
                    {
                        panelButton.Text = "The mercenaries successfully escorted you through the horde.";
                        SkullInfo.Instance.Increment(eSkull.Horde_Escort, true);
                    }
                }
                else
                {
                    AudioManager.Instance.PlaySoundEffect(failSound);
                    string s = "You were overrun by the horde. You lost the following:";
                    for (int i = 0; i < resources.Count; i++)
                    {
                        // Only entries still negative after Calculate's clamp are listed.
                        if (amounts[i] < 0)
                        {
							// Shows the amount Calculate took.
							s += "\n" + -amounts[i] + " " + Stats.GetResourceString(resources[i], amounts[i]);
                        }
                    }
                    if (deadMan != null)
                    {
                        s += "\nIn the resulting struggle, " + deadMan.playerName + " was dragged from the " + CarTypeInfo.Name + " and eaten alive.";
                    }
                    panelButton.Text = s;
                }
            }
        }
    }

    public void UpAndDownAndShoot()
    {
        // Half a second is subtracted rather than the timer being reset, so leftover time carries
        // over and the beat stays on a steady 0.5 s rhythm.
        beepTimer += Time.deltaTime;
        if(beepTimer >= 0.5f)
        {
            beepTimer -= 0.5f;
            if (bUp)
            {
                // bUp flips on each beat, so the car alternates 3 units down and 3 up and returns
                // to its height every second.
                carSprite.transform.Translate(Vector3.down * 3);
            }
            else
            {
                carSprite.transform.Translate(Vector3.up * 3);
            }
            bUp = !bUp;
            if(fordingState.hordeApproach == eHordeApproach.Merc)
            {
                AudioManager.Instance.PlaySoundEffect(shootSound);
            }
        }
    }

    public void Calculate()
    {
        // The gate starts at 0.9 and each horde factor subtracts a penalty; the run succeeds when
        // dieRoll is at or under the gate.
        successGate = 0.9f;
        dieRoll = Random.Range(0f, 1f);
        if (fordingState.hordeApproach == eHordeApproach.Merc)
        {
            // A roll of 0 passes the untouched 0.9 gate, so mercenaries always get through.
            dieRoll = 0;
        }
        else if (fordingState.hordeApproach == eHordeApproach.Sneak)
        {
            // Sneaking suffers more from disposition than from size. For example, Moderate and
            // Agitated give 0.9 - 0.06 - 0.25 = 0.59, so a roll of 0.7 fails.
            switch (fordingState.hordeSize)
            {
                case eHordeSize.Small:
                    successGate -= .03f;
                    break;
                case eHordeSize.Moderate:
                    successGate -= .06f;
                    break;
                case eHordeSize.Large:
                    successGate -= .15f;
                    break;
                case eHordeSize.Massive:
                    successGate -= .2f;
                    break;
            }
            switch (fordingState.hordeDisposition)
            {
                case eHordeDisposition.Docile:
                    successGate = successGate;
                    break;
                case eHordeDisposition.Alert:
                    successGate -= .15f;
                    break;
                case eHordeDisposition.Agitated:
                    successGate -= .25f;
                    break;
                case eHordeDisposition.Ravenous:
                    successGate -= .5f;
                    break;
            }
            if (Stats.BackCarPart != null && Stats.BackCarPart.name == "Ninja Muffler")
            {
                // A roll of 0 passes every sneak gate, whose lowest value is 0.2.
                dieRoll = 0;
            }
        }
        else if (fordingState.hordeApproach == eHordeApproach.Fight)
        {
            // Fighting weighs size more heavily; Massive and Ravenous give 0.9 - 0.5 - 0.2 = 0.2,
            // the lowest fight gate.
            switch (fordingState.hordeSize)
            {
                case eHordeSize.Small:
                    successGate = successGate;
                    break;
                case eHordeSize.Moderate:
                    successGate -= .15f;
                    break;
                case eHordeSize.Large:
                    successGate -= .25f;
                    break;
                case eHordeSize.Massive:
                    successGate -= .5f;
                    break;
            }
            switch (fordingState.hordeDisposition)
            {
                case eHordeDisposition.Docile:
                    successGate -= .03f;
                    break;
                case eHordeDisposition.Alert:
                    successGate -= .06f;
                    break;
                case eHordeDisposition.Agitated:
                    successGate -= .15f;
                    break;
                case eHordeDisposition.Ravenous:
                    successGate -= .2f;
                    break;
            }
            if (Stats.TopCarPart != null && Stats.TopCarPart.name == "Chainsaw Windows")
            {
                dieRoll = 0;
            }
        }
        Debug.Log("DieRoll: " + dieRoll + " SuccessGate: " + successGate);
        if(dieRoll <= successGate)
        {
            bSucceed = true;
        }
        else
        {
            bSucceed = false;
            // loseScale is how far the roll missed, from just over 0 up to 0.8. For example, gate
            // 0.59 and roll 0.7 give 0.11, so one resource is taken and car health drops by
            // (int)(40 * 0.11) = 4.
            float loseScale = dieRoll - successGate;
            if(loseScale > .6f)
            {
                // A miss above 0.6, possible only when the gate is under 0.4, also costs a random
                // party member.
                deadMan = Stats.RandomPartyMember();
                ResourcesToLose(3);
            }
            else if(loseScale > .4f)
            {
                ResourcesToLose(3);
            }
            else if (loseScale > .2f)
            {
                ResourcesToLose(2);
            }
            else
            {
                ResourcesToLose(1);
            }
            Stats.CarHealth = Mathf.Max(0, Stats.CarHealth - ((int)(40 * loseScale)));
            for(int i = 0; i < resources.Count; i++)
            {
                // No more than is held can be taken.
                amounts[i] = -Mathf.Min(Stats.GetResource(resources[i]), -amounts[i]);
                Stats.GiveResource(resources[i], amounts[i], false);
            }
            if(deadMan != null)
            {
                // The member is killed after the resources are taken, and the flush below comes
                // after all these changes.
                deadMan.Kill();
            }
            WelmeRa.SaveSystem.Flush();
        }

        //zombies
        foreach(RoadZombie zombie in roadZombies)
        {
            // Each zombie is rolled separately: it is shown when r is under 0.25, 0.5 or 0.75 for
            // Small, Moderate or Large hordes, and nearly always for Massive ones.
            float r = Random.value;
            switch(fordingState.hordeSize)
            {
                case eHordeSize.Small:
                    zombie.gameObject.SetActive(r < 0.25f);
                    break;
                case eHordeSize.Moderate:
                    zombie.gameObject.SetActive(r < 0.50f);
                    break;
                case eHordeSize.Large:
                    zombie.gameObject.SetActive(r < 0.75f);
                    break;
                case eHordeSize.Massive:
                    zombie.gameObject.SetActive(r < 1.00f);
                    break;
            }
            // walkingSpeed is scaled from its current value: 0.8 for Docile, unchanged for Alert,
            // 1.2 for Agitated and 1.4 for Ravenous.
            switch (fordingState.hordeDisposition)
            {
                case eHordeDisposition.Docile:
                    zombie.walkingSpeed *= 0.8f;
                    break;
                case eHordeDisposition.Alert:
                    break;
                case eHordeDisposition.Agitated:
                    zombie.walkingSpeed *= 1.2f;
                    break;
                case eHordeDisposition.Ravenous:
                    zombie.walkingSpeed *= 1.4f;
                    break;
            }
        }
    }

    public void ResourcesToLose(int num)
    {
        // The candidates are the resource types with positive stock, in a fixed order.
        List<eResource> l = new List<eResource>();
        if(Stats.Ammo > 0)
        {
			l.Add(eResource.Ammo);
        }
        if (Stats.Food > 0)
        {
			l.Add(eResource.Food);
        }
		if (Stats.Fuel > 0)
		{
			l.Add(eResource.Fuel);
		}
		if (Stats.Scrap > 0)
        {
			l.Add(eResource.Scrap);
        }
        if (Stats.Medkit > 0)
        {
			l.Add(eResource.Medkit);
        }
        if (Stats.Money > 0)
        {
			l.Add(eResource.Money);
        }
        if (Stats.Battery > 0)
        {
			l.Add(eResource.Battery);
        }
        if (Stats.Tire > 0)
        {
			l.Add(eResource.Tire);
        }
        if (Stats.Muffler > 0)
        {
			l.Add(eResource.Muffler);
        }
        // Picks are made without replacement, so each resource is taken at most once. With fewer
        // candidates than num all of them are taken, and with none nothing is taken.
        while(num > 0 && l.Count > 0)
        {
            num--;
            int r = Random.Range(0, l.Count);
            resources.Add(l[r]);
			// The amount is stored negative so amounts holds losses; Calculate later clamps it to
			// the held stock.
			amounts.Add(-Stats.GetResourceAmount(l[r], 1.0f));
            l.RemoveAt(r);
        }
    }
}
