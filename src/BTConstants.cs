using UnityEngine;

/// <summary>
/// Constants shared by the name entry screens.
/// </summary>
public static class BTConstants
{
	/// <summary>
	/// The party size: the leader and four companions, the length of Stats.players.
	/// </summary>
	public const int personCount = 5;
}
