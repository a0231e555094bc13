/*
 * Drives a boss enemy as a timed three-state machine stepped in FixedUpdate: it chases the player,
 * stops to fire volleys of mortars, then returns to chasing. Shot is the outside entry point:
 * outside Fire it only knocks the boss into a timed Block, while during Fire it costs one HP with
 * a short cooldown. The hit that takes the last HP ends the level through
 * LevelManager.GameOver(true). All timers compare a stored start time against
 * GameManager.GameTime. The mortars list links the firing step to RandomAvailableSpace so that
 * each volley's shells land apart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 
public class BanditKing : MovingCollidableObject
{
	// public variables
	public enum eState
	{
		Chase       = 0,
		Block       = 1,
		Fire        = 2,
	};	
		
	/// <summary>
	/// Starts as Chase, the enum's zero value, because nothing sets it before the first tick.
	/// </summary>
	private eState             state;

	public int HP;
	public PackedSprite smoke;
	
	public GameObject mortarPrefab;
	/// <summary>
	/// Shells spawned since the current Fire state began; cleared on entering Fire and used only to
	/// space out new spawns.
	/// </summary>
	public List <GameObject> mortars;
	public AudioClip mortarSound;
	public GameObject orangeFlash;
	
	// block variables
	public float blockTime;
	private float blockStart;
	
	// mortar and fire variables
	public float mortarTime;
	private float mortarStart;
	private int shotsFired;
	
	public float fireTime;
	private float fireStart;

	// Damage Variables
	private float lastDMGTime;
	/// <summary>
	/// Minimum seconds between two HP losses while firing.
	/// </summary>
	private float dmgDelay = 0.25f;
	

	public void Start()
	{		
		mortarStart = GameManager.GameTime;		
	}
	
	// override base collision
	public override void OnTriggerEnter( Collider other )
	{
		if ( other.GetComponent<Player>() )
		{
			other.GetComponent<Player>().KillPlayer();
		}
		else if(other.gameObject.layer == 14)
		{
			BaseHandleAvoid( other.GetComponent<SphereCollider>() );
		}
	}
	
	public void Shot()
	{
		// Hits outside Fire do no damage; each one restarts the block timer and stops the boss.
		if(state != eState.Fire)
		{
			state = eState.Block;
			blockStart = GameManager.GameTime;
			
			GetComponent<Rigidbody>().velocity = Vector3.zero;
		}
		else
		{
			if(lastDMGTime + dmgDelay < GameManager.GameTime)
			{
				lastDMGTime = GameManager.GameTime;
				HP--;
				orangeFlash.SetActive(true);
				StartCoroutine(CloseOrangeFlash());
				// Only the hit that brings HP to exactly zero ends the game.
				if(HP == 0)
					LevelManager.GameOver(true);
			}
		}
	}
	
	
	// Update is called once per physics update.
	// Note: we don't use Update() because movement is based on frame rate not time elapsed.
	public override void FixedUpdate()
	{
		// Block is checked before Chase so that the tick a block ends also runs the chase step;
		// the mortar timer keeps running during a block, so the boss may start firing on that same
		// tick.
		if(state == eState.Block)
		{
			if(blockStart + blockTime < GameManager.GameTime)
			{
				state = eState.Chase;
			}
		}
		
		if(state == eState.Chase)
		{
			if(mortarStart + mortarTime < GameManager.GameTime)
			{
				state = eState.Fire;
				fireStart = GameManager.GameTime;
				GetComponent<PackedSprite>().PlayAnim("Fire");
				MoveTarget = transform.localPosition;
				GetComponent<Rigidbody>().velocity = Vector3.zero;
				mortars.Clear();
			}
			else
			{
				MoveTarget = LevelManager.GetPlayerPosition();
				UpdateBasePosition();
			}
		}
		else if(state == eState.Fire)
		{
			GetComponent<Rigidbody>().velocity = Vector3.zero;
		
			// Branch order matters: past fireTime the boss resumes chasing; past 3.5 s it plays
			// Put Away and fires no more; otherwise a volley fires each time 2.0 + 0.5 ×
			// shotsFired seconds have passed. Volleys therefore go off just after 2.0, 2.5 and 3.0
			// s, at most three.
			if(fireStart + fireTime < GameManager.GameTime)
			{
				mortarStart = GameManager.GameTime;
				state = eState.Chase;
				shotsFired = 0;
			}	
			else if(fireStart + 3.5f < GameManager.GameTime)
			{
				GetComponent<PackedSprite>().DoAnim("Put Away");
			}				
			else if(fireStart + 2.0f + (0.5f * shotsFired)< GameManager.GameTime)
			{
				smoke.PlayAnim(0 );
				shotsFired++;
				AudioManager.Instance.PlaySoundEffect(mortarSound);
				
				// Each coroutine waits 0.5 s and then spawns one shell; they finish one after
				// another, so each sees the shells added before it.
				StartCoroutine(SpawnMortar());
				StartCoroutine(SpawnMortar());
				StartCoroutine(SpawnMortar());
				
			}

		}
		
		UpdateFacing(LastFrameAngle);
	}
	
	public IEnumerator SpawnMortar()
	{
		yield return new WaitForSeconds( 0.5f );
		GameObject go = (GameObject)Instantiate(mortarPrefab);
		// The shell is moved 5 units along its own forward axis after the spacing check, so the
		// stored position includes that shift.
		go.transform.position = RandomAvailableSpace(90f);
		go.transform.Translate(Vector3.forward * 5);
		mortars.Add(go);
		go.transform.parent = LevelManager.getInstance().transform;
		go.GetComponent<PackedSprite>().PlayAnim(0);

	}
	
	public Vector3 RandomAvailableSpace(float distanceCheck)
	{
		Vector3 vRTN = Vector3.zero;

		bool found = false;
		// Draws level points until one lies at least distanceCheck from every shell in mortars;
		// with an empty list the first draw wins. There is no cap on attempts.
		while(!found)
		{
			found = true;
			vRTN = LevelManager.getInstance().RandomAvailableSpace();
			foreach(GameObject go in mortars)
			{
				if(Vector3.Distance(go.transform.position, vRTN) < distanceCheck)
				{
					found = false;
					break;
				}
			}
		}

		return vRTN;
	}
	
	public IEnumerator CloseOrangeFlash()
	{
		yield return new WaitForSeconds( 0.1f );
		orangeFlash.SetActive(false);
	}

	
	public virtual void UpdateFacing(float Dir)
	{
		if(state == eState.Chase)
		{
			// Turns the movement angle by 90 and wraps it into 0–360, so 0 means up. Example: an
			// angle of 0 becomes 270, which falls in 225–315 and plays Right mirrored as DIR_Left.
			Dir -= 90;
			
			if(Dir > 360)
			{
				while(Dir > 360f) //Clamp Rotation on Z axis from 0-360.
				{
					Dir -= 360f;
				}
			}
			else if(Dir < 0f)
			{
				while(Dir < 0f) //Clamp Rotation on Z axis from 0-360.
				{
					Dir += 360f;
				}
			}
			
			bool facingLeft = false;
			if(Dir <= 180)
			{
				//up
				if(Dir <= 45)
				{
					sprite.DoAnim("Up");
					facingLeft = false;
					CurrentDirection = FacingDirection.DIR_Up;
				}
				//right
				else if(Dir <= 135)
				{
					sprite.DoAnim("Right");
					facingLeft = false;
					CurrentDirection = FacingDirection.DIR_Right;
				}
				//down
				else
				{
					sprite.DoAnim("Down");
					facingLeft = false;
					CurrentDirection = FacingDirection.DIR_Down;
				}
			}
			else	
			{
				//up
				if(Dir >= -45 + 360)
				{
					sprite.DoAnim("Up");
					facingLeft = true;
					CurrentDirection = FacingDirection.DIR_Up;
				}
				//left
				else if(Dir >= -135 + 360)
				{
					sprite.DoAnim("Right");
					facingLeft = true;
					CurrentDirection = FacingDirection.DIR_Left;
				}
				//down
				else
				{
					sprite.DoAnim("Down");
					facingLeft = true;
					CurrentDirection = FacingDirection.DIR_Down;
				}
			}
			
			if(!facingLeft)
				transform.eulerAngles = new Vector3(0,0,0);
			else
				transform.eulerAngles = new Vector3(0,180,0);
		}
		else if(state == eState.Block)
		{
			// Left and Right share Right Block, and the Y rotation from the last chase tick keeps
			// it mirrored. Fire sets no animation here.
			switch(CurrentDirection)
			{
			case FacingDirection.DIR_Up:
				GetComponent<PackedSprite>().DoAnim("Up Block");
				break;
			case FacingDirection.DIR_Down:
				GetComponent<PackedSprite>().DoAnim("Down Block");
				break;
			default:
				GetComponent<PackedSprite>().DoAnim("Right Block");
				break;

			}
		}

	}
}
