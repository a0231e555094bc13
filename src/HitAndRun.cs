/*
 * Each frame, writes the seconds left before the level's timeout to the countdown label as "0:"
 * plus a two-digit count.
 */
using UnityEngine;

public class HitAndRun : MonoBehaviour
{
	public GameObject playerPos;
	public SpriteText timeText;
	
	public void Update()
	{
		timeText.Text = "0:"+(LevelManager.getInstance().TimeoutTime-GameManager.GameTime).ToString("00");
	}
}
