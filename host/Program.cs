using UnityEngine.StandIn;

// The start: does the engine's part for the first scene, then runs the frame loop until the game quits.
public static class Program
{
	public static void Main()
	{
		Engine.Run(int.MaxValue);
	}
}
