/*
 * Shows the player's five active skull goals. OnEnable hides the buttons for empty slots and every
 * highlight overlay, then either reports all skulls earned or selects the first slot.
 * SkullButton1–5 forward to SkullButton, which moves the overlay and shows that skull's text and
 * progress toward its goal. Done closes the panel and, outside the Title scene, reopens the pause
 * menu.
 */
using UnityEngine;

public class SkullPanel : MonoBehaviour 
{
	public BTButton[] buttons;
	public BTButton[] overlays;
	
	public SpriteText description;
	public SpriteText progress;
	public SpriteText earned;
	
	private int currentButton;
	
	void OnEnable()
	{
		for (int i = 0; i < 5; i++)
		{
            if (SkullInfo.Instance.ActiveSkulls[i].type == eSkull.None)
            {
                buttons[i].gameObject.SetActive(false);
            }
			
			overlays[i].gameObject.SetActive(false);
		}
		
		int skullCount = SkullInfo.Instance.GetSkullCount();
		
        // A count of 40 is treated as all earned, and the progress line is hidden.
        if (skullCount == 40)
		{
			description.Text = "All skulls earned";
			
			progress.gameObject.SetActive(false);
		}
		else
		{
			SkullButton(0);
		}
		
		earned.Text = "Skulls Earned: " + skullCount;
	}
	
	public void SkullButton1()
	{
		SkullButton(0);
	}
	
	public void SkullButton2()
	{
		SkullButton(1);
	}
	
	public void SkullButton3()
	{
		SkullButton(2);
	}
	
	public void SkullButton4()
	{
		SkullButton(3);
	}
	
	public void SkullButton5()
	{
		SkullButton(4);
	}
	
	public void SkullButton(int index)
	{
		// currentButton still holds the previous slot, so its overlay is hidden before the new one
		// shows.
		overlays[currentButton].gameObject.SetActive(false);
		
		currentButton = index;
		overlays[index].gameObject.SetActive(true);
		
		description.Text = SkullInfo.Instance.ActiveSkulls[index].skull.text;
		progress.Text = "Progress: " + SkullInfo.Instance.ActiveSkulls[index].progress 
						+ "/" + SkullInfo.Instance.ActiveSkulls[index].skull.goal;
	}
	
	public void Done()
	{
		if ( GPS.Instance != null )
		{
			GPS.Instance.PauseMenuClosed();
		}
		
		GameManager.skullPanel.SetActive (false);
		
		if ( Application.loadedLevelName != "Title" )
		{
			GameManager.pauseMenu.SetActive (true);
			GameManager.Paused = true;
		}
	}
}
