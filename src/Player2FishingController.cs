/*
 * Runs the fishing minigame for the second player, reading the shoot button of controller index 1.
 * Awake takes the name of the first available party member, or disables the object if there is
 * none. Update moves the lure through Neutral, Charging, Casting, Dropping, Pulling, Catch and
 * Message. While a fish is hooked, Update also shrinks the green bar, checks for failure and lets
 * the fish drag the lure. ChangeState finishes the state being left and then sets up the new one,
 * starting the tf and tf2 timers that Update reads.
 */
using UnityEngine;

public class Player2FishingController : FishingController
{
	// Use this for initialization
	override public void Awake () {
        base.Awake();
        // Make sure we are guaranteed to have a valid playerName
        PartyMember firstMember = Stats.FirstAvailablePartyMember();
        if (firstMember != null)
        {
            this.playerName = firstMember.playerName;
        }
        else
        {
            Debug.Log("Could not find a healthy party member for fishing");
            // With nobody able to fish, the object is switched off rather than left without a
            // playerName.
            this.gameObject.SetActive(false);
        }
	}

    override public bool ActionPressed()
    {
        // Index 1 selects the second player's controller; ActionReleased reads the same button.
        if (ControllerProfiles.getInstance().GetShootButtonDown(1))
        {
            return true;
        }

        return false;
    }


    override public bool ActionReleased()
    {
        if (ControllerProfiles.getInstance().GetShootButtonUp(1))
        {
            return true;
        }

        return false;
    }
    
