using UnityEngine;

/// <summary>
/// Reads the pointer as touches in the project's own phase enum. The left mouse button is touch
/// 0: BEGAN on the frame it goes down, MOVED or STATIONARY while held, ENDED on the frame it is
/// released. There are no other touches, so any other index reports none.
/// </summary>
public static class TouchManager
{
	/// <summary>
	/// Touch 0 as of the last ProcessTouches.
	/// </summary>
	static TouchItem mouseTouch;
	static bool bMouseTouching;

	/// <summary>
	/// The pointer position this frame and where it was on the frame before, for the delta.
	/// </summary>
	static int positionFrame = -1;
	static Vector2 currentPosition;
	static Vector2 previousPosition;

	/// <summary>
	/// 1 while the mouse button is down, and on the frame it is released; otherwise 0.
	/// </summary>
	public static int touchCount
	{
		get
		{
			ProcessTouches();
			return bMouseTouching ? 1 : 0;
		}
	}

	/// <summary>
	/// Reads the mouse into touch 0. The getters call it too, so calling it more than once a frame
	/// gives the same touch.
	/// </summary>
	public static void ProcessTouches()
	{
		Vector2 mousePosition = Input.mousePosition;
		if ( positionFrame != Time.frameCount )
		{
			positionFrame = Time.frameCount;
			previousPosition = currentPosition;
		}
		currentPosition = mousePosition;

		bMouseTouching = true;
		if ( Input.GetMouseButtonDown( 0 ) )
		{
			// A new touch has not moved yet.
			previousPosition = currentPosition;
			mouseTouch.phase = TouchPhaseEnum.BEGAN;
		}
		else if ( Input.GetMouseButtonUp( 0 ) )
		{
			mouseTouch.phase = TouchPhaseEnum.ENDED;
		}
		else if ( Input.GetMouseButton( 0 ) )
		{
			if ( currentPosition != previousPosition )
				mouseTouch.phase = TouchPhaseEnum.MOVED;
			else
				mouseTouch.phase = TouchPhaseEnum.STATIONARY;
		}
		else
		{
			bMouseTouching = false;
			mouseTouch.phase = TouchPhaseEnum.CANCELED;
		}
		mouseTouch.position = currentPosition;
		mouseTouch.deltaPosition = currentPosition - previousPosition;
	}

	/// <summary>
	/// True when touch index is down or ended this frame. With no such touch the phase is CANCELED,
	/// which no caller takes for a press, a hold or a release.
	/// </summary>
	public static bool GetTouchPhase( int index, out TouchPhaseEnum phase )
	{
		TouchItem touch;
		bool found = GetTouch( index, out touch );
		phase = touch.phase;
		return found;
	}

	/// <summary>
	/// The touch's screen position in pixels; zero when there is no such touch.
	/// </summary>
	public static bool GetTouchPos( int index, out Vector2 position )
	{
		TouchItem touch;
		bool found = GetTouch( index, out touch );
		position = touch.position;
		return found;
	}

	/// <summary>
	/// How far the touch moved since the frame before, in pixels; zero when there is no such touch.
	/// </summary>
	public static bool GetTouchDeltaPos( int index, out Vector2 delta )
	{
		TouchItem touch;
		bool found = GetTouch( index, out touch );
		delta = touch.deltaPosition;
		return found;
	}

	static bool GetTouch( int index, out TouchItem touch )
	{
		ProcessTouches();
		bool found = index == 0 && bMouseTouching;
		touch = found ? mouseTouch : new TouchItem { phase = TouchPhaseEnum.CANCELED };
		return found;
	}
}
