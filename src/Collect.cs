/*
 * Shows the party's car and fires at zombies that touch its trigger, as long as at least two party
 * members are healthy or sick. Awake counts those members as lives and takes the last one's name.
 * UpdateDisplay then sets icons, passengers and the shot interval of 4/(lives-1) seconds. Each
 * shot rotates through the shot sprites, one slot per life beyond the first.
 */
using UnityEngine;

public class Collect : MonoBehaviour
{
	public GameObject playerPos;
	public PackedSprite[] partyIcon;
	public PackedSprite carSprite;
	public PackedSprite[] guysInCar;
	public PackedSprite[] shotsFired;
	public UISlider health;
	public PackedSprite[] fuelPickups;
	public SpriteText gasText;
	public SpriteText nameText;

	public GameObject infoBar;

	public GameObject sacrifice;
	private float shootTiming;
	private float lastShot;
	private int currentShot;

	public AudioClip shootSound;

	/// <summary>
	/// The count of players whose condition is Healthy or Sick. The first life is the driver, and
	/// the rest can shoot.
	/// </summary>
	public int lives;

	public PartyMember partyMember;

	void Awake()
	{
		// If no member qualifies, the name falls back to the first slot. Otherwise it is the last
		// member that qualifies.
		partyMember = Stats.players[0];
        for( int i=0; i<Stats.players.Length; i++)
        {
            if (Stats.players[i] != null)
            {
                if (Stats.players[i].condition == eCondition.Healthy || Stats.players[i].condition == eCondition.Sick)
                {
                    lives += 1;
                    partyMember = Stats.players[i];
                }
            }
        }

        if (lives > 1)
        {
            // The finale loss count is reset only when more than one member is still usable.
            GameManager.friendsLostInFinale = 0;
        }

        nameText.Text = partyMember.playerName;
	}

    void Start()
    {
        if (GameManager.bDidSacrifice)
        {
            sacrifice.SetActive(true);
        }
        else
        {
            sacrifice.SetActive(false);
        }
        fuelPickups[0].Hide(true);
        fuelPickups[1].Hide(true);
        shotsFired[0].DoAnim(0);
        shotsFired[1].DoAnim(0);
        shotsFired[2].DoAnim(0);
        shotsFired[3].DoAnim(0);
        UpdateDisplay();
    }

    void Update()
    {
        // Any velocity the physics gives the body is cancelled each frame, so it stays in place.
        GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Zombie>() && !other.GetComponent<Zombie>().bIsDead && CanFire())
        {
            other.GetComponent<Zombie>().HurtZombie();
            Fire();
        }
    }

    public void UpdateNameText()
    {
        partyMember = Stats.players[0];
        for (int i = 0; i < Stats.players.Length; i++)
        {
            if (Stats.players[i] != null)
            {
                if (Stats.players[i].condition == eCondition.Healthy || Stats.players[i].condition == eCondition.Sick)
                {
                    partyMember = Stats.players[i];
                }
            }
        }

        nameText.Text = partyMember.playerName;
    }

    public bool CanFire()
    {
        if (lives > 1)
        {
            // The interval is counted in GameManager.GameTime. With lives 3, shootTiming is 2, so
            // a shot needs more than 2 time units since the last one.
            return lastShot + shootTiming < GameManager.GameTime;
        }
        return false;
    }

    public void CalcShootTime()
    {
        // With lives 1, the float division gives infinity; CanFire already refuses in that case.
        shootTiming = 4.0f / (lives - 1);
    }

    public void Fire()
    {
        AudioManager.Instance.PlaySoundEffect(shootSound);
        lastShot = GameManager.GameTime;
        currentShot++;
        // The slot index wraps after lives-2. With lives 3 it goes 1, 0, 1, 0…, because the
        // increment happens before the first use.
        if (currentShot > lives - 2)
        {
            currentShot = 0;
        }
        // Animation 0 is the idle state set in Start; car-specific shot animations start at 1.
        shotsFired[currentShot].DoAnim((int)Stats.CarType + 1);
    }

    public void UpdateDisplay()
    {
        // Every icon is first set to animation 1, then the first lives icons are set to 0, so
        // icons past the live count keep animation 1.
        foreach (PackedSprite temp in partyIcon)
        {
            temp.DoAnim(1);
        }
        for (int i = 0; i < lives; i++)
        {
            partyIcon[i].DoAnim(0);
        }
        carSprite.DoAnim((int)Stats.CarType);
        // Each passenger sprite is shown for every life beyond the driver, up to four, using the
        // car type's animation.
        if (lives > 1)
        {
            guysInCar[0].DoAnim((int)Stats.CarType);
        }
        else
        {
            guysInCar[0].Hide(true);
        }
        if (lives > 2)
        {
            guysInCar[1].DoAnim((int)Stats.CarType);
        }
        else
        {
            guysInCar[1].Hide(true);
        }
        if (lives > 3)
        {
            guysInCar[2].DoAnim((int)Stats.CarType);
        }
        else
        {
            guysInCar[2].Hide(true);
        }
        if (lives > 4)
        {
            guysInCar[3].DoAnim((int)Stats.CarType);
        }
        else
        {
            guysInCar[3].Hide(true);
        }
        // The shot interval is recomputed whenever the display refreshes.
        CalcShootTime();
    }
}
