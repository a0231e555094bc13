/*
 * Plays its sound on creation and survives scene loads. Once Init sets the text, it slides toward
 * endPosition for 0.5 s, holds 3 s and slides back 0.5 s, then asks Unlocks to trigger the next
 * popup and destroys itself.
 */
using UnityEngine;

public class SkullPopup : MonoBehaviour 
{
	public AudioClip sound;
	Vector3 startPosition;
	public Vector3 endPosition;
	float scrollOutTime = 0.5f;
	float displayTime = 3f;
	float scrollInTime = 0.5f;
	
	bool bInitialized = false;
	
	public SpriteText descText;
	
	void OnDestroy()
	{
		sound = null;
	}
	
	void Awake()
	{
		DontDestroyOnLoad( gameObject );
		startPosition = transform.position;
		AudioManager.Instance.PlaySoundEffect( sound );
	}
	
	public void Init( string text )
	{
		descText.Text = text;
		bInitialized = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if ( bInitialized )
		{
			if ( scrollOutTime > 0.0f )
			{
				// Moving (start minus end) times 2 per second for 0.5 s covers the whole distance,
				// for example 2 units at 4 units per second.
				transform.position = transform.position - ( startPosition - endPosition ) * Time.deltaTime * 2f;
				scrollOutTime -= Time.deltaTime;
			}
			else if ( displayTime > 0.0f )
			{
				transform.position = endPosition;
				displayTime -= Time.deltaTime;
			}
			else if ( scrollInTime > 0.0f )
			{
				transform.position = transform.position + ( startPosition - endPosition ) * Time.deltaTime * 2f;
				scrollInTime -= Time.deltaTime;
			}
			else
			{
				Unlocks.Instance.TriggerNextPopup();
				Destroy( gameObject );
			}
		}
	}
}
