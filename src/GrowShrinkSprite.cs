/*
 * Animates a PackedSprite so it is revealed or hidden along one axis, moving the transform by the
 * matching distance. Grow and Shrink start a coroutine that waits the delay, resets the truncation
 * fraction and records startTime from GameManager.GameTime. Update then advances the fraction from
 * elapsed time over `time` and moves the transform by the change in fraction times the sprite's
 * world-scaled width or height. bWasShrunk carries the offset left by a finished shrink into the
 * next grow.
 */
using UnityEngine;
using System.Collections;

public class GrowShrinkSprite : MonoBehaviour {

	public enum eDirection
	{
		up,
		down,
		left,
		right
	}

	/// <summary>
	/// Up truncates from the bottom, down from the top, left from the right and right from the
	/// left; the same value picks the movement direction.
	/// </summary>
	public eDirection direction = eDirection.up;
	public float time;
	public bool bStartTruncated = false;
	
	float truncatePerc = 0;
	PackedSprite sprite;
	float startTime;

	Vector3 startPos;

	/// <summary>
	/// Fraction applied on the previous frame; the transform moves only by the difference, so a
	/// full grow or shrink moves it exactly one sprite size in total.
	/// </summary>
	float lastPerc = 0;

	bool bGrowing = false;
	bool bShrinking = false;

	/// <summary>
	/// Set when a shrink finishes, because the transform is then already one sprite size from its
	/// grown position and the next StartGrow must not add that offset again.
	/// </summary>
	bool bWasShrunk = false;

	// Use this for initialization
	public void Awake () {
		sprite = GetComponent<PackedSprite>();
		if(sprite == null)
		{
			Debug.LogError("Could not find packedSprite on object: " + name);
		}
		
		// A zero fraction makes the sprite start in the same state a finished shrink leaves it in.
		if(bStartTruncated)
		{
			truncatePerc = 0;
			switch(direction)
			{
				case eDirection.up:
				sprite.TruncateBottom(truncatePerc);
				break;
				
				case eDirection.down:
				sprite.TruncateTop(truncatePerc);
				break;
				
				case eDirection.left:
				sprite.TruncateRight(truncatePerc);
				break;
				
				case eDirection.right:
				sprite.TruncateLeft(truncatePerc);
				break;
			}
		}
	}
	
	// Update is called once per frame
	public void Update () {
		if(bGrowing)
		{
			// Example: time 2 and 0.5 elapsed give 0.25; Min clamps at exactly 1.0 once elapsed
			// reaches time, which the equality check below relies on.
			truncatePerc = Mathf.Min(1.0f, (GameManager.GameTime - startTime) / time);
				switch(direction)
		  {
		      case eDirection.up:
		      sprite.TruncateBottom(truncatePerc);
		      transform.Translate(Vector3.up * (sprite.height * transform.lossyScale.y)  * (truncatePerc - lastPerc), Space.World);
		      break;
		
		      case eDirection.down:
		      sprite.TruncateTop(truncatePerc);
		      transform.Translate(Vector3.down * (sprite.height * transform.lossyScale.y) * (truncatePerc - lastPerc), Space.World);
		      break;
		
		      case eDirection.left:
		      sprite.TruncateRight(truncatePerc);
		      transform.Translate(Vector3.left * (sprite.width * transform.lossyScale.x) * (truncatePerc - lastPerc), Space.World);   
		      break;
		
		      case eDirection.right:
		      sprite.TruncateLeft(truncatePerc);
		      transform.Translate(Vector3.right * (sprite.width * transform.lossyScale.x) * (truncatePerc - lastPerc), Space.World);  
		      break;
		
		   } 
		   lastPerc = truncatePerc;

			if(truncatePerc == 1.0f){
				bGrowing = false;
			}
		}
		else if(bShrinking)
		{
			// Runs the fraction from 1 down to 0; e.g. time 2 and 1.5 elapsed give 0.25, and Max
			// clamps at exactly 0 so the end check matches.
			truncatePerc = Mathf.Max(0.0f, 1.0f - (GameManager.GameTime - startTime) / time);
			
			switch(direction)
		    {
		        case eDirection.up:
		        sprite.TruncateBottom(truncatePerc);
		        // Moves opposite to the grow direction by the fraction lost this frame, undoing a
		        // grow's movement.
		        transform.Translate(Vector3.down * (sprite.height * transform.lossyScale.y) * (lastPerc - truncatePerc), Space.World);
		        break;
		
		        case eDirection.down:
		        sprite.TruncateTop(truncatePerc);
		        transform.Translate(Vector3.up * (sprite.height * transform.lossyScale.y)  * (lastPerc - truncatePerc), Space.World);
		        break;
		
		        case eDirection.left:
		        sprite.TruncateRight(truncatePerc);
				transform.Translate(Vector3.right * (sprite.width * transform.lossyScale.x) * (lastPerc - truncatePerc), Space.World);  
		        break;
		
		        case eDirection.right:
		        sprite.TruncateLeft(truncatePerc);
				transform.Translate(Vector3.left * (sprite.width * transform.lossyScale.x) * (lastPerc - truncatePerc), Space.World);  
		        break;
		
		   }
		   lastPerc = truncatePerc;

		   if(truncatePerc == 0){
		   		bShrinking = false;
		   		bWasShrunk = true;
		   }
		}
	}
	
