// Stand-in for UnityEngine.Time: a fixed 1/60 s frame, scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		public const float FrameSeconds = 1f / 60f;
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float fixedDeltaTime { get { return FrameSeconds; } }
		public static int frameCount { get; private set; }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		private static float levelLoadTime;

		internal static void BeginFrame()
		{
			frameCount++;
			unscaledDeltaTime = FrameSeconds;
			deltaTime = FrameSeconds * timeScale;
			unscaledTime += unscaledDeltaTime;
			time += deltaTime;
		}
		internal static void LevelLoaded() { levelLoadTime = time; }
		// The clocks and the frame count run on across a reset, as they do for the life of a player's process.
		internal static void Reset()
		{
			timeScale = 1f;
			deltaTime = unscaledDeltaTime = 0f;
			levelLoadTime = time;
		}
	}
}
