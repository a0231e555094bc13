/*
 * A Zombie variant that moves in lurches timed to its sprite animation rather than sliding every
 * frame.
 */
using UnityEngine;

public class HalfZombie : Zombie {
	private int lastFrame;
	public override void UpdateBasePosition(){
		this.LastFrameMovementSqMagnitude = 0f;
		// Within a squared distance of 10, about 3.16 units, of MoveTarget the zombie stays put
		// and its recorded movement stays zero.
		Vector3 toTarget = this.MoveTarget - this.GetLocalPosition();
		toTarget.z = 0f;
		if(toTarget.sqrMagnitude > 10f){
			toTarget.Normalize();
			Vector3 step = new Vector3(toTarget.x * this.WalkSpeed, toTarget.y * this.WalkSpeed, 0f);
			Vector3 localPosition = this.GetLocalPosition();
			Vector3 nextPosition = new Vector3(localPosition.x + step.x, localPosition.y + step.y, 0f);
			nextPosition = this.ComputeZDepthPosition(nextPosition);
			// The computed step is recorded every frame, even on frames where the position is not
			// changed.
			this.LastFrameMovement = nextPosition - localPosition;
			this.LastFrameMovementSqMagnitude = (nextPosition - localPosition).sqrMagnitude;
			if(base.GetComponent<PackedSprite>().IsAnimating()){
				// The position changes only when the animation passes from frame 1 to frame 2, so
				// the zombie advances one step per cycle. lastFrame holds the previous frame for
				// this test.
				if(this.lastFrame == 1 && base.GetComponent<PackedSprite>().GetCurAnim().GetCurPosition() == 2){
					this.SetLocalPosition(nextPosition);
				}
				this.lastFrame = base.GetComponent<PackedSprite>().GetCurAnim().GetCurPosition();
			}
		}
	}
	public override void UpdateBaseAnimation(){
		Vector3 movementVector = this.MoveTarget - this.GetLocalPosition();
		this.UpdateFacing(movementVector);
		// The zombie turns toward its target each frame, and the animation is unpaused whenever it
		// has stopped, which keeps the lurch cycle running.
		if(!base.GetComponent<PackedSprite>().IsAnimating()){
			base.GetComponent<PackedSprite>().UnpauseAnim();
		}
	}
}
