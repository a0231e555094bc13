using UnityEngine;

/// <summary>
/// The popup Unlocks shows for an earned achievement or an unlocked car or skin. It scrolls in,
/// waits, scrolls back, then hands on to the next queued popup and removes itself.
/// </summary>
public class AchievementPopup : MonoBehaviour
{
	public AudioClip sound;
	Vector3 startPosition;
	public Vector3 endPosition;
	float scrollOutTime = 0.5f;
	float displayTime = 3f;
	float scrollInTime = 0.5f;

	bool bInitialized = false;

	public SpriteText titleText;
	public SpriteText descText;

	void OnDestroy()
	{
		sound = null;
		titleText = null;
		descText = null;
	}

	void Awake()
	{
		// Survives scene loads so a popup started before a reload still finishes and advances the
		// queue.
		DontDestroyOnLoad( gameObject );
		startPosition = transform.position;
		AudioManager.Instance.PlaySoundEffect( sound );
	}

	/// <summary>
	/// Unlocks passes null when no entry in its list has the achievement; the popup then shows no
	/// text but still runs, so the queue goes on.
	/// </summary>
	public void Init( Chevy chevy )
	{
		if ( chevy != null )
		{
			SetText( chevy.achievementName, chevy.description );
		}
		bInitialized = true;
	}

	public void Init( eCar car )
	{
		SetText( "New car unlocked", CarTypeInfo.CarName( car ) );
		bInitialized = true;
	}

	public void Init( eSkin skin )
	{
		SetText( "New character unlocked", Stats.SkinName( skin ) );
		bInitialized = true;
	}

	void SetText( string title, string desc )
	{
		if ( titleText != null )
			titleText.Text = title;
		if ( descText != null )
			descText.Text = desc;
	}

	// Update is called once per frame
	void Update ()
	{
		if ( bInitialized )
		{
			if ( scrollOutTime > 0.0f )
			{
				// Moves at twice the start-to-end distance per second for 0.5 s, so it covers
				// about the full distance.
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
				// Advances the Unlocks popup queue before destroying itself; without this later
				// queued popups would never show.
				Unlocks.Instance.TriggerNextPopup();
				Destroy( gameObject );
			}
		}
	}
}
