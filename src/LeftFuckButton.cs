/*
 * Acts as a left steering button. Each frame it checks touches 0 to 2 and calls
 * ControlButtons.PressLeft while any active touch lies in the left half of the screen. Unlike
 * RightFuckButton, it does not call TouchManager.ProcessTouches and reads the touch state as it
 * stands.
 */
using System;
using UnityEngine;

public class LeftFuckButton : MonoBehaviour
{
	public ControlButtons controlButtons;
	private bool bButtonDown;

	private void Update()
	{
		Rect rect = new Rect(0f, 0f, 0.5f * Screen.width, 1f * Screen.height);
		// Cleared every frame, so PressLeft fires only on frames with a qualifying touch.
		this.bButtonDown = false;
		for (int i = 0; i < 3; i++)
		{
			TouchPhaseEnum touchPhaseEnum;
			TouchManager.GetTouchPhase(i, out touchPhaseEnum);
			if (touchPhaseEnum == TouchPhaseEnum.BEGAN || touchPhaseEnum == TouchPhaseEnum.MOVED || touchPhaseEnum == TouchPhaseEnum.STATIONARY)
			{
				Vector2 vector;
				TouchManager.GetTouchPos(i, out vector);
				// Positions with x or y exactly 0 are skipped even though the rectangle would
				// contain them.
				if (vector.x != 0f && vector.y != 0f && rect.Contains(vector))
				{
					this.bButtonDown = true;
				}
			}
		}
		if (this.bButtonDown)
		{
			this.controlButtons.PressLeft();
		}
	}

	private void OnMouseDrag()
	{
	}
}
