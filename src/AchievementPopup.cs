using UnityEngine;

/// <summary>
/// The popup Unlocks shows for an earned achievement or an unlocked car or skin: a skull popup with
/// a title, which scrolls in and out the same way and hands on to the next queued popup.
/// </summary>
public class AchievementPopup : SkullPopup
{
	public SpriteText titleText;

	/// <summary>
	/// Unlocks passes null when no entry in its list has the achievement; the popup then shows no
	/// text but still runs, so the queue goes on.
	/// </summary>
	public void Init( Chevy chevy )
	{
		if ( chevy != null )
			Init( chevy.achievementName, chevy.description );
		else
			Init( string.Empty, string.Empty );
	}

	public void Init( eCar car )
	{
		Init( "New car unlocked", CarTypeInfo.CarName( car ) );
	}

	public void Init( eSkin skin )
	{
		Init( "New character unlocked", Stats.SkinName( skin ) );
	}

	void Init( string title, string desc )
	{
		titleText.Text = title;
		Init( desc );
	}
}
