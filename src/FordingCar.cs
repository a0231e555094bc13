/*
 * Shows the crew in the crossing car and shoots zombies it touches. Start counts the non-null
 * Stats.players entries from index 1 whose condition is Healthy or Sick into guys, then shows up
 * to that many of the four crew sprites, or none when sneaking. OnTriggerStay kills a live zombie
 * whenever CanFire allows, and Fire cycles the muzzle flash across the crew until DrivingPanel
 * sets bMessage.
 */
using UnityEngine;

public class FordingCar : MonoBehaviour 
{
    public DrivingPanel drivingPanel;
    public PackedSprite[] guysInCar;
    public PackedSprite[] shotsFired;
    public AudioClip shootSound;
    public float shootTiming;
    public float randShootTime;
    private float lastShot;
    private int currentShot;
    public int guys;

    private void Start()
    {
        for (int i = 1; i < Stats.players.Length; i++)
        {
            if (Stats.players[i] != null)
            {
                if(Stats.players[i].condition == eCondition.Healthy || Stats.players[i].condition == eCondition.Sick)
                {
                    guys++;
                }
            }
        }
        shotsFired[0].DoAnim(0);
        shotsFired[1].DoAnim(0);
        shotsFired[2].DoAnim(0);
        shotsFired[3].DoAnim(0);

        if(drivingPanel.fordingState.hordeApproach == eHordeApproach.Sneak)
        {
            guysInCar[0].Hide(true);
            guysInCar[1].Hide(true);
            guysInCar[2].Hide(true);
            guysInCar[3].Hide(true);
        }
        else
        {
            if (guys > 0)
            {
                guysInCar[0].DoAnim((int)Stats.CarType);
            }
            else
            {
                guysInCar[0].Hide(true);
            }
            if (guys > 1)
            {
                guysInCar[1].DoAnim((int)Stats.CarType);
            }
            else
            {
                guysInCar[1].Hide(true);
            }
            if (guys > 2)
            {
                guysInCar[2].DoAnim((int)Stats.CarType);
            }
            else
            {
                guysInCar[2].Hide(true);
            }
            if (guys > 3)
            {
                guysInCar[3].DoAnim((int)Stats.CarType);
            }
            else
            {
                guysInCar[3].Hide(true);
            }
        }
    }

    public void OnTriggerStay(Collider other)
    {
        if (drivingPanel.fordingState.hordeApproach != eHordeApproach.Sneak)
        if (other.GetComponent<RoadZombie>() != null)
        if (!drivingPanel.bMessage)
        if (!other.GetComponent<RoadZombie>().bIsDead)
        if(CanFire())
        {
            // The new random delay is drawn before Fire, so it sets the wait before the next shot.
            randShootTime = Random.value * shootTiming;
            other.GetComponent<RoadZombie>().KillZombie();
            Fire();
        }
    }
    public bool CanFire()
    {
        if(guys > 0)
        {
            // The wait is the average of shootTiming and a value in [0, shootTiming], so it falls
            // between half and all of shootTiming. With shootTiming 1 and randShootTime 0.4, the
            // next shot can come 0.7 after the last.
            return lastShot + (randShootTime + shootTiming)/2 < GameManager.GameTime;
        }
        return false;
    }
    public void Fire()
    {
        AudioManager.Instance.PlaySoundEffect(shootSound);
        lastShot = GameManager.GameTime;
        currentShot++;
        // The flash rotates through the first guys sprites; with 3 guys it goes 1, 2, 0, 1.
        if (currentShot > guys - 1)
        {
            currentShot = 0;
        }
        shotsFired[currentShot].DoAnim((int)Stats.CarType + 1);
    }
}
