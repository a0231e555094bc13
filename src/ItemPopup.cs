/*
 * A popup that plays its open sound each time it is shown and hides itself again when closed.
 */
using UnityEngine;

public class ItemPopup : MonoBehaviour {

	public AudioClip openSound;
	public SpriteText title;
	public SpriteText desc;
	
	void OnDestroy(){
		openSound = null;	
		title = null;
		desc = null;
	}
	
	private void OnEnable(){
		AudioManager.Instance.PlaySoundEffect(openSound);		
	}
	
	public void Close(){
		this.gameObject.SetActive(false);	
	}
}