    virtual public void Update()
	{
        TouchManager.GetTouchPhase(0, out phase);
		
		switch(state)
		{
			case eState.Neutral:
				gunLine.Aim(startCastAngle);
                // Presses are ignored until inputBlockTime has passed since inputBlockStart.
                if(ActionPressed() && inputBlockStart+inputBlockTime < GameManager.GameTime)
                {
                    ChangeState(eState.Charging);
                }
				break;
			case eState.Charging:
                // tf ping-pongs between 0 and 1 while charging, so the aim sweeps 0 to 120 degrees
                // past startCastAngle and back; at 0.5 it is 60 degrees. A second press locks the
                // angle and casts.
                this.angle = this.startCastAngle + (this.tf.percent * 120);
				this.gunLine.Aim(this.angle);
				if(this.ActionPressed())
				{
					this.ChangeState(eState.Casting);
				}
				break;
			
			case eState.Casting:
				this.angle = this.startCastAngle + (this.tf.percent * 120);
				this.gunLine.Aim(this.angle);
				// tf2 counts down toward 0, so the lure flies from the gun end to the landing
				// point, and Dropping starts when it lands.
				this.lure.transform.position = Vector3.Lerp(this.endLurePos, this.startLurePos, this.tf2.percent);
				if(this.tf2.percent == 0)
				{
					this.ChangeState(eState.Dropping);
				}
				break;
			
			case eState.Dropping:
                // Records whether the lure was above waterTop before it moves this frame, so the
                // check below can splash when it crosses the surface.
                bool bWasInWater = lure.transform.position.y > this.waterTop;
				if(this.lure.transform.position.y > this.waterBottom)
				{
					// A fishless lure in the middle of a hop falls left and down, faster as tf2
					// counts up. When tf2 reaches 1, the lure is placed just under the surface and
					// the hop ends.
					if(!hookedFish && this.fishState == eFishState.Dropping)
					{
						this.lure.transform.Translate(new Vector3(-this.jumpStrength,-this.jumpStrength*this.tf2.percent,0)*Time.deltaTime);
						
						if(this.tf2.percent == 1)
						{
							this.lure.transform.position = new Vector3(this.lure.transform.position.x, this.waterTop-1, this.lure.transform.position.z);
							this.fishState = eFishState.Neutral;
						}
					
						if(this.lure.transform.position.x < this.waterLeft + 32)
						{
							this.lure.SetActive(false);
							this.ChangeState(eState.Message);
						}
					}
					else if(!bDesert)
					{
						// Otherwise the lure sinks, speeding up as tf counts from 0 to 1 after
						// Dropping starts; with bDesert set it does not sink.
						lure.transform.Translate(Vector3.down * dropSpeed * tf.percent * Time.deltaTime);
					}
				}
				// Presses are ignored during a hop; without a fish a press starts pulling, and
				// with one it calls TryReel.
				if(ActionPressed() && this.fishState != eFishState.Dropping)
                {
                    if(!hookedFish)
                    {
                        this.ChangeState(eState.Pulling);
                    }
                    else
                    {
                        TryReel();
                    }
                }
                
                if(bWasInWater)
                {
                    if(this.lure.transform.position.y <= this.waterTop)
                    {
                        Splash();
                    }
                }
				break;
			
			case eState.Pulling:

                if(ActionPressed())
                {
                    if(!hookedFish)
                    {
                        this.ChangeState(eState.Pulling);
                    }
                    else
                    {
                        TryReel();
                    }
                }
                else if(ActionReleased())
                {
                    // Releasing the button tilts the rod below the start angle and stops the
                    // sideways pull, though the lure still rises.
                    this.angle = this.startCastAngle - 20;
                    this.gunLine.Aim(this.angle);
                    this.bPullBack = false;
                }
				// b records whether the lure starts this step under the surface; it drives the
				// movement here and the splash check at the end.
				bool b = this.lure.transform.position.y < this.waterTop;
                if(hookedFish)
                {
                    if(b)
                    {
                        // A hooked lure moves by -3 times PullStrength along x under water, also
                        // rising unless the fish is diving, and by -4 times above water; all of
                        // this is scaled by tf.percent.
                        if(fishState == eFishState.Diving)
				        {
				        	this.lure.transform.Translate(new Vector3(-this.PullStrength()*3, 0, 0) * tf.percent * Time.deltaTime);
				        }
				        else
				        {
				            this.lure.transform.Translate(new Vector3(-this.PullStrength()*3, this.raiseSpeed, 0) * tf.percent * Time.deltaTime);
				        }
                    }
                    else
                    {
                        this.lure.transform.Translate(new Vector3(-this.PullStrength()*4, 0, 0) * tf.percent * Time.deltaTime);
                    }
                    
				    // Reaching within 32 units of the left edge while above the surface counts as
				    // a catch; the return skips the rest of this frame.
				    if(this.lure.transform.position.x < this.waterLeft + 32)
				    {
				        if(this.lure.transform.transform.position.y > this.waterTop)
				        {
				            this.ChangeState(eState.Catch);
				            return;
				        }
				    }
                }
                else
                {
    			    if(b)
	    			{
	    				// Without a fish the lure rises, and moves along -x only until the button
	    				// is released.
	    				this.lure.transform.Translate( new Vector3(this.bPullBack? -this.PullStrength() * this.tf.percent : 0, this.raiseSpeed * this.tf.percent, 0) * Time.deltaTime);
	    			}
	    			if (this.lure.transform.transform.position.y >= this.waterTop && !this.bFailed)
		    		{
		    			//player didn't pull the lure all the way back
		    			// drop it
			    		if(this.lure.transform.position.x < this.waterLeft + 32)
		    			{
		    				this.lure.SetActive(false);
		    				this.ChangeState(eState.Message);
		    			}
			    		else
		    			{
		    				
			    			// At the surface the lure hops: Neutral starts a 0.2 countdown on tf2
			    			// while it rises. When tf2 reaches 0, tf2 counts up again and Dropping
			    			// finishes the fall.
			    			if(this.fishState == eFishState.Neutral)
			    			{
			    				this.fishState = eFishState.Jumping;
			    				this.tf2.CountDown(.2f);
			    			}
			    			else if(this.fishState == eFishState.Jumping && this.tf2.percent == 0)
			    			{
			    				this.tf2.CountUp(.2f);
			    				this.fishState = eFishState.Dropping;
			    				this.ChangeState(eState.Dropping);
			    			}
		    				
			    			if(this.fishState == eFishState.Jumping)
			    			{
			    				this.lure.transform.Translate( new Vector3(-this.jumpStrength, this.jumpStrength*this.tf2.percent, 0) * Time.deltaTime);
			    			}
			    		}
		    		}
		    		else if (this.tf.percent == 0 && this.fishState == eFishState.Neutral)
		    		{
		    			// If the raise timer runs out while the lure is still under water, the
		    			// lure drops again.
		    			this.ChangeState(eState.Dropping);
		    		}
                }
				//now make sure it doesn't go through the left wall
				if(this.lure.transform.position.x < this.waterLeft)
				{
					this.lure.transform.position = new Vector3(this.waterLeft, this.lure.transform.position.y, this.lure.transform.position.z);
				}
	    		
                if(b)
                {
        			// A splash plays only when this frame's movement carried the lure from under
        			// the surface to or above it.
        			if(this.lure.transform.position.y >= this.waterTop)
        			{
        				this.Splash();
        			}
                }
                
				break;
			
			case eState.Catch:
				// A caught lure rises 50 units a second until it is 100 above the surface, and
				// then the message state starts.
				if( this.lure.transform.position.y < this.waterTop + 100 )
				{
					this.lure.transform.Translate(Vector3.up * 50f * Time.deltaTime);
				}
				else
				{
					this.ChangeState(eState.Message);
				}
				break;
			
			case eState.Message:
				break;
			case eState.DisplayCase:
				break;
			case eState.TimePass:
				break;
		}
		
		if(TouchManager.touchCount == 0)
		{
			this.bTouchPressed = false;
		}
			
		
		if(hookedFish)
		{
			if(state == eState.Pulling || state == eState.Dropping)
			{
				//do green bar stuff
				this.goodArea.transform.localScale = new Vector3(this.goodArea.transform.localScale.x, Mathf.Max(this.minGoodArea, this.goodArea.transform.localScale.y - 17 *Time.deltaTime),this.goodArea.transform.localScale.z);
				//check for fail
				if(this.goodArea.transform.localScale.y == 0 || this.lure.transform.position.x > this.waterRight)
				{
					this.bFailed = true;
                    if(FishInfo.GetFish(hookedFish.fishType).moveSpeed == 0)
                    {
                        this.lure.transform.Translate(Vector3.right*999);
                    }
				}
				// barTween values from 0 to 1 map to -200 to 200 local units; at 0.75 the bar sits
				// at 100.
				this.bar.transform.localPosition = new Vector3(0,(-.5f+this.barTween.percent)*400, this.bar.transform.localPosition.z); 
				
				
				//move tackle
				if(this.lure.transform.position.y < this.waterTop)
				{
					// Under water, a diving fish pulls sideways and down, and the extra dive fades
					// as tf2 counts to 0, after which the fish turns Neutral. A failed fish swims
					// off to the right, and a neutral one pulls sideways and sinks slowly.
					if(this.fishState == eFishState.Diving)
					{
						this.lure.transform.Translate(new Vector3(this.hookedFish.PullStrength() * Time.deltaTime, -(Mathf.Abs(this.hookedFish.PullStrength()/2)) * Time.deltaTime + (this.tf2.percent*-this.jumpStrength*Time.deltaTime), 0));
					
						if(this.tf2.percent == 0)
						{
							this.fishState = eFishState.Neutral;
						}
					}
					else if(this.bFailed)
					{
						this.lure.transform.Translate(Vector3.right*this.hookedFish.moveSpeed * 10 * Time.deltaTime);
					}
					else
					{
						this.lure.transform.Translate(new Vector3(this.hookedFish.PullStrength() * Time.deltaTime, -(Mathf.Abs(this.hookedFish.PullStrength()/8)) * Time.deltaTime, 0));
					}
				}
				else 
				{
					// Above water the fish hops in three steps. Jumping rises over a 0.2 count,
					// and Dropping falls over another. At the end of the fall the lure is put just
					// under the surface and a 0.2 dive begins.
					if(this.fishState == eFishState.Neutral)
					{
						this.fishState = eFishState.Jumping;
						this.tf2.CountDown(.2f);
					}
					else if(this.fishState == eFishState.Jumping && this.tf2.percent == 0)
					{
						this.tf2.CountUp(.2f);
						this.fishState = eFishState.Dropping;
					}
					else if(this.fishState == eFishState.Dropping && this.tf2.percent == 1)
					{
						this.lure.transform.position = new Vector3(this.lure.transform.position.x, this.waterTop-1, this.lure.transform.position.z);
						
						
						this.tf2.CountDown(.2f);
						this.fishState = eFishState.Diving;
					}
					
					if(this.fishState == eFishState.Jumping)
					{
						this.lure.transform.Translate(new Vector3(this.hookedFish.PullStrength()/2 * Time.deltaTime, this.tf2.percent*this.jumpStrength * Time.deltaTime, 0));
					}
					else if(this.fishState == eFishState.Dropping)
					{
                        if(this.lure.transform.position.x > this.waterLeft + 32)
                        {
						    this.lure.transform.Translate(new Vector3(this.hookedFish.PullStrength()/2 * Time.deltaTime, this.tf2.percent*-this.jumpStrength * Time.deltaTime, 0));
                        }
                        else
                        {
                            // Near the left edge the horizontal pull uses the absolute value, so
                            // the lure moves along +x, away from the edge.
                            this.lure.transform.Translate(new Vector3(Mathf.Abs(this.hookedFish.PullStrength()/2) * Time.deltaTime, this.tf2.percent*-this.jumpStrength * Time.deltaTime, 0));
                        }
					}
					
				}
				
				//now make sure it doesn't go through the bottom
				if(this.lure.transform.position.y < this.waterBottom)
				{
					this.lure.transform.position = new Vector3(this.lure.transform.position.x, this.waterBottom, this.lure.transform.position.z);
				}
			}
		}
		
		//turn off screen since player could have cleared it in the time between the file fail and the next frame
		// MUST HAPPEN LAST SO THAT IT IS FALSE BEFORE LOGIC ABOVE
		if(this.failBar.activeSelf && this.failFlashStart + this.failFlashTime < GameManager.GameTime)
		{
			this.failBar.SetActive(false);
		}
        
    }

