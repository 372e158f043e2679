// Stand-in for the Flurry Analytics plugin: prints each event; nothing is sent anywhere.
using System.Collections.Generic;
using UnityEngine;

public class FlurryAnalytics
{
	static FlurryAnalytics mInstance;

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
		Engine.Print("Flurry: " + eventName);
	}

	public void LogEvent(string eventName, Dictionary<string, string> parameters)
	{
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> pair in parameters) pairs.Add(pair.Key + "=" + pair.Value);
		Engine.Print("Flurry: " + eventName + " {" + string.Join(",", pairs) + "}");
	}
}
