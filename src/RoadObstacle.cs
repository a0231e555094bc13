/*
 * A road hazard or ramp that slides right each frame and reacts to the player's car and bandit
 * vehicles. A ramp shoves the player's target forward, while a plain obstacle damages the player
 * and pushes them back. Every contact except a player on a ramp breaks the object through Hit, and
 * the break animation ends with its destruction.
 */
using UnityEngine;

public class RoadObstacle : CollidableObject
{
    public float moveSpeed;
    public float zDepthDiff;
    private float fallBackDistance;

    public AudioClip hitSound;
    public AudioClip rampSound;

    public int dmg;

    public bool bRamp = false;

    public PackedSprite sprite;
    public PackedSprite animation;

	void Start ()
	{
        transform.position = ComputeZDepthPosition(transform.position);
        transform.Translate(Vector3.forward * zDepthDiff);
        // Push distance is a third of the bus edge value: an edge of 600 gives 200 back on a hit
        // and 100 forward on a ramp.
        fallBackDistance = LevelManager.BanditBusEdge() / 3f;
	}
	
	void Update ()
	{
		transform.Translate(Vector3.right * moveSpeed * Time.deltaTime);

        if (animation.gameObject.activeSelf && !animation.IsAnimating())
            Destroy(gameObject);
        
	}

    void OnBecameInvisible()
    {
        // Leaving view destroys the object only right of the origin.
        if(transform.position.x > 0)
            Destroy(gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
    	if (other.GetComponent<PlayerCar>() || other.GetComponent<BanditVehicle>()) {
            if (other.GetComponent<PlayerCar>())
            {
                if (bRamp)
                {
                    Vector3 moveGoal = other.GetComponent<PlayerCar>().MoveTarget - (Vector3.right * fallBackDistance / 2f);
                    // The forward shove is clamped so the target x never goes below the negative
                    // bus edge.
                    moveGoal = new Vector3(Mathf.Max(-LevelManager.BanditBusEdge(), moveGoal.x), moveGoal.y, moveGoal.z);
                    other.GetComponent<PlayerCar>().SetMoveGoalWithHorizontal(moveGoal, true);
                    AudioManager.Instance.PlaySoundEffect(rampSound);
                }
                else{
                    other.GetComponent<PlayerCar>().HitCar(dmg);
                    Vector3 target = other.GetComponent<PlayerCar>().MoveTarget + (Vector3.right * fallBackDistance);
                    other.GetComponent<PlayerCar>().SetMoveGoalWithHorizontal(target, false);
                    AudioManager.Instance.PlaySoundEffect(hitSound);
                }
            }

            if (!other.GetComponent<PlayerCar>() || !bRamp)
                Hit();

    	}
    }

    public void Hit()
    {
        sprite.gameObject.SetActive(false);
        animation.gameObject.SetActive(true);
        animation.PlayAnim(0);
        // With the collider off, it cannot be hit again while the break animation plays; Update
        // destroys it when the animation stops.
        GetComponent<Collider>().enabled = false;
        AudioManager.Instance.PlaySoundEffect(hitSound);    
    }
}