    override public void ChangeState(eState s)
	{
		// This first switch acts only on the state being left. Leaving Charging fixes castAngle
		// and the landing point, and leaving Casting places the lure there.
		switch(state)
		{
			case eState.Neutral:
				break;
			case eState.Charging:
				this.castAngle = this.tf.percent * 120;
				this.lure.SetActive(true);
				// The landing x scales castAngle across the water's width, so at 60 degrees it is
				// halfway between waterLeft and waterRight.
				this.endLurePos = new Vector3(this.waterLeft + (this.castAngle/120) *(this.waterRight - this.waterLeft), this.waterTop, 0);
				this.lure.transform.position = this.startLurePos = this.gunLine.gunEnd.transform.position;
				break;
			case eState.Casting:
				this.lure.transform.position = new Vector3(this.waterLeft + (this.castAngle/120) *(this.waterRight - this.waterLeft), this.waterTop, this.lure.transform.position.z);
				this.lure.SetActive(true);
				break;
			case eState.Dropping:
				break;
			case eState.Pulling:
				break;
			case eState.Catch:
				break;
			case eState.Message:
				break;
			case eState.DisplayCase:
				break;
			case eState.TimePass:
				break;
		}
		
		state = s;
		
		switch(s)
		{
			case eState.Neutral:
				this.angle = this.startCastAngle;
				this.gunLine.Aim(this.angle);
				this.lure.SetActive(false);
				break;
			
			case eState.Charging:
				this.tf.bPingPong = true;
				this.tf.CountUp(1);
				break;
				
			case eState.Casting:
				this.tf.bPingPong = false;
	     		this.tf.CountDownRelative(.25f);
	    		// tf2 runs for 0.25 plus castAngle / 120, so a full 120-degree cast lasts 1.25 and
	    		// a flat one 0.25.
	    		this.tf2.CountDown(.25f + (this.castAngle/120));
				break;
				
			case eState.Dropping:
	    		this.angle = this.startCastAngle - 60;
	    		this.gunLine.Aim(this.angle);
	    		this.tf.CountUp(1);
				break;
				
			case eState.Pulling:
				this.angle = this.startCastAngle + 20;
	    		this.gunLine.Aim(this.angle);
				this.bPullBack = true;
				// tf counts down over raiseTime and scales the rise; when it reaches 0 with no
				// fish under water, Update sends the lure back to Dropping.
				this.tf.CountDown(this.raiseTime);
				break;
				
			case eState.Catch:
                AudioManager.Instance.PlaySoundEffect(winSound);
                this.barUI.SetActive(false);
                this.hookedFish.Caught();
                
				this.angle = this.startCastAngle;
				this.gunLine.Aim(this.angle);
				this.lure.transform.position = new Vector3(this.waterLeft+32-134, this.lure.transform.position.y, -5);
				break;
			case eState.Message:
				this.fishState = eFishState.Neutral;
				this.barUI.SetActive(false);
				break;
			case eState.DisplayCase:
				break;
			case eState.TimePass:
				break;
		}
	}
}
