using UnityEngine;

/// <summary>
/// The line that shows where a shot will go while the player drags or holds the aim stick. Player
/// hides it when the aim ends; Aim shows it again.
/// </summary>
public class AimLine : MonoBehaviour
{
	/// <summary>
	/// Shows the line and turns it so its x axis points along pullBack, the direction the shot
	/// would be fired in. A zero pull-back has no direction and keeps the last one.
	/// </summary>
	public void Aim( Vector2 pullBack )
	{
		if ( !gameObject.activeSelf )
		{
			gameObject.SetActive( true );
		}

		if ( pullBack.sqrMagnitude > 0f )
		{
			float angle = Mathf.Atan2( pullBack.y, pullBack.x ) * Mathf.Rad2Deg;
			transform.rotation = Quaternion.Euler( 0f, 0f, angle );
		}
	}
}
