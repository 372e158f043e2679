using System.Collections.Generic;

/// <summary>
/// Sends game events to Flurry Analytics. The session itself is started by FlurryAnalyticsListener.
/// </summary>
public static class FlurryScript
{
	public static void LogEvent(string anEvent)
	{
		FlurryAnalytics.Instance().LogEvent(anEvent);
	}

	// Flurry takes named parameters; the values are sent in order as "Value1", "Value2", ...
	public static void LogEvent(string anEvent, string[] aValues)
	{
		Dictionary<string, string> tParameters = new Dictionary<string, string>();
		for (int i = 0; i < aValues.Length; i++)
		{
			tParameters.Add("Value" + (i + 1), aValues[i]);
		}
		FlurryAnalytics.Instance().LogEvent(anEvent, tParameters);
	}
}
