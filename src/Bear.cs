using UnityEngine;

/// <summary>
/// Chases the player; slows down when hurt, then regains speed over time.
/// </summary>
public class Bear : Zombie 
{
	// public variables
	public float SlowedMultiplier;
	public float GainingMultiplier;
	
	// Protected member variables
	protected float NormalWalkSpeed;
	
	public override void Start()
	{
		// Stores the base speed that slowdowns scale from and recovery is capped at.
		NormalWalkSpeed = WalkSpeed;
	}

	// override base collision
	public override void OnTriggerEnter( Collider other )
	{
		Debug.Log("Bear Trigger");
		if ( other.GetComponent<Player>() )
		{
			other.GetComponent<Player>().KillPlayer(true);
		}
		else if(other.gameObject.layer == 14)
		{
			Debug.Log("Bear Collider");
			
			BaseHandleAvoid( other.GetComponent<SphereCollider>() );
		}
	}
	
	// Slowed down when hurt.
	public override void HurtZombie()
	{
		// Sets the speed from the base value, so repeated hits do not stack the slowdown.
		WalkSpeed = NormalWalkSpeed * SlowedMultiplier;
	}
	
	
	// Update is called once per physics update.
	// Note: we don't use Update() because movement is based on frame rate not time elapsed.
	public override void FixedUpdate()
	{
		UpdateBasePosition();
		UpdateBaseAnimation();

		MoveTarget = LevelManager.GetPlayerPosition();
		
		if(WalkSpeed < NormalWalkSpeed)
		{
			// Growth per step; e.g. a multiplier of 0.5 with a 0.02 s step gives 1% more speed. It
			// can end just above the base speed, since there is no cap.
			WalkSpeed = WalkSpeed * (1f + (GainingMultiplier * Time.deltaTime));
		}
	}
}
