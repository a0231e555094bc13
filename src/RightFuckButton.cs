/*
 * Acts as a right steering button. Each frame it refreshes touches through
 * TouchManager.ProcessTouches, then calls ControlButtons.PressRight while any of touches 0 to 2 is
 * active in the right half of the screen.
 */
using System;
using UnityEngine;

public class RightFuckButton : MonoBehaviour
{
	public ControlButtons controlButtons;
	private bool bButtonDown;

	private void Update()
	{
		// Refreshes touch data before the phases and positions below are read.
		TouchManager.ProcessTouches();
		// On a 1920-pixel-wide screen this covers x from 960 to 1920 and the full height.
		Rect rect = new Rect(0.5f * Screen.width, 0f, 0.5f * Screen.width, 1f * Screen.height);
		this.bButtonDown = false;
		for (int i = 0; i < 3; i++)
		{
			TouchPhaseEnum touchPhaseEnum;
			TouchManager.GetTouchPhase(i, out touchPhaseEnum);
			if (touchPhaseEnum == TouchPhaseEnum.BEGAN || touchPhaseEnum == TouchPhaseEnum.MOVED || touchPhaseEnum == TouchPhaseEnum.STATIONARY)
			{
				Vector2 vector;
				TouchManager.GetTouchPos(i, out vector);
				// Unlike the left button, there is no zero-position check here.
				if (rect.Contains(vector))
				{
					this.bButtonDown = true;
				}
			}
		}
		if (this.bButtonDown)
		{
			this.controlButtons.PressRight();
		}
	}

	private void OnMouseDrag()
	{
	}
}
