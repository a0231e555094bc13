/*
 * A message popup with an opening sound and an optional share button. Close frees whichever panel
 * is waiting on it; Okay also tells the GPS the popup is gone.
 */
using UnityEngine;

public class RoadPopup : MonoBehaviour
{
	public AudioClip openSound;
	public SpriteText messageText;
	[HideInInspector]
	public TimePopup timePopup;
	[HideInInspector]
	public RestPanel restPanel;
	public GameObject twitterObj;
	
	private void Awake()
	{
		AudioManager.Instance.PlaySoundEffect(openSound);
		if(twitterObj != null)
		{
			twitterObj.SetActive(Platform.HasTwitter());
			// The share button is shown only if the platform supports it, sharing is enabled and
			// the tutorial is over.
			if(!Stats.Twitter || Stats.bTutorial)
			{
				twitterObj.SetActive(false);
			}
		}
	}
	public void Okay()
	{
		Destroy(gameObject);
		GPS.Instance.PopUpClosed();
	}
	
	public void Close()
	{
		// Clears the flag of whichever owner was set, so that panel's Update can continue.
		if(timePopup != null)
			{timePopup.popup = false;}
		if(restPanel != null)
			{restPanel.popup = false;}
		if(GameManager.bMenuMessagePopup)
			{GameManager.bMenuMessagePopup = false;}
		Destroy(gameObject);
	}
	
	public void Tweet()
	{
		string query = CoreStuff.TwitterBaseURL;
		query += System.Uri.EscapeDataString(messageText.Text + " #OrganTrail");
		
		Application.OpenURL(query);
	}
}
