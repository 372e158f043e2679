// Stand-in for the Flurry Analytics plugin: records each event and prints it; nothing is sent anywhere.
using System.Collections.Generic;
using UnityEngine;

public class FlurryAnalytics
{
	static FlurryAnalytics mInstance;

	/// <summary>Every event logged, as printed after "Flurry: ", e.g. "button clicked {Value1=play}".</summary>
	public static readonly List<string> Events = new List<string>();

	public static FlurryAnalytics Instance()
	{
		// The first call starts the session, as FlurryAnalyticsListener expects.
		if (mInstance == null)
		{
			mInstance = new FlurryAnalytics();
			Engine.Print("Flurry: session started");
		}
		return mInstance;
	}

	public void LogEvent(string eventName)
	{
		Record(eventName);
	}

	public void LogEvent(string eventName, Dictionary<string, string> parameters)
	{
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> pair in parameters) pairs.Add(pair.Key + "=" + pair.Value);
		Record(eventName + " {" + string.Join(",", pairs) + "}");
	}

	static void Record(string entry)
	{
		Events.Add(entry);
		Engine.Print("Flurry: " + entry);
	}
}
