using UnityEngine;

/// <summary>
/// The values of the int Stats.Difficulty, as the SetDifficulty methods store them.
/// </summary>
public static class Difficulty
{
	public const int Easy = 1;
	public const int Medium = 2;
	public const int Hard = 3;
	public const int Suicide = 4;
}
