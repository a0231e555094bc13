/*
 * Moves a ghost enemy that chases the player only while the player isn't facing it or it is off
 * every camera, and freezes while watched. FixedUpdate picks among dead, eating and chasing
 * behavior. The chase branch asks PlayerIsNotLooking, which compares the player's facing with this
 * ghost's CurrentDirection, whether to move. UpdateBaseAnimation then turns the ghost toward
 * MoveTarget through UpdateFacing. That call sets CurrentDirection for the next check and picks
 * still or running animations.
 */
using UnityEngine;

public class BooZombie : Zombie { 
	// If player is not looking at BOO, then BOO will chase player
	// Also, if BOO is offscreen, BOO will chase player
	// This is a kick in the pants to make player always move to advance the game
	public bool PlayerIsNotLooking(FacingDirection playerFacing)
	{
		// Only facings are compared, not positions: the player counts as looking when the ghost
		// faces one of the three directions opposite the player's. Example: player Up and ghost
		// Down, DownLeft or DownRight returns false.
		switch(playerFacing)
		{
			case FacingDirection.DIR_Up:
			if(CurrentDirection == FacingDirection.DIR_DownRight 
				|| CurrentDirection == FacingDirection.DIR_Down 
				|| CurrentDirection == FacingDirection.DIR_DownLeft)
			{
				return false;
			}

			return true;
			case FacingDirection.DIR_UpRight:
			if(CurrentDirection == FacingDirection.DIR_Down 
				|| CurrentDirection == FacingDirection.DIR_DownLeft 
				|| CurrentDirection == FacingDirection.DIR_Left)
			{
				return false;
			}

			return true;
			case FacingDirection.DIR_Right:
			if(CurrentDirection == FacingDirection.DIR_DownLeft 
				|| CurrentDirection == FacingDirection.DIR_Left 
				|| CurrentDirection == FacingDirection.DIR_UpLeft)
			{
				return false;
			}

			return true;
			case FacingDirection.DIR_DownRight:
			if(CurrentDirection == FacingDirection.DIR_Left 
				|| CurrentDirection == FacingDirection.DIR_UpLeft 
				|| CurrentDirection == FacingDirection.DIR_Up)
			{
				return false;
			}

			return true;
			case FacingDirection.DIR_Down:
			if(CurrentDirection == FacingDirection.DIR_Up 
				|| CurrentDirection == FacingDirection.DIR_UpRight 
				|| CurrentDirection == FacingDirection.DIR_UpLeft)
			{
				return false;
			}

			return true;
			case FacingDirection.DIR_DownLeft:
			if(CurrentDirection == FacingDirection.DIR_Up 
				|| CurrentDirection == FacingDirection.DIR_UpRight 
				|| CurrentDirection == FacingDirection.DIR_Right)
			{
				return false;
			}

			return true;
			case FacingDirection.DIR_Left:
			if(CurrentDirection == FacingDirection.DIR_UpRight 
				|| CurrentDirection == FacingDirection.DIR_Right 
				|| CurrentDirection == FacingDirection.DIR_DownRight)
			{
				return false;
			}

			return true;
			case FacingDirection.DIR_UpLeft:
			if(CurrentDirection == FacingDirection.DIR_Right 
				|| CurrentDirection == FacingDirection.DIR_DownRight 
				|| CurrentDirection == FacingDirection.DIR_Down)
			{
				return false;
			}

			return true;
		}
		
		// Any facing value outside the eight cases logs an error and counts as not looking, so the
		// ghost moves.
		Debug.LogError("BOO ghost should never reach this code!");
		
		return true;
	}
	
	public override void FixedUpdate()
	{
		// If BOO has a velocity for some reason, kill it
		if(GetComponent<Rigidbody>().velocity != Vector3.zero)
		{
			GetComponent<Rigidbody>().velocity = Vector3.zero;
		}
		
		
		// A dead ghost stays pinned at DeathPosition and is destroyed once its renderer is visible
		// to no camera.
		if(bIsDead)
		{
			transform.localPosition = DeathPosition;
			
			if(!GetComponent<Renderer>().isVisible)
			{
				Destroy(gameObject);
			}
		}
		else if(bEating && GetComponent<PackedSprite>().GetAnim("Eating Up") != null)
		{
			// Eating is animated only when the sprite has an Eating Up animation. The ghost then
			// holds still, picking Eating Down when its last movement had no upward part.
			if(LastFrameMovement.y <= 0)
			{
				GetComponent<PackedSprite>().DoAnim("Eating Down");
			}
			else
			{
				GetComponent<PackedSprite>().DoAnim("Eating Up");
			}
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			MoveTarget = transform.localPosition;
			UpdateBasePosition();
		}
		else 
		{	
			// boo is true only when the player faces the ghost and it is on screen; the ghost then
			// skips its move but still updates its animation in the watched style.
			bool boo = !PlayerIsNotLooking(player.CurrentDirection) && GetComponent<Renderer>().isVisible;
			
			if(boo == false)
			{
				UpdateBasePosition();
			}
				
			UpdateBaseAnimation(boo);
			MoveTarget = GetCurrentTarget();
		}
	}
	
	
	
