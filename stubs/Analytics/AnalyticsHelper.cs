// Stand-in for the analytics library's AnalyticsHelper: records the events it is given in memory and sends nothing.
using System.Collections.Generic;

public static class AnalyticsHelper
{
	public static readonly List<string[]> Events = new List<string[]>();

	public static void Setup(string version)
	{
		Events.Add(new[] { "Setup", version });
	}

	public static void SetupGoogleAnalytics(string trackingId, string debugTrackingId)
	{
		Events.Add(new[] { "SetupGoogleAnalytics", trackingId, debugTrackingId });
	}

	public static void StartLogging()
	{
		Events.Add(new[] { "StartLogging" });
	}

	public static void LogEvent(string category, string action, string label, string value)
	{
		Events.Add(new[] { category, action, label, value });
	}

	public static void LogEvent(string category, string action, string label, string name, int value)
	{
		Events.Add(new[] { category, action, label, name, value.ToString() });
	}
}