	public void Grow(float time)
	{
		StartCoroutine(StartGrow(time, 0.0f));
	}
	
	public void Grow(float time, float delay)
	{
		StartCoroutine(StartGrow(time, delay));
	}
	
	public IEnumerator StartGrow(float inTime, float delay)
	{
		// Flags and the start time are set only after the delay, so Update leaves the sprite alone
		// while waiting.
		yield return new WaitForSeconds(delay);
		
		bGrowing = true;
		time = inTime;
		truncatePerc = 0.0f;
	   lastPerc = 0;

	   switch(direction)
	   {
	      case eDirection.up:
	      sprite.TruncateBottom(truncatePerc);
	      break;
	
	      case eDirection.down:
	      sprite.TruncateTop(truncatePerc);
	      break;
	
	      case eDirection.left:
	      sprite.TruncateRight(truncatePerc);
	      break;
	
	      case eDirection.right:
	      sprite.TruncateLeft(truncatePerc);
	      break;

	   }
	   // Without a prior shrink, the object is first moved back one full sprite size so the grow's
	   // per-frame movement returns it to where it was.
	   if (bWasShrunk) {
	   	bWasShrunk = false;
	   } else {
	   	switch (direction) {
	   		case eDirection.up:
	   			transform.Translate(Vector3.down * (sprite.height * transform.lossyScale.y)  , Space.World);
	   			break;
	   		case eDirection.down:
	   			transform.Translate(Vector3.up * (sprite.height * transform.lossyScale.y)  , Space.World);
	   			break;
	   		case eDirection.left:
	   			transform.Translate(Vector3.right * (sprite.width * transform.lossyScale.x)  , Space.World);
	   			break;
	   		case eDirection.right:
	   			transform.Translate(Vector3.left * (sprite.width * transform.lossyScale.x)  , Space.World);
	   			break;
	      } 
	   }
		startTime = GameManager.GameTime;
	}
	
	public void Shrink(float time)
	{
		StartCoroutine(StartShrink(time, 0.0f));
	}
	
	public void Shrink(float time, float delay)
	{
		StartCoroutine(StartShrink(time, delay));
	}

	public IEnumerator StartShrink(float inTime, float delay)
	{
		yield return new WaitForSeconds(delay);
		bShrinking = true;
		time = inTime;
		// Starts from the full fraction with no position offset; Update checks growing first, so
		// shrinking advances only while bGrowing is false.
		truncatePerc = 1.0f;
	   lastPerc = 1;

	   switch(direction)
	   {
	      case eDirection.up:
	      sprite.TruncateBottom(truncatePerc);
	      break;
	
	      case eDirection.down:
	      sprite.TruncateTop(truncatePerc);
	      break;
	
	      case eDirection.left:
	      sprite.TruncateRight(truncatePerc);
	      break;
	
	      case eDirection.right:
	      sprite.TruncateLeft(truncatePerc);
	      break;

	   }
		startTime = GameManager.GameTime;
	}
}