	public void UpdateBaseAnimation( bool bLookedAt)
	{
		
		// Turns and animates only when last step's squared movement exceeds deltaTime × 0.4.
		// Inside FixedUpdate, deltaTime is the fixed step, so a 0.02 s step gives 0.008; otherwise
		// the animation pauses.
		if(LastFrameMovementSqMagnitude > Time.deltaTime * (0.2f * 2.0f) )
		{
			Vector3 Dir = MoveTarget - GetLocalPosition();
			
			UpdateFacing(Dir, bLookedAt);
		
			if ( !sprite.IsAnimating() )
			{
				sprite.UnpauseAnim();
			}
		}
		else
		{
			sprite.PauseAnim();
		
		}
	}
	
	public void UpdateFacing(Vector3 Dir, bool bLookedAt)
	{
		
		float epsilon = 0.25f;
		// greyareaMax is 0.25 and greyareaMin 0.75. On the normalized direction, |x| above 0.75
		// picks a side, 0.25 to 0.75 a diagonal, and anything lower a vertical facing. Example:
		// (0.6, -0.8) gives DownRight.
		float greyareaMax = 0.5f - epsilon;
		float greyareaMin = 0.5f + epsilon;
			
		Dir.Normalize();
		
		if(Dir.x > 0)
		{
			bFacingRight = true;
			if(Dir.y < 0)
			{
				if(Dir.x > greyareaMin)
				{
					// Watched ghosts play the still animation; chasing ones play the Run variant.
					if(bLookedAt) sprite.PlayAnim("Right"); else sprite.DoAnim("Right Run");
					CurrentDirection = FacingDirection.DIR_Right;
				}
				else if(Dir.x > greyareaMax)
				{
					if(bLookedAt) sprite.DoAnim("DownRight"); else sprite.DoAnim("DownRight Run");
					CurrentDirection = FacingDirection.DIR_DownRight;
				}
				else
				{
					if(bLookedAt) sprite.PlayAnim("Down"); else sprite.DoAnim("Down Run");
					CurrentDirection = FacingDirection.DIR_Down;
				}
			}
			else
			{
				if(Dir.x > greyareaMin)
				{
					if(bLookedAt) sprite.PlayAnim("Right"); else sprite.DoAnim("Right Run");
					CurrentDirection = FacingDirection.DIR_Right;
				}
				else if(Dir.x > greyareaMax)
				{
					if(bLookedAt) sprite.PlayAnim("UpRight"); else sprite.DoAnim("UpRight Run");
					CurrentDirection = FacingDirection.DIR_UpRight;
				}
				else
				{
					if(bLookedAt) sprite.PlayAnim("Up"); else sprite.DoAnim("Up Run");
					CurrentDirection = FacingDirection.DIR_Up;
				}
			}
		}
		else
		{
			// An x of zero also lands here, so a zero direction ends as DIR_Up.
			bFacingRight = false;
			if(Dir.y < 0)
			{
				if(Dir.x < -greyareaMin)
				{
					// Left-side facings reuse the right-facing animations, and the 180° Y rotation
					// below mirrors them.
					if(bLookedAt) sprite.PlayAnim("Right"); else sprite.DoAnim("Right Run");
					CurrentDirection = FacingDirection.DIR_Left;
				}
				else if(Dir.x < -greyareaMax)
				{
					if(bLookedAt) sprite.PlayAnim("DownRight"); else sprite.DoAnim("DownRight Run");
					CurrentDirection = FacingDirection.DIR_DownLeft;
				}
				else
				{
					if(bLookedAt) sprite.PlayAnim("Down"); else sprite.DoAnim("Down Run");
					CurrentDirection = FacingDirection.DIR_Down;
				}
			}
			else
			{
				if(Dir.x < -greyareaMin)
				{
					if(bLookedAt) sprite.PlayAnim("Right"); else sprite.DoAnim("Right Run");
					CurrentDirection = FacingDirection.DIR_Left;
				}
				else if(Dir.x < -greyareaMax)
				{
					if(bLookedAt) sprite.PlayAnim("UpRight"); else sprite.DoAnim("UpRight Run");
					CurrentDirection = FacingDirection.DIR_UpLeft;
				}
				else
				{
					if(bLookedAt) sprite.PlayAnim("Up"); else sprite.DoAnim("Up Run");
					CurrentDirection = FacingDirection.DIR_Up;
				}
			}
		}
		
		if(bFacingRight)
			transform.eulerAngles = new Vector3(0,0,0);
		else
			transform.eulerAngles = new Vector3(0,180,0);
	}
}
